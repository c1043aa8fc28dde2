/*
 * Connects the trend system's archive records in the project database with the editor's tree nodes
 * and table views. ArchiveHelper passes each view request to the nested GroupDefinitionHelper,
 * which reads TchrArchives rows into EditorTable rows and Node objects and writes edited rows
 * back. Each archive row is kept together with a TidxGroups row and a TidxTexts row that are
 * created with it and renamed with it. The Type column packs the archive mode, save mode, file
 * mode and copy flag into one integer. That integer is unpacked into the ArchiveType, FileMode and
 * MakeCopy editor columns on load and packed again on save. Edits come back through
 * EditorTableHelper, which splits a table into added, deleted and modified rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Trend.Helper.Archive
{
	/// <summary>
	/// Adapts the generic GroupsHelper calls for the trend system's archives; every override here
	/// hands its work to the one GroupDefinitionHelper built in the constructor, bound to the same
	/// TrendSystemHelper.
	/// </summary>
	internal class ArchiveHelper : GroupsHelper<TrendSystemHelper>
	{
		/// <summary>
		/// Used to reach the project engine's plug-in helper and the system root's flat node list.
		/// </summary>
		private readonly TrendSystemHelper trendSystemHelper;
		/// <summary>
		/// Holds all archive logic; it is created once per ArchiveHelper, so its cached tables and
		/// its root group ID are read when the ArchiveHelper is constructed.
		/// </summary>
		private readonly GroupDefinitionHelper definitionHelper;

		public ArchiveHelper(TrendSystemHelper systemHelper)
		: base(systemHelper)
		{
			trendSystemHelper = systemHelper;
			// Must come after trendSystemHelper is assigned, because the field is passed on and
			// the nested constructor reads tables through it at once.
			definitionHelper = new GroupDefinitionHelper(trendSystemHelper);
		}

		internal override void Initialize(Node viewNodeParent)
		{
			// Adds one tree node per archive row under viewNodeParent, without raising node-added
			// events.
			definitionHelper.Initialize(viewNodeParent);
		}

		internal override Node CreateNewViewNode(Node viewNodeParent)
		{
			// withEvent is false: the new node is attached to the system root, but
			// OnAfterNodeAdded is not raised here.
			return definitionHelper.AddDefinition(viewNodeParent, false);
		}

		internal override bool RemoveViewNode(Node viewNodeDelete)
		{
			// Returns false when the node carries no archive; otherwise the row is deleted and the
			// node removed without the before-delete event.
			return definitionHelper.RemoveDefinition(viewNodeDelete, false);
		}

		internal override EditorTable GetParameterForView(Node viewNode)
		{
			// GetDefinition returns a table holding the single archive behind viewNode, or null
			// when viewNode has none.
			EditorTable editorTable = definitionHelper.GetDefinition(viewNode);
			if (editorTable != null)
			{
				editorTable.ParentNode = viewNode;
				// The rows were added with Rows.Add and would count as added; accepting them marks
				// them unchanged, so a later EditorTableHelper sees only the user's edits. EndInit
				// closes the BeginInit from GetEditorTable.
				editorTable.AcceptChanges();
				editorTable.EndInit();
				return editorTable;
			}
			return null;
		}

		internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
		{
			// Runs before EditorTableHelper is built, so the rows are evaluated after the plug-in
			// helper has worked on the table.
			trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
			// Expects the single-row table from GetParameterForView, so the first modified row is
			// the edited archive. The parent node passed on is found by viewNode.ParentKey in the
			// system root's flat node list, and ModifyDefinition searches under it for the
			// archive's node.
			definitionHelper.ModifyDefinition(trendSystemHelper.TrendSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
			editorTable.AcceptChanges();
		}

		internal override EditorTable GetGroupsForView(Node viewNode)
		{
			// One row per archive not in Deleted state, plus the plug-in columns.
			EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
			if (editorTable != null)
			{
				editorTable.ParentNode = viewNode;
				editorTable.AcceptChanges();
				editorTable.EndInit();
				return editorTable;
			}
			return null;
		}

		internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
		{
			trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
			// Deletions, additions and modifications are applied in this order from the same
			// EditorTableHelper snapshot. AcceptChanges afterwards marks the rows unchanged, so
			// the same edits are not seen again on the next save.
			definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
			definitionHelper.AddDefinitions(viewNode, editorTableHelper);
			definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
			editorTable.AcceptChanges();
		}

		/// <summary>
		/// Maps archives between three places: TchrArchives rows in the project database, rows of
		/// an EditorTable, and Node objects under the trend system root. Each new archive row gets
		/// a TidxGroups row and a TidxTexts row created and linked with it.
		/// </summary>
		private class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<TrendSystemHelper, Row<TchrArchivesColumns>>
		{
			/// <summary>
			/// Text rows of archives are named with this prefix plus the archive name, both when
			/// created and when renamed.
			/// </summary>
			private const string TextGroupPrefix = "Arch";
			/// <summary>
			/// Group type that marks archive groups; the root archive group is the one of this type
			/// with ParentID 0.
			/// </summary>
			private const int ArchiveTextGroupType = -2;

			private readonly TrendSystemHelper trendSystemHelper;
			private readonly TchrArchives tchrArchivesAll;
			private readonly TidxGroups tidxGroupsAll;
			private readonly TidxTexts tidxTextsAll;

			private readonly string definitionDefaultPrefix;
			/// <summary>
			/// Primary key of the root archive group, or -1 when no such group exists; new archive
			/// groups are linked under it.
			/// </summary>
			private readonly int archivesTidxGroupParentID = -1;

			/// <summary>
			/// Used to read the archive attached to a node, to find the node for an archive, and to
			/// map editor rows back to archives and their nodes.
			/// </summary>
			private readonly DefinitionViewNodeHelper<Row<TchrArchivesColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TchrArchivesColumns>>();
			/// <summary>
			/// Adds the bookkeeping columns to an EditorTable, creates rows bound to an archive,
			/// and binds an archive to a data row.
			/// </summary>
			private readonly DefinitionDataRowInfoHelper<Row<TchrArchivesColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TchrArchivesColumns>>();

			public GroupDefinitionHelper(TrendSystemHelper systemHelper)
			: base(systemHelper)
			{
				trendSystemHelper = systemHelper;

				// The three tables are fetched once here and reused by every later call.
				tchrArchivesAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TchrArchives>();
				tidxGroupsAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
				tidxTextsAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();

				// Reads tidxGroupsAll, so it must stay after the table lookups.
				archivesTidxGroupParentID = GetArchiveTextGroupParentID();
				// Prefix for generated names; GetObjectDefaultName appends a counter to it, and
				// the editor's add-row service gets it as well.
				definitionDefaultPrefix = trendSystemHelper.ResTexts.GetText("Archive.New");
			}


			internal override void Initialize(Node viewNode)
			{
				// withEvent is false, so no node-added event fires for any archive loaded here.
				foreach (var archive in tchrArchivesAll.Rows)
				{
					AddViewNode(viewNode, archive, false);
				}
			}

			internal override EditorTable GetDefinitions(Node viewNode)
			{
				// A fresh table with all columns and configuration; CreateNewDataRow skips
				// archives whose state is Deleted.
				EditorTable editorTable = GetEditorTable(viewNode);
				if (editorTable != null & tchrArchivesAll != null)
				{
					foreach (var archive in tchrArchivesAll.Rows)
					{
						CreateNewDataRow(editorTable, archive);
					}
				}

				// The plug-in columns and source-project data are added after the archive rows are
				// filled.
				trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
				trendSystemHelper.TrendSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
				return editorTable;
			}

			internal override EditorTable GetDefinition(Node viewNode)
			{
				EditorTable editorTable = null;
				// The archive comes from the node; without one, no row is created.
				Row<TchrArchivesColumns> archive = definitionViewNodeHelper.GetDefinition(viewNode);
				if (archive != null)
				{
					editorTable = GetEditorTable(viewNode);
					CreateNewDataRow(editorTable, archive);
				}

				trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
				trendSystemHelper.TrendSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
				return editorTable;
			}

			internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
			{
				// For each new editor row, this creates a new archive with its group and text
				// rows, writes the row values into it, and adds its node with the node-added
				// event.
				foreach (var added in editorTableHelper.AddedRows)
				{
					Row<TchrArchivesColumns> archive = CreateNewArchive(added.DataRow, added.Name);
					WriteInObject(archive, added);
					AddViewNode(viewNodeParent, archive, true);
				}
			}

			internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
			{
				// The table exists only to produce a default row whose column defaults fill the
				// new archive; it is disposed once the node has been made.
				using (EditorTable editorTable = GetEditorTable(viewNodeParent))
				{
					if (editorTable != null)
					{
						// A name not yet used by any archive, compared without regard to case.
						string newName = GetObjectDefaultName(viewNodeParent, definitionDefaultPrefix);
						DataRow dataRow = definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", newName);
						Row<TchrArchivesColumns> archive = CreateNewArchive(dataRow, newName);

						EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
						// The table holds only this new row, so it is the first entry of
						// AddedRows; WriteInObject copies its default values into the archive,
						// including the packed Type bits.
						WriteInObject(archive, editorTableHelper.AddedRows[0], string.Empty);

						return AddViewNode(viewNodeParent, archive, withEvent);
					}
				}

				return null;
			}

			internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
			{
				// Maps each deleted editor row to its archive and node; each pair is removed with
				// the before-delete event.
				Dictionary<Row<TchrArchivesColumns>, Node> definitionAndNodes = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
				foreach (Row<TchrArchivesColumns> archive in definitionAndNodes.Keys)
				{
					RemoveArchive(definitionAndNodes[archive], archive, true);
				}
			}

			internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
			{
				var archive = definitionViewNodeHelper.GetDefinition(viewNodeDelete);
				// Short-circuits to false when the node has no archive, so nothing is deleted or
				// removed.
				return archive != null && RemoveArchive(viewNodeDelete, archive, withEvent);
			}

			internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
			{
				// The lookup covers only the modified rows. A modified row whose archive has no
				// node in the map still gets its values written, but no node is updated.
				Dictionary<Row<TchrArchivesColumns>, Node> definitionAndNodes = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));
				foreach (DataRowInfoModified modified in editorTableHelper.ModifiedRows)
				{
					// The archive is read from the row's ModelDefinition column; a null row gives
					// a null archive, which ModifyDefinition ignores.
					Row<TchrArchivesColumns> archive = (Row<TchrArchivesColumns>)modified?.DataRow["ModelDefinition"];
					ModifyDefinition(modified, archive, archive != null && definitionAndNodes.ContainsKey(archive) ? definitionAndNodes[archive] : null);
				}
			}

			internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
			{
				// Here the node is found by searching under viewNodeParent instead of from a
				// prebuilt map.
				Row<TchrArchivesColumns> archive = (Row<TchrArchivesColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
				ModifyDefinition(dataRowInfoModified, archive, definitionViewNodeHelper.FindViewNode(viewNodeParent, archive));
			}


			internal override EditorTable GetEditorTable(Node viewNode)
			{
				// All archive editor tables in this file are built here, so column names and
				// defaults must match WriteInDataRow, WriteInObject and GetConfiguration.
				EditorTable editorTable = new EditorTable();

				// EndInit is called by ArchiveHelper's view getters once the rows are filled.
				editorTable.BeginInit();

				editorTable.Configuration = GetConfiguration(viewNode);
				editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode";
				editorTable.Caption = trendSystemHelper.ResTexts.GetText("Archives.Caption");
				editorTable.CaptionItems = trendSystemHelper.ResTexts.GetText("Archive.Caption");

				// Rows added in the editor get names built from the same prefix
				// GetObjectDefaultName uses.
				editorTable.CreateAddRowService(definitionDefaultPrefix, "Name");
				editorTable.Functions = EditFunctions.ef_All;
				editorTable.Symbol = "TrendArchive";

				// Add required columns
				definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

				// Add Archive columns
				editorTable.Columns.Add<string>("Name", string.Empty, true);
				editorTable.Columns.Add<string>("Comment", string.Empty, false);
				// The defaults matter beyond new rows: WriteInObject falls back to each column's
				// DefaultValue when a row has no value, so changing a default changes what is
				// saved. Type starts at 16 before the mode bits are merged in.
				editorTable.Columns.Add<int>("Type", 16, false);
				editorTable.Columns.Add<int>("SampleMode", (int)SampleMode.Trigger, false);
				editorTable.Columns.Add<int>("ScanTime", 1000, false);
				editorTable.Columns.Add<int>("MaxSamples", 1000, false);
				editorTable.Columns.Add<int>("AuthorizationLevel", 0, false);
				// The <ProjectDir> placeholder is stored as text; nothing here expands it.
				editorTable.Columns.Add<string>("FilePath", @"<ProjectDir>\Archive", false);
				editorTable.Columns.Add<int>("CacheSize", 0, false);
				editorTable.Columns.Add<int>("MaxFiles", 0, false);
				editorTable.Columns.Add<int>("MaxSizeKb", 0, false);
				editorTable.Columns.Add<string>("NewFile", string.Empty, false);
				editorTable.Columns.Add<string>("RedundancyFilePath", string.Empty, false);
				editorTable.Columns.Add<string>("FileName", string.Empty, false);
				editorTable.Columns.Add<string>("FileParamNames", string.Empty, false);
				editorTable.Columns.Add<string>("StartStop", string.Empty, false);
				editorTable.Columns.Add<string>("Trigger", string.Empty, false);
				editorTable.Columns.Add<string>("XVar", string.Empty, false);
				editorTable.Columns.Add<string>("Reset", string.Empty, false);
				// FileMode, ArchiveType and MakeCopy have no archive column of their own; they are
				// unpacked from Type and packed back into it.
				editorTable.Columns.Add<int>("FileMode", (int)FileModes.CyclicFiles, false);
				editorTable.Columns.Add<ArchiveTypes>("ArchiveType", ArchiveTypes.LocalFileArchive, false);
				editorTable.Columns.Add<bool>("MakeCopy", false, false);

				editorTable.Columns.Add<int>("PlugInOptions", 0, false);
				editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

				// Adds the editor's text columns through the project engine; WriteInDataRow and
				// WriteInObject exchange text data with the archive's TidxTexts row through
				// Global.
				Global.CreateEditortableTextColumns(trendSystemHelper.TrendSystem.ProjectEngine, editorTable);

				return editorTable;
			}

			internal override ConfigurationDictionary GetConfiguration(Node viewNode)
			{
				ConfigurationDictionary configuration = new ConfigurationDictionary(trendSystemHelper.ResTexts);

				// These columns stay in the table but are not shown; Type is edited through
				// ArchiveType, FileMode and MakeCopy instead.
				configuration.AddInvisibleConfigurationEntry("Type");
				configuration.AddInvisibleConfigurationEntry("AuthorizationLevel");
				configuration.AddInvisibleConfigurationEntry("MakeCopy");
				// ParamNames is the archive column name; the editor column that carries it is
				// FileParamNames.
				configuration.AddInvisibleConfigurationEntry("ParamNames", "Archive.Parameter.TextParamNames");

				// Name
				var entry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Allgemein, "Archive.Parameter.Name");
				entry.FrozenColumnIndex = 1;
				// Name gets frozen column index 1 and the system's invalid-input set for this node
				// type.
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);

				// File Parm Names
				entry = configuration.AddVisibleConfigurationEntry("FileParamNames", FieldType.Allgemein, "Archive.Parameter.FileNameParams");
				// Most parameter entries are set hidden; only Name, ArchiveType and
				// FileChangeEvents are left without Visible = false in this method.
				entry.Visible = false;

				// Cache size
				entry = configuration.AddVisibleConfigurationEntry("CacheSize", FieldType.Zahl, "Archive.Parameter.CacheSize");
				entry.Visible = false;

				// Comment
				entry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Allgemein, "Archive.Parameter.Comment");
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);
				entry.Visible = false;

				// Archive file name
				entry = configuration.AddVisibleConfigurationEntry("FileName", FieldType.FileName, "Archive.Parameter.FileName");
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);
				entry.Visible = false;

				// Archive file path
				entry = configuration.AddVisibleConfigurationEntry("FilePath", FieldType.Allgemein, "Archive.Parameter.FilePath");
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);
				entry.Visible = false;

				// Max files
				entry = configuration.AddVisibleConfigurationEntry("MaxFiles", FieldType.Zahl, "Archive.Parameter.MaxFiles");
				entry.Visible = false;

				// Max samples
				entry = configuration.AddVisibleConfigurationEntry("MaxSamples", FieldType.Zahl, "Archive.Parameter.MaxSamples");
				entry.Visible = false;

				// Max size
				entry = configuration.AddVisibleConfigurationEntry("MaxSizeKb", FieldType.Zahl, "Archive.Parameter.MaxSizeKb");
				entry.Visible = false;

				// New file
				entry = configuration.AddVisibleConfigurationEntry("NewFile", FieldType.SubnodeList, "Archive.Parameter.NewFile");
				entry.Visible = false;
				// NewFile and Trigger are subnode lists, while Reset, StartStop and XVar are
				// variables; each one gets a selection filter for the trend system and this node
				// type.
				entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VDCD, SystemTypes.SYSTEM_TREND, viewNode.NodeType, false, entry.ClipboardName);

				// Redundancy file path
				entry = configuration.AddVisibleConfigurationEntry("RedundancyFilePath", FieldType.Allgemein, "Archive.Parameter.RedundancyFilePath");
				entry.Visible = false;

				// Reset
				entry = configuration.AddVisibleConfigurationEntry("Reset", FieldType.Variable, "Archive.Parameter.Reset");
				entry.Visible = false;
				entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VDCD, SystemTypes.SYSTEM_TREND, viewNode.NodeType, false, entry.ClipboardName);
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);

				// Scan time
				entry = configuration.AddVisibleConfigurationEntry("ScanTime", FieldType.Zahl, "Archive.Parameter.ScanTime");
				entry.Visible = false;

				// Start stop
				entry = configuration.AddVisibleConfigurationEntry("StartStop", FieldType.Variable, "Archive.Parameter.StartStop");
				entry.Visible = false;
				entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VDCD, SystemTypes.SYSTEM_TREND, viewNode.NodeType, false, entry.ClipboardName);
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);

				// Trigger
				entry = configuration.AddVisibleConfigurationEntry("Trigger", FieldType.SubnodeList, "Archive.Parameter.Trigger");
				entry.Visible = false;
				entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VDCD, SystemTypes.SYSTEM_TREND, viewNode.NodeType, false, entry.ClipboardName);
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);
				// XVar
				entry = configuration.AddVisibleConfigurationEntry("XVar", FieldType.Variable, "Archive.Parameter.XVar");
				entry.Visible = false;
				entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VDCD, SystemTypes.SYSTEM_TREND, viewNode.NodeType, false, entry.ClipboardName);
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.System, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName);

				// Archive type
				entry = configuration.AddVisibleConfigurationEntry("ArchiveType", FieldType.Enumeration, "Archive.Parameter.Type.ArchiveMode");
				// Entries use the integers 0 to 2, and each text key ends with that integer, for
				// example Archive.Parameter.Type.ArchiveTypes.EnumValue.2 for i = 2.
				for (int i = 0; i < 3; i++)
				{
					entry.EnumerationValues.Add(new EnumerationValue(i, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.ArchiveTypes.EnumValue." + i.ToString())));
				}

				// File mode
				entry = configuration.AddVisibleConfigurationEntry("FileMode", FieldType.Enumeration, "Archive.Parameter.FileMode");
				// Two file-mode values, 0 and 1, with text keys built the same way.
				for (int j = 0; j < 2; j++)
				{
					entry.EnumerationValues.Add(new EnumerationValue(j, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.FileMode.EnumValue." + j.ToString())));
				}
                entry.Visible = false;

				// FileChangedEvents
				entry = configuration.AddVisibleConfigurationEntry("FileChangeEvents", FieldType.Enumeration);
				FillFileChangedEventEnumeration(entry);

				// SampleMode
				entry = configuration.AddVisibleConfigurationEntry("SampleMode", FieldType.Enumeration, "Archive.Parameter.SampleMode");
				// Listed one by one, so a new SampleMode value appears only once it is added here;
				// each text key ends with the enum's integer value.
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.Cyclic, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.Cyclic).ToString())));
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.Trigger, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.Trigger).ToString())));
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.StartTrigger, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.StartTrigger).ToString())));
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.StopTrigger, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.StopTrigger).ToString())));
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.CyclicStartStop, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.CyclicStartStop).ToString())));
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.CyclicXVAR, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.CyclicXVAR).ToString())));
				entry.EnumerationValues.Add(new EnumerationValue((int)SampleMode.CyclicXVARStartStop, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + ((int)SampleMode.CyclicXVARStartStop).ToString())));
				entry.Visible = false;

				return configuration;
			}


			internal override Node AddViewNode(Node viewNodeParent, Row<TchrArchivesColumns> archive, bool withEvent)
			{
				// Builds the node from the archive and attaches it to the system root; the parent
				// supplies only the node's parent key.
				Node node = CreateNewViewNode(viewNodeParent, archive);
				trendSystemHelper.TrendSystem.SystemRoot.AddSubNode(node);

				// Callers pass false when filling the tree from the table and true for additions
				// made in the editor.
				if (withEvent)
				{
					trendSystemHelper.TrendSystem.OnAfterNodeAdded(new NodeEventArgs(node.SystemType, node.Key));
				}

				return node;
			}

			internal override Node CreateNewViewNode(Node viewNodeParent, Row<TchrArchivesColumns> archive)
			{
				int archiveID = (int)archive[TchrArchivesColumns.ID];
				string archiveName = (string)archive[TchrArchivesColumns.Name];
				// PlugInOptions may be null or DBNull, and either case counts as 0.
				int pluginOptions = archive[TchrArchivesColumns.PlugInOptions] == null || archive[TchrArchivesColumns.PlugInOptions] == DBNull.Value ? 0 : (int)archive[TchrArchivesColumns.PlugInOptions];

				string imageKey = "TrendArchive";
				EditFunctions functions = EditFunctions.ef_All;
				// The key joins Archive with the ID, so ID 7 gives Archive7.
				Node node = CreateArchiveNode(archiveName, "Archive" + archiveID.ToString(), viewNodeParent.Key, imageKey, functions);
				// ModelDefinition holds the archive row itself and is how a node leads back to its
				// archive; Name is kept as a parameter so later renames go through it.
				node.DBParameters.Add("ModelDefinition", new DBParameter(archive));
				node.DBParameters.Add("Name", new DBParameter(archiveName));

				trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, pluginOptions);

				return node;
			}


			internal override void CreateNewDataRow(EditorTable editorTable, Row<TchrArchivesColumns> archive)
			{
				// Rows in Deleted state are not shown.
				if (archive.State != RowState.Deleted)
				{
					// The data row is bound to the archive before the values are copied, and it is
					// added to the table last.
					DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, archive);
					WriteInDataRow(archive, dataRow);

					editorTable.Rows.Add(dataRow);
				}
			}

			internal override void WriteInDataRow(Row<TchrArchivesColumns> archive, DataRow dataRow)
			{
				if (archive != null && dataRow != null)
				{
					dataRow["Name"] = archive[TchrArchivesColumns.Name];
					dataRow["Comment"] = archive[TchrArchivesColumns.Comment];
					dataRow["AuthorizationLevel"] = archive[TchrArchivesColumns.AuthorizationLevel];
					dataRow["CacheSize"] = archive[TchrArchivesColumns.CacheSize];
					dataRow["FileName"] = archive[TchrArchivesColumns.FileName];
					dataRow["FilePath"] = archive[TchrArchivesColumns.FilePath];
					dataRow["MaxFiles"] = archive[TchrArchivesColumns.MaxFiles];
					dataRow["MaxSamples"] = archive[TchrArchivesColumns.MaxSamples];
					dataRow["MaxSizeKb"] = archive[TchrArchivesColumns.MaxSizeKb];
					dataRow["NewFile"] = archive[TchrArchivesColumns.NewFile];
					// The archive's ParamNames column appears in the editor as FileParamNames.
					dataRow["FileParamNames"] = archive[TchrArchivesColumns.ParamNames];
					dataRow["RedundancyFilePath"] = archive[TchrArchivesColumns.RedundancyFilePath];
					dataRow["Reset"] = archive[TchrArchivesColumns.Reset];
					dataRow["SampleMode"] = archive[TchrArchivesColumns.SampleMode];
					dataRow["ScanTime"] = archive[TchrArchivesColumns.ScanTime];
					dataRow["StartStop"] = archive[TchrArchivesColumns.StartStop];
					dataRow["Trigger"] = archive[TchrArchivesColumns.Trigger];
					dataRow["XVar"] = archive[TchrArchivesColumns.XVar];
					dataRow["Type"] = archive[TchrArchivesColumns.Type];
					// Type is copied unchanged and also unpacked: the flag BlobModeHelper reads at
					// position 4 picks the file mode, position 6 gives MakeCopy, position 3 the
					// save mode, and the two lowest bits the archive mode.
					int type = (int)archive[TchrArchivesColumns.Type];
					dataRow["FileMode"] = BlobModeHelper.GetBlobModeBit(type, 4) ? FileModes.CyclicFiles : FileModes.OneDateFilePerFile;
					dataRow["MakeCopy"] = BlobModeHelper.GetBlobModeBit(type, 6);
					ArchiveModes archiveMode = (ArchiveModes)(type & 3);// 3 is a bit mask, which gets the bits 0 and 1
					SaveModes saveMode = BlobModeHelper.GetBlobModeBit(type, 3) ? SaveModes.DoubleBuffered : SaveModes.Unbuffered;
					// ConvertArchiveType folds the mode pair into one choice: Archive with
					// DoubleBuffered gives Buffered, Pool with Unbuffered gives Pool, and every
					// other pair gives LocalFileArchive.
					dataRow["ArchiveType"] = ConvertArchiveType(archiveMode, saveMode);
					dataRow["PlugInOptions"] = archive[TchrArchivesColumns.PlugInOptions];
					dataRow["PlugInSourceProjectID"] = archive[TchrArchivesColumns.PlugInSourceProjectID];

					// Text infos come from the archive's linked TidxTexts row.
					Global.SetTextInfosToDataRow(trendSystemHelper.TrendSystem.ProjectEngine, Global.GetText(archive.ParentRows), dataRow);
				}
			}

			internal override void WriteInObject(Row<TchrArchivesColumns> archive, DataRowInfo dataRowInfo, object dummyName = null)
			{
				// The text row is found among the archive's parent rows, and the group row is the
				// first child row of the archive-to-group relationship.
				Row<TidxTextsColumns> text = Global.GetText(archive.ParentRows);
				Row<TidxGroupsColumns> group = (Row<TidxGroupsColumns>)archive.ChildRows.FirstOrDefault(kvp => kvp.Key is TchrArchives.RelationshipTchrArchivesTidxGroupsColumns).Value.First();

				// Rows that depend on the name change only when the name changed: the text row is
				// renamed to Arch plus the new name, and the group row to the new name.
				if ((string)archive[TchrArchivesColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
				{
					archive[TchrArchivesColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
					if (text != null)
					{
						text[TidxTextsColumns.Name] = TextGroupPrefix + archive[TchrArchivesColumns.Name]?.ToString();
					}
					if (group != null)
					{
						group[TidxGroupsColumns.Name] = archive[TchrArchivesColumns.Name];
					}
				}

				// Each value falls back to the editor column's default when the row gives none;
				// for example, ScanTime falls back to 1000.
				archive[TchrArchivesColumns.AuthorizationLevel] = dataRowInfo.GetValue("AuthorizationLevel", dataRowInfo.DataRow.Table.Columns["AuthorizationLevel"].DefaultValue);
				archive[TchrArchivesColumns.CacheSize] = dataRowInfo.GetValue("CacheSize", dataRowInfo.DataRow.Table.Columns["CacheSize"].DefaultValue);
				archive[TchrArchivesColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
				archive[TchrArchivesColumns.FileName] = dataRowInfo.GetValue("FileName", dataRowInfo.DataRow.Table.Columns["FileName"].DefaultValue);
				archive[TchrArchivesColumns.FilePath] = dataRowInfo.GetValue("FilePath", dataRowInfo.DataRow.Table.Columns["FilePath"].DefaultValue);
				archive[TchrArchivesColumns.MaxFiles] = dataRowInfo.GetValue("MaxFiles", dataRowInfo.DataRow.Table.Columns["MaxFiles"].DefaultValue);
				archive[TchrArchivesColumns.MaxSamples] = dataRowInfo.GetValue("MaxSamples", dataRowInfo.DataRow.Table.Columns["MaxSamples"].DefaultValue);
				archive[TchrArchivesColumns.MaxSizeKb] = dataRowInfo.GetValue("MaxSizeKb", dataRowInfo.DataRow.Table.Columns["MaxSizeKb"].DefaultValue);
				archive[TchrArchivesColumns.NewFile] = dataRowInfo.GetValue("NewFile", dataRowInfo.DataRow.Table.Columns["NewFile"].DefaultValue);
				archive[TchrArchivesColumns.ParamNames] = dataRowInfo.GetValue("FileParamNames", dataRowInfo.DataRow.Table.Columns["FileParamNames"].DefaultValue);
				archive[TchrArchivesColumns.RedundancyFilePath] = dataRowInfo.GetValue("RedundancyFilePath", dataRowInfo.DataRow.Table.Columns["RedundancyFilePath"].DefaultValue);
				archive[TchrArchivesColumns.Reset] = dataRowInfo.GetValue("Reset", dataRowInfo.DataRow.Table.Columns["Reset"].DefaultValue);
				archive[TchrArchivesColumns.SampleMode] = dataRowInfo.GetValue("SampleMode", dataRowInfo.DataRow.Table.Columns["SampleMode"].DefaultValue);
				archive[TchrArchivesColumns.ScanTime] = dataRowInfo.GetValue("ScanTime", dataRowInfo.DataRow.Table.Columns["ScanTime"].DefaultValue);
				archive[TchrArchivesColumns.StartStop] = dataRowInfo.GetValue("StartStop", dataRowInfo.DataRow.Table.Columns["StartStop"].DefaultValue);
				archive[TchrArchivesColumns.Trigger] = dataRowInfo.GetValue("Trigger", dataRowInfo.DataRow.Table.Columns["Trigger"].DefaultValue);
				archive[TchrArchivesColumns.XVar] = dataRowInfo.GetValue("XVar", dataRowInfo.DataRow.Table.Columns["XVar"].DefaultValue);

				// The three unpacked editor values are read with the same fallback and packed into
				// Type below.
				ArchiveTypes archiveType = (ArchiveTypes)dataRowInfo.GetValue("ArchiveType", dataRowInfo.DataRow.Table.Columns["ArchiveType"].DefaultValue);
				FileModes fileMode = (FileModes)dataRowInfo.GetValue("FileMode", dataRowInfo.DataRow.Table.Columns["FileMode"].DefaultValue);
				bool makeCopy = (bool)dataRowInfo.GetValue("MakeCopy", dataRowInfo.DataRow.Table.Columns["MakeCopy"].DefaultValue);

				ArchiveModes archiveMode = 0;
				SaveModes saveMode = 0;
				// An ArchiveTypes value outside the three handled cases leaves both modes at 0.
				ConvertArchiveType(archiveType, out archiveMode, out saveMode);
				// Starts from the row's Type, so bits that are not set below are kept.
				int type = (int)dataRowInfo.GetValue("Type", dataRowInfo.DataRow.Table.Columns["Type"].DefaultValue);
				// Clears the two lowest bits and adds the archive mode; for example, 19 (binary
				// 10011) & ~3 is 16, to which the mode's integer value is added.
				type = (type & ~3) + (int)archiveMode;
				// Sets or clears the three flags at the same positions WriteInDataRow reads them
				// from.
				type = BlobModeHelper.SetBlobModeBit(type, 3, saveMode == SaveModes.DoubleBuffered);
				type = BlobModeHelper.SetBlobModeBit(type, 4, fileMode == FileModes.CyclicFiles);
				type = BlobModeHelper.SetBlobModeBit(type, 6, makeCopy);
				archive[TchrArchivesColumns.Type] = type;

				archive[TchrArchivesColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
				if (group != null)
				{
					// The group row gets the same plug-in options as the archive.
					group[TidxGroupsColumns.PlugInOptions] = archive[TchrArchivesColumns.PlugInOptions];
				}
				// The source project ID is resolved from the row through the project engine, not
				// copied as a plain column.
				archive[TchrArchivesColumns.PlugInSourceProjectID] = trendSystemHelper.TrendSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
				Global.SetTextInfosToDefinition(trendSystemHelper.TrendSystem.ProjectEngine, dataRowInfo, text);
			}

			internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
			{
				List<string> names = GetExistingArchiveNames(viewNodeParent);

				string name;
				int l = 1;
				do
				{
					// Counts up from 1: if prefix+1 and prefix+2 already exist in any case, the
					// result is prefix+3. The candidate keeps its case; only the comparison is
					// lowercased.
					name = defaultPrefix + (l++).ToString();
				} while (names.Contains(name.ToLowerInvariant()));

				return name;
			}


			private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TchrArchivesColumns> archive, Node nodeUpdated)
			{
				// A null archive means the row has no definition, and nothing is written.
				if (archive != null)
				{
					// Writes into the archive stored on the row's ModelDefinition column, the same
					// value the callers read.
					WriteInObject((Row<TchrArchivesColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified);

					if (nodeUpdated != null)
					{
						// The node is updated only when one was found; the archive is written
						// either way.
						nodeUpdated.Text = (string)archive[TchrArchivesColumns.Name];
						// I want to modify the 'Name' value with this way so the UndoNode actions are working
						nodeUpdated.DBParameters["Name"].Value = (string)archive[TchrArchivesColumns.Name];
						trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
						// Raised after the name and plug-in flags are set, so listeners see the
						// new values.
						trendSystemHelper.TrendSystem.OnAfterNodeUpdated(new NodeEventArgs(nodeUpdated.SystemType, nodeUpdated.Key));
					}
				}
			}

			private Row<TchrArchivesColumns> CreateNewArchive(DataRow dataRow, string name)
			{
				// The archive row is added to its table before the group and text rows, and each
				// relationship is set once both of its rows are in their tables.
				Row<TchrArchivesColumns> archive = tchrArchivesAll.NewRow();
				// When no root archive group exists, the lookup uses -1.
				Row<TidxGroupsColumns> parentGroup = tidxGroupsAll.FindRowByPrimaryValue(archivesTidxGroupParentID);

				archive[TchrArchivesColumns.Name] = name;
				archive[TchrArchivesColumns.PlugInOptions] = 0;
				tchrArchivesAll.AddRow(archive);

				Row<TidxGroupsColumns> group = tidxGroupsAll.NewRow();
				tidxGroupsAll.AddRow(group);
				group[TidxGroupsColumns.Name] = name;
				// Marks the group as an archive group; GetArchiveTextGroupParentID looks for the
				// same type when finding the root.
				group[TidxGroupsColumns.Type] = ArchiveTextGroupType;
				// Links the archive to its group and the root archive group to the new group, so
				// the new group sits under the root.
				archive.Table.SetRelationShipToFirstMatch(archive, group);
				tidxGroupsAll.SetRelationShipToFirstMatch(parentGroup, group);

				Row<TidxTextsColumns> text = tidxTextsAll.NewRow();
				text[TidxTextsColumns.Name] = TextGroupPrefix + name;
				tidxTextsAll.AddRow(text);
				// The text row is linked to the archive and to the group; WriteInObject later
				// finds it among the archive's parent rows.
				text.Table.SetRelationShipToFirstMatch(text, archive);
				tidxGroupsAll.SetRelationShipToFirstMatch(group, text);

				// Binds the archive to the editor row through the data-row helper.
				definitionDataRowInfoHelper.SetDefinition(dataRow, archive);
				return archive;
			}

			private List<string> GetExistingArchiveNames(Node viewNodeParent)
			{
				List<string> forbiddenNames = new List<string>();

				// Names are lowercased so GetObjectDefaultName can compare without regard to case;
				// the rows are copied to a list before the loop.
				foreach (Row<TchrArchivesColumns> row in tchrArchivesAll.Rows.ToList())
				{
					forbiddenNames.Add(row[TchrArchivesColumns.Name].ToString().ToLowerInvariant());
				}

				return forbiddenNames;
			}

			private Node CreateArchiveNode(string name, string key, string parentKey, string symbol, EditFunctions functions)
			{
				// Archive nodes belong to the trend system and have the node type NODE_ARCHIVE.
				return new Node(trendSystemHelper.TrendSystem.SystemType, NodeTypes.NODE_ARCHIVE, name, key, parentKey) { Symbol = symbol, Functions = functions };
			}

			private void FillFileChangedEventEnumeration(ConfigurationEntry configurationEntry)
			{
				// Nine values, each with a text key named after the event.
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.TriggerSet, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.TriggerSet"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.MaxCount, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.MaxCount"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.EveryYear, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryYear"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.EveryMonth, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryMonth"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.EveryDay, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryDay"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.EveryHour, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryHour"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.EveryMinute, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryMinute"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.EverySecond, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.EverySecond"));
				configurationEntry.EnumerationValues.Add((int)FileChangedEvents.Never, trendSystemHelper.ResTexts.GetText("Archive.Parameter.NewFile.EnumValue.Never"));
			}

			private ArchiveTypes ConvertArchiveType(ArchiveModes archiveMode, SaveModes saveMode)
			{
				// The reverse of the switch in the other ConvertArchiveType, for the three pairs
				// that switch produces.
				if (archiveMode == ArchiveModes.Archive)
				{
					if (saveMode == SaveModes.DoubleBuffered)
					{
						return ArchiveTypes.Buffered;
					}
					else
					{
						// saveMode == SaveModes.Unbuffered
						return ArchiveTypes.LocalFileArchive;
					}
				}
				else if (archiveMode == ArchiveModes.Pool)
				{
					// Pool with DoubleBuffered falls through to LocalFileArchive, so saving it
					// again writes Archive and Unbuffered.
					if (saveMode == SaveModes.Unbuffered)
					{
						return ArchiveTypes.Pool;
					}
				}

				//default ArchiveTypes.LocalFileArchive
				return ArchiveTypes.LocalFileArchive;
			}

			private void ConvertArchiveType(ArchiveTypes archiveType, out ArchiveModes archiveMode, out SaveModes saveMode)
			{
				// Both outputs start at 0 and stay there when archiveType matches no case.
				archiveMode = 0;
				saveMode = 0;

				switch (archiveType)
				{
					case ArchiveTypes.LocalFileArchive:
						archiveMode = ArchiveModes.Archive;
						saveMode = SaveModes.Unbuffered;
						break;
					case ArchiveTypes.Buffered:
						archiveMode = ArchiveModes.Archive;
						saveMode = SaveModes.DoubleBuffered;
						break;
					case ArchiveTypes.Pool:
						archiveMode = ArchiveModes.Pool;
						saveMode = SaveModes.Unbuffered;
						break;
				}
			}

			private int GetArchiveTextGroupParentID()
			{
				// Takes the first group of the archive group type whose ParentID is 0; any further
				// groups of that kind are ignored.
				var parentGroup = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == ArchiveTextGroupType && (int)x[TidxGroupsColumns.ParentID] == 0);
				return parentGroup != null ? (int)parentGroup[TidxGroupsColumns.ID] : -1;
			}

			/// <summary>
			/// Starts the row deletion before raising the event and removing the node.
			/// DeleteArchive returns once the row is deleted.
			/// </summary>
			private bool RemoveArchive(Node viewNodeDelete, Row<TchrArchivesColumns> archiveDelete, bool withEvent)
			{
				DeleteArchive(archiveDelete);

				if (withEvent)
				{
					trendSystemHelper.TrendSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.SYSTEM_TREND, viewNodeDelete.Key));
				}
				// The node is removed from the system root after the event, while listeners can
				// still find it attached.
				trendSystemHelper.TrendSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
				return true;
			}

			/// <summary>
			/// Waits for the deletion, so an exception from it reaches the caller.
			/// </summary>
			private void DeleteArchive(Row<TchrArchivesColumns> archiveToDelete)
			{
				tchrArchivesAll.DeleteRowAsync(archiveToDelete).GetAwaiter().GetResult();
			}
		}
	}
}
