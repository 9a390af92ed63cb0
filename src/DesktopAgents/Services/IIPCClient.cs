/*
 * Contract for sending a message to an IPC server named by id and getting back a typed reply.
 */
using System.IO.MemoryMappedFiles;

namespace DesktopAgents.Services
{
    public interface IIPCClient
    {
        bool TrySendRequest<T>(string serverId, object message, out T response) where T : class;
    }

}
