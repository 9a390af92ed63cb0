// Stand-in for the SerilogMetrics package, which is not served: the BeginTimedOperation extension
// that the program calls, written from its calls.
using System;
using System.Diagnostics;
using Serilog.Events;

namespace Serilog
{
    public static class TimedOperationExtensions
    {
        /// <summary>
        /// Logs the start of an operation, and on disposal its end and how long it took; an operation
        /// that took longer than <paramref name="warnIfExceeds"/> is logged as a warning.
        /// </summary>
        public static IDisposable BeginTimedOperation(this ILogger logger, string description, string? identifier = null,
            LogEventLevel level = LogEventLevel.Information, TimeSpan? warnIfExceeds = null)
        {
            return new TimedOperation(logger, description, identifier ?? Guid.NewGuid().ToString("N"), level, warnIfExceeds);
        }

        private sealed class TimedOperation : IDisposable
        {
            private readonly ILogger _logger;
            private readonly string _description;
            private readonly string _identifier;
            private readonly LogEventLevel _level;
            private readonly TimeSpan? _warnIfExceeds;
            private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

            public TimedOperation(ILogger logger, string description, string identifier, LogEventLevel level, TimeSpan? warnIfExceeds)
            {
                _logger = logger;
                _description = description;
                _identifier = identifier;
                _level = level;
                _warnIfExceeds = warnIfExceeds;
                _logger.Write(_level, "Beginning operation {TimedOperationId}: {TimedOperationDescription}", _identifier, _description);
            }

            public void Dispose()
            {
                _stopwatch.Stop();
                var elapsed = _stopwatch.Elapsed;
                if (_warnIfExceeds.HasValue && elapsed > _warnIfExceeds.Value)
                {
                    _logger.Warning("Operation {TimedOperationId}: {TimedOperationDescription} exceeded the limit of {WarningLimit} by completing in {TimedOperationElapsed}",
                        _identifier, _description, _warnIfExceeds.Value, elapsed);
                }
                else
                {
                    _logger.Write(_level, "Completed operation {TimedOperationId}: {TimedOperationDescription} in {TimedOperationElapsed}",
                        _identifier, _description, elapsed);
                }
            }
        }
    }
}
