namespace Microsoft.CodeAnalysis;

/// <summary>
/// Any type this attribute marks is used only inside this assembly and is not meant for other
/// assemblies.
/// </summary>
internal sealed class EmbeddedAttribute : System.Attribute
{
}
