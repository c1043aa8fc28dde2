/*
 * Exposes one archive row as typed properties for property pages and the three archive edit
 * dialogs. Every setter writes its column into the shared DataRow and then calls OnChanged, so
 * each edit reaches both the row and change listeners. NewFile and MaxSamples together encode when
 * the archive switches to a new file. Only SetFileChangedEvent can write that pair, and
 * FileChangedEvent decodes it back into a FileChangeEvents value.
 */
using System;
using System.Data;
using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()] 
	public class ArchiveNode : MelveLor.Development.DataRowObjectBase
	{
		public ArchiveNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{}		


		public override System.Type[] EditDialogTypes 
		{
			// A new array is built on every get, so a caller that alters it affects no other
			// caller.
			get {return new Type[]{typeof(EditDialogs.Trend.Archives.Common),
									  typeof(EditDialogs.Trend.Archives.Format),
									  typeof(EditDialogs.Trend.Archives.Logging)};}
		}

		//		<xs:element name="Name" type="xs:string"/>
		public string Name
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");}
			set
			{
				_dataRow["Name"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="ArchiveType" type="xs:integer"/>
		public ArchiveTypes ArchiveType
		{
			get
			{return Helper.DataRowObjectHelper<ArchiveTypes>.TryToGet(_dataRow, "ArchiveType");}
			set
			{
				_dataRow["ArchiveType"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="FileMode" type="xs:integer"/> int to enum
		[System.ComponentModel.Category("Standard")]
		public FileModes FileMode
		{
			get
			{return Helper.DataRowObjectHelper<FileModes>.TryToGet(_dataRow, "FileMode");}
			set
			{
				_dataRow["FileMode"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="FileName" type="xs:string"/>
		public string FileName
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "FileName");}
			set
			{
				_dataRow["FileName"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="SampleMode" type="xs:integer"/>
		public SampleModes SampleMode
		{
			// This getter unboxes the column directly rather than going through the helper, so the
			// row must hold a boxed Int32. The setter stores (int)value, which keeps the round
			// trip valid; a DBNull in the column throws InvalidCastException.
			get
			{return (SampleModes)_dataRow["SampleMode"];}
			set
			{
				_dataRow["SampleMode"] = (int)value;
				OnChanged();
			}
		}
	
		//		<xs:element name="Trigger" type="xs:string"/>
		public string Trigger
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Trigger");}
			set
			{
				_dataRow["Trigger"] = value;
				OnChanged();
			}
		}
	
		//		<xs:element name="ScanTime" type="xs:integer"/>
		public int ScanTime
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "ScanTime");}
			set
			{
				_dataRow["ScanTime"] = value;
				OnChanged();
			}
		}
	
		//		<xs:element name="MaxSamples" type="xs:integer"/>
		public uint MaxSamples
		{
			get
			{return Helper.DataRowObjectHelper<uint>.TryToGet(_dataRow, "MaxSamples");}
			// The setter is private, so only SetFileChangedEvent changes MaxSamples, which keeps
			// it consistent with NewFile.
			private set
			{
				_dataRow["MaxSamples"] = value;
				OnChanged();
			}
		}
	
		//		<xs:element name="NewFile" type="xs:string"/>
		public string NewFile
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "NewFile");}
			private set
			{
				_dataRow["NewFile"] = value;
				OnChanged();
			}
		}

		/// <summary>
		/// An empty or null NewFile means a sample limit when MaxSamples is non-zero and no
		/// automatic change when it is zero. A known "$" keyword maps to its period, an unknown "$"
		/// keyword falls back to fcMaxSamples, and any other text is a trigger name. For example,
		/// "" with MaxSamples 500 gives fcMaxSamples, "$Week" gives fcByWeek and "$Weekly" gives
		/// fcMaxSamples.
		/// </summary>
		public FileChangeEvents FileChangedEvent
		{
			get
			{
				if (NewFile== null || NewFile == "")
				{
					if (MaxSamples == 0)
						return FileChangeEvents.fcNoAutomaticFileChange;
					else 
						return FileChangeEvents.fcMaxSamples;
				}
				else if (NewFile.StartsWith("$"))
				{
					switch (NewFile)
					{
						case "$Year":   return FileChangeEvents.fcByYear;
						case "$Week":   return FileChangeEvents.fcByWeek;
						case "$Second": return FileChangeEvents.fcBySecond;
						case "$Month":  return FileChangeEvents.fcByMonth;
						case "$Minute": return FileChangeEvents.fcByMinute;
						case "$Hour":   return FileChangeEvents.fcByHour;
						case "$Day":    return FileChangeEvents.fcByDay;
					}

					// This line is reached for a "$" text that matches none of the seven keywords.
					return FileChangeEvents.fcMaxSamples;
				}
				else
					return FileChangeEvents.fcTrigger;
			}
		}

		/// <summary>
		/// Encodes a FileChangeEvents value into NewFile and MaxSamples, the inverse of
		/// FileChangedEvent. The trigger argument is used only for fcTrigger. fcTrigger and
		/// fcNoAutomaticFileChange force MaxSamples to 0 and ignore maxSamples, while the period
		/// cases store maxSamples next to their keyword. Each case writes two columns, so OnChanged
		/// fires twice, and a value that matches no case changes nothing.
		/// </summary>
		public void SetFileChangedEvent(FileChangeEvents fileChangedEvent, string trigger, uint maxSamples)
		{
			switch (fileChangedEvent)
			{
				case FileChangeEvents.fcTrigger:
					// To read back as fcTrigger, the trigger must be non-empty and must not start
					// with "$". An empty trigger reads back as fcNoAutomaticFileChange.
					this.NewFile = trigger;
					this.MaxSamples = 0;
					break;

				case FileChangeEvents.fcNoAutomaticFileChange:
					this.NewFile = "";
					this.MaxSamples = 0;
					break;
					
				case FileChangeEvents.fcMaxSamples:
					this.NewFile = "";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcByYear:
					this.NewFile = "$Year";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcByWeek: 
					this.NewFile = "$Week";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcBySecond:
					this.NewFile = "$Second";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcByMonth:
					this.NewFile = "$Month";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcByMinute:
					this.NewFile = "$Minute";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcByHour:
					this.NewFile = "$Hour";
					this.MaxSamples = maxSamples;
					break;

				case FileChangeEvents.fcByDay:
					this.NewFile = "$Day";
					this.MaxSamples = maxSamples;
					break;
			}
		}

		//		<xs:element name="StartStop" type="xs:string"/>
		public string StartStop
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "StartStop");}
			set
			{
				_dataRow["StartStop"] = value;
				OnChanged();
			}
		}
	
		//		<xs:element name="Reset" type="xs:string"/>
		public string Reset
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Reset");}
			set
			{
				_dataRow["Reset"] = value;
				OnChanged();
			}			
		}
	
		//		<xs:element name="Cmt" type="xs:string"/>
		public string Comment
		{
			// Backed by the Cmt column.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Cmt");}
			set
			{
				_dataRow["Cmt"] = value;
				OnChanged();
			}			
		}

		//		<xs:element name="CopyPath" type="xs:string"/>
		public string RedundancyFilePath
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "CopyPath");}
			set
			{
				// Backed by the CopyPath column.
				_dataRow["CopyPath"] = value;
				OnChanged();
			}			

		}
	
		//		<xs:element name="CacheSize" type="xs:integer"/>
		public uint CacheSize
		{
			get
			{return Helper.DataRowObjectHelper<uint>.TryToGet(_dataRow, "CacheSize");}
			set
			{
				_dataRow["CacheSize"] = value;
				OnChanged();
			}			
		}
	
		//		<xs:element name="Text" type="xs:string"/>
		public string LocalizedText
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Text");}
			set
			{
				_dataRow["Text"] = value;
				OnChanged();
			}			
		}
	
		//		<xs:element name="ParamNames" type="xs:string"/>
		public string ParamNames
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");}
			set
			{
				_dataRow["ParamNames"] = value;
				OnChanged();
			}			
		}
	
		//		<xs:element name="FileNameParams" type="xs:string"/>
		public string FileParamNames
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "FileNameParams");}
			set
			{
				_dataRow["FileNameParams"] = value;
				OnChanged();
			}			
		}
	
		//		<xs:element name="MaxFiles" type="xs:unsignedShort"/>
		public uint MaxFiles
		{
			get
			{return Helper.DataRowObjectHelper<uint>.TryToGet(_dataRow, "MaxFiles");}
			set
			{
				_dataRow["MaxFiles"] = value;
				OnChanged();
			}			
		}
	
		//		<xs:element name="MaxSize" type="xs:integer"/>
		public uint MaxSizeKb
		{
			get
			{return Helper.DataRowObjectHelper<uint>.TryToGet(_dataRow, "MaxSize");}
			set
			{
				// The MaxSize column is exposed as MaxSizeKb, and the value is stored as given
				// with no unit conversion here.
				_dataRow["MaxSize"] = value;
				OnChanged();
			}			
		}

		//		<xs:element name="On" type="bool-byte"/>
		public bool Enabled
		{
			// Backed by the On column.
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "On");}
			set
			{
				_dataRow["On"] = value;
				OnChanged();
			}			
		}
	}
}
