using System;

namespace System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    /// <summary>
    /// The number is kept in Version; the compiler places this attribute on the module.
    /// </summary>
    public RefSafetyRulesAttribute(int a) => Version = a;
}
