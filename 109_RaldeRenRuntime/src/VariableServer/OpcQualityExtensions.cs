/*
 * Maps a diagnostic value-change cause to the OPC quality stamped on the value: a stopped process
 * yields 192 and a communication fault yields 24.
 */
using System;
using RaldeRen.Driver;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.Runtime.VariableServer
{
    internal static class OpcQualityExtensions
    {
        public static OPCQuality ToOpcQuality(this DiagnosticValueChangeCauseQuality diagnosticValueChangeCause)
        {
            switch (diagnosticValueChangeCause)
            {
                case DiagnosticValueChangeCauseQuality.ProcessStopped:
                    // OPC quality "good"
                    return new OPCQuality(192);
                case DiagnosticValueChangeCauseQuality.CommunicationFault:
                    // OPC quality "bad, communication failure"
                    return new OPCQuality(24);
                default:
                    // Any other cause throws. A new enum member needs its own case here before it
                    // can be converted.
                    throw new ArgumentOutOfRangeException(nameof(diagnosticValueChangeCause));
            }
        }
    }
}
