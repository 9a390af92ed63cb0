using Strongbox.Agents;
using System.Threading;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Collects the data a job asks for from the connection described by its metadata and hands it
    /// to the web service.
    /// </summary>
    public interface IJobProcessor<T>
    {
        Task Process(ConnectionAuthorization connectionAuth, ConnectionMetadata<T> connectionMetadata, DataCollectionRequest collectionRequest, CancellationToken cancellationToken = default);
    }
}
