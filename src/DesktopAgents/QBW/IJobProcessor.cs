/*
 * Extends the generic processor over QuickBooks connection metadata with a Process overload that
 * also takes a fault handler and yields collection state.
 */
using Strongbox.Agents;
using System.Threading;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    public interface IJobProcessor : IJobProcessor<QBConnectionMeta>
    {
        Task<DataCollectionState> Process(ConnectionAuthorization connectionAuth, ConnectionMetadata<QBConnectionMeta> connectionMetadata, DataCollectionRequest collectionRequest, IQBFaultHandler qBFaultHandler, CancellationToken cancellationToken = default);
    }
}
