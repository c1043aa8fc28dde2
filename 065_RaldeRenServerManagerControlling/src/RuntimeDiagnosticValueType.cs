/*
 * Plain data holders for diagnostic values. DiagnosticReadableValue is returned by cache reads,
 * DiagnosticValueChange adds the change source, and DiagnosticWritableValue is converted through
 * ToRemDiagnosticWritableValue before a cache write.
 */
using System;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.ServerManager.Controlling;
public class DiagnosticReadableValue
{
    public object Value { get; set; }
    public string QualityInfo { get; set; }
    public DateTime Timestamp { get; set; }
    public string VariableName { get; set; }
    public bool Active { get; set; }
    public string CurrentProcessUnit { get; set; }
}
public class DiagnosticValueChange : DiagnosticReadableValue
{
    public string ChangeSourceInfo { get; set; }
}
public class DiagnosticWritableValue
{
    public DiagnosticWritableValue() { }
    public DiagnosticWritableValue(string variableName, object value)
    {
        VariableName = variableName;
        Value = value;
    }
    public string VariableName { get; set; }
    public object Value { get; set; }
    /// <summary>
    /// Both optional fields stay null when the two-argument constructor is used.
    /// </summary>
    public DiagnosticValueChangeCauseQuality? QualityChangeCause { get; set; }
    public DateTime? Timestamp { get; set; }
}
