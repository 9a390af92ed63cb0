using Autofac;
using DesktopAgents;
using DesktopAgents.Common;
using DesktopAgents.QBW;
using Serilog;
using Serilog.Events;
using Strongbox.QBW.Types;
using Strongbox.Serilog;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks.Services
{
    /// <summary>
    /// Connects a dataset with the identity server, stores its metadata and reports listener
    /// status.
    /// </summary>
    public interface IConnectionService
    {
        /// <summary>
        /// Listens for connection authorization from identity server.
        /// Will throw an exception if identity server is unable to authorize the machine.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <exception cref="TaskCanceledException"></exception>
        /// <returns></returns>
        Task<ConnectionAuthorization> ConnectAsync(string datasetId, CompanyRet companyProfile = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Stores and sends <paramref name="datasetId"/>, <paramref name="datasetName"/> and
        /// <paramref name="listenerState"/> as metadata for the dataset.
        /// Will throw an exception if metadata cannot be sent or authorization is revoked.
        /// </summary>
        /// <returns></returns>
        Task<ConnectionMetadata<T>> UpdateConnection<T>(ConnectionAuthorization connectionAuth, string datasetId, string datasetName, ConnectionListenerState listenerState);

        /// <summary>
        /// Updates the status for the dataset connection with the atomic server.
        /// Should not throw any exceptions.
        /// </summary>
        /// <param name="listenerState"></param>
        /// <returns></returns>
        Task UpdateListenerState(ConnectionAuthorization connectionAuth, ConnectionListenerState listenerState);
    }
}
