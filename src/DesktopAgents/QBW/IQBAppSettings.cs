/*
 * Exposes an application identifier and display name as read-only values.
 */
namespace DesktopAgents.QBW
{
    public interface IQBAppSettings
    {
        string AppId { get; }
        string AppName { get; }
    }
}
