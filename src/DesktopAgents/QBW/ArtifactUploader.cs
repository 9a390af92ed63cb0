using Serilog;
using Strongbox.Services.Implementation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Uploads one artifact to the web service. The artifact's responses (one, or one per period
    /// of a report split by date) are sent one after another as the body of a single upload, which
    /// starts with the first response and takes each next one as QuickBooks produces it.
    /// </summary>
    public class ArtifactUploader : ServiceBase, IArtifactHandler
    {
        public ArtifactUploader(IArtifactsClient artifactsClient, ILogger logger = null)
            : base(logger)
        {
            ArtifactsClient = artifactsClient ?? throw new ArgumentNullException(nameof(artifactsClient));
        }

        protected IArtifactsClient ArtifactsClient { get; set; }

        public async Task Handle(IEnumerable<(string request, Stream response)> content, Guid jobId, Guid artifactId, Guid jobItemConfigId, string jobItemConfigName, CancellationToken cancellationToken = default)
        {
            var log = Logger.ForContext("MethodName", nameof(Handle));

            using (var body = new ConcatenatedStream(content.GetEnumerator(), log))
            {
                await ArtifactsClient.UploadArtifactAsync(jobId, artifactId, jobItemConfigId, jobItemConfigName, body, cancellationToken);
                log.Information("Uploaded {responseCount} QuickBooks response(s) as artifact {artifactId}.", body.StreamCount, artifactId);
            }
        }

        /// <summary>
        /// Reads the streams of the enumeration in turn, disposing each once it is read to the end.
        /// </summary>
        private sealed class ConcatenatedStream : Stream
        {
            private readonly IEnumerator<(string request, Stream response)> _responses;
            private readonly ILogger _log;
            private Stream _current;
            private bool _done;

            public ConcatenatedStream(IEnumerator<(string request, Stream response)> responses, ILogger log)
            {
                _responses = responses;
                _log = log;
            }

            public int StreamCount { get; private set; }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            public override int Read(byte[] buffer, int offset, int count)
            {
                while (!_done)
                {
                    if (_current == null)
                    {
                        // Blocks until QuickBooks has answered the next request or the enumeration ends.
                        if (!_responses.MoveNext())
                        {
                            _done = true;
                            break;
                        }
                        _log.Verbose("Uploading the response to {qbXmlRequest}.", _responses.Current.request);
                        _current = _responses.Current.response;
                        StreamCount++;
                    }
                    var read = _current.Read(buffer, offset, count);
                    if (read > 0)
                    {
                        return read;
                    }
                    _current.Dispose();
                    _current = null;
                }
                return 0;
            }

            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _current?.Dispose();
                    _current = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
