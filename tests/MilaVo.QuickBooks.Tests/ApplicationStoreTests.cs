/*
 * Drives the application reducer through one company-file session by dispatching actions to a
 * Store and reading the latest state from LastState after each step. Opening the file sets
 * OpenCompany with no job. A connect or sync run then goes through pending, listening, started and
 * two progress reports. Completion sets both Complete and Success at 100, JobEventsFinished clears
 * the job, and closing the file moves it from OpenCompany to LastClosedCompany.
 */
using MilaVo.QuickBooks.Redux;
using Redux;
using Xunit;
using static MilaVo.QuickBooks.Redux.CurrentJob;

namespace MilaVo.QuickBooks.Tests;

public class ApplicationStoreTests
{
    [Fact]
    public void A_company_file_opened_synced_to_completion_and_closed()
    {
        var store = new Store<ApplicationState>(ApplicationReducer.Reduce, new ApplicationState());
        var state = new LastState();
        store.Subscribe(state);

        store.Dispatch(new CompanyFileOpened(@"C:\Books\acme.qbw", "QuickBooks Pro", "33", "0", "US"));
        Assert.Equal(@"C:\Books\acme.qbw", state.Value.OpenCompany.Value.FilePath);
        Assert.False(state.Value.CurrentJob.HasValue);

        var jobId = Guid.NewGuid();
        foreach (var action in new IAction[]
                 {
                     new ConnectOrSyncStarted(state.Value.OpenCompany.Value), new JobPendingConnection(), new JobListening(),
                     new JobStarted(jobId), new JobProgress(jobId, 40), new JobProgress(jobId, 30),
                 })
        {
            store.Dispatch(action);
        }
        Assert.Equal(JobState.InProgress, state.Value.CurrentJob.Value.State);
        // A later, lower report does not lower the progress: 40 and then 30 leaves 40.
        Assert.Equal(40, state.Value.CurrentJob.Value.Progress);

        store.Dispatch(new JobComplete(jobId, true));
        Assert.Equal(JobState.Complete | JobState.Success, state.Value.CurrentJob.Value.State);
        Assert.Equal(100, state.Value.CurrentJob.Value.Progress);

        store.Dispatch(new JobEventsFinished(jobId));
        Assert.False(state.Value.CurrentJob.HasValue);

        store.Dispatch(new CompanyFileClosed(@"C:\Books\acme.qbw", "QuickBooks Pro", "33", "0", "US"));
        Assert.False(state.Value.OpenCompany.HasValue);
        Assert.Equal(@"C:\Books\acme.qbw", state.Value.LastClosedCompany.Value.FilePath);
    }
}
