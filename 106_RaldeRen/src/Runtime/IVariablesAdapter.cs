/*
 * Declares the runtime's variable access surface. It reads, writes, attaches and detaches
 * variables by numeric handle, and resolves handles to names and addresses. It also queries type
 * and unit information and switches group activation. Every call carries a RemClientInformation
 * that identifies the caller. GetVariableHandlesAsync turns names into handles, and those handles
 * feed the read, write, attach, detach, name, address and property calls.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// This is a regressive interface and will be removed in the future completely.
    /// </summary>
    public interface IVariablesAdapter
    {
        /// <summary>
        /// Reads values for handles obtained from GetVariableHandlesAsync, with two flags for cache
        /// bypass and synchronous driver use.
        /// </summary>
        Task<RemReadVariableValuesResult> ReadVariableValuesAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] hItems, bool bAvoidCache, bool useSyncDriverFunction);
        Task<RemWriteVariableValuesResult> WriteVariableValuesAsync(RuntimeManagement.RemClientInformation clientInfo, RemValueHandle[] variableHandles, bool useSyncDriverFunction);
        /// <summary>
        /// The change handler receives batches as arrays of RemVariableValueChange.
        /// </summary>
        void RegisterVariableValuesChangeHandler(RuntimeManagement.RemClientInformation clientInfo, Action<RemVariableValueChange[]> registeredValuesChanged);
        /// <summary>
        /// Takes only the client information and no handler, so registration is removed per client.
        /// </summary>
        void UnregisterVariableValuesChangeHandler(RuntimeManagement.RemClientInformation clientInfo);
        Task<RemAttachResult> AttachVariablesAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] variableHandles);
        Task<RemDetachResult> DetachVariablesAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] variableHandles);
        /// <summary>
        /// Takes handles like AttachVariablesAsync but returns a RemReadVariableValuesResult, the
        /// same type that ReadVariableValuesAsync returns.
        /// </summary>
        Task<RemReadVariableValuesResult> AttachAndReadAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] variableHandles);
        Task<System.UInt32[]> GetVariableHandlesAsync(RuntimeManagement.RemClientInformation clientInfo, string[] variableNames);
        Task<string[]> GetVariableNamesAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] hItems);
        Task<string[]> GetVariableAddressesAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] hItems);
        Task<bool[]> SetVariableAddressesAsync(RuntimeManagement.RemClientInformation clientInfo, RemHandleWithAddress[] adresses);
        Task<RemVariableInfo[]> GetFullVariableInfoAsync(RuntimeManagement.RemClientInformation clientInfo, string[] variableFullNames);
        Task<RemVariableTypeInfo[]> GetVariableTypeInfosAsync(RuntimeManagement.RemClientInformation clientInfo, string[] variableNames);
        /// <summary>
        /// variableNames is a UInt32 array, so it holds handles rather than names; the one
        /// propertyName applies to every handle.
        /// </summary>
        Task<object[]> GetPropertiesAsync(RuntimeManagement.RemClientInformation clientInfo, System.UInt32[] variableNames, string propertyName);
        /// <summary>
        /// The display and process unit classes are looked up by variable name rather than by
        /// handle.
        /// </summary>
        Task<RemUnitClass> GetDisplayUnitClassAsync(RuntimeManagement.RemClientInformation clientInfo, string variabelName);
        Task<RemUnitClass> GetProcessUnitClassAsync(RuntimeManagement.RemClientInformation clientInfo, string variableName);
        Task<int> GetUnitClassIdAsync(RuntimeManagement.RemClientInformation clientInfo, string unitName);
        /// <summary>
        /// The unit lookups here take int ids rather than names; GetUnitClassIdAsync maps a unit
        /// name to an int.
        /// </summary>
        Task<RemUnit> GetUnitAsync(RuntimeManagement.RemClientInformation clientInfo, int unitId, int switchId);
        Task<RemUnitClassSwitchInfo> GetUnitClassSwitchInfoAsync(RuntimeManagement.RemClientInformation clientInfo, int unitID);
        Task ChangeGroupActivationAsync(RuntimeManagement.RemClientInformation clientInfo, string activationKey, bool active);
    }
}
