/*
 * Tests connection handling against QuickBooksStandIn and against a QBConnectionManagerV2 that is
 * given a BusyOnceProcessor. A missing company file surfaces as a COMException, a busy reply is
 * sent again once, and a connection that takes over a minute fails before the session's consumer
 * runs.
 */
using System.Runtime.InteropServices;
using DesktopAgents.QBW;
using DesktopAgents.QBW.Implementation;
using Interop.QBXMLRP2;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

[Collection(QuickBooksStandInCollection.Name)]
public class QBConnectionManagerTests
{
    /// <summary>
    /// A minimal qbXML HostQuery request that the retry test sends through the session.
    /// </summary>
    private const string HostQuery = "<?xml version=\"1.0\" encoding=\"utf-8\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"continueOnError\"><HostQueryRq requestID=\"1\" /></QBXMLMsgsRq></QBXML>";

    [Fact]
    public async Task UseSession_throws_QuickBooks_error_when_no_company_file_is_open()
    {
        // Points QBSTUB_COMPANY_FILE at a fresh file name in the temp folder, and the finally
        // block clears it so later tests in the collection see it unset.
        Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.xml"));
        try
        {
            var error = await Assert.ThrowsAsync<COMException>(() => new QBConnectionManager(new TestSettings()).UseSession(r => { }));
            Assert.Equal(0x80040417u, error.GetHResult());
        }
        finally
        {
            Environment.SetEnvironmentVariable("QBSTUB_COMPANY_FILE", null);
        }
    }

    [Fact]
    public async Task A_request_QuickBooks_is_too_busy_for_is_sent_again()
    {
        var processor = new BusyOnceProcessor();
        // The factory returns the same processor whatever it is asked for, and disableRetryDelays
        // lets the retry happen without waiting.
        var manager = new QBConnectionManagerV2(new TestSettings(), _ => (processor, null), disableRetryDelays: true);

        var response = await manager.UseSession("", r =>
        {
            // The response is disposed once its text has been read.
            using var answer = r.ProcessRequest(HostQuery);
            return answer.ToString();
        });

        Assert.Equal(BusyOnceProcessor.Answer, response);
        // Two calls are expected: the one that got the busy failure and the retry that got the
        // answer.
        Assert.Equal(2, processor.Requests);
    }

    [Fact]
    public async Task UseSession_fails_when_QuickBooks_takes_over_a_minute_to_connect()
    {
        // OpenConnection2 sleeps for 61 seconds, which is past the one-minute limit that the test
        // name states.
        var processor = new BusyOnceProcessor { ConnectTime = TimeSpan.FromSeconds(61) };
        var manager = new QBConnectionManagerV2(new TestSettings(), _ => (processor, null), disableRetryDelays: true);
        var consumed = false;

        await Assert.ThrowsAsync<ApplicationException>(() => Task.Run(() => manager.UseSession("", r => { consumed = true; })));

        // The consumer must not run when connecting fails.
        Assert.False(consumed);
    }

    /// <summary>
    /// A request processor that takes ConnectTime to open a connection, and whose first request
    /// gets QuickBooks' "busy" error and whose next ones are answered.
    /// </summary>
    private sealed class BusyOnceProcessor : IRequestProcessor5
    {
        public const string Answer = "<?xml version=\"1.0\" ?><QBXML><QBXMLMsgsRs><HostQueryRs requestID=\"1\" statusCode=\"0\" /></QBXMLMsgsRs></QBXML>";

        /// <summary>
        /// Counts every call to ProcessRequest, including the first one that fails.
        /// </summary>
        public int Requests { get; private set; }
        public TimeSpan ConnectTime { get; init; }

        public IntPtr ProcessRequest(string ticket, string inputRequest)
        {
            // The prefix increment counts the call before the check, so only the first call
            // throws.
            if (++Requests == 1)
                throw new COMException("QuickBooks is busy.", unchecked((int)0x80040424));
            // Returns the answer as a newly allocated BSTR pointer.
            return Marshal.StringToBSTR(Answer);
        }

        public void OpenConnection(string appID, string appName) { }
        public void OpenConnection2(string appID, string appName, QBXMLRPConnectionType connPref) => Thread.Sleep(ConnectTime);
        public void CloseConnection() { }
        public string BeginSession(string qbFileName, QBFileMode reqFileMode) => "ticket";
        public void EndSession(string ticket) { }
        public string GetCurrentCompanyFileName(string ticket) => "company.qbw";
        public short MajorVersion => 34;
        public short MinorVersion => 0;
        public QBXMLRPReleaseLevel ReleaseLevel => QBXMLRPReleaseLevel.release;
        public short ReleaseNumber => 1;
        public string[] get_QBXMLVersionsForSession(string ticket) => new[] { "13.0" };
        public QBXMLRPConnectionType ConnectionType => QBXMLRPConnectionType.localQBD;
        public IntPtr ProcessSubscription(string inputRequest) => throw new NotSupportedException();
        public string[] QBXMLVersionsForSubscription => new[] { "13.0" };
        public IAuthPreferences AuthPreferences => null;
        public string GetQBLastError() => string.Empty;
    }
}
