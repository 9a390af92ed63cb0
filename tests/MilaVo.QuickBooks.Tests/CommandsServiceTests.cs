/*
 * Tests CommandsService with a real Store. A registered command runs with its own id when
 * executed, and its label becomes the single status-icon menu option. Executing an unknown id logs
 * a warning and runs nothing. Both tests wait on a TaskCompletionSource with a ten-second limit,
 * because the handler or the warning may arrive after Execute returns.
 */
using MilaVo.QuickBooks.Redux;
using Redux;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class CommandsServiceTests
{
    private static readonly CommandDescriptor Sync = new(Guid.NewGuid(), "Sync now", true, 1);

    [Fact]
    public async Task Runs_a_registered_command_with_its_id_and_puts_it_in_the_status_menu()
    {
        var store = new Store<ApplicationState>(ApplicationReducer.Reduce, new ApplicationState());
        var state = new LastState();
        store.Subscribe(state);
        var ran = new TaskCompletionSource<Guid>();
        var commands = new CommandsService(store);

        commands.Register(Sync, id => { ran.SetResult(id); return Task.CompletedTask; });
        commands.Execute(Sync.Id);

        Assert.Equal(Sync.Id, await ran.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal("Sync now", Assert.Single(state.Value.StatusIcon.MenuOptions).Label);
    }

    [Fact]
    public async Task Ignores_an_unknown_command_id()
    {
        var warned = new TaskCompletionSource<LogEvent>();
        var logger = new LoggerConfiguration().WriteTo.Sink(new WarningSink(warned)).CreateLogger();
        var ran = false;
        var commands = new CommandsService(new Store<ApplicationState>(ApplicationReducer.Reduce, new ApplicationState()), logger);
        commands.Register(Sync, _ => { ran = true; return Task.CompletedTask; });

        commands.Execute(Guid.NewGuid());

        // Awaiting the warning first means ran is checked only after the service has dealt with
        // the unknown id; a missing warning fails as a timeout.
        await warned.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.False(ran);
    }

    /// <summary>
    /// Completes warned with the first warning-level event; TrySetResult ignores later ones, and
    /// events of other levels pass through.
    /// </summary>
    private sealed class WarningSink(TaskCompletionSource<LogEvent> warned) : ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            if (logEvent.Level == LogEventLevel.Warning) warned.TrySetResult(logEvent);
        }
    }
}
