using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer
{
	/// <summary>
	/// Extended Helper class for reading, modifying and writing the multiplexer configuration in database tables.
	/// </summary>
	internal class MultiplexerConfigurationHelper : ParameterHelper<DataAccessSystemHelper>
	{
		readonly DataAccessSystemHelper dataAccessSystemHelper;
		readonly ParameterDefinitionHelper definitionHelper;

		public MultiplexerConfigurationHelper(DataAccessSystemHelper systemHelper)
			: base(systemHelper)
		{
			dataAccessSystemHelper = systemHelper;
			definitionHelper = new ParameterDefinitionHelper(systemHelper);
		}

		/// <summary>
		/// Returns an EditorTable that can be used by the HMI.
		/// </summary>
		/// <param name="viewNode">Node for which the parameter is required.</param>
		/// <returns>EditorTable that is required by the value editor</returns>
		internal override EditorTable GetParameterForView(Node viewNode)
		{
			return definitionHelper.GetDefinition(viewNode);
		}

		/// <summary>
		/// Write modified EditorTable back to the database.
		/// </summary>
		/// <param name="viewNode">Node for what the parameter is supplied.</param>
		/// <param name="editorTable">EditorTable that was modified via HMI.</param>
		internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
		{
			definitionHelper.SetDefinition(viewNode, editorTable);
		}

		/// <summary>
		/// Helper class for reading the database tables and for interpreting the parameter structure.
		/// </summary>
		class ParameterDefinitionHelper : MelveLor.PDB.Access.Systems.ParameterDefinitionHelper<DataAccessSystemHelper>
		{
			const string SectionName = "ItemMultiplexer";

			readonly DataAccessSystemHelper dataAccessSystemHelper;

			readonly RaldeRen.DataAccessLayerMdb.TpdbMultiplex tpdbMultiplexers;
			readonly RaldeRen.DataAccessLayerMdb.TpdbMultiplexStates tpdbMultiplexStates;

			readonly RaldeRen.DataAccessLayerMdb.TcfgSystem tcfgSystem;
			readonly TcfgSystemHelper tcfgSystemHelper;


			/// <summary>
			/// Initializes a new instance of the ParameterDefinitionHelper class.
			/// </summary>
			/// <param name="systemHelper">Helper class of the DataAccessSystem</param>
			public ParameterDefinitionHelper(DataAccessSystemHelper systemHelper)
				: base(systemHelper)
			{
				dataAccessSystemHelper = systemHelper;

				// The table instances are fetched once here and reused for every read and write
				// made by this helper.
				tpdbMultiplexers = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplex>();
				tpdbMultiplexStates = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplexStates>();

				tcfgSystem = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
				// Plug-in options for this page are kept under the "ItemMultiplexer" section.
				tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
			}

			/// <summary>
			/// Returns an EditorTable that can be used by the HMI.
			/// </summary>
			/// <param name="viewNode">Node for what the parameter is required.</param>
			/// <returns>EditorTable that is required by the value editor</returns>
			internal override EditorTable GetDefinition(Node viewNode)
			{
				// The row must be added to the table before it is filled, and plug-in flags are
				// applied last, after the stored values are in place.
				EditorTable tempEditorTable = GetEditorTable(viewNode);
				DataRow dataRow = tempEditorTable.NewRow();
				tempEditorTable.Rows.Add(dataRow);
				WriteInDataRow(dataRow);
				dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, dataRow);

				return tempEditorTable;
			}

			/// <summary>
			/// Write modified EditorTable back to the database.
			/// </summary>
			/// <param name="viewNode">Node for what the parameter is supplied.</param>
			/// <param name="editorTable">EditorTable that was modified via HMI.</param>
			internal override void SetDefinition(Node viewNode, EditorTable editorTable)
			{
				// Only the first row is read, matching the single row that GetDefinition builds.
				WriteInObject(editorTable.Rows[0]);
				dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, editorTable.Rows[0]);
			}

			/// <summary>
			/// Build an EditorTable without reading data from the database.
			/// </summary>
			/// <param name="viewNode">Node for what the parameter is required.</param>
			/// <returns>Empty EditorTable that is required by the value editor</returns>
			internal override EditorTable GetEditorTable(Node viewNode)
			{
				EditorTable tempEditorTable = new EditorTable();
				tempEditorTable.BeginInit();
				tempEditorTable.Configuration = GetConfiguration(viewNode); ;
				tempEditorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerConfigurationNode";

				tempEditorTable.Symbol        = "ItemMultiplexerConfiguration";
				tempEditorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("MultiplexerConfiguration.Caption");
				tempEditorTable.CaptionItems  = dataAccessSystemHelper.ResTexts.GetText("MultiplexerConfiguration.Caption");

				// The column type has to match the array stored by WriteInDataRow and read back by
				// WriteInObject.
				tempEditorTable.Columns.Add(MultiplexerConfigurationConsts.DataTableColumns.MultiplexerStateEntries, typeof(ConfigStateEntry[]));

				// Plug-in flag columns are added after the state column so that
				// UpdatePlugInFlagsInNodeParameters can fill them.
				dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, tempEditorTable, false);

				return tempEditorTable;
			}

			/// <summary>
			/// Creating the configuration dictionary.
			/// </summary>
			/// <param name="viewNode">Node for what the parameter is required.</param>
			/// <returns>Configuration dictionary as object.</returns>
			internal override ConfigurationDictionary GetConfiguration(Node viewNode)
			{
				return new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
			}

			/// <summary>
			/// Read values from the database and write them into an EditorTable row.
			/// </summary>
			/// <param name="dataRow">DataRow representing one row of an EditorTable.</param>
			internal override void WriteInDataRow(DataRow dataRow)
			{
				List<ConfigStateEntry> stateEntries = new List<ConfigStateEntry>();
				foreach (Row<TpdbMultiplexColumns> rowMultiplexer in tpdbMultiplexers.Rows)
				{
					// The active state is read as a string and passed through unchanged, even if
					// it names none of the listed states.
					string activeState = (string)rowMultiplexer[TpdbMultiplexColumns.DefaultValue];

					// States are matched to their multiplexer by comparing the state's MultiplexID
					// with the multiplexer's ID; a multiplexer with no matching state rows still
					// gets an entry, with an empty States array.
					var MultiplexerStateEntries = tpdbMultiplexStates.Rows.Where(x => (int)x[TpdbMultiplexStatesColumns.ParentID] == (int)rowMultiplexer[TpdbMultiplexColumns.ID]);
					var States = new List<string>();
					foreach (Row<TpdbMultiplexStatesColumns> stateEntry in MultiplexerStateEntries)
					{
						States.Add((string)stateEntry[TpdbMultiplexStatesColumns.Value]);
					}

					// Entries follow the row order of the multiplexer table, and each entry
					// carries the name that WriteInObject later uses to find the row again.
					stateEntries.Add(new ConfigStateEntry((string)rowMultiplexer[TpdbMultiplexColumns.Name], States.ToArray(), activeState));
				}
				dataRow[MultiplexerConfigurationConsts.DataTableColumns.MultiplexerStateEntries] = stateEntries.ToArray();

				// Plug-in option values are loaded into the same row after the state entries, from
				// the "ItemMultiplexer" section of the system config table.
				tcfgSystemHelper.GetPlugInOptionValues(dataRow);
			}

			/// <summary>
			/// Read values from an EditorTable row and write it to database.
			/// </summary>
			/// <param name="dataRow">DataRow representing one row of an EditorTable.</param>
			internal override void WriteInObject(DataRow dataRow)
			{
				// If the column does not hold a ConfigStateEntry array (for example DBNull), no
				// active state is written, but the plug-in options are still saved below.
				if (dataRow[MultiplexerConfigurationConsts.DataTableColumns.MultiplexerStateEntries] is ConfigStateEntry[] stateEntries)
				{
					foreach (ConfigStateEntry stateEntry in stateEntries)
					{
						// Rows are matched by name, not by ID; with duplicate names only the first
						// match is updated, and an entry whose name is not found is skipped.
						Row<TpdbMultiplexColumns> rowMultiplexer = tpdbMultiplexers.Rows.FirstOrDefault(x => (string)x[TpdbMultiplexColumns.Name] == stateEntry.Name);
						if(rowMultiplexer != null)
						{
							// Only the active state is written back; names and the list of
							// possible states in the database stay untouched.
							rowMultiplexer[TpdbMultiplexColumns.DefaultValue] = stateEntry.ActiveState;
						}
					}
				}

				tcfgSystemHelper.SetPlugInOptionValues(dataRow);
			}
		}
	}
}
