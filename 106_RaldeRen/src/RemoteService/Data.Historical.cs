using RaldeRen.NetCommands;
using System;
using System.Linq;

namespace RaldeRen.RemoteService
{
	public abstract class HistoricalAlarmDefinition
	{
		public string Name { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedText { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedName { get; set; }

		/// <summary>
		/// Virtual so subclasses can pin the instance type; the bit alarm definition overrides it
		/// with a fixed value.
		/// </summary>
		public virtual RemAlarmInstanceTypeInfo AlarmInstanceType { get; set; }
	}

	public abstract class HistoricalBitAlarmDefinition : HistoricalAlarmDefinition
	{
		public short BitNumber { get; set; }

		public bool LowActive { get; set; }

		public int Priority { get; set; }

		public override RemAlarmInstanceTypeInfo AlarmInstanceType
		{
			// Always reports Bit regardless of what was assigned, so a bit alarm cannot be retyped
			// through this property.
			get { return RemAlarmInstanceTypeInfo.Bit; }
			// Intentionally empty so deserializers can assign the property without error; any
			// assigned value is discarded.
			set { }
		}
	}

	public abstract class HistoricalComplexAlarmDefinition : HistoricalAlarmDefinition
	{
		public string AlarmTypeName { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizableText { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizableName { get; set; }
	}

	public abstract class HistoricalAlarmInstanceType
	{
		public string Name { get; set; }

		/// <summary>
		/// Nullable together with BitNumber, so an instance type can be keyed either by value or by
		/// bit.
		/// </summary>
		public long? Value { get; set; }

		public short? BitNumber { get; set; }

		public bool LowActive { get; set; }

		public int Priority { get; set; }
	}

	public abstract class HistoricalClassDefinition
	{
		public string Name { get; set; }
		public RemAcknowledgeMode AcknowledgeMode { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedName { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedStateTextActive { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedStateTextActiveAcknowledged { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedStateTextInactive { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedStateTextAcknowledgedInactive { get; set; }

		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedStateTextCleared { get; set; }
	}

	/// <summary>
	/// ProcessingIndex counts progress out of MaxProcesses for the named storage handler and
	/// context.
	/// </summary>
	public class RemHistoricalDataProgress
	{
		public string StorageHandlerName { get; set; }
		public string ProcessingContextName { get; set; }
		public int MaxProcesses { get; set; }
		public int ProcessingIndex { get; set; }
	}

	public class RemHistoricalStorage : RemStorageInfo
	{
		public string ServerName { get; set; }
		public string StorageHandlerName { get; set; }
	}

	/// <summary>
	/// Id is the storage key that other entries point at; AlarmDefinitionId and AlarmTypeId refer
	/// to the Id of entries in the same RemStoredAlarmEntries batch.
	/// </summary>
	public class RemStoredAlarmState : HistoricalAlarmState
	{
		public int Id { get; set; }
		public int AlarmDefinitionId { get; set; }
		/// <summary>
		/// Nullable because a state can exist without an instance type entry; a null value means
		/// there is no match in TypeDefinitions.
		/// </summary>
		public int? AlarmTypeId { get; set; }
		public bool HasNotes { get; set; }
	}

	public class RemStoredClassDefinition : HistoricalClassDefinition
	{
		public int Id { get; set; }
	}

	public class RemStoredAlarmGroupDefinition : HistoricalAlarmGroupDefinition, IHierarchicalDefinition
	{
		public int Id { get; set; }
	}
	public class RemStoredBitAlarmDefinition : HistoricalBitAlarmDefinition, IStoredAlarmDefinition
	{
		public int Id { get; set; }
		/// <summary>
		/// (only used for persistence internally)
		/// </summary>
		public int GroupDefinitionId { get; set; }
		/// <summary>
		/// (only used for persistence internally)
		/// </summary>
		public int ClassDefinitionId { get; set; }
	}
	public class RemStoredComplexAlarmDefinition : HistoricalComplexAlarmDefinition, IStoredAlarmDefinition
	{
		public int Id { get; set; }
		/// <summary>
		/// (only used for persistence internally)
		/// </summary>
		public int GroupDefinitionId { get; set; }
	}

	public class RemStoredAlarmInstanceType : HistoricalAlarmInstanceType
	{
		public int Id { get; set; }
		/// <summary>
		/// (only used for persistence internally)
		/// </summary>
		public int ClassDefinitionId { get; set; }
	}

	/// <summary>
	/// One storage's alarm snapshot: the states refer by Id into the definition arrays, so the
	/// arrays must travel together.
	/// </summary>
	public class RemStoredAlarmEntries
	{
		/// <summary>
		/// When this is not empty, readers use it instead of File.
		/// </summary>
		public RemHistoricalStorage StorageInfo { get; set; }

		public RemStoredAlarmState[] States { get; set; }
		public RemStoredClassDefinition[] ClassDefinitions { get; set; }
		public RemStoredAlarmGroupDefinition[] GroupDefinitions { get; set; }
		/// <summary>
		/// Typed by interface, so the array can mix bit and complex stored definitions; consumers
		/// have to test the concrete type.
		/// </summary>
		public IStoredAlarmDefinition[] AlarmDefinitions { get; set; }
		public RemStoredAlarmInstanceType[] TypeDefinitions { get; set; }
	}

	public abstract class HistoricalLoggingEntryBase
	{
		public DateTimeOffset Timestamp { get; set; }
		public string User { get; set; }
		public string Machine { get; set; }
		public RemLocalizedLoggingTexts LogTexts { get; set; }
		public RemParameterValue[] ParameterValues { get; set; }
		/// <summary>
		/// Optional full LCID (e.g. 1033, 1031,...) (in that case the text is taken from the EndActive value as formatted text)
		/// </summary>
		public int Lcid { get; set; }
	}

	public abstract class HistoricalLoggingEventDefinition
	{
		public string Name { get; set; }
		public RemParameter[] Parameters { get; set; }
		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedName { get; set; }
		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedText { get; set; }
	}

	public abstract class HistoricalLoggingCategoryDefinition
	{
		public string FullName { get; set; }
		/// <summary>
		/// .. only used to transfer to client and not persisted locally
		/// </summary>
		public string LocalizedName { get; set; }
	}

	public class RemStoredLoggingCategoryDefinition : HistoricalLoggingCategoryDefinition, IHierarchicalDefinition
	{
		public int Id { get; set; }
	}

	public class RemStoredLoggingEventDefinition : HistoricalLoggingEventDefinition
	{
		/// <summary>
		/// Generated by the storage app and is unique within a storage-config
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// (only used for persistence)
		/// </summary>
		public int CategoryDefinitionId { get; set; }
	}

	public class RemStoredLoggingEntry : HistoricalLoggingEntryBase
	{
		public int Id { get; set; }
		public int EventDefinitionId { get; set; }
		public bool HasNotes { get; set; }
	}

	/// <summary>
	/// States-plus-lookup layout: each entry's EventDefinitionId resolves against EventDefinitions,
	/// whose CategoryDefinitionId resolves against CategoryDefinitions.
	/// </summary>
	public class RemStoredLoggingEntries
	{
		public RemHistoricalStorage StorageInfo { get; set; }
		public RemStoredLoggingEntry[] Entries { get; set; }
		public RemStoredLoggingCategoryDefinition[] CategoryDefinitions { get; set; }
		public RemStoredLoggingEventDefinition[] EventDefinitions { get; set; }
	}

	/// <summary>
	/// Order values group the members for the ordered serializer; keep them unique and ascending
	/// when adding members.
	/// </summary>
	public class RemStoreableTrendSample
	{
		/// <summary>
		/// Can be null
		/// </summary>
		[Order(9)]
		public object XValue { get; set; }
		/// <summary>
		/// Can be null
		/// </summary>
		[Order(12)]
		public object Value { get; set; }
		[Order(15)]
		public ushort DataQuality { get; set; }
		[Order(18)]
		public DateTime Timestamp { get; set; }
	}

	/// <summary>
	/// A sample needs Timestamp or X; when Timestamp is present it wins over X for XValue.
	/// </summary>
	public class RemTrendSample
	{
		/// <summary>
		/// Can remain <code>null</code>
		/// </summary>
		[Order(101)]
		public DateTime? Timestamp { get; set; }
		/// <summary>
		/// Can be null, but must be set if <code>Timestamp</code> equals <code>null</code> 
		/// </summary>
		[Order(104)]
		public object X { get; set; }
		/// <summary>
		/// Read-only, so it holds no state of its own; serializers that need a setter will skip or
		/// reject it, and it is derived from Timestamp and X each time.
		/// </summary>
		[Order(107)]
		public object XValue
		{
			// Timestamp takes precedence over X; if both are null the axis value falls back to
			// DateTime.MinValue, so XValue is never null. Example: Timestamp null and X = 42.5
			// yields 42.5.
			get { return Timestamp ?? X ?? DateTime.MinValue; }
		}
		/// <summary>
		/// Can be null
		/// </summary>
		[Order(110)]
		public object YValue { get; set; }
		[Order(113)]
		public RemSampleStates State { get; set; }
	}

	public class RemTrendDataChanges
	{
		[Order(119)]
		public string Archive { get; set; }
		[Order(122)]
		public RemTrendData[] Data { get; set; }
	}

	/// <summary>
	/// When ReplaceValues is true, Trend holds the archive name instead of a trend name, so lookups
	/// must check both.
	/// </summary>
	public class RemTrendData
	{
		/// <summary>
		/// Can be the trend's name or the archives's name if ReplaceValues equals <code>true</code>
		/// </summary>
		[Order(128)]
		public string Trend { get; set; }
		[Order(131)]
		public RemTrendSample[] Samples { get; set; }
	}

	public class RemArchiveProps
	{
		/// <summary>
		///  The name of the archive
		/// </summary>
		[Order(149)]
		public string Name { get; set; }
		/// <summary>
		///  Id of the strin table giving  the Description  of the archive
		/// </summary>
		[Order(152)]
		public string TextID { get; set; }
		/// <summary>
		///  The name of the file given when archive was created
		/// </summary>
		[Order(155)]
		public string File { get; set; }
		/// <summary>
		///  Specifies if archive uses sample time or a user-defined item as x-axis
		/// </summary>
		[Order(158)]
		public string XItem { get; set; }
		/// <summary>
		///  Specifies the mode for storing samples in the archive
		/// </summary>
		[Order(161)]
		public RemSampleModes SampleMode { get; set; }
		/// <summary>
		///  The scan time of the archive in ms. Possible values  0 - 2^31 -1
		/// </summary>
		[Order(164)]
		public int ScanTime { get; set; }
		/// <summary>
		///  The maximum number of samples in each archive segment (maximum reorganisation depth)
		/// </summary>
		[Order(167)]
		public int MaxSamples { get; set; }
		/// <summary>
		/// Absolute path to the archive file. If present let the value take precedence over 'File'.
		/// </summary>
		[Order(170)]
		public string Path { get; set; }
	}

	public class RemTrendProps
	{
		/// <summary>
		///  The name of the Trends
		/// </summary>
		[Order(105)]
		public string Name { get; set; }
		/// <summary>
		///  Textid of the String containing the description of the Trend
		/// </summary>
		[Order(106)]
		public string TextID { get; set; }
		/// <summary>
		///  Maximum value for sample deadband 
		/// </summary>
		[Order(107)]
		public double Max { get; set; }
		/// <summary>
		/// Minimum value for sample deadband.
		/// </summary>
		[Order(108)]
		public double Min { get; set; }
		/// <summary>
		///  Used to set the minimum difference for sample deadband .
		/// </summary>
		[Order(109)]
		public double Hysteresis { get; set; }
		/// <summary>
		///  Proccesvariable of the Trend
		/// </summary>
		[Order(110)]
		public string Item { get; set; }
	}

	public class RemTrendDisplayProps
	{
		[Order(222)]
		public double Max { get; set; }
		[Order(225)]
		public double Min { get; set; }
		[Order(228)]
		public double LimitMax { get; set; }
		[Order(231)]
		public double LimitMin { get; set; }
		[Order(234)]
		public int LineWidth { get; set; }
		[Order(237)]
		public int LineStyle { get; set; }
		[Order(240)]
		public RemCurveModes CurveMode { get; set; }
		[Order(243)]
		public int LineColor { get; set; }
		[Order(246)]
		public int LimitMaxColor { get; set; }
		[Order(249)]
		public int LimitMinColor { get; set; }
		[Order(252)]
		public int Options { get; set; }
	}

	/// <summary>
	/// The Order values 0 to 4 here sit below the 105 to 110 used by RemTrendProps, so the derived
	/// members come before the inherited ones when ordered.
	/// </summary>
	public class RemTrendDef : RemTrendProps
	{
		/// <summary>
		/// Select the measured values used for logging - RawValue, linearized Value, average Value
		/// </summary>
		[Order(0)]
		public RemTrendFilterModes Filter { get; set; }
		[Order(1)]
		public int FilterDepth { get; set; }
		/// <summary>
		/// Selects the deadband type.
		/// </summary>
		[Order(2)]
		public RemHysteresisModes HysteresisMode { get; set; }
		/// <summary>
		/// User-defined description of trend.
		/// </summary>
		[Order(3)]
		public string Comment { get; set; }
		/// <summary>
		///  Displays trend.
		/// </summary>
		[Order(4)]
		public RemTrendDisplayProps DisplayProps { get; set; }
	}

	public class RemArchiveConfigEntry
	{
		/// <summary>
		/// e.g. 'CurveMode', 'FilterDepth', 'DataType', 'Item', ....
		/// </summary>
		[Order(277)]
		public string Entry { get; set; }
		/// <summary>
		/// Can be null
		/// </summary>
		[Order(280)]
		public object Value { get; set; }
	}

	public class RemArchiveNote
	{
		[Order(287)]
		public int Id { get; set; }
		/// <summary>
		///  The text of the note.
		/// </summary>
		[Order(290)]
		public string Text { get; set; }
		/// <summary>
		///  Contains the X-value.
		/// </summary>
		[Order(293)]
		public object XStamp { get; set; }
		/// <summary>
		///  User-Info when the Note was created
		/// </summary>
		[Order(296)]
		public string UserName { get; set; }
		[Order(299)]
		public string MachineName { get; set; }
	}

	/// <summary>
	/// From and To are untyped because the axis can be time or a user-defined value.
	/// </summary>
	public class RemArchiveFileXRange
	{
		/// <summary>
		/// Oldest value available for the data fetch. (In case of absolute time or user-defined axis value.)
		/// </summary>
		[Order(306)]
		public object From { get; set; }
		/// <summary>
		/// Youngest value available for the data fetch. (In case of absolute time or user-defined axis value.)
		/// </summary>
		[Order(309)]
		public object To { get; set; }
	}
	/// <summary>
	/// Carries only a success flag; no reason is transported on failure.
	/// </summary>
	public class RemRefreshArchiveIndexResult
	{
		public bool Succeeded { get; set; }
	}

	/// <summary>
	/// Data is null for invalid requests, so callers must null-check before iterating; From and To
	/// describe the available range.
	/// </summary>
	public class RemGetHistoricalTrendDataResult
	{
		/// <summary>
		/// Name of the archive containing the data
		/// </summary>
		[Order(321)]
		public string Archive { get; set; }
		/// <summary>
		/// Can be null, if request was invalid because archive not found or trend not in archive or reading from not existing file.
		/// </summary>
		[Order(324)]
		public RemTrendData[] Data { get; set; }
		[Order(327)]
		public string File { get; set; }
		/// <summary>
		/// Oldest value available for the data fetch. (In case of absolute time or user-defined axis value.)
		/// </summary>
		[Order(330)]
		public object From { get; set; }
		/// <summary>
		/// Youngest value available for the data fetch. (In case of absolute time or user-defined axis value.)
		/// </summary>
		[Order(333)]
		public object To { get; set; }
	}
}
