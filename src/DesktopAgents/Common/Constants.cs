namespace DesktopAgents.Common
{
    public static class Constants
    {
        public static class LogEnrichers
        {
            /// <summary>
            /// The log property naming the method that wrote an entry; the same key as
            /// Strongbox.Serilog.CommonLogProperties.MethodName.
            /// </summary>
            public const string MethodName = Strongbox.Serilog.CommonLogProperties.MethodName;
        }
    }
}
