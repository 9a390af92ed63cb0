namespace MilaVo.QuickBooks
{
    /// <summary>
    /// Base for every action's arguments so StartServices can be called on any of them.
    /// </summary>
    public class ProgramArguments
    {
    }
}
