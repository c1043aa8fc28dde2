/*
 * Contracts for a process variable and its unit classes. IVariable exposes a raw value and range
 * alongside converted ones, quality and timestamp, formatting data, and optional display and
 * process unit classes, and ToValue and ToRawValue convert between the two forms. It is itself an
 * IVariableValueChangeObserver, so it can be handed to IVariableManager.AttachAsync and receive
 * value changes through Update. IUnitClass converts a value in both directions for a given
 * TypeCode and announces its current unit through UnitChanged.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using RaldeRen.Resources;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.System.DataAccess.Contract;

namespace RaldeRen.Runtime.System.DataAccess
{
  public interface IUnitClass
  {
    string Name { get; }
    int Id { get; }
    RemUnitClassSwitchType SwitchType { get; }
    Unit CurrentUnit { get; }
    event EventHandler<Unit> UnitChanged;
    object CalculateValue(object normalizedValue, TypeCode dataType);
    object ReverseCalculateValue(object calculatedValue, TypeCode dataType);
  }

  public interface IVariable : IVariableValueChangeObserver
  {
    string Name { get; }
    object RawMinValue { get; }
    object RawMaxValue { get; }
    object MinValue { get; }
    object MaxValue { get; }
    object Value { get; set; }
    object RawValue { get; set; }
    DataQuality Quality { get; }
    string Text { get; }
    string LocalizableText { get; }
    bool IsQualityGood { get; }
    DateTime TimeStamp { get; }
    bool IsNumeric { get; }
    bool UseUnitConversion { get; set; }
    IUnitClass DisplayUnitClass { get; }
    IUnitClass ProcessUnitClass { get; }
    string UnitText { get; }
    int CalculatedDecPoint { get; }
    int DecPoint { get; }
    string Comment { get; }
    TypeCode RawTypeCode { get; }
    TypeCode TypeCode { get; }
    bool IsArray { get; }
    bool IsClientInternal { get; }
    string MinValueVariableName { get; }
    string MaxValueVariableName { get; }
    event EventHandler<VariableChangedEventArgs> Changed;
    /// <summary>
    /// Re-declared read-only here; through the observer interface the same property can also be
    /// set.
    /// </summary>
    bool IsAttached { get; }
    Task<bool> AttachAsync(bool useDeferredActivation = false);
    Task<bool> DetachAsync();
    object ToValue(Object valueObj);
    object ToRawValue(Object valueObj);
  }
}
