/*
 * Client access modes with explicit values 0 to 11, after which Programmer and Signal follow
 * implicitly as 12 and 13. RemClientInformation.AccessMode holds a value of this type.
 */
using System.Reflection;

namespace RaldeRen.RuntimeManagement;

[Obfuscation(ApplyToMembers = false, Feature = "renaming")]
public enum RemClientAccessMode
{
    Full = 0,
    Viewer = 1,
    RemoteFull = 2,
    RemoteView = 3,
    Diagnostic = 4,
    Trend = 5,
    WebFull = 6,
    WebViewer = 7,
    OpcUaServer = 8,

    System = 9,

    LocalWindow = 10,
    LimitedControl = 11,
    // Used by the MDB project runtime (110).
    Programmer,
    Signal
}
