namespace System.Runtime.CompilerServices;

internal sealed partial class RefSafetyRulesAttribute
{
    /// <summary>
    /// The ref-safety rules version the module was compiled with; the constructor sets it.
    /// </summary>
    public readonly int Version;
}
