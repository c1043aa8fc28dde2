/*
 * Contract for reading, writing and watching process variables by name. Values come back raw,
 * either as bare objects or as RemVariableValue records, one at a time or in batches, and every
 * raw-value and bit read takes avoidCache, which defaults to false. Writes come in bool-returning
 * forms and in forms that return RemWriteVariableValuesResult, and there are also bit-level reads
 * and writes addressed by bit number. Observers are attached or detached one at a time or in bulk,
 * and AttachAndGetRawValuesAsync both attaches them and returns values. Unit classes and units are
 * looked up by variable name, unit class name or numeric ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using static RaldeRen.Runtime.System.DataAccess.Contract;

namespace RaldeRen.Runtime.System.DataAccess
{
  public interface IVariableManager : ISystemManager
  {
    event EventHandler<ValuesChangedEventArgs> ValuesChanged;

    Task<string> GetVariableNameAsync(uint variableHandle);
    Task<RemVariableTypeInfo[]> GetVariableTypeInfosAsync(string[] variableNames);
    Task<IVariable> GetVariableAsync(string variableName);
    Task<IVariable[]> GetVariablesAsync(IEnumerable<string> variableNames);
    Task<RemVariableInfo> GetVariableInfoAsync(string variableFullName);
    Task<RemVariableInfo[]> GetVariableInfosAsync(IEnumerable<string> variableFullNames);


    Task<object> GetRawValueAsync(string variableName,
                                        bool avoidCache = false);
    Task<object[]> GetRawValuesAsync(string[] variableNames,
                                        bool avoidCache = false);

    Task<bool> SetRawValueAsync(string variableName, object newValue);
    /// <summary>
    /// Names and values travel as two separate arrays here, whereas SetRawVariableValuesAsync keeps
    /// each name with its value in one tuple.
    /// </summary>
    Task<bool[]> SetRawValuesAsync(string[] variableNames, object[] newValues);

    Task<RemWriteVariableValuesResult> SetRawVariableValueAsync(string variableName,
                                    object newValue);
    Task<RemWriteVariableValuesResult> SetRawVariableValuesAsync((string variableName, object newValue)[] variabeValues);


    Task<RemVariableValue> GetRawVariableValueAsync(string variableName,
                                        bool avoidCache = false);
    Task<RemVariableValue[]> GetRawVariableValuesAsync(string[] variableNames,
                                        bool avoidCache = false);

    Task<bool> GetBitAsync(string variableName, int bitNumber, bool avoidCache = false);
    Task<bool> SetBitAsync(string variableName, int bitNumber, bool newValue);
    /// <summary>For single bit</summary>
    Task<RemWriteVariableValuesResult> SetVariableBitAsync(string variableName, int bitNumber, bool newValue);
    /// <summary>
    /// For more than one bit - beware of variablenames and bits repeated in collection, results are undefined
    /// </summary>
    /// <param name="variableBitInfos">variablename and bitnumber with value</param>
    /// <returns></returns>
    Task<RemWriteVariableValuesResult> SetVariableBitsAsync((string variableName, int bitNumber, bool newValue)[] variableBitInfos);

    Task<bool> AttachAsync(IEnumerable<IVariableValueChangeObserver> changeObservers);
    /// <summary>
    /// Only this single-observer overload takes useDeferredActivation, which defaults to false; the
    /// bulk overload has no such option.
    /// </summary>
    Task<bool> AttachAsync(IVariableValueChangeObserver changeObserver, bool useDeferredActivation = false);
    Task<RemVariableValue[]> AttachAndGetRawValuesAsync(IEnumerable<IVariableValueChangeObserver> changeObservers);
    Task<bool> DetachAsync(IEnumerable<IVariableValueChangeObserver> changeObservers);
    Task<bool> DetachAsync(IVariableValueChangeObserver changeObserver);

    Task<IUnitClass> GetDisplayUnitClassAsync(string variableName);
    Task<IUnitClass> GetProcessUnitClassAsync(string variableName);
    Task<IUnitClass> GetDisplayUnitClassByNameAsync(string unitClassName);

    /// <summary>
    /// Looked up by two integers, a unit id and a switch id, rather than by name.
    /// </summary>
    Task<RemUnit> GetUnitAsync(int unitID, int switchID);

    Task<string> GetVariableAddressAsync(string variableName);
  }
}
