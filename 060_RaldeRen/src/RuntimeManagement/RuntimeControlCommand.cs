/*
 * Command codes: None is 0 and Error 1, then InitiateStart jumps to 6 and InitiateStop is 7, so 2
 * to 5 have no name.
 */
namespace RaldeRen.RuntimeManagement;

public enum RuntimeControlCommand
{
    None,

    Error,

    InitiateStart = 6,

    InitiateStop = 7,
}
