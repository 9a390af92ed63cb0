using System.IO.MemoryMappedFiles;
using DesktopAgents.Services.Implementation;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// The chunked exchange that IPCServer and IPCClient share, over unnamed memory and events, since
/// named ones cannot be opened here.
/// </summary>
public class IPCTests : IPCBase
{
    [Fact]
    public void A_message_crosses_in_chunks_and_a_reply_nobody_reads_is_not_read_back_as_a_request()
    {
        using var sharedMemory = MemoryMappedFile.CreateNew(null, SHARED_MEMORY_SIZE);
        using var chunkWritten = new AutoResetEvent(false);
        using var chunkRead = new AutoResetEvent(false);
        var request = new string('r', 3 * SHARED_MEMORY_SIZE);

        var server = Task.Run(() =>
        {
            chunkWritten.WaitOne();
            return ReadChunks<object>(sharedMemory, chunkWritten, chunkRead);
        });
        WriteChunks(request, sharedMemory, chunkWritten, chunkRead);
        Assert.Equal(request, server.Result);

        // The client has gone: the reply times out and leaves no message waiting for the server.
        Assert.Throws<TimeoutException>(() => WriteChunks("reply", sharedMemory, chunkWritten, chunkRead));
        Assert.False(chunkWritten.WaitOne(0));
    }

    [Fact]
    public void A_server_that_cannot_open_its_named_memory_and_events_fails_to_start_and_the_process_goes_on()
    {
        using var server = new IPCServer();

        Assert.Throws<ApplicationException>(() => server.Start(Guid.NewGuid().ToString(), message => message));
    }
}
