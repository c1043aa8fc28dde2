/*
 * Declares four enums used by driver and channel diagnostics: what caused a driver item's state to
 * change, which view of driver data to use, the quality reason for a value change, and the outcome
 * of a per-channel diagnostic call.
 */
namespace RaldeRen.RuntimeManagement.Diagnostics;

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DriverItemStateChangeSource
{
    NewData = 1,

    GroupActivation = 2,

    ItemAddress = 3,

    ItemActivation = 4,

    /// <summary>Same as <see cref="ItemActivation"/>.</summary>
    ActivationChange = ItemActivation,

    /// <summary>
    /// No member has the value 5, so casting 5 to this type gives an unnamed value.
    /// </summary>
    BadItem = 6,

    GoodItem = 7,
}

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DriverDiagnosticView
{
    /// <summary>
    /// Passed as diagnosticView to IDeviceDriverDiagnostics.LogDriverDiagnosticSnapshot.
    /// </summary>
    ReadElements = 0,

    ItemGroups = 1,

    FlatItems = 2,
}

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DiagnosticValueChangeCauseQuality
{
    Nothing = 0,

    CommunicationFault = 1,

    ProcessStopped = 2,
}

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DiagnosticChannelSuccess
{
    /// <summary>
    /// Returned by the callback add and remove methods of IDeviceDriverDiagnostics.
    /// </summary>
    Succeeded = 0,

    DoesNotExist = 1,

    DiagnosticsNotSupported = 2,
}
