/*
 * Checks a QuickBooks XML response for a requested item, also reporting an event name and
 * description.
 */
using DesktopAgents;
using Strongbox.Agents;

namespace DesktopAgents.QBW
{
    public interface IQBResponseValidator
    {
        bool Validate(BstrToUtf8Stream xmlResponse, RequestedItem requestedItem, out string eventName, out string eventDescription);
    }
}
