/*
 * A Serilog enricher that stamps every log event with an InstallScope property, PerUser or
 * PerMachine. The scope is decided once in the constructor from where the assembly sits on disk,
 * then reused for each event.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Serilog.Core;
using Serilog.Events;

namespace Strongbox.Serilog
{
    public class InstallScopeLogEnricher : ILogEventEnricher
    {
        private string _installScope;

        public InstallScopeLogEnricher() : this(Assembly.GetEntryAssembly())
        {

        }

        public InstallScopeLogEnricher(Assembly assembly)
        {
            // A location under the user profile folder, compared without regard to case, counts as
            // per-user. Any other location, for example a shared program folder, gives PerMachine.
            if (assembly.Location.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), StringComparison.InvariantCultureIgnoreCase))
            {
                _installScope = InstallScopes.PerUser;
            }
            else
            {
                _installScope = InstallScopes.PerMachine;
            }
        }

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            // Any exception is written to Trace and swallowed, so enrichment does not throw into
            // the logger.
            try
            {
                LogEventProperty property = propertyFactory.CreateProperty(CommonLogProperties.InstallScope, _installScope);
                logEvent.AddOrUpdateProperty(property);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception thrown while attempting to enrich serilog event. Message=" + ex.Message + ".");
            }
        }
    }
}
