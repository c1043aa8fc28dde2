using RaldeRen.NetCommands;
using System;

namespace RaldeRen.RemoteService
{
	/// <summary>
	/// A read snapshot: the value is valid only together with Quality and ErrorCode, and the handle
	/// identifies the variable instead of its name.
	/// </summary>
	public class RemVariableValue
	{
		/// <summary>
		///  Native handle of the Variable
		/// </summary>
		[Order(11)]
		public uint VariableHandle { get; set; }
		/// <summary>
		///  The current Value of the Variable
		/// </summary>
		[Order(14)]
		public object Value { get; set; }
		/// <summary>
		///  The OPC Quality of the Variable
		/// </summary>
		[Order(17)]
		public ushort Quality { get; set; }
		/// <summary>
		///  Timestamp of the completion of a read or write transaction
		/// </summary>
		[Order(20)]
		public DateTime Timestamp { get; set; }
		[Order(23)]
		public RemVariableValueErrorCode ErrorCode { get; set; }
	}

	/// <summary>
	/// Adds the change origin, the client machine and the user to the plain value record, so a
	/// change can be traced to its source.
	/// </summary>
	public class RemVariableValueChange
	{
		/// <summary>
		///  Native handle of the Variable
		/// </summary>
		[Order(30)]
		public uint VariableHandle { get; set; }
		/// <summary>
		///  The current Value of the Variable
		/// </summary>
		[Order(33)]
		public object Value { get; set; }
		/// <summary>
		///  The OPC Quality of the Variable
		/// </summary>
		[Order(36)]
		public ushort Quality { get; set; }
		/// <summary>
		/// Timestamp of the completion of a read or write transaction
		/// </summary>
		[Order(39)]
		public DateTime Timestamp { get; set; }
		[Order(42)]
		public RemChangeSources ChangeSource { get; set; }
		[Order(45)]
		public RemVariableValueErrorCode ErrorCode { get; set; }
		[Order(48)]
		public string ClientMachine { get; set; }
		[Order(51)]
		public string UserName { get; set; }
	}

	/// <summary>
	/// VariableValues is filled even per element; check each ErrorCode as well as Succeeded.
	/// </summary>
	public class RemReadVariableValuesResult
	{
		/// <summary>
		/// If the read operation was succeeded
		/// </summary>
		[Order(59)]
		public bool Succeeded { get; set; }
		/// <summary>
		///  Native handle of the Variable
		/// </summary>
		[Order(62)]
		public RemVariableValue[] VariableValues { get; set; }
	}

	/// <summary>
	/// Write request: a handle with a new value and the source to report for the change.
	/// </summary>
	public class RemValueHandle
	{
		/// <summary>
		///  Native handle of the Variable
		/// </summary>
		[Order(70)]
		public uint VariableHandle { get; set; }
		/// <summary>
		///  The current Value of the Variable
		/// </summary>
		[Order(73)]
		public object Value { get; set; }
		[Order(76)]
		public RemChangeSources ChangeSource { get; set; }
	}

	/// <summary>
	/// Maps a handle to the address that combines channel, group and tag.
	/// </summary>
	public class RemHandleWithAddress
	{
		/// <summary>
		///  Native handle of the Variable
		/// </summary>
		[Order(93)]
		public uint VariableHandle { get; set; }
		/// <summary>
		///  The Adress of the variable  (Value is a Combination of Channel, Group and Tag(Name or byte Address)
		/// </summary>
		[Order(96)]
		public string Address { get; set; }
	}

	/// <summary>
	/// A capability record; clients read these flags before choosing array, structure or bit
	/// transactions.
	/// </summary>
	public class RemDriverInfo
	{
		/// <summary>
		/// The name of the Driver
		/// </summary>
		[Order(103)]
		public string Name { get; set; }
		/// <summary>
		/// The COMMENT-Field of the DRIVER-Table
		/// </summary>
		[Order(106)]
		public string Description { get; set; }
		/// <summary>
		/// The current Version of the Driver
		/// </summary>
		[Order(109)]
		public string Version { get; set; }
		/// <summary>
		/// Independant in versions, drivers are moved to .NET,..
		/// Typical types: unknown, remote, primary, secondary, locale, library;  e.g. primary remote,..
		/// </summary>
		[Order(112)]
		public string DriverType { get; set; }
		/// <summary>
		/// Enabled Flag of driver
		/// </summary>
		[Order(115)]
		public bool Enabled { get; set; }
		/// <summary>
		/// Is Driver able to Write Array Element transaction (direct methode)
		/// </summary>
		[Order(118)]
		public bool WriteArrayElements { get; set; }
		/// <summary>
		/// Is Driver able to Write Structure Elements in transaction (path methode)
		/// </summary>
		[Order(121)]
		public bool WriteStructElements { get; set; }
		/// <summary>
		/// Driver capability to write bits
		/// </summary>
		[Order(126)]
		public bool WriteBits { get; set; }
		/// <summary>
		/// Is Driver able to Read Array Element transaction (direct methode)
		/// </summary>
		[Order(129)]
		public bool ReadArrayElements { get; set; }
		/// <summary>
		/// Is Driver able to read Structured Elements in transaction (path methode)
		/// </summary>
		[Order(132)]
		public bool ReadStructElements { get; set; }
		/// <summary>
		/// Supports the Driver mutlithreading mode
		/// </summary>
		[Order(137)]
		public bool SupportMultiThreading { get; set; }
		/// <summary>
		/// Driver capability to handle structures
		/// </summary>
		[Order(140)]
		public bool SupportStructures { get; set; }
	}

	/// <summary>
	/// ProgId names the driver; ComputerName may hold any other kind of addressing.
	/// </summary>
	public class RemChannelDefinition
	{
		/// <summary>
		/// . Name of the Channel 
		/// </summary>
		[Order(251)]
		public string Name { get; set; }
		/// <summary>
		/// . Name of the driver associated with the Channel
		/// </summary>
		[Order(254)]
		public string ProgId { get; set; }
		/// <summary>
		/// . Type of Channel
		/// </summary>
		[Order(257)]
		public RemChannelType ChannelType { get; set; }
		/// <summary>
		/// . name of the computer (or any other addressing...)
		/// </summary>
		[Order(260)]
		public string ComputerName { get; set; }
		/// <summary>
		/// . Description-Info.
		/// </summary>
		[Order(263)]
		public string Description { get; set; }
		[Order(266)]
		public bool Enabled { get; set; }
		[Order(269)]
		public string Comment { get; set; }
	}

	/// <summary>
	/// UpdateRate is an int interval; PercentDeadband and TimeBias are plain ints passed through
	/// unchanged.
	/// </summary>
	public class RemVariableGroupDefinition
	{
		/// <summary>
		/// . Name of the Group
		/// </summary>
		[Order(277)]
		public string Name { get; set; }
		/// <summary>
		/// . The UpdateRate for the transactions ( Interval to get Error-Callback  /Refresh)
		/// </summary>
		[Order(280)]
		public int UpdateRate { get; set; }
		/// <summary>
		/// . User-defined description of Group.
		/// </summary>
		[Order(283)]
		public string Comment { get; set; }
		/// <summary>
		/// . Set to true to enable the Group, create Error-Callbacks..
		/// </summary>
		[Order(286)]
		public bool Enabled { get; set; }
		/// <summary>
		/// . If true Group is activated
		/// </summary>
		[Order(289)]
		public bool AutoActivate { get; set; }
		[Order(292)]
		public string Activation { get; set; }
		[Order(295)]
		public bool AsyncWrite { get; set; }
		/// <summary>
		/// . Set to TRUE to indicate that asynchronous read operations should be used rather than synchronous operations.
		/// </summary>
		[Order(298)]
		public bool AsyncRead { get; set; }
		[Order(301)]
		public int PercentDeadband { get; set; }
		[Order(304)]
		public int TimeBias { get; set; }
		[Order(307)]
		public bool CreateOnDemand { get; set; }
	}

	/// <summary>
	/// Each array dimension has its own Length and Offset.
	/// </summary>
	public class RemArrayDimension
	{
		/// <summary>
		/// . A given Dimension Length of an array
		/// </summary>
		[Order(315)]
		public int Length { get; set; }
		/// <summary>
		/// . A given Dimension Offset of an array
		/// </summary>
		[Order(318)]
		public int Offset { get; set; }
	}
}
