/*
 * Contract for reading a QuickBooks company file's profile and file name, and for reading and
 * writing its last-synced timestamp. Each call accepts an optional fault handler.
 */
using Autofac;
using DesktopAgents.Common;
using DesktopAgents;
using DesktopAgents.QBW;
using MilaVo.QuickBooks.Services;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using Serilog;
using Strongbox.QBW.Types;
using Strongbox.Serilog;
using Strongbox.Services.Implementation;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;
using static DesktopAgents.Common.Constants;

namespace MilaVo.QuickBooks.Services
{
    public interface IQBCompanyFileService
    {
        Task<(CompanyRet CompanyRet, string FileName)> GetCompanyInfo(string companyFilePath, DesktopAgents.QBW.IQBFaultHandler faultHandler = null);
        /// <summary>
        /// The path defaults to null. The nullable result allows for a file that has no sync time
        /// recorded.
        /// </summary>
        Task<DateTimeOffset?> GetLastSyncedTimestamp(string companyFilePath = null, DesktopAgents.QBW.IQBFaultHandler faultHandler = null);
        Task SetLastSyncedTimestamp(DateTimeOffset lastSyncTime, string companyFilePath = null, DesktopAgents.QBW.IQBFaultHandler faultHandler = null);
    }
}
