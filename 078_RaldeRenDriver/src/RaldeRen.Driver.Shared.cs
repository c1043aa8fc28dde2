using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RaldeRen.Driver
{
   /// <summary>
   /// Structure for handling OPC qualities
   /// </summary>
   public struct OPCQuality
   {
      /// <summary>
      /// The raw 16-bit quality word. Data, Limit, State, Equals and GetHashCode all read this one
      /// field. It is a public mutable field, so a copy of the struct can be changed without
      /// changing the original.
      /// </summary>
      public ushort m_eValue;
      /// <summary>
      /// default constructor. Initialised with a OPC quality as ushort
      /// </summary>
      /// <param name="nQuality">OPC quality as raw ushort. Use public explicit cast operator implicit to generate quality from ushort</param>
      public OPCQuality(int nQuality)
         : this((ushort)nQuality)
      { }
      /// <summary>
      /// default constructor. Initialised with a OPC quality as ushort
      /// </summary>
      /// <param name="nQuality">OPC quality as raw ushort. Use public explicit cast operator implicit to generate quality from ushort</param>
      public OPCQuality(uint nQuality)
         : this((ushort)nQuality)
      { }
      /// <summary>
      /// default constructor. Initialised with a OPC quality as ushort
      /// </summary>
      /// <param name="nQuality">OPC quality as raw ushort. Use public explicit cast operator implicit to generate quality from ushort</param>
      public OPCQuality(ushort nQuality)
      {
         // The int overload reaches this constructor through a ushort cast. In the default
         // unchecked context only the low 16 bits survive, so 0x100C0 becomes 0x00C0 (Good) with
         // no exception.
         m_eValue = nQuality;
      }
      /// <summary>
      /// Get the limit quality of the OPC quality
      /// </summary>
      public LimitQualities Limit => ((LimitQualities)(m_eValue & ((ushort)LimitQualities.Const)));

      /// <summary>
      /// Get the data quality of the OPC quality
      /// </summary>
      public DataQualities Data => ((DataQualities)(m_eValue & 0xFC));

      /// <summary>
      /// Get the OPC quality general state
      /// </summary>
      public QualityState State => ((QualityState)(m_eValue & ((ushort)QualityState.Good)));

      /// <summary>
      /// Get the raw value of the opc quality
      /// </summary>
      public ushort Value => m_eValue;

      /// <summary>
      /// get a string representation of the opc quality
      /// </summary>
      /// <returns>the description of the value as string (state and sub state)</returns>
      public override string ToString()
      {
         // State is left out because Data keeps the same top two bits under its 0xFC mask. For
         // example, raw 0xC1 prints "Data = Good  Limit = Low". A value that matches no
         // DataQualities member prints as a number, such as 0xC4 printing 196.
         return string.Format("Data = {0}  Limit = {1}", Data, Limit);
      }
      /// <summary>
      /// cast a 16 bit value into a OPCQuality
      /// </summary>
      /// <param name="value">the quality as ushort</param>
      /// <returns>converted OPCQuality</returns>
      public static explicit operator OPCQuality(ushort value)
      { return new OPCQuality(value); }
      /// <summary>
      /// cast from data quality into OPCQuality
      /// </summary>
      /// <param name="value">the data quality enumerator</param>
      /// <returns>converted OPCQuality</returns>
      public static implicit operator OPCQuality(DataQualities value)
      { return new OPCQuality((ushort)value); }
      /// <summary>
      /// cast to 16 bit unsigned integer
      /// </summary>
      /// <param name="value">OPCQuality to convert</param>
      /// <returns>OPCQality as ushort</returns>
      public static implicit operator ushort(OPCQuality value)
      { return value.Value; }
      /// <summary>
      /// cast to data quality
      /// </summary>
      /// <param name="value">OPCQuality to convert</param>
      /// <returns>The OPCQuality as data quality enumerator</returns>
      public static implicit operator DataQualities(OPCQuality value)
      { return value.Data; }
      /// <summary>
      /// Comparison of OPC qualities
      /// </summary>
      /// <param name="obj">Object to compare (possibly a ushort or OPCQuality)</param>
      /// <returns>true if the OPQualities are the same (full comparison)</returns>
      public override bool Equals(object obj)
      {
         // Comparing two OPCQuality values uses the whole word, so limit bits count. 0xC0 and 0xC1
         // are not equal.
         if (obj is OPCQuality opcQuality)
         { return opcQuality.Value == Value; }
         // Only a boxed ushort matches here. A boxed int such as 0xC0 falls through to the last
         // branch and returns false. The comparison only works in this direction, since
         // ushort.Equals(OPCQuality) has no such rule.
         if (obj is ushort usVal )
         { return Value == usVal; }
         // Only the Data part (mask 0xFC) is compared, so the limit bits are ignored. Raw 0xC3
         // (Good, Const) equals DataQualities.Good here but not the ushort 0xC0 via the branch
         // above.
         if (obj is DataQualities dataQuality )
         { return Data == dataQuality; }
         // Any other type reaches the struct default. For an object of a different type this
         // returns false, and a null argument also gives false.
         return base.Equals(obj);
      }
      /// <summary>
      /// Get the hash of the quality
      /// </summary>
      /// <returns>identical to the value</returns>
      public override int GetHashCode()
      {
         // The hash of a ushort is the number itself, so it follows the full raw word, limit bits
         // included. Two OPCQuality values that are equal by the first branch always hash alike.
         return Value.GetHashCode();
      }
   }
}

namespace RaldeRen.Driver.Diagnostic
{ //Classes
   /// <summary>
   /// This class purpose is to provide access and statistical values for the client access items of
   /// of a read/write element.
   /// </summary>
   public class DiagnosticAccessInfo
   {
      /// <summary>
      /// Count how often this data item was read
      /// </summary>
      public uint CountRead { get; set; }
      /// <summary>
      /// Count how often this data item was written
      /// </summary>
      public uint CountWrite { get; set; }
      /// <summary>
      /// Name or type of the the Read/Write element
      /// </summary>
      public string ElementType { get; set; }
      /// <summary>
      /// Is this access item currently active
      /// </summary>
      public bool IsActiveItem { get; set; }
      /// <summary>
      /// block protocol states have been activated for this access item
      /// </summary>
      public bool IsBlockProtocol { get; set; }
      /// <summary>
      /// Are we currently in tracking mode for this data item for reading
      /// </summary>
      public bool IsTrackRead { get; set; }
      /// <summary>
      /// Are we currently in tracking mode for this data item for writing
      /// </summary>
      public bool IsTrackWrite { get; set; }
      /// <summary>
      /// Get the read/write duration of the last Read or Write command
      /// </summary>
      public TimeSpan LastDuration { get; set; }
      /// <summary>
      /// Get the last read value
      /// </summary>
      public string LastValueRead { get; set; }
      /// <summary>
      /// Get the last value written
      /// </summary>
      public string LastValueWritten { get; set; }
      /// <summary>
      /// Count how often a negative response occurred on Read Command
      /// </summary>
      public uint ReadNegative { get; set; }
      /// <summary>
      /// Count how often a positive response occurred on Read Command
      /// </summary>
      public uint ReadPositive { get; set; }
      /// <summary>
      /// Get the total duration of all the Read or Write commands
      /// </summary>
      public TimeSpan TotalDuration { get; set; }
      /// <summary>
      /// Count how often a negative response occurred on on Write Command
      /// </summary>
      public uint WriteNegative { get; set; }
      /// <summary>
      /// Count how often a positive response occurred on Write Command
      /// </summary>
      public uint WritePositive { get; set; }
   }
}

namespace RaldeRen.Driver.Diagnostic
{ //Classes
   /// <summary>
   /// Subset information of a Driver Group
   /// </summary>
   public class DiagnosticGroupInfo
   {
      /// <summary>
      /// Is this Group Active
      /// </summary>
      public bool Active { get; set; }
      /// <summary>
      /// Get the update rate of this group in Milliseconds
      /// </summary>
      public int UpdateRate { get; set; }
   }
}

namespace RaldeRen.Driver.Diagnostic
{ //Classes
   /// <summary>
   /// Subset information of a driver read element gathered once for diagnosis purpose
   /// </summary>
   public class ReadDataItemInfo
   {
      /// <summary>
      /// Get the driver server handle of this read element
      /// </summary>
      public int ServerHandle { get; set; }
      /// <summary>
      /// Get the value of the property VarNameFullStruct
      /// </summary>
      public object VarNameFullStruct { get; set; }
   }
}
namespace RaldeRen.Driver.Diagnostic
{ //classes
   /// <summary>
   /// Subset information of the GetResult list updated every received or written data or every timeout
   /// </summary>
   public class GetResultsInfoChanged
   {
      /// <summary>
      /// Get the time the last Get Result was triggered
      /// </summary>
      public TimeSpan GetResultUpdate { get; set; }
      /// <summary>
      /// Get the size of the results list
      /// </summary>
      public int ResultListSize { get; set; }
   }
}
namespace RaldeRen.Driver.Diagnostic
{ //Classes
   /// <summary>
   /// Hierarchical subinformation of a driver read element
   /// </summary>
   public class HierarchicalItemInfo
   {
      /// <summary>
      /// Get a driver generated string combined by driver specific rules (e.g. plc/db/offset[index].member
      /// </summary>
      public string AddressInfo { get; set;  }
      /// <summary>
      /// Get the driver generated unique hierarchical number. This number can not be resolved back to
      /// any driver specific site (e.g. PLC index). It is pure driver internal
      /// </summary>
      public int HierarchicalIndex { get; set; }
      /// <summary>
      /// Get the driver unique server handle of a read element
      /// </summary>
      public int ServerHandle { get; set; }
   }
}
namespace RaldeRen.Driver.Diagnostic
{ //Classes
   /// <summary>
   /// This class purpose is to provide driver debug trace flag information. 
   /// </summary>
   public class DriverDebugTraceFlagInfo
   {
      /// <summary>
      /// Bit offset of a diagnosis group for a driver. Only trace entries of 
      /// this group or not enabled are written to the logging file.
      /// Allowed bits are from 0 to 63
      /// </summary>
      public int BitOffset { get; set; }
      /// <summary>
      /// Name of a driver specific diagnosis group according to the bit offset.
      /// </summary>
      public string Name { get; set; }
   }
}
namespace RaldeRen.Driver
{
   /// <summary>
   /// Identifier of the OPC quality. A status code can be divided into three sections.
   /// These sections describe if the value is received or not, and if the value is
   /// reliable.
   /// </summary>
   public enum QualityState
   {
      /// <summary>
      /// The value is bad. The value has failed, in addition to or instead of the other
      /// sections of the OPC quality.
      /// </summary>
      Bad = 0x00,
      /// <summary>
      /// The value state is uncertain, possibly because the last known good value is used.
      /// </summary>
      Uncertain = 0x40,
      /// <summary>
      /// The value is reliable; the value has been received without the communication signaling
      /// any problem.
      /// </summary>
      Good = 0xc0
   }
   /// <summary>
   /// Specific of the data quality for the value
   /// </summary>
   public enum DataQualities
   {
      /// <summary>
      /// The value is bad but no specific reason is specified.
      /// </summary>
      Bad = (int)QualityState.Bad,
      /// <summary>
      /// The value is uncertain but no specific reason is specified.
      /// </summary>
      Uncertain = (int)QualityState.Uncertain,
      /// <summary>
      /// The value is good.
      /// </summary>
      Good = (int)QualityState.Good,

      /// <summary>
      /// There is an engineering problem with the value. This quality can indicate problems
      /// such as a wrong configuration or incorrect communication to the device.
      /// </summary>
      ConfigError = Bad | 0x04,
      /// <summary>
      /// The client application is not connected to the server.
      /// </summary>
      NotConnected = Bad | 0x08,
      /// <summary>
      /// There is a device specific problem with the addressed item. The specific error
      /// code may be available in the description.
      /// </summary>
      DeviceFailure = Bad | 0x0C,
      /// <summary>
      /// The communication to the device is working properly, but the sensor input is
      /// inaccurate. This can happen for example when the sensor input is outside
      /// the normal operating limits.
      /// </summary>
      SensorFailure = Bad | 0x10,
      /// <summary>
      /// The value returned is the last known good value.
      /// </summary>
      LastKnown = Bad | 0x14,
      /// <summary>
      /// Communication to the device has failed (e.g. incorrect address). The value
      /// is either not a known value, or it is an outdated value.
      /// </summary>
      CommFailure = Bad | 0x18,
      /// <summary>
      /// The device has been taken out of service, or a call to active has not yet been
      /// done.
      /// </summary>
      OutofService = Bad | 0x1C,
      /// <summary>
      /// The value returned is a usable last value received previously.
      /// </summary>
      LastUsable = Uncertain | 0x04,
      /// <summary>
      /// Sensor calibration (adjustment) has been requested or is in progress. The data may
      /// appear uncertain because it is outside the normal range or is changing outside the normal
      /// rate of change.
      /// </summary>
      SensorCal = Uncertain | 0x10,
      /// <summary>
      /// The data count or value is beyond the normal limits. The normal value may have
      /// been exceeded.
      /// </summary>
      EguExceeded = Uncertain | 0x14,
      /// <summary>
      /// The device is providing subnormal value(s).
      /// </summary>
      SubNormal = Uncertain | 0x18,
      /// <summary>
      /// The value returned is not usable as it has been locally overwritten.
      /// </summary>
      LocalOverride = Good | 0x18,
      /// <summary>
      /// Same as <see cref="LocalOverride"/> (name used by the sample driver).
      /// </summary>
      Good_LocalOverride = LocalOverride,
      /// <summary>
      /// Same as <see cref="Good"/>: the value is good and no error occurred.
      /// </summary>
      QualityGoodNoError = Good,
      /// <summary>
      /// The value was refused; same as <see cref="Bad"/>.
      /// </summary>
      Invalid = Bad,
      /// <summary>
      /// Flag above the 8-bit OPC quality: the item may be written. It lies outside the Data mask
      /// (0xFC), so Data of a quality with this flag still reads the OPC part alone.
      /// </summary>
      WriteAllowed = 0x100,
   }
   /// <summary>
   /// Limit state for the value of the OPC quality
   /// </summary>
   public enum LimitQualities
   {
      /// <summary>
      /// Value is free to move
      /// </summary>
      Ok = 0x00,
      /// <summary>
      /// Low limited
      /// </summary>
      Low = 0x01,
      /// <summary>
      /// High limited
      /// </summary>
      High = 0x02,
      /// <summary>
      /// Value is constant
      /// </summary>
      Const = 0x03,
   };
   /// <summary>
   /// Identifier for the asynchronous commands IAsyncDriverResult
   /// </summary>
   public enum ResultType
   {
      /// <summary>
      /// The result was triggered by the GroupChange method of IRaldeRenDriver interface.
      /// </summary>
      Change,
      /// <summary>
      /// Same as <see cref="Change"/>: a result of the cyclic read, not asked for by a client.
      /// </summary>
      Synchronous = Change,
      /// <summary>
      /// Same as <see cref="Change"/>: a result that no client request waits for.
      /// </summary>
      Pending = Change,
      /// <summary>
      /// Same as <see cref="Change"/>.
      /// </summary>
      NoError = Change,
      /// <summary>
      /// The result was triggered by a IRaldeRenDriver.AsyncRead call
      /// </summary>
      AsyncRead,
      /// <summary>
      /// The result was triggered by a IRaldeRenDriver.AsyncWrite call
      /// </summary>
      AsyncWrite
   }

   //following interfaces are new in V10.0. They hold the generic data transfer for commands and results
   /// <summary>
   /// These two interfaces contains data needed for driver initialization process. 
   /// It is introduced with V10.0 and has substituted the use of *immutableInitItem
   /// </summary>
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("4B257D80-9AF4-4AD1-9E8D-6B0F925FD796")]
   public interface IInitItem2 : IInitItem
   {
      /// <summary>
      /// Get the namespace of this item
      /// </summary>
      string Namespace { [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// The assigned alias name of that item
      /// </summary>
      string AliasFullName { [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// get the writable state of this item
      /// </summary>
      bool IsWriteEnabled { get; }
      /// <summary>
      /// Get the readable state of the item
      /// </summary>
      bool IsReadEnabled { get; }
      /// <summary>
      /// Shall this item be read once if groups are activated
      /// </summary>
      bool ReadOnce { get; }
      /// <summary>
      /// may be empty
      /// Name of the type in the driver configuration file.
      /// </summary>
      string ExternalDataTypeName { [return: MarshalAs(UnmanagedType.BStr)] get; }
   };
   /// <summary>
   /// These two interfaces contains data needed for driver initialization process. 
   /// It is introduced with V10.0 and has substituted the use of *immutableInitItem
   /// </summary>
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("0B64294F-4570-4c8e-93DC-D1EC79810C5C")]
   public interface IInitItem
   {
      /// <summary>
      /// Get/Set the driver unique client handle for an item. This client handle is provided by soldera and need to
      /// be provided back to the driver if IRaldeRenDriver.PutConfig returns with the initialization success status code.
      /// </summary>
      int ClientHandle { get; set; }
      /// <summary>
      /// Get/Set the driver unique server handle for a read/write element. This is either assigned from the driver
      /// or 0 to initializing the element separately with IRaldeRenDriver.SetAddress.
      /// </summary>
      int ServerHandle { get; set; }
      /// <summary>
      /// Get the OPC type of the item.
      /// </summary>
      OPCDataTypes OPCType { get; set; }

       /// <summary>
      /// Get the driver specific address of the item.
      /// Only needed if IRaldeRenDriver.PutConfig return InitSuccess.Success else it is empty
      /// </summary>
      string Address { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Get the initialization result
      /// </summary>
      InitSuccess Result { get; set; }
      /// <summary>
      /// [for internal use and not valid for drivers] Get a specific track identification string if doing internal controlled data tracking.
      /// Only use it if the driver does state tracking only. Normally no track needed and the value is and remains empty.
      /// </summary>
      string TrackType { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Gets the array containing all members of a structured item. This is an array of IInitItem containing the same
      /// signature.
      /// </summary>
      IInitItem[] Members
      {
         // Each array element crosses COM as an IUnknown pointer and is exposed as IInitItem. A
         // structured item's members are nested items of the same shape, so they can hold Members
         // of their own.
         [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IInitItem))]
         get;
         // The setter uses the same SafeArray description as the getter, so an array read out and
         // written back keeps its element interface type.
         [param: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IInitItem))]
         set;
      }
      /// <summary>
      /// Get the string length of this item. It is 0 if the type has no string (e.g. a BOOL). -1 indicates not set
      /// </summary>
      int StringLength { get; set; }
      /// <summary>
      /// Get the offset of this item. It is 0 if no offset has been specified (e.g. SpS.OS). -1 indicates not set
      /// Get the byte offset of the item. Do not use if IInitItem2.HasByteOffset is true
      /// </summary>
      int Offset { get; set; }
      /// <summary>
      /// Is this item active? Has only be used if driver property AutomaticActivation is set true otherwise it have
      /// will be the same state at driver initialization as the group has where it belongs to.
      /// </summary>
      bool Active { get; set; }
      /// <summary>
      /// Get the bit number of the item. It is 0 if no bitnumber has been specified (e.g. "SpS.StartFlag.2")
      /// -1 indicates not set
      /// </summary>
      int BitNumber { get; }
      /// <summary>
      /// Get the name of the structure this element belongs to if there is a definition in the driver configuration. This
      /// is used mostly in drivers with serial communication. If the structure is not part of the IInitItem.Address it can
      /// be used to provide the correct structure definition to the connected plc.
      /// </summary>
      string StructureName { [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// It is true if element contains a byte offset. If this is true use the IInitItem2.ByteOffset and IInitItem2.BitOffset
      /// The byte offset is different to IInitItem.Offset (this is counting bytes not elements)
      /// </summary>
      bool HasByteOffset { get; }
      /// <summary>
      /// Get the dimension of an array. e.g float3[8] returns 1. string[8,5] returns 2
      /// </summary>
      int ArrayDimension { get; }
      /// <summary>
      /// Get the start offset for every array element.
      /// </summary>
      int[] ArrayStartOffsets { [return: MarshalAs(UnmanagedType.SafeArray)] get; }
      /// <summary>
      /// Get the size of every array element
      /// </summary>
      int[] ArraySizes { [return: MarshalAs(UnmanagedType.SafeArray)] get; [param: MarshalAs(UnmanagedType.SafeArray)] set; }
   };

   ///<summary>
   /// Contains command data needed for driver initialization process. 
   ///</summary>
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("9E6387A1-7224-4c3e-896B-F8068D813C7F")]
   public interface IItemGroup
   {
      /// <summary>
      /// Get the name of the group.
      /// </summary>
      string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Get the requested update rate in Milliseconds of this group. It may change by the next generation driver
      /// due performance reasons
      /// </summary>
      int UpdateRate { get; set; }
      /// <summary>
      /// Gets the items in this group.
      /// </summary>
      IInitItem[] Items
      {
         // The group hands over its items as a SafeArray of IUnknown elements typed as IInitItem,
         // the same marshalling used for IInitItem.Members.
         [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IInitItem))]
         get;
         // Kept identical to the getter so a group's item list can be replaced with an array of
         // the same element type.
         [param: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IInitItem))]
         set;
      }
      /// <summary>
      /// get the active state of the group. If false no data shall be requested from this group.
      /// </summary>
      bool Active { get; set; }
   };
   ///<summary>
   ///Contains command data needed for driver initialization process. 
   ///</summary>
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("0CAB815D-5BA4-4E3F-A644-7D42D16E78B2")]
   public interface IItemGroup2 : IItemGroup
   {
      /// <summary>
      /// If true real automatic activation of items is assumed. If false all items are also activated if group is. Use IRaldeRenDriver.PutDriverProperty
      /// to configure driver specific settings for activation/deactivation of items.
      /// </summary>
      bool AutomaticActivation { get; }
      /// <summary>
      /// If true also write command should be handled asynchronously.
      /// If asynchronous write is not implemented the commands can also be executed synchronously.
      /// </summary>
      bool AsyncWrite { get; }
      /// <summary>
      /// If true also the read operation should be handled asynchronously.
      /// If asynchronous read is not implemented the commands can also be executed synchronously.
      /// </summary>
      bool AsyncRead { get; }
      /// <summary>
      /// Only valid of in an analog group. If not zero then correct it if it has changed more than the MinimumUpdateFactor.
      /// </summary>
      double PercentDeadband { get; }
      /// <summary>
      /// This speicifies the Time Bias for this item group. If 0 no value is set. Otherwise it is valid with the following rules:
      /// - If time bias is specified and read is "Device" then all time stamps from server are corrected by the specified time zone.
      /// - If time bias and read is "Client" the value is ignored
      /// - The value can be added in the group property description to display it with diagnostic.
      /// </summary>
      int TimeBias { get; }
   };

   ///<summary>
   ///This interfaces contains the informations for a read or write command.
   ///Read commands pass with this interface a Timestamp and the quality of the value too.
   /// All these informations are a subset of an IReadMember.
   /// This interface is suitable for commands without structures. This interface is provided
   /// since V10 together with the next generation drivers.
   ///</summary>
   public interface IItemValue
   {
      /// <summary>
      /// Get/Set the client driver specific handle. With possible structures it stores the item/offset and index if there
      /// Is only one dimension with maximum factor 4 (int[] numbers={5,8,-1,-1}). -1 indicates if no dimension has been
      /// provided. e.g. If an array is used numbers[0] would specify the item (always 0), number[1] would
      /// contain the offset of the array (e.g array[2,3] number[1]=2, number[2]=3).
      /// </summary>
      IItemHandle ClientHandle { get; set; }
      /// <summary>
      /// Get/Set the server driver specific handle. With possible structures it stores the item/offset and index if there
      /// Is only one dimension with maximum factor 4 (int[] numbers={5,8,-1,-1}). -1 indicates if no dimension has been
      /// provided. e.g. If an array is used numbers[0] would specify the item (always 0), number[1] would
      /// contain the offset of the array (e.g array[2,3] number[1]=2, number[2]=3).
      /// </summary>
      IItemHandle ServerHandle { get; }

      /// <summary>
      /// Get/Set the command or response value
      /// </summary>
      object Value { get; set; }
   };
   ///<summary>
   ///Write a value to a read element synchronous or asynchronous. This interface contains only
   ///the value information. An IWriteData contains also the additional quality information.
   ///This interface is used in simple commands other than IWriteDataStruct
   /// This interface is provided since V10 together with the next generation drivers.
   ///</summary>
   public interface IWriteCommand : IItemValue
   {
      /// <summary>
      /// get the bit number the elment belongs to. If the element does not belong to a bit number -1 is returned.
      /// </summary>
      int BitNumber { get; }
   };
	///<summary>
	///This interfaces contains the informations for a read or write command.
	///Read commands pass with this interface a Timestamp and the quality of the value too.
	/// All these informations are a subset of an IReadMember 
	/// This interface is suitable for commands without structures. This interface is provided
	/// since V10 together with the next generation drivers.
	///</summary>
	public interface IReadData : IItemValue
   {
      /// <summary>
      /// Get/Set the timestamp of this item (UTC time zone)
      /// </summary>
      DateTime TimeStamp { get; set;}
      /// <summary>
      /// Get/Set the OPC quality of this item
      /// </summary>
      OPCQuality Quality { get; set;}
   };
   ///<summary>
   ///Write (synchronous or asynchronous) a value in a simple data type (bool, integer, float, etc.)
   ///to a driver supported external element using a simple structure. This simple structure one can pass also 
   ///OPC quality other than a simple IWriteCommand. This interface is provided
   /// since V10 together with the next generation drivers.
   ///</summary>
   public interface IWriteData : IItemValue
   {
      /// <summary>
      /// Get/Set the quality of an read data item
      /// </summary>
      OPCQuality Quality { get; set;}
   };
   ///<summary>
   ///Write a bit value to a read element synchronous or asynchronous. This interface contains only
   ///the value information. An IWriteData contains also the additional quality information.
   ///This interface is used in simple commands other than IWriteDataStruct
   /// This interface is provided since V10 together with the next generation drivers.
   ///</summary>
   public interface IWriteDataBit : IWriteData
   {
      /// <summary>
      /// get the bit number this single bit driver element belongs to
      /// </summary>
      int BitNumber { get; }
   };
   ///<summary>
   ///This interface contains the information for a read command. In this stuctrures the ClientHandle.index
   ///value is used to store the index of the array element. If there are multiple array elements for one
   ///client handle the driver put multiple elements of this interface in the list of IReadDataStruct   
   /// This interface is provided since V10 together with the next generation drivers.
   ///</summary>
   public interface IReadMember : IMemberValue
   {
      /// <summary>
      /// Get/Set the timestamp this element was read
      /// </summary>
      DateTime TimeStamp { get; set; }
      /// <summary>
      /// Get/Set the OPC quality this element was read
      /// </summary>
      OPCQuality Quality { get; set; }
   };
   /// <summary>
   /// This interface is usually used together with IWriteDataStruct. This interface contains the value and quality
   /// set for an element within a structure.
   /// This interface is provided since V10 together with the next generation drivers.
   ///</summary>
   public interface IWriteMember : IMemberValue
   {
      /// <summary>
      /// Get/Set the quality attached to this element      
      /// </summary>
      OPCQuality Quality { get; set; }
   };
   /// <summary>
   /// This interface is used for read commands and for the results send from the driver to the communication core.
   ///</summary>
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("AF8ED325-BE7F-4de7-8697-6DEDDCA2AC3C")]
   public interface IDataBlock : IDriverData
   {
      /// <summary>
      /// Get/Set the timestamp the values of this item have been read (UTC time zone)
      /// </summary>
      DateTime TimeStamp { get; set; }
      /// <summary>
      /// Get/Set the OPC quality of this element. This quality is for all the values in the desired interface
      /// </summary>
      OPCQuality Quality { get; set; }
      /// <summary>
      /// Get the values of a full structures or an IItemValue for non structured values.
      /// </summary>
      IItemValue[] Values
      {
         // This is get-only, so a block's values are filled in by the implementer and cannot be
         // swapped as a whole through this interface. Each element is marshalled as an IUnknown
         // pointer typed IItemValue.
         [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IItemValue))]
         get;
      }
   }

   /// <summary>
   /// This interface is used to contain the identification of an element within a structure.
   /// </summary>
   public interface IItemHandle
   {
      /// <summary>
      /// Gets/sets the index of an element inside of a structure
      /// </summary>    
      int Item { get; set; }
      /// <summary>
      /// Gets/sets the member of an element inside of an element of a structure
      /// </summary>   
      int Member { get; set; }
      /// <summary>
      /// Gets/sets the positions of an element in a multi dimensional array
      /// </summary>
      int[] ArrayIndexes { get; set; }
   }

	/// <summary>
	/// This interface contains the value, quality and timestamp for the elements of
	/// a result or read struct;
   /// This interface is provided since V10 together with the next generation drivers.
   ///</summary>
   public interface IMemberValue : IWriteMemberValue
   {
      /// <summary>
      /// Gets/Sets the client driver internal handle of this element
      /// </summary>
      int ClientMemberHandle { get; set; }
   };

   /// <summary>
   /// This is the base for structure member values, holding the server-side handle and the value.
   /// IMemberValue adds the client handle. IAsyncWriteDataStruct uses this base directly, so
   /// asynchronous write members carry only the server handle.
   /// </summary>
   public interface IWriteMemberValue
   {
      /// <summary>
      /// Gets the driver's internal handle of this element
      /// </summary>
      int ServerMemberHandle { get; }
      /// <summary>
      /// Get/Set the value of an element within a structure
      /// </summary>
      object Value { get; set; }
   }

   /// <summary>
   /// This interface containts the commad values and structures for normal commands, multi commands etc.
   /// Command send to the driver
   ///</summary>
   [ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("AEA0633D-3435-4a3a-9961-FC252283D752")]
   public interface IDriverData
   {
      /// <summary>
      /// Get the type of command
      ///</summary>
      CommandType Type { get; }
   };

   /// <summary>
   /// This interface is used to send the values from to the driver synchrously.
   /// </summary>
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("409E0457-50E1-4f79-931A-2B3B117584CD")]
   public interface IMultiData : IDriverData
   {
      /// <summary>
      /// Get the array containing all values to read or write if a multi command is specified.
      /// </summary>
      IDriverData[] Values
      {
         // The elements are typed IDriverData, so a multi command can hold single, struct or
         // further multi commands. A reader must check each element's Type, not assume one level.
         [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IDriverData))]
         get;
      }
   };

   /// <summary>
   /// This interface is used to activate/deactivate read and write commands.
   /// </summary>
   public interface IActivationData
   {
      /// <summary>
      /// Returns the struct of this activation
      /// </summary>
      CommandType Type { get; }
   };

   /// <summary>
   /// This groups several activation entries under one IActivationData. Its Values are again
   /// IActivationData, so an entry can be another IMultiActivate or an IActivateStruct, and a
   /// consumer must handle the nesting.
   /// </summary>
   public interface IMultiActivate : IActivationData
   {
      /// <summary>
      /// Get the array containing all read and write commands for activation
      /// </summary>
      IActivationData[] Values { get; }
   };

   /// <summary>
   /// This identifies a read or write command using the server handle of a structure or simple type.
   /// </summary>
   public interface IActivateStruct : IActivationData
   {
      /// <summary>
      /// The server handle of the structure or type this activation or deactivation refers to.
      /// </summary>
      int ServerHandle { get; }
      /// <summary>
      /// The server member handles of the structure or type this activation or deactivation refers to.
      /// </summary>
      int[] ServerMemberHandles { get; }
   };

   /// <summary>
   /// This interface is used to read a structure read element.
   /// </summary>
   public interface IReadDataStruct : IDriverData
   {
      /// <summary>
      /// Get/Set the client driver handle to be used for an asynchronous read command to identify the result 
      /// in the result list. The first element in this client item handle may contain the index of a struct
      /// array element. The second the offset and third and fourth element could contain the index
      /// of an array element used for synchronous or asynchronous command set
      /// </summary>
      int ClientHandle { get; set; }
      /// <summary>
      /// Gets the driver's internal handle to be used after a read is done to identify the element this read belongs
      /// to the client driver
      /// </summary>
      int ServerHandle { get; }
      /// <summary>
      /// Get/Set the timestamp of the structure (UTC time zone)
      /// </summary>
      DateTime TimeStamp { get; set; }
      /// <summary>
      /// Get/Set the read quality of the structure
      /// </summary>
      OPCQuality Quality { get; set; }
      /// <summary>
      /// Gets the array containing all members of a structured command. This are IReadMember elements which contains
      /// the values and server handles.
      /// </summary>
      IReadMember[] MemberValues { get; set; }
   };


   /// <summary>
   /// This interface is used to write a single or multi command
   /// </summary>
   public interface IWriteDataStruct : IDriverData
   {
      /// <summary>
      /// Get/Set the client driver handle to be used for an asynchronous write command to identify the result 
      /// in the result list. The first element in this client item handle may contain the index of a struct
      /// array element. The second the offset and third and fourth element could contain the index
      /// of an array element used for synchronous or asynchronous command set
      /// </summary>
      int ClientHandle { get; set; }
      /// <summary>
      /// Gets the driver's internal handle to be used after a write is done to identify the element this write belongs
      /// to the client driver
      /// </summary>
      int ServerHandle { get; }
      /// <summary>
      /// Get/Set the quality of the write to be done
      /// </summary>
      OPCQuality Quality { get; set; }
      /// <summary>
      /// Gets the array containing all members of a structured command. This are IWriteMember elements which contains
      /// the values and server handles.
      /// </summary>
      IWriteMember[] MemberValues { get; }
   };

	/// <summary>
	/// This interface is used to send multiple read and write commands back to soldera. It contains all
	/// the results send asynchronously by the driver.
	///</summary>
	public interface IMultiResult : IDriverData
   {
      /// <summary>
      /// Get the array containing all results to be passed back to soldera.
      /// </summary>
      IDriverResult[] Values { get; }
   };
	/// <summary>
	/// This interface is used to send results from a read back to soldera or a notification of a change.
	/// This interface does not mean the result of a read operation is ready. Use IAsyncDriverResult for
	/// an asynchronous response from the driver.
	///</summary>
	public interface IDriverResult : IDriverData
   {
      /// <summary>
      /// Get the type of result send from the driver.
      /// </summary>
      ResultType Result { get; }
   };

   /// <summary>
   /// This interface is used to read a single and multi commands and transfer between the communication core
   /// and the driver.
   ///</summary>
   public interface IAsyncDriverData
   {
      /// <summary>
      /// Get the type of the command
      ///</summary>
      CommandType Type { get; }
   };

   /// <summary>
   /// This interface contains multiple asynchronous commands.
   /// </summary>
   public interface IAsyncMultiData : IAsyncDriverData
   {
      /// <summary>
      /// Get the array containing all asynchronous commands of a multi command.
      /// </summary>
      IAsyncDriverData[] Values { get; }
   };


   /// <summary>
   /// This interfaces contains a struct read command used in synchronous and asynchronous mode. Use the same handle
   /// if an array is used
   /// </summary>
   public interface IAsyncReadDataStruct : IAsyncDriverData
   {
      /// <summary>
      /// Gets the handle of the structure element (driver dependend)
      /// </summary>
      int ServerHandle { get; }
      /// <summary>
      /// Get the handles of the members of a structure element (index=0) or array of structures (index=1) and arrays of
      ///a basic data type (index=2). Use -1 when there is no index needed. Use -1 if not used at all.
      ///If ServerHandle is -1 then ServerMemberHandle[0] contains a group activation status (>0) or group deactivation status (1)
      /// for group activation the handle contains the driver internal group handle!
      /// </summary>
      int[] ServerMemberHandles { get; }
   };


   /// <summary>
   /// This interface contains an asynchronous write command or synchronous and asynchronous write command
   /// </summary>
   public interface IAsyncWriteDataStruct : IAsyncDriverData
   {
      /// <summary>
      /// Gets the handle of the structure element (driver dependend)
      /// </summary>
      int ServerHandle { get; }
      /// <summary>
      /// Gets an array of  IWriteMemberValues containing the information for the values, array indexes
      /// and server handles. This may contain also the information for arrays of structures.
      ///</summary>
      IWriteMemberValue[] ServerMemberValues { get; }
   };

   /// <summary>
   /// This interface contains the result of an write command on a structure element.
   /// </summary>
   public interface IAsyncWriteStructResult : IAsyncDriverResult
   {
      /// <summary>
      /// Gets the client handle of the structure element (driver dependend)
      /// </summary>
      int ClientHandle { get; }
      /// <summary>
      /// Gets the server handle of the structure element (driver dependend)
      /// </summary>
      int ServerHandle { get; }
      /// <summary>
      /// Gets the quality of the result.
      /// </summary>
      OPCQuality Quality { get; }
      /// <summary>
      /// Gets an array of  IWriteMember containing the information for the values, array indexes
      /// and server handles. This may contain also the information for arrays of structures.
      /// This interface contains the result status code.
      /// </summary>
      IWriteMember[] MemberResults { get; }
   };

   /// <summary>
   /// This interface contains an asynchronous result for a read command.
   ///</summary>
   public interface IAsyncDriverResult : IDriverResult
   {
      /// <summary>
      /// Gets the transaction ID of an asynchronous read command.
      ///</summary>
      int TransactionID { get; }
   };

   /// <summary>
   /// Type of command found in struct IDriverData this command may be of basic data type (bool, 
   /// integer, float, etc.), multi command or a structure (block protocols). RaldeRen has no structure definition.
   /// So I/O drivers must have all elements defined in that structure in a list.
   ///</summary>
   public enum CommandType
   {
      /// <summary>
      /// This command can be a bool, integer, float, decimal, string or any element that is not composed of more than one element.
      /// </summary>
      Single,
      /// <summary>
      /// This command can be any combibation of single read or write commands. A struct can also be part of a multi command
      /// </summary>     
      Multi,
      /// <summary>
      /// This command is an element containing any element stored in an external device (e.g. protocol). A structure element can be any platform complient element but is not forced to that limits.
      /// </summary>
      Struct,
      /// <summary>Same as <see cref="Single"/>: a single item read (command or result).</summary>
      Read = Single,
      /// <summary>Same as <see cref="Single"/>.</summary>
      ReadSingle = Single,
      /// <summary>Same as <see cref="Single"/>: activation of a single item.</summary>
      ctActivateSingle = Single,
      /// <summary>Same as <see cref="Multi"/>: a result holding several results.</summary>
      MultiResult = Multi,
      /// <summary>Same as <see cref="Struct"/>.</summary>
      Structure = Struct,
      /// <summary>Same as <see cref="Struct"/>: a structure read (command or result).</summary>
      ReadStruct = Struct,
      /// <summary>Result of an asynchronous read; its number is that of <see cref="ResultType.AsyncRead"/>.</summary>
      AsyncReadEvents = (int)ResultType.AsyncRead,
      /// <summary>Result of an asynchronous write; its number is that of <see cref="ResultType.AsyncWrite"/>.</summary>
      AsyncReadWriteEvents = (int)ResultType.AsyncWrite
   };

   /// <summary>
   /// Status of the initialization for successfully initialized item
   ///</summary>
   public enum InitSuccess
   {
      /// <summary>
      /// Zero is Success, which is also default(InitSuccess). An InitSuccess field or variable that
      /// is never assigned therefore reads as Success, not None.
      /// </summary>
      Success = 0,
      /// <summary>
      /// The source address is not valid and can not interprete by the driver.
      /// </summary>
      BadAddress = 1,
      /// <summary>
      /// no value has been assigned buy the driver
      /// </summary>
      None = 2,
      /// <summary>The driver does not know the item address; same as <see cref="BadAddress"/>.</summary>
      UnknownItemId = BadAddress,
      /// <summary>The item could not be initialised (no syntax check, address change not supported).</summary>
      Failed = 3
   }

   /// <summary>
   /// Representation of the VARTYPE in Visual Basic style
   /// </summary>
   public enum OPCDataTypes
   {
      /// <summary>
      /// The numbers follow the COM VARENUM numbering, so a cast to
      /// System.Runtime.InteropServices.VarEnum keeps the same type name for the members listed
      /// here. Gaps such as 6, 9 and 10 have no member in this enum.
      /// </summary>
      VT_EMPTY = 0,
      /// <summary>
      /// VT_NULL (1) is kept apart from VT_EMPTY (0), so a typed item and an item with no type are
      /// told apart by number, not by a null value.
      /// </summary>
      VT_NULL = 1,
      /// <summary>
      /// The members from VT_I2 to VT_BSTR are signed 16/32-bit integers, 32/64-bit floats, date
      /// and BSTR string, in COM order. The value 6 is skipped.
      /// </summary>
      VT_I2 = 2,
      /// <summary>
      /// VT_I4 (3) is the 32-bit signed integer. The obsolete VT_INT below is documented as
      /// identical to it.
      /// </summary>
      VT_I4 = 3,
      /// <summary>
      /// VT_R4 (4) is a 32-bit float and VT_R8 (5) a 64-bit float.
      /// </summary>
      VT_R4 = 4,
      /// <summary>
      /// VT_R8 is 5. The next defined value jumps to 7, since 6 has no member here.
      /// </summary>
      VT_R8 = 5,
      /// <summary>
      /// VT_DATE (7) is a COM date, which is a double-based OLE automation date when marshalled.
      /// </summary>
      VT_DATE = 7,
      /// <summary>
      /// VT_BSTR (8) matches the BSTR marshalling used for the string properties in these
      /// interfaces.
      /// </summary>
      VT_BSTR = 8,
      /// <summary>
      /// VT_BOOL is 11. Values 9 and 10 are not members of this enum.
      /// </summary>
      VT_BOOL = 11,
      /// <summary>
      /// The 8-bit and unsigned types start at 16 and do not follow on from VT_BOOL.
      /// </summary>
      VT_I1 = 16,
      /// <summary>
      /// VT_UI1 (17) is the unsigned byte, paired with VT_I1 (16) as the signed byte.
      /// </summary>
      VT_UI1 = 17,
      /// <summary>
      /// VT_UI2 (18) is unsigned 16-bit, the same width as the OPCQuality raw word.
      /// </summary>
      VT_UI2 = 18,
      /// <summary>
      /// VT_UI4 (19) is unsigned 32-bit. The obsolete VT_UINT below is documented as identical to
      /// it.
      /// </summary>
      VT_UI4 = 19,
      /// <summary>
      /// VT_I8 (20) and VT_UI8 (21) are the 64-bit integers.
      /// </summary>
      VT_I8 = 20,
      /// <summary>
      /// VT_UI8 is 21. The following obsolete members take 22 and 23, so new values must not reuse
      /// those numbers.
      /// </summary>
      VT_UI8 = 21,
      /// <summary>
      /// Not supported in C#. It is identical to VT_I4. In VB 6.0 it shall not be used
      /// </summary>
      [Obsolete("Should not be used anymore")]
      VT_INT = 22,
      /// <summary>
      /// Not supported in C#. It is identical to VT_UI4. In VB 6.0 it shall not be used
      /// </summary>
      [Obsolete("Should not be used anymore")]
      VT_UINT = 23,
      /// <summary>
      /// VT_ARRAY is a flag combined with an element type, not a type of its own. For example,
      /// VT_ARRAY | VT_I4 gives 0x2003, which has no named member, so ToString prints the number.
      /// Test for it with a bitwise AND rather than equality.
      /// </summary>
      VT_ARRAY = 0x2000,
      /// <summary>
      /// The value is 12, which sits out of numeric order after the array flag. In
      /// System.Runtime.InteropServices.VarEnum the same number is named VT_VARIANT, so a cast
      /// between the two enums shows that name.
      /// </summary>
      VT_STRUCT = 12,
      // Names used by the driver SDK: each one is the VT_* value of the same type.
      VT_LPSTR = 30,
      VT_LPWSTR = 31,
      DTBYREF = 0x4000,
      Array = VT_ARRAY,
      SByte = VT_I1,
      I1S = VT_I1,
      Byte = VT_UI1,
      UI1 = VT_UI1,
      Short = VT_I2,
      Int16 = VT_I2,
      I2 = VT_I2,
      UShort = VT_UI2,
      UInt16 = VT_UI2,
      UI2 = VT_UI2,
      Int32 = VT_I4,
      I4 = VT_I4,
      Int = 22,
      DINT = 22,
      UInt32 = VT_UI4,
      UI4 = VT_UI4,
      UInt = 23,
      UDINT = 23,
      Float = VT_R4,
      R4 = VT_R4,
      Double = VT_R8,
      R8 = VT_R8,
      Boolean = VT_BOOL,
      BOOL = VT_BOOL,
      String = VT_BSTR,
      STRING = VT_BSTR,
      BString = VT_LPSTR,
      WString = VT_LPWSTR,
      DateTime = VT_DATE,
      Date = VT_DATE,
      DATE = VT_DATE
  }

   /// <summary>
   /// The next generation driver interface methods
   /// </summary>
   public interface IRaldeRenDriver
   {
      /// <summary>
      /// This method contains all the new methods from InitCommunictaion. In addition it get the log interface
      /// that shall be used from now on.
      /// </summary>
      /// <param name="logger">Get the initialized log interface for this driver.</param>
      /// <param name="rtType">Get the run time type this driver is used (Standard or CloudConnect)</param>
      /// <returns>If an item can not be initialized this method returns false</returns>
      bool InitNextGenerationDriver(IApplicationEventLog logger, RunTimeType rtType);
      /// <summary>
      /// Properties are looked up by name and returned untyped as object. The caller must know the
      /// name and cast the result to the type it expects.
      /// </summary>
      object GetDriverProperty(string strProperty);
      /// <summary>
      /// The value is passed as object and the result is also object, so both sides must agree per
      /// property name on the types exchanged.
      /// </summary>
      object SetDriverProperty(string strProperty, object propertyValue);
      /// <summary>
      /// This method shall set the driver to unitialize state. No code shall be running in the driver until the
      /// constructure or InitCommunication has been called.
      /// </summary>
      void Exit();
      /// <summary>
      /// This method is called when all driver items needs to be initialized. 
      /// The parameter is a string type so one can change the file format
      /// Format can be XML or if only simple values are needed text etc.
      /// If an item can not be initialized please use SetAddress to change the value. If full initialization fails please return false
      /// if no exception format is valid.
      ///</summary>
      ///<param name="strConfiguration">XML string containing all needed address and other informations for the driver.</param>
      ///<returns>If an item can be initialized this method should return true</returns>
      bool PutConfig(string strConfiguration);

      /// <summary>
      /// This method is called for initialization of all items. This means all items from all active or inactive groups are given
      /// to the driver with this call. This callback is called directly after the last command for item initialization was called.
      /// After this call the driver should start any internal methods (e.g. tread activation etc.). Before all items should be
      /// initialized. If there are any items which will only be added determined the next generation drivers exists false shall be returned.
      /// No further reads should be generated until the first group(s) or item activation(s) triggers the reads.
      /// </summary>
      bool AddItems(IItemGroup[] groups);

      /// <summary>
      /// This method will be called once after all items has been initialized. Now the driver shall start with all communication
      /// activities. This call will be done every time the driver is detached and attached to the communication core.
      /// </summary>
      bool StartCommunication();
      /// <summary>
      /// This function is called if no group activation/deactivation is in place. If driver property AutomaticActivation is set false (V10.0 old protocol
      /// like S7TCP) the driver will be called with method Callback.GroupActivationChanged on item activation/deactivation
      /// determined by interface Callback.ItemActivationChanged. This callback shold be used to inform the driver what values
      /// are wanted from the plc. If driver property AutomaticActivation is set true (new driver behavior) then the driver activates/deactivates individual items on Readcommand activation.(e.g. OPC UA)
      /// This method shall be used for activation/deactivation of the next generation drivers. Attention is needed if reads are
      /// performed in structure. Then the driver gets only the structure definition for activation/deactivation.
      /// </summary>
      bool ChangeItemActiveStates(IActivationData activate, IActivationData deactivate);
      /// <summary>
      /// This method is called when a group of items needs to be activated/deactivated.
      /// </summary>
      bool ChangeGroupActiveState(string[] strGroups, bool[] bActivate);

      ///<summary>
      ///This routine is called if the driver informs the communication core of any data change in an read element.
      ///This function can be used to send all changed read data back to the communications core.
      ///</summary>
      IDriverResult[] GetResults();

      /// <summary>
      /// This is the next generation syncronous read method. Use IDriverData to read simple and struct
      /// values and IMultiData to read block protocol definitions.
      /// </summary>
      bool SyncRead(IDriverData command);
      /// <summary>
      /// This is the next generation syncronous write method. Use IDriverData to write simple and struct
      /// values and IMultiData to write block protocol definitions.
      /// </summary>
      /// <param name="command">Either a structured or simple command to be passed to the driver. For multi write commands use IMultiData.</param>
      bool SyncWrite(IDriverData command);

      /// <summary>
      /// This is the next generation asyncronous read method.
      /// </summary>
      bool AsyncRead(IAsyncDriverData command, out int nTransactionID);
      /// <summary>
      /// This is the next generation asyncronous write method.
      /// </summary>
      bool AsyncWrite(IAsyncDriverData command, out int nTransactionID);

      /// <summary>
      /// This method is called for diagnosis display. If required by driver. Attention a STA thread is needed. So drivers MUST BE programmed a STA thread.
      /// </summary>
      bool ShowDiagnostic();

      /// <summary>
      /// This method is called from the driver to initialize a read element at runtime. 
      /// </summary>
      /// <param name="nServerHandle">The server handle of the item belonging to the read element</param>
      /// <param name="strNewAddress">the driver specific address of the read element. This address is defined in driver specific format</param>
      /// <returns>the initializing state of the read element</returns>
      InitSuccess SetAddress(int nServerHandle, string strNewAddress);
   }

   ///<summary>
   /// This enumeration specifies the category of the event to be logged
   /// <para>This class gives access to the event log</para>
   ///</summary>
   public enum EventCategory
   {
      ///<summary>
      ///Every operation successful
      ///</summary>
      Success,
      ///<summary>
      ///General information
      ///</summary>
      Informational,
      ///<summary>
      ///Warning, non fatal
      ///</summary>
      Warning,
      ///<summary>
      ///Error, fatal for the operation
      ///</summary>
      Error,
      ///<summary>
      ///Error with fatal consequences for the driver
      ///</summary>
      Fatal,
      // Names used by the driver SDK
      INFO = Informational,
      Information = Informational,
      Notice = Informational,
      WARNING = Warning,
      ERROR = Error,
      Critical = Fatal,
      ///<summary>An exception was caught.</summary>
      Exception,
      ///<summary>An internal program error.</summary>
      ProgramError,
      ///<summary>An exception inside the driver core.</summary>
      InternalException,
      ///<summary>An error of the driver.</summary>
      DriverError,
      ///<summary>The requested operation is not supported.</summary>
      NotSupported,
      ///<summary>Basic information (user logging).</summary>
      Basic,
      ///<summary>High level information (diagnostics snapshots).</summary>
      HighLevelInformation
   };
   /// <summary>
   /// This interface is used to write to the soldera application event log. With this interface every driver shall write
   /// any occurred event to the event log.
   /// </summary>
   public interface IApplicationEventLog
   {
      /// <summary>
      /// Get the system language code identifier to use
      /// </summary>
      int SystemLCID { get; }

      /// <summary>
      /// Get the channel name this driver has been started from soldera
      /// </summary>
      string Channel { get; }
      /// <summary>
      /// Get the driver name (name file without extension).
      /// </summary>
      string Driver { get; }

      /// <summary>
      /// This method is called by the soldera communications core whenever a text entry is supposed to be logged.
      /// This method is also called internally.
      /// Text entries are written to the log with this method. They are not translated.
      /// </summary>
      /// <param name="strTextIndex">Includes a descriptive text or explains what kind of error has occurred.
      /// A replacement indicator is also part of strTextIndex. Such a var_type_short has the form @n, where
      /// n is a positive whole number. 1 indicates the 1st intFirstParam, 2 ames intSecondParam.</param>
      /// <param name="strLogText">Transports the text that is to be logged. </param>
      void AddLogText(string strTextIndex, string strLogText);

      /// <summary>
      /// This method is used to display a short (text index based) event log from the driver.
      /// </summary>
      /// <param name="category">Category of this entry</param>
      /// <param name="logText">The actual log text to be used for this event.</param>
      void Log(EventCategory category, string logText);

      /// <summary>
      /// This method is used to display a short (text index based) event with one additional parameter log from the driver.
      /// </summary>
      /// <param name="category">Category of this entry</param>
      /// <param name="logText">The actual log text to be used for this event.</param>
      /// <param name="param1">it replaces $1 in logText</param>
      void Log(EventCategory category, string logText, object param1);

      /// <summary>
      /// This method is used to display a short (text index based) event with two additional parameters log from the driver.
      /// </summary>
      /// <param name="category">Category of this entry</param>
      /// <param name="logText">The actual log text to be used for this event.</param>
      /// <param name="param1">it replaces $1 in logText</param>
      /// <param name="param2">it replaces $2 in logText</param>
      void Log(EventCategory category, string logText, object param1, object param2);

      /// <summary>
      /// This method is used to display a short (text index based) event with three additional parameters log from the driver.
      /// </summary>
      /// <param name="category">Category of this entry</param>
      /// <param name="logText">The actual log text to be used for this event.</param>
      /// <param name="param1">it replaces $1 in logText</param>
      /// <param name="param2">it replaces $2 in logText</param>
      /// <param name="param3">it replaces $3 in logText</param>
      void Log(EventCategory category, string logText, object param1, object param2, object param3);
   }
   
   /// <summary>
/// Property type defining if the driver shall work with a locale and a controller driver or in standard mode.
   /// </summary>
   public enum RunTimeType
   {
      /// <summary>
      /// No longer in use
      /// </summary>
      [Obsolete("Not in use anymore")]
      CompactCE = 0,
      /// <summary>
      /// No longer in use
      /// </summary>
      [Obsolete("Not in use anymore")]
      CompactEmbedded = 1,
      /// <summary>
      /// The driver is loaded into a profession client/runtime
      /// </summary>
      Standard = 2,
      /// <summary>
      /// The driver is hosted in a cloud connect driver hosting process.
      /// </summary>
      CrossPlatform = 3,
      /// <summary>
      /// The driver is loaded into the runtime (same as <see cref="Standard"/>).
      /// </summary>
      Runtime = Standard,
      /// <summary>
      /// The driver is hosted by the next generation host (same as <see cref="CrossPlatform"/>).
      /// </summary>
      NG = CrossPlatform
   }
}

namespace RaldeRen.Driver.Diagnostic
{
   /// <summary>
   /// Present the membership tu use the diagnostic ararys of the driver;
   /// </summary>
   public enum DiagnosticView
   {
      /// <summary>
      /// Used for the diagnostic array of read elements
      /// </summary>
      ReadElements = 0,

      /// <summary>
      /// Used for the diagnostic array of read groups
      /// </summary>
      ItemGroups = 1,

      /// <summary>
      /// Used for the diagnostic array GetResult of the driver
      /// </summary>
      FlatItems = 2,

      /// <summary>
      /// Used for the diagnostic list GetResult of the driver
      /// </summary>
      Logging = 3,

      /// <summary>Same as <see cref="ReadElements"/>: snapshot of the active items.</summary>
      ActiveItems = ReadElements,
      /// <summary>Same as <see cref="ItemGroups"/>: snapshot of the groups.</summary>
      Groups = ItemGroups,
      /// <summary>Same as <see cref="FlatItems"/>: snapshot of the last values of a group.</summary>
      LastValues = FlatItems,
      /// <summary>Same as <see cref="Logging"/>.</summary>
      Trace = Logging,
   }

   /// <summary>
   /// Membership for the different call back actions using the call back function on the driver side
   /// </summary>
   public enum ItemStateChangeSource
   {
      /// <summary>
      /// Used for the call back when the driver has set any item value change.
      /// </summary>
      NewData = 1,
      /// <summary>
      /// Used for the call back if the driver internal active state of a group changes, (e.g. after a group activation through package
      /// or by using ChangeDriverGroupActiveState).
      /// </summary>
      GroupActivation = 2,
      /// <summary>
      /// Used for the call back if the address of an element read within the driver is requested.
      /// </summary>
      ItemAddress = 3,
      /// <summary>
      /// Used for the call back if the driver internal active state of an item changes, (e.g. If driver specific auto-activiation was requested).
      /// </summary>
      ItemActivation = 4,
      /// <summary>Same as <see cref="NewData"/>: items were read.</summary>
      Read = NewData,
      /// <summary>Same as <see cref="GroupActivation"/>.</summary>
      GroupStateChange = GroupActivation,
      /// <summary>Same as <see cref="ItemAddress"/>: the address of a read element changed.</summary>
      ReadTrackingChange = ItemAddress,
      /// <summary>Same as <see cref="ItemActivation"/>: the active items changed.</summary>
      WriteTrackingChange = ItemActivation,
      /// <summary>Items were written (no other change given).</summary>
      Write = 5,
      /// <summary>Same as <see cref="ItemActivation"/>: the active state of an item changed.</summary>
      ActivationChange = ItemActivation,
      /// <summary>An item became bad.</summary>
      BadItem = 6,
      /// <summary>An item became good.</summary>
      GoodItem = 7,
      /// <summary>An item got a warning state.</summary>
      WarningItem = 8
   }


   /// <summary>
   /// This interface is used to to trace driver activities and writing the into a log-file at defined bit offset indexed groups.
   /// </summary>
   public interface IDriverDebugTrace
   {
      /// <summary>
      /// Load all driver log groups at their corresponding bit position down to the driver object. 
      /// </summary>
      /// <param name="driverDebugTraceFlagInfos">The list of information transferred to the driver object.</param>
      void SetDebugTraceGroupsConfig(IEnumerable<DriverDebugTraceFlagInfo> driverDebugTraceFlagInfos);
      /// <summary>
      /// Check that the event category wants a log
      /// </summary>
      /// <param name="category">The category to check</param>
      /// <returns>true if a log shall be performed</returns>
      bool CheckToLog(EventCategory category);
      /// <summary>
      /// Check, that current trace group wants a log.
      /// </summary>
      /// <param name="traceGroup">The bit offset limited enumeration</param>
      /// <returns>true if the trace group shall be logged</returns>
      bool CheckToTrace(Enum traceGroup);

      /// <summary>
      /// Gets scope life time measuring tracker. The benefit of using this scope lifetime class 
      /// is that toggle of trace group logging of a driver object can switched off by the users at runtime. 
      /// </summary>
      /// <param name="traceGroup">The enumeration traceGroup must be a bit offset limited enumeration.</param>
      /// <param name="logText">The logText can be a simple text or other text with parameters depending on traceGroup identification.</param>
      /// <returns>This returned object always needs to destroy at the end of the scope because it writes on destroy the full duration.</returns>
      IDisposable GetTracker(Enum traceGroup, string logText);

      /// <summary>
      /// Gets a duration measuring tracker. The benefit of using this class is that toggle of trace group logging of a driver object can switched
      /// off by the users at runtime.  
      /// </summary>
      /// <param name="traceGroup">The enumeration traceGroup must be a bit offset limited enumeration.</param>
      /// <param name="logText">The logText can be a simple text or other text with parameters depending on traceGroup identification.</param>
      /// <returns>This returned object always needs to destroy, because stopping time measurement and also adding a trace with the measured duration.</returns>
      IDisposable GetDurationTracker(Enum traceGroup, string logText);

      /// <summary>
      /// Adding a trace of a driver object to the log file
      /// </summary>
      /// <param name="traceGroup">The enumeration traceGroup must be a bit offset limited enumeration.</param>
      /// <param name="logText">The logText may be a simple text or a formatted text depending on traceGroup identification.</param>
      /// <param name="parameters">Two or three parameters are only required for formatted logText.</param>
      void Trace(Enum traceGroup, string logText, object[] parameters);

      /// <summary>
      /// Adding a trace of a driver object to the log file
      /// </summary>
      /// <param name="traceGroup">The enumeration traceGroup must be a bit offset limited enumeration.</param>
      /// <param name="logText">The logText may be a simple text or a formatted text depending on traceGroup identification.</param>
      /// <param name="param1">one parameter is only required for formatted logText.</param>
      void Trace(Enum traceGroup, string logText, object param1);

      /// <summary>
      /// Adding a trace of a driver object to the log file
      /// </summary>
      /// <param name="traceGroup">The enumeration traceGroup must be a bit offset limited enumeration.</param>
      /// <param name="logText">The simple logText.</param>
      void Trace(Enum traceGroup, string logText);
   }

   /// <summary>
   /// This interface isn't deprecated and still can used.<br/> Used for providing driver specific structures and functions for Diagnosis
   /// </summary>
   public interface IDriverDebugConfiguration
   {
      /// <summary>
      /// Gets the Driver diagnostics
      /// </summary>
      /// <returns>Instance of driver diagnostic object</returns>
      IDriverDiagnostics GetDriverDiagnostics();
   }

   /// <summary>
   /// This interface is used to provide data for driver diagnostic purpose. 
   /// </summary>
   public interface IDriverDiagnostics
   {
      /// <summary>
      ///  get system Local ID
      /// </summary>
      /// <returns>Local ID</returns>
      int SystemLcid { get; }

      /// <summary>
      /// Get a list of all existing groups.
      /// </summary>
      /// <returns>a list of IDs</returns>
      IEnumerable<string> GetGroupNames();

      /// <summary>
      /// Get a list of all items and their hierarchic index sorted in a flat list.
      /// </summary>
      /// <returns>The flat list of all items</returns>
      IEnumerable<HierarchicalItemInfo> GetAllItems();

      /// <summary>
      /// Get all items which belong to the communication element branch from hierarchic indexed count
      /// list of all items and their hierarchic index sorted in a flat list.
      /// </summary>
      /// <param name="selectedCommunicationElement">The hierarchic index of an commmunication element</param>
      /// <returns>a list of all items belonging to a communication element in a hierarchic structure</returns>
      IEnumerable<HierarchicalItemInfo> GetCommunicationElementItems(string selectedCommunicationElement);

      /// <summary>
      /// Get the non tracking data (e.g. Group active state) of a driver group
      /// </summary>
      /// <param name="groupName">the name of the group</param>
      DiagnosticGroupInfo GetGroupInfo(string groupName);

      /// <summary>
      /// Get a driver specific item list of a special item group.
      /// </summary>
      /// <param name="groupName">the name of the group to be checked</param>
      /// <returns>all items of this driver group.</returns>
      IEnumerable<HierarchicalItemInfo> GetGroupItems(string groupName);

      /// <summary>
      /// Get all read data items (at time of the request) in an array bound to the driver. 
      /// <para>The count of the returned list can be jumping values but the least index (start) values are static. 
      /// If a non static Server handle changed on remove or add of read data,
      /// then a full driver diagnostic update is required to get a static index value for the items.
      /// </para>
      /// </summary>
      /// <returns>the read data items from any group</returns>
      IEnumerable<ReadDataItemInfo> GetReadDataInfos();


      /// <summary>
      /// Get the non tracking values for a driver read items
      /// </summary>
      /// <param name="serverHandle">The driver server handle of an driver item (e.g. from GetReadDataInfos).</param>
      /// <returns>Read item values which includes only non tracking diagnostic values (e.g. if read is active, attempts to read, positive read, etc.)</returns>
      DiagnosticAccessInfo GetAccessInfo(int serverHandle);

      /// <summary>
      /// Call back action which is done on any item state change
      /// </summary>
      Action<ItemStateChangeSource> CallbackItemStateChanged { get; set; }

      /// <summary>
      /// Call back action if the results are updated.
      /// </summary>
      Action<GetResultsInfoChanged> CallbackGetResultsInfoChanged { get; set; }

      /// <summary>
      /// Use to log the driver diagnostic snapshots.
      /// </summary>
      /// <param name="diagnosticView">Which kind of snapshot.</param>
      /// <param name="readItems">Potential elements from array GetReadDataInfos with memberships.</param>
      /// <param name="groupName">The name of the group.</param>
      void LogDiagnosticSnapshot(DiagnosticView diagnosticView,int[] readItems, string groupName);

      
   }
}

namespace RaldeRen.Driver
{
   // Single item commands and results of the driver SDK revision of this contract.

   /// <summary>
   /// Older name of the driver entry interface; <see cref="IRaldeRenDriver"/> carries its members.
   /// </summary>
   public interface IMelveLorDriver
   {
   }

   /// <summary>
   /// Synchronous read of one item (command), also the base of single item read results.
   /// </summary>
   public interface IReadDataSingle : IReadData, IDriverData
   {
   }

   /// <summary>
   /// Synchronous write of one item or one bit of it.
   /// </summary>
   public interface IWriteDataSingle : IWriteDataBit, IDriverData
   {
   }

   /// <summary>
   /// Activation or deactivation of one item; the handle names the item.
   /// </summary>
   public interface IActivateSingle : IActivationData, IItemHandle
   {
   }

   /// <summary>
   /// Asynchronous read of one item; the handle names the item.
   /// </summary>
   public interface IAsyncReadDataSingle : IAsyncDriverData, IItemHandle
   {
   }

   /// <summary>
   /// Asynchronous write of one item or one bit of it.
   /// </summary>
   public interface IAsyncWriteDataSingle : IAsyncDriverData, IWriteCommand
   {
   }

   /// <summary>
   /// New value of one item from the cyclic read.
   /// </summary>
   public interface IChangeDataSingle : IReadDataSingle, IDriverResult
   {
   }

   /// <summary>
   /// New values of a structure from the cyclic read.
   /// </summary>
   public interface IChangeDataStruct : IReadDataStruct, IDriverResult
   {
   }

   /// <summary>
   /// Result of an asynchronous read of one item.
   /// </summary>
   public interface IAsyncReadSingleResult : IReadDataSingle, IAsyncDriverResult
   {
   }

   /// <summary>
   /// Result of an asynchronous read of a structure.
   /// </summary>
   public interface IAsyncReadStructResult : IReadDataStruct, IAsyncDriverResult
   {
   }

   /// <summary>
   /// Result of an asynchronous write of one item.
   /// </summary>
   public interface IAsyncWriteSingleResult : IWriteData, IAsyncDriverResult
   {
   }

   /// <summary>
   /// Raw OPC quality words (the 8-bit OPC part of <see cref="OPCQuality"/>).
   /// </summary>
   public static class OPCQualities
   {
      /// <summary>Bad, no specific reason.</summary>
      public const int Bad = (int)DataQualities.Bad;
      /// <summary>Good.</summary>
      public const int Good = (int)DataQualities.Good;
      /// <summary>Bad, no specific reason (no value has been read yet).</summary>
      public const int Nonspecific = (int)DataQualities.Bad;
      /// <summary>Bad, out of service (item or line not active).</summary>
      public const int OutOfService = (int)DataQualities.OutofService;
   }

   /// <summary>
   /// Data qualities to compare <see cref="OPCQuality.Data"/> with.
   /// </summary>
   public static class OPCQualityTypes
   {
      /// <summary>The value is good.</summary>
      public const DataQualities Good = DataQualities.Good;
   }
}
