// Stand-in for the SerilogMetrics package, which is not served: the BeginTimedOperation extension
// that the program calls, written from its calls. The log messages are this project's own.
using System;
using System.Diagnostics;
using Serilog.Events;

namespace Serilog
{
    public static class TimedOperationExtensions
    {
        /// <summary>
        /// Logs that a step started, and on disposal that it finished and how long it took; a step that
        /// took longer than <paramref name="warnIfExceeds"/> (some callers name it
        /// <paramref name="warningLimit"/>) is logged as a warning instead.
        /// </summary>
        public static IDisposable BeginTimedOperation(this ILogger logger, string description, string? identifier = null,
            LogEventLevel level = LogEventLevel.Information, TimeSpan? warnIfExceeds = null, TimeSpan? warningLimit = null)
        {
            return new TimedStep(logger, identifier, level, warnIfExceeds ?? warningLimit, description, description);
        }

        /// <summary>
        /// Logs <paramref name="beginMessage"/> when the step starts and <paramref name="completededMessage"/>
        /// with the time it took when it is disposed; a null message logs nothing for that step.
        /// </summary>
        public static IDisposable BeginTimedOperation(this ILogger logger, string? beginMessage, string? completededMessage)
        {
            return new TimedStep(logger, null, LogEventLevel.Information, null, beginMessage, completededMessage);
        }

        private sealed class TimedStep : IDisposable
        {
            private readonly ILogger _logger;
            private readonly string _id;
            private readonly LogEventLevel _level;
            private readonly TimeSpan? _limit;
            private readonly string? _endText;
            private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

            public TimedStep(ILogger logger, string? id, LogEventLevel level, TimeSpan? limit, string? beginText, string? endText)
            {
                _logger = logger;
                _id = id ?? Guid.NewGuid().ToString("N");
                _level = level;
                _limit = limit;
                _endText = endText;
                if (beginText != null)
                    _logger.Write(_level, "{Step} (started; step {StepId})", beginText, _id);
            }

            public void Dispose()
            {
                _stopwatch.Stop();
                var took = _stopwatch.Elapsed;
                if (_endText == null)
                    return;
                if (_limit.HasValue && took > _limit.Value)
                    _logger.Warning("{Step} (took {StepTime}, longer than the {StepLimit} it is allowed; step {StepId})",
                        _endText, took, _limit.Value, _id);
                else
                    _logger.Write(_level, "{Step} (done in {StepTime}; step {StepId})", _endText, took, _id);
            }
        }
    }
}
