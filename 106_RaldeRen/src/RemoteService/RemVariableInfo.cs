/*
 * Describes one variable as a plain settable record: comment, data type, string length, structure
 * field sizes and offsets, handle, full name and address, localizable text, attached parameter
 * values, limits, default and initial values, access right and two unit classes. It has no logic
 * of its own; each property carries an OrderAttribute from RaldeRen.NetCommands, with numbers
 * rising in declaration order.
 */
using System;
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  public class RemVariableInfo
  {
    [OrderAttribute(507)]
    public string Comment { get; set; }

    [OrderAttribute(510)]
    public TypeCode DataType { get; set; }

    [OrderAttribute(513)]
    public bool IsClientInternal { get; set; }

    [OrderAttribute(516)]
    public int StringLength { get; set; }

    [OrderAttribute(519)]
    public int[] FieldSizes { get; set; }

    [OrderAttribute(522)]
    public int[] FieldOffsets { get; set; }

    /// <summary>
    /// Display and process unit classes are held separately and may differ for the same variable.
    /// </summary>
    [OrderAttribute(525)]
    public RemUnitClass DisplayUnitClass { get; set; }

    [OrderAttribute(528)]
    public uint VariableHandle { get; set; }

    [OrderAttribute(531)]
    public string VariableFullName { get; set; }

    [OrderAttribute(534)]
    public string VariableAddress { get; set; }

    [OrderAttribute(537)]
    public string LocalizableText { get; set; }

    [OrderAttribute(540)]
    public RemParameterValue[] AttachedParameterValues { get; set; }

    /// <summary>
    /// Maximum and Minimum are RemDynamicValue, so each bound is either a fixed Value or, when
    /// VariableName is not empty, taken from another variable.
    /// </summary>
    [OrderAttribute(543)]
    public RemDynamicValue Maximum { get; set; }

    [OrderAttribute(546)]
    public RemDynamicValue Minimum { get; set; }

    [OrderAttribute(549)]
    public object DefaultValue { get; set; }

    [OrderAttribute(552)]
    public RemAccessRight AccessRight { get; set; }

    [OrderAttribute(555)]
    public RemUnitClass ProcessUnitClass { get; set; }

    [OrderAttribute(558)]
    public RemVariableValue InitialValue { get; set; }
    [OrderAttribute(561)]
    public bool IsArray { get; set; }  
  }
}
