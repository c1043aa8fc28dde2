/*
 * Converts variable values between the kernel form and the displayed form using a display and a
 * process unit class. CalculateValue applies the display conversion first and then process
 * decimal-point scaling when reading from the kernel. ReverseCalculateValue applies the process
 * step first and then the display step when sending to the kernel.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
    public static class VariableValueCalculations
    {
        public static object CalculateValue(RemVariableInfo variableInfo, IUnitClass displayUnitClass, IUnitClass processUnitClass, object value)
        {
            if (variableInfo is null)
            {
                VariableManager.TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Production, VariableManagerDebugFlags.General, $"Cannot calculate value without variable info");

                // Without variable info there is no data type, so the value is returned
                // unconverted instead of throwing.
                return value;
            }

            // first apply display decpoint and offset calculations
            if (displayUnitClass != null)
            {
                value = displayUnitClass.CalculateValue(value, variableInfo.DataType);
            }

            // apply process decpoint calculations
            value = value?.CalculateDecPointValue(processUnitClass?.CurrentUnit?.DecPoint ?? 0, CalculatedDirection.ReadFromKernel, variableInfo.DataType);

            // The process step above runs even with no process unit class, using decimal point 0.
            // A null value skips it and is returned as null.
            return value;
        }

        public static object ReverseCalculateValue(RemVariableInfo variableInfo, IUnitClass displayUnitClass, IUnitClass processUnitClass, object value)
        {
            if (variableInfo is null)
            {
                VariableManager.TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Production, VariableManagerDebugFlags.General, $"Cannot calculate value without variable info");

                return value;
            }

            // first the process decpoint
            if (processUnitClass != null)
            {
                // Unlike the read path, this step is skipped when processUnitClass is null. A
                // missing current unit still falls back to decimal point 0.
                value = value?.CalculateDecPointValue(processUnitClass?.CurrentUnit?.DecPoint ?? 0, CalculatedDirection.SendToKernel, variableInfo.DataType);
            }

            // then the display offset and decpoint
            if (displayUnitClass != null)
            {
                value = displayUnitClass.ReverseCalculateValue(value, variableInfo.DataType);
            }

            return value;
        }
    }
}
