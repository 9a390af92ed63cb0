namespace MilaVo.QuickBooks
{
    /// <summary>
    /// What this build of the program is called. It does not come from the settings file, so it
    /// can title an error even when the settings could not be read.
    /// </summary>
    public sealed class BuildConfig
    {
        public static BuildConfig Instance { get; } = new BuildConfig();

        public string QBAppName => "MilaVo QuickBooks";
    }
}
