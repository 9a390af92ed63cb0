/*
 * Runs registered command handlers by id and keeps them in a thread-safe map. Register stores each
 * handler under its descriptor's id and can also dispatch an action that adds a status-menu entry
 * to the shared Redux store. Execute returns at once and does the lookup and the run on a new
 * foreground thread. Failures are logged, not thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MilaVo.QuickBooks.Redux;
using Redux;
using Serilog;
using Serilog.Context;
using Strongbox.Services.Implementation;
using ILogger = Serilog.ILogger;

namespace MilaVo.QuickBooks
{
    public class CommandsService : ServiceBase, ICommandExecutor, ICommandRegistration
    {
        /// <summary>
        /// Keyed by descriptor id. Registering the same id again replaces the earlier command.
        /// </summary>
        protected ConcurrentDictionary<Guid, Command> Commands = new ConcurrentDictionary<Guid, Command>();

        public CommandsService(IStore<ApplicationState> store, ILogger logger = null) : base(logger)
        {
            // A null store is rejected at construction, so Register can dispatch without a null
            // check.
            Store = store ?? throw new ApplicationException("store");
        }

        protected IStore<ApplicationState> Store { get; set; }

        public void Execute(Guid commandId)
        {
            var taskLogger = Logger.ForContext("MethodName", nameof(Execute));

            // Each call starts its own foreground thread, so the process stays alive until the
            // handler finishes. The lookup runs on that thread, not in the caller.
            new Thread(() =>
            {
                if (Commands.TryGetValue(commandId, out var command))
                {
                    // Both properties stay pushed only until the blocks end, so just the log
                    // events written while this command runs carry them.
                    using (LogContext.PushProperty("CommandId", command.Id))
                    using (LogContext.PushProperty("CommandLabel", command.Label))
                    {
                        taskLogger.Information("Attempting to execute the command '{CommandLabel}'.",
                            command.Label);
                        try
                        {
                            // If Handler is null, the null-conditional skips the whole chain.
                            // Otherwise GetResult blocks this thread until the task ends and
                            // rethrows its exception without wrapping it, for the catch below.
                            command.Handler?.Invoke(commandId).GetAwaiter().GetResult();
                        }
                        catch (Exception e)
                        {
                            taskLogger.Error(e,
                                "Failed to execute the command '{CommandLabel}' due to an exception.",
                                command.Label);
                        }
                    }

                    return;
                }

                taskLogger.Warning($"Unable to find a handler to execute the command with id={commandId}.", commandId);
            })
            {
                IsBackground = false
            }.Start();
        }

        public void Register(CommandDescriptor descriptor, Func<Guid, Task> handler)
        {
            var taskLogger = Logger.ForContext("MethodName", nameof(Register));

            Commands[descriptor.Id] = new Command(descriptor, handler);
            taskLogger.Information(
                "The command '{CommandLabel}' with id='{CommandId}' was successfully registered.",
                descriptor.Label, descriptor.Id);

            if (descriptor.IncludeInStatusMenu)
            {
                taskLogger.Information(
                    "Adding the command '{CommandLabel}' with id='{CommandId}' to the status icon menu.",
                    descriptor.Label, descriptor.Id);
                // The dispatch happens on every registration with this flag, including
                // re-registration of an existing id.
                Store.Dispatch(new AddStatusMenuOption(
                    descriptor.Id, descriptor.Label, descriptor.StatusMenuSortOrder));
            }
        }
    }
}
