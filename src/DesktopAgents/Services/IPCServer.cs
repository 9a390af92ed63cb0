/*
 * Contracts for a disposable IPC server and a factory that creates it. The server is started under
 * an id with a responder function that turns each incoming message into the reply object.
 */
using System;
using System.IO.MemoryMappedFiles;

namespace DesktopAgents.Services
{
    public interface IIPCServer : IDisposable
    {
        void Start(string serverId, Func<object, object> messageResponder);
    }

    public interface IIPCServerFactory
    {
        IIPCServer Create();
    }

}
