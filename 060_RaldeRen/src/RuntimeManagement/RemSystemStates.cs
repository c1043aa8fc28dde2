/*
 * Flags for system, communication, UPS and redundancy states. Reset is 0, so it means that no flag
 * is set, and HasFlag(Reset) is always true.
 */
using RaldeRen.NetCommands;

namespace RaldeRen.RuntimeManagement;

[System.Flags]
public enum RemSystemStates
{
    Reset = 0,
    UpsPowerFailed = 256,
    UpsKernelStop = 512,
    UpsShutdown = 1024,
    SystemError = 1,
    SyncronisationOk = 2,
    CommunicationStartError = 4,
    CommunicationError = 8,
    CommunicationRequest = 16,
    CommunicationState = 32,
    RedundancyServerRunning = 64,
    RedundancyError = 4096,
    DefaultMaster = 65536,
    /// <summary>
    /// Flags combine by adding; for example, MasterState with ReadyForEvents gives 131072 + 8388608
    /// = 8519680.
    /// </summary>
    MasterState = 131072,
    MasterRequest = 262144,
    PreMaster = 524288,
    AbleForMaster = 1048576,
    ReadyForMaster = 2097152,
    SwitchMaster = 4194304,
    ReadyForEvents = 8388608,
    // Used by the runtime client link (088 ServerProxyRedundancy).
    StatusActiveStandby = 16777216
}
