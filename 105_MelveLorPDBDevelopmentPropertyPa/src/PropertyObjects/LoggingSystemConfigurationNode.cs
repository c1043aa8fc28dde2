/*
 * Exposes one logging-configuration row for editing, covering buffer flush limits, file rotation
 * limits and file naming. Most getters read through a helper typed to the property, but FlushTime
 * and MaxFilesSize use Convert.ToInt32, and FileChangeEvent casts the raw value. Four int setters
 * widen the value to double before storing it, while MaxFileEntries stores the int as is; each
 * setter then calls the inherited OnChanged.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Convert = System.Convert;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// DataRowObject for LoggingSystemConfiguration
	/// </summary>
	[Serializable]
	public class LoggingSystemConfigurationNode : MelveLor.Development.DataRowObjectBase
	{
		public LoggingSystemConfigurationNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// A new one-element array is built on every get.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.Logging.Configurations.Common)};
			}
		}

		#region Public properties

		[Category("Buffer properties"),DisplayName("Flush max. entries")]
		[Description("The event message buffer is flushed out, if this set is reached. No matter which unit or which time you specify. -1 means no effect.")]
		[DefaultValue("")]
		public int FlushMaxEntries 
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"FlushMaxEntries");}
			set
			{
				// Stored as a double, so 500 goes in as 500.0; the getter reads it back through
				// the int helper.
				_dataRow["FlushMaxEntries"] = (double)value;
				OnChanged();
			}
		}

		[Category("Buffer properties"),DisplayName("Flush time")]
		[Description("Flush every x seconds, if not already happened sooner. -1 means no effect.")]
		[DefaultValue("")]
		public int FlushTime 
		{
			// Convert.ToInt32 rounds a stored fractional double to the nearest int, with halves
			// going to the even neighbour: 2.5 reads as 2 and 3.5 as 4. A DBNull value throws
			// InvalidCastException.
			get {return Convert.ToInt32(_dataRow["FlushTime"]);}
			set
			{
				_dataRow["FlushTime"] = (double)value;
				OnChanged();
			}
		}		

		[Category("File properties"),DisplayName("Max file count")]
		[Description("If this number of files is reached, the oldest file on disk will be deleted, before a new file is created. -1 means no effect.")]
		[DefaultValue("")]
		public int MaxFilesCount 
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"MaxFiles");}
			set
			{
				_dataRow["MaxFiles"] = (double)value;
				OnChanged();
			}
		}

		[Category("File properties"),DisplayName("Max file size")]
		[Description("If this size in Kbyte is reached, the oldest file will be deleted before a new file is created. -1 means no effect.")]
		[DefaultValue("")]
		public int MaxFilesSize 
		{
			// Column "MaxSizeKb" is read with Convert.ToInt32, so it is rounded the same way as
			// FlushTime.
			get {return Convert.ToInt32(_dataRow["MaxSizeKb"]);}
			set
			{
				_dataRow["MaxSizeKb"] = (double)value;
				OnChanged();
			}
		}

		[Category("File properties"),DisplayName("File name parameters")]
		[Description("The concrete filename is built up from its pieces using this parameters.")]
		[DefaultValue("")]
		public string FileNameParameters 
		{
			get {return Helper.TryToGet(_dataRow,"ParamNames");}
			set
			{
				_dataRow["ParamNames"] = value;
				OnChanged();
			}
		}		

		[Category("File properties"),DisplayName("File name")]
		[Description("The filename without any path.")]
		[DefaultValue("")]
		public string FileName
		{
			get {return Helper.TryToGet(_dataRow,"FileName");}
			set
			{
				_dataRow["FileName"] = value;
				OnChanged();
			}
		}		

		[Category("File properties"),DisplayName("File path")]
		[Description("The path where the logging files reside.")]
		[DefaultValue("")]
		public string FilePath
		{
			// FilePath reads column "LogPath" and TriggerVariable reads "NewFileTrigger"; both are
			// plain strings with no path or name check.
			get {return Helper.TryToGet(_dataRow,"LogPath");}
			set
			{
				_dataRow["LogPath"] = value;
				OnChanged();
			}
		}		

		[Category("File properties"),DisplayName("Trigger variable")]
		[Description("Whenever the trigger variable changes its value, a new file is started for the logging unit.")]
		[DefaultValue("")]
		public string TriggerVariable
		{
			get 
			{
				return Helper.TryToGet(_dataRow,"NewFileTrigger");
			}
			set
			{
				_dataRow["NewFileTrigger"] = value;
				OnChanged();
			}
		}		

		[Category("File properties"),DisplayName("File change event")]
		[Description("Whenever this event occurs, a new file is started for the logging unit.")]
		[DefaultValue(typeof(LoggingFileChangeEvents),"none")]
		public LoggingFileChangeEvents FileChangeEvent
		{
			// This is an unboxing cast: the stored value must be a boxed enum or its underlying
			// integer type. The int the setter stores unboxes back only when the enum's underlying
			// type is int.
			get {return (LoggingFileChangeEvents)_dataRow["PageEvent"];}
			set
			{
				_dataRow["PageEvent"] = ((int) value);
				OnChanged();
			}
		}		

		[Category("File properties"),DisplayName("Max entries")]
		[Description("Whenever this number of messages is reached in a file, a new file is created. -1 means no effect.")]
		[DefaultValue("")]
		public int MaxFileEntries 
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"MaxEntries");}
			set
			{
				// Unlike the four limits above, this one is stored as an int, not widened to
				// double.
				_dataRow["MaxEntries"] = value;
				OnChanged();
			}
		}		
		#endregion
	}
}
