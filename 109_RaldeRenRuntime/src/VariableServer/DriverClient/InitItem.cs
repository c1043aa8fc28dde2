using System;
using System.Linq;

using RaldeRen.Extensions;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.VariableServer.VariableObjects;

using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary> 
  /// Represents an item value. 
  /// </summary> 
  public class InitItem : VR.IInitItem, VR.IInitItem2
  {
    /// <summary>
    /// Builds the driver-side definition of one variable, copying layout, access rights and handles
    /// from the variable object.
    /// </summary>
    public static VR.IInitItem2 Create<TDef, TP>(VariableObject<TDef, TP> variable, System.Collections.Generic.IEnumerable<VR.IInitItem> members = null)
      where TDef : VariableBase<TP>
      where TP : class
    {
      var def = variable.Definition;
      var ad = variable.ArrayDimensions;

      // A variable without array dimensions gets an empty dimension array, so ArrayDimension is 0
      // for scalars.
      var item = new InitItem(ad == null ? null : ad.ToArray())
      {
        Active = variable.AlwaysActive,
        ExternalDataTypeName = variable.ExternalDataTypeName,
        Namespace = variable.VariableInstance.AccessPath,
        TrackType = variable.TrackingHandler.ToTrackType(),
        StringLength = (variable.OriginalDataType == TypeCode.String) ? variable.StringLen : -1,
        Address = variable.PlcAddress,
        ClientHandle = (int)variable.VariableHandle,
        OPCType = ProcessValueTypeHelper.ToOpcDataTypes(variable.OriginalDataType, variable.IsArray),
        AliasFullName = variable.FullName,
        IsReadEnabled = variable.VariableInstance.Access == AccessRight.Read || variable.VariableInstance.Access == AccessRight.ReadWrite,
        ReadOnce = variable.VariableInstance.Access == AccessRight.ReadOnce,
        IsWriteEnabled = variable.VariableInstance.Access == AccessRight.Write || variable.VariableInstance.Access == AccessRight.ReadWrite || variable.VariableInstance.Access == AccessRight.ReadOnce,
        StructureName = variable.Struct,
        Offset = variable.Offset,
        BitNumber = variable.BitNumber,
        HasByteOffset = variable.HasByteOffset,
      };

      // Members is never null after Create; scalars get an empty array.
      item.Members = members != null ? members.ToArray() : Array.Empty<VR.IInitItem>();

      return item;
    }

    private readonly ArrayDimension[] arrayDimensions;
    private InitItem(ArrayDimension[] arrayDimensions = null)
    {
      // Never null, so the array properties below can enumerate it without a check.
      this.arrayDimensions = arrayDimensions ?? Array.Empty<ArrayDimension>();
    }
    /// <summary> 
    /// Gets or sets a value indicating whether the item will be Activated. 
    /// </summary> 
    public System.Boolean Active
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets a value indicating the address of the VariableServer item 
    /// </summary> 
    public System.String Address
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets a value indicating the Array Dim for the item 
    /// </summary> 
    public int ArrayDimension
    {
      // Number of dimensions, not number of elements; for example two dimensions of 10 and 5 give
      // 2.
      get { return this.arrayDimensions.Length; }
    }

    /// <summary> 
    /// Gets the element size in a defined dimension. 
    /// </summary>
    public System.Int32[] ArraySizes
    {
      get { return this.arrayDimensions.Select(ai => ai.Length).ToArray(); } 
      // Sizes come only from the dimensions passed to the constructor.
      set { throw new ApplicationException("ArraySizes cannot be set by property"); }
    }

    /// <summary> 
    /// Gets the start offset in a defined dimension. 
    /// </summary> 
    public System.Int32[] ArrayStartOffsets
    {
      get { return this.arrayDimensions.Select(ai => ai.Offset).ToArray(); }
    }

    /// <summary> 
    /// Gets the position of a bit 
    /// </summary> 
    public int BitNumber { get; private set; }

    /// <summary> 
    /// Gets or sets the client handle for the item 
    /// </summary> 
    public int ClientHandle
    {
      get;
      set;
    }

    /// <summary> 
    /// Returns true if a definition of item contains a byte offset. 
    /// </summary> 
    public bool HasByteOffset { get; private set; }

    /// <summary> 
    /// Gets or sets members of a structured item 
    /// </summary> 
    public VR.IInitItem[] Members
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets the offset of the item 
    /// </summary> 
    public int Offset
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets the OPC data type of the item 
    /// </summary> 
    public VR.OPCDataTypes OPCType
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets the result of the Init item 
    /// </summary> 
    public VR.InitSuccess Result
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets the handle for the item 
    /// </summary> 
    public int ServerHandle
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets length of a string item 
    /// </summary> 
    public int StringLength
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets any structure name of the item the object is bound to. 
    /// </summary> 
    public string StructureName
    {
      get;
      private set;
    }

    /// <summary> 
    /// Gets the type of tracking: MaxTime, MinTime, OnChange, OnStart and None 
    /// </summary> 
    public string TrackType { get; set; }

    /// <summary> 
    /// Namespace of ProcessVariable. 
    /// </summary> 
    public string Namespace { get; private set; }

    /// <summary> 
    /// Gets the alias full name. Format "StructInstance.ArrayInstance.MemberInstance" 
    /// </summary> 
    public string AliasFullName { get; private set; }

    /// <summary> 
    /// Gets the IsWriteEnabled property. 
    /// </summary> 
    public bool IsWriteEnabled { get; private set; }

    /// <summary> 
    /// Gets the IsReadEnabled property. 
    /// </summary> 
    public bool IsReadEnabled { get; private set; }

    /// <summary> 
    /// Gets the ReadOnce property. 
    /// </summary> 
    public bool ReadOnce { get; private set; }

    /// <summary>
    /// External data type name.
    /// </summary>
    public string ExternalDataTypeName { get; private set; }


    public override string ToString()
    {
      // Items with members are shown as structures with their member count; others show their OPC
      // type.
      if (this.Members != null && this.Members.IsNotNullOrEmpty())
      {
        return string.Format("Structure={0}|Adr={1}|Members={2}|Type={3}{4}|CntHdl={5}|SvrHdl={6}|Active={7}",
          this.AliasFullName, this.Address, this.Members.Length,
          this.StructureName, arrayDimensions.ToText(),
          this.ClientHandle, this.ServerHandle, this.Active);
      }

      return string.Format("Item={0}|Adr={1}|Type={2}{3}|CntHdl={4}|SvrHdl={5}|Active={6}",
        this.AliasFullName, this.Address,
        this.OPCType, arrayDimensions.ToText(),
        this.ClientHandle, this.ServerHandle, this.Active);
    }
  }

  internal static class ArrayDimensionExtensions
  {
    public static string ToText(this ArrayDimension[] arrayDimensions)
    {
      // Scalars get no bracket suffix.
      if (arrayDimensions.IsNullOrEmpty())
      {
        return string.Empty;
      }

      return "[" + arrayDimensions.ArrayToString(",", ToText) + "]";
    }

    private static string ToText(ArrayDimension arrayDimension)
    {
      // A positive offset shows as "offset..length", for example offset 1 and length 10 give
      // "1..10"; an offset of 0 shows the length alone.
      if (arrayDimension.Offset > 0)
      {
        return string.Format("{0}..{1}", arrayDimension.Offset, arrayDimension.Length);
      }

      return string.Format("{0}", arrayDimension.Length);
    }
  }
}
