/*
 * Declares a handler that consumes one artifact's request/response stream pairs, tagged with job,
 * artifact and item config identifiers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    public interface IArtifactHandler
    {
        Task Handle(IEnumerable<(string request, Stream response)> content, Guid jobId, Guid artifactId, Guid jobItemConfigId, string jobItemConfigName, CancellationToken cancellationToken = default);
    }
}
