/*
 * Wraps one pooled HttpClientHandler together with the name, lifetime and creation time the pool
 * uses to judge expiry. Its Dispose override does nothing, so disposing the wrapper or a client
 * built on it leaves the inner handler open.
 */
using System;
using System.Net.Http;
using System.Threading;

namespace Strongbox;

public partial class HttpHandlerPool
{
    internal class HandlerWrapper : DelegatingHandler
    {
        /// <summary>
        /// The pool treats the wrapper as expired once the current UTC time passes Created plus
        /// Lifetime.
        /// </summary>
        public readonly DateTimeOffset Created;
        public readonly Guid Id;
        public readonly TimeSpan Lifetime;
        public readonly string Name;
        internal Timer DeactivateTimer;
        internal int ScheduledForDeactivation;

        public HandlerWrapper(string name, TimeSpan lifetime, HttpMessageHandler innerHandler) : base(innerHandler)
        {
            Id = Guid.NewGuid();
            Name = name;
            Lifetime = lifetime;
            Created = DateTimeOffset.UtcNow;
        }


        protected override void Dispose(bool disposing)
        {
            // the inner handler is disposed by the pool once this wrapper is no longer reachable
        }
    }
}
