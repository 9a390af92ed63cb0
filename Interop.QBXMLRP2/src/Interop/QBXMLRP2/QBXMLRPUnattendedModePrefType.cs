/*
 * Numbering starts at 1: required is 1 and optional 2.
 */
namespace Interop.QBXMLRP2;

public enum QBXMLRPUnattendedModePrefType
{
    umpRequired = 1,
    umpOptional
}
