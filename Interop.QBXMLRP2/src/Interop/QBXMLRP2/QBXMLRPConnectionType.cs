/*
 * Passed to OpenConnection2 and read from ConnectionType, numbered from unknown = 0.
 */
namespace Interop.QBXMLRP2;

public enum QBXMLRPConnectionType
{
    unknown,
    localQBD,
    remoteQBD,
    localQBDLaunchUI,
    remoteQBOE
}
