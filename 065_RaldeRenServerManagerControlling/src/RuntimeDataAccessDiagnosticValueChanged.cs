/*
 * Event argument types for diagnostic changes, carrying a single value, a batch of values with
 * their change sources, or a set of group infos.
 */
using System;

namespace RaldeRen.ServerManager.Controlling;
public class DiagnosticValueChangedEventArgs : EventArgs
{
    public string ChangeSourceInfo { get; set; }
    public DiagnosticReadableValue Value { get; set; }
}
public class DiagnosticValuesChangedEventArgs : EventArgs
{
    public DiagnosticValueChange[] Values { get; set; }
}
public class DiagnosticGroupInfoChangedEventArgs : EventArgs
{
    public DiagnosticGroupInfo[] GroupInfos { get; set; }
}
