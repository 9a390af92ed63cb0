/*
 * Values for BeginSession's reqFileMode, sent as ints 0, 1 and 2.
 */
namespace Interop.QBXMLRP2;

using System.Runtime.InteropServices;

[Guid("1BF2FE55-3BE7-44F7-AEC4-157814B73ADB")]
public enum QBFileMode
{
    qbFileOpenSingleUser,
    qbFileOpenMultiUser,
    qbFileOpenDoNotCare
}
