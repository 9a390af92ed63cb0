/*
 * Numbering starts at 1: required is 1, optional 2, not needed 3.
 */
namespace Interop.QBXMLRP2;

public enum QBXMLRPPersonalDataPrefType
{
    pdpRequired = 1,
    pdpOptional,
    pdpNotNeeded
}
