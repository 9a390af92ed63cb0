/*
 * Declares the contracts for reaching the SDK: a connection manager that checks authorization and
 * lends either a subscriptions processor or a company-file session processor to a caller's
 * callback, a fault hook for COM errors, and a factory for scratch streams. Callers never hold a
 * processor directly. They pass an Action or Func, and the manager's returned Task completes with
 * the callback's result.
 */
using Serilog;
using Strongbox.QBW;
using Strongbox.Services;
using Strongbox.Services.Implementation;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    public interface IQBConnectionManager
    {
        Task<bool> EnsureAuthorized(bool? writeAccess = null, bool? requireUnattended = null, bool? requirePersonalData = null);
        Task UseConnection(Action<IQBSubscriptionsProcessor> consumeConnection, IQBFaultHandler faultHandler = null);
        Task<T> UseConnection<T>(Func<IQBSubscriptionsProcessor, T> consumeConnection, IQBFaultHandler faultHandler = null);
        Task<T> UseSession<T>(string companyFilePath, Func<IQBRequestProcessor, T> consumeConnection, IQBFaultHandler faultHandler = null);
        Task<T> UseSession<T>(Func<IQBRequestProcessor, T> consumeConnection, IQBFaultHandler faultHandler = null);
        Task UseSession(string companyFilePath, Action<IQBRequestProcessor> consumeConnection, IQBFaultHandler faultHandler = null);
        Task UseSession(Action<IQBRequestProcessor> consumeConnection, IQBFaultHandler faultHandler = null);
    }

    public interface IQBFaultHandler
    {
        /// <summary>
        /// Receives COM failures raised while a connection or session is in use; the bool result is
        /// awaited, so a handler may do asynchronous work before answering.
        /// </summary>
        Task<bool> Handle(System.Runtime.InteropServices.COMException exception);
    }

    public interface IQBRequestProcessor
    {
        BstrStream ProcessRequest(string xmlRequest);
        (int Major, int Minor) DefaultSdkVersion { get; }
        ResponseT ProcessRequest<RequestT, ResponseT>(RequestT request, (int Major, int Minor)? sdkVersion = null)
            where RequestT : class, IQBMessageRequest
            where ResponseT : class, IQBMessageResponse;
        string CompanyFilePath { get; }
    }


    public interface IQBSubscriptionsProcessor
    {
        BstrStream ProcessRequest(string xmlSubscriptionRequest);
        ResponseT ProcessRequest<RequestT, ResponseT>(RequestT request, (int Major, int Minor)? sdkVersion = null)
            where RequestT : class, IQBSubscriptionRequest
            where ResponseT : class, IQBSubscriptionResponse;
    }

    public interface ITemporaryDataStreamFactory
    {
        System.IO.Stream CreateTemporaryDataStream();
    }
}
