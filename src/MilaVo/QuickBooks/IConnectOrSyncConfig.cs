namespace MilaVo.QuickBooks
{
    /// <summary>
    /// What ConnectOrSyncService reads from the settings: whether its feature is on, and the
    /// application name that titles its message boxes.
    /// </summary>
    public interface IConnectOrSyncConfig : IHaveFeatureConfig
    {
        string AppName { get; }
    }
}
