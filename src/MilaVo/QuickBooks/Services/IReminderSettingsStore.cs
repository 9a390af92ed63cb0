/*
 * Async contract for loading and saving reminder settings. Get returns an Optional, so missing
 * settings can be reported without null.
 */
using Autofac;
using DesktopAgents.Common;
using Serilog;
using Strongbox.Serilog;
using Strongbox.Services.Implementation;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks.Services
{
    public interface IReminderSettingsStore
    {
        Task<Optional<ReminderSettings>> Get();

        Task Save(ReminderSettings settings);
    }
}
