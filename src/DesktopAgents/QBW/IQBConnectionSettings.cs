namespace DesktopAgents.QBW
{
    /// <summary>
    /// What the connection manager needs to open a connection: the application's ID and name.
    /// </summary>
    public interface IQBConnectionSettings : IQBAppSettings
    {
    }
}
