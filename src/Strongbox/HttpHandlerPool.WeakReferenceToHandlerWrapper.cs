/*
 * Holds an expired wrapper only weakly, while keeping a strong reference to its inner handler, so
 * the pool can dispose that handler after the wrapper has been collected.
 */
using System;
using System.Net.Http;

namespace Strongbox;

public partial class HttpHandlerPool
{
    internal class WeakReferenceToHandlerWrapper
    {
        public int ExaminedCount;

        public WeakReferenceToHandlerWrapper(
            HandlerWrapper handler)
        {
            Name = handler.Name;
            Handler = new WeakReference(handler);
            InnerHandler = handler.InnerHandler;
        }

        public WeakReference Handler { get; set; }

        public IDisposable InnerHandler { get; set; }

        public string Name { get; set; }
    }
}
