using System;
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Remote datatype for VariableTypeInfo, contains information about a variable
  /// </summary>
  public class RemVariableTypeInfo 
  {
    /// <summary>
    /// Handle of the variable
    /// </summary>
    [OrderAttribute(481)]
    public uint VariableHandle { get; set; }


    /// <summary>
    /// The value type
    /// </summary>
    [OrderAttribute(484)]
    public TypeCode Type { get; set; }

    /// <summary>
    /// Is the variable internal
    /// </summary>
    [OrderAttribute(487)]
    public bool IsClientInternal { get; set; }


    /// <summary>
    /// STRING-length
    /// </summary>
    [OrderAttribute(490)]
    public int StringLength { get; set; }


    /// <summary>
    /// ByteSize of all Structure-Members (-1 if no such Members exist)
    /// </summary>
    [OrderAttribute(493)]
    public int[] FieldSize { get; set; }


    /// <summary>
    /// ByteOffSet of all Structure-Members (-1 if no such Members exist)
    /// </summary>
    [OrderAttribute(496)]
    public int[] FieldOffset { get; set; }
    /// <summary>
    /// Reports whether the variable is an array. FieldSize and FieldOffset describe structure
    /// members, not array elements.
    /// </summary>
    [OrderAttribute(499)]
    public bool IsArray { get; set; }

   }
}
