using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Serilog;
using Strongbox.Services.Implementation;

namespace DesktopAgents.Services.Implementation
{
    /// <summary>
    /// What the IPC server and client share: the names of a server id's shared memory and its
    /// three auto-reset events, and the exchange of one message through that memory in chunks.
    /// A chunk is a header (the message's total length and this chunk's length, two Int32s)
    /// followed by its bytes. The writer sets ChunkWritten after each chunk and waits for
    /// ChunkRead before writing the next one; the reader sets ChunkRead after each chunk. A chunk
    /// that is not read in time is withdrawn.
    /// Messages are JSON with their CLR type names, so a reader asking for object gets the type
    /// that was written.
    /// </summary>
    public abstract class IPCBase : ServiceBase
    {
        /// <summary>
        /// How long one side waits for the other: for the server to listen, for a chunk to be
        /// written or read, and for the server thread to start.
        /// </summary>
        protected internal const int RESPONSE_TIMEOUT_MS = 5000;

        /// <summary>
        /// Size of the shared memory, header included.
        /// </summary>
        protected internal const int SHARED_MEMORY_SIZE = 4096;

        private const int HeaderSize = 2 * sizeof(int);

        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects
        };

        protected IPCBase(ILogger logger = null) : base(logger)
        {
        }

        // The objects live in the user's session (Local\), where a user's processes may create
        // them without further privileges.
        protected string SharedMemoryName(string serverId) => $"Local\\{serverId}_IPC_SHARED_MEMORY";

        protected string ServerListeningEventName(string serverId) => $"Local\\{serverId}_IPC_SERVER_LISTENING";

        protected string ChunkReadEventName(string serverId) => $"Local\\{serverId}_IPC_CHUNK_READ";

        protected string ChunkWrittenEventName(string serverId) => $"Local\\{serverId}_IPC_CHUNK_WRITTEN";

        protected MemoryMappedFile CreateSharedMemory(string serverId)
        {
            return MemoryMappedFile.CreateOrOpen(SharedMemoryName(serverId), SHARED_MEMORY_SIZE);
        }

        protected MemoryMappedFile OpenSharedMemory(string serverId)
        {
            return MemoryMappedFile.OpenExisting(SharedMemoryName(serverId));
        }

        /// <summary>
        /// Writes the message chunk by chunk and returns once the reader has read the last one.
        /// </summary>
        protected void WriteChunks(object message, MemoryMappedFile sharedMemory, EventWaitHandle chunkWrittenEvent, EventWaitHandle chunkReadEvent)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message, SerializerSettings));
            var chunkSize = SHARED_MEMORY_SIZE - HeaderSize;

            using (var accessor = sharedMemory.CreateViewAccessor(0, SHARED_MEMORY_SIZE))
            {
                var offset = 0;
                do
                {
                    var length = Math.Min(chunkSize, bytes.Length - offset);
                    accessor.Write(0, bytes.Length);
                    accessor.Write(sizeof(int), length);
                    accessor.WriteArray(HeaderSize, bytes, offset, length);
                    offset += length;

                    chunkWrittenEvent.Set();
                    if (!chunkReadEvent.WaitOne(RESPONSE_TIMEOUT_MS))
                    {
                        // Withdraws the unread chunk, so this side never reads its own message back.
                        chunkWrittenEvent.Reset();
                        throw new TimeoutException("The other side did not read the message chunk in time.");
                    }
                } while (offset < bytes.Length);
            }
        }

        /// <summary>
        /// Reads a message whose first chunk has already been signalled: the caller has waited for
        /// ChunkWritten before calling. Later chunks are waited for here.
        /// </summary>
        protected T ReadChunks<T>(MemoryMappedFile sharedMemory, EventWaitHandle chunkWrittenEvent, EventWaitHandle chunkReadEvent)
        {
            using (var accessor = sharedMemory.CreateViewAccessor(0, SHARED_MEMORY_SIZE))
            using (var buffer = new MemoryStream())
            {
                while (true)
                {
                    var total = accessor.ReadInt32(0);
                    var length = accessor.ReadInt32(sizeof(int));
                    if (total < 0 || length < 0 || length > SHARED_MEMORY_SIZE - HeaderSize || buffer.Length + length > total)
                    {
                        chunkReadEvent.Set();
                        throw new InvalidDataException("The shared memory does not hold a valid message chunk.");
                    }

                    var chunk = new byte[length];
                    accessor.ReadArray(HeaderSize, chunk, 0, length);
                    buffer.Write(chunk, 0, length);
                    chunkReadEvent.Set();

                    if (buffer.Length == total)
                    {
                        break;
                    }

                    if (!chunkWrittenEvent.WaitOne(RESPONSE_TIMEOUT_MS))
                    {
                        throw new TimeoutException("The other side did not write the next message chunk in time.");
                    }
                }

                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(buffer.ToArray()), SerializerSettings);
            }
        }
    }
}
