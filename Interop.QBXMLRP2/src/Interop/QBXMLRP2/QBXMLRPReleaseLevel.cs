/*
 * Reported by ReleaseLevel, numbered from preAlpha = 0 to release = 3.
 */
namespace Interop.QBXMLRP2;

public enum QBXMLRPReleaseLevel
{
    preAlpha,
    alpha,
    beta,
    release
}
