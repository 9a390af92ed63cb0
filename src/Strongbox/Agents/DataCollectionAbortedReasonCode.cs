/*
 * The reasons a collection can be aborted. They are serialized by name, so renaming a member
 * changes the emitted JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json.Converters;

namespace Strongbox.Agents
{
    public enum DataCollectionAbortedReasonCode
    {
        DatasourceUnavailable,
        ConnectionRequiresAuth,
        ConnectionRequired,
        Cancelled,
        RequiresUserInteraction,
        UserActionMightBeRequired
    }
}
