/*
 * Sets and reads device driver variable values in batches, with each call returning one async
 * operation over a result array.
 */
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public interface IDeviceVariableDiagnostics
    {
        IAsyncOperation<SetDeviceDriverVariableValueResult[]> SetValues(DeviceDriverVariableValue[] deviceDriverVariableValues);
        IAsyncOperation<DeviceDriverVariableResult[]> GeValue(string[] variableFullNames);
    }
}
