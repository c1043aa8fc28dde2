/*
 * Builds and saves the editable table of language texts shown for a view node. The node's
 * SystemType picks the source: a Language node resolves its TextGroup and gets one row per
 * TextDefinition. DataAccess, Alarm, Security, Trend, Logging and Recipe nodes ask that subsystem
 * for LocalizedSystemTextInfo objects, and each row carries its info in a hidden column. Every row
 * has a name, a hidden key, a description, a parameter list and one string column per project
 * language, filled from each Language's LocalizedTexts under the definition's LocalizableText.
 * Saving applies deletions, then modifications, then additions to the TextGroup and writes
 * translations back into every Language. Edit rights come from the QuadatoFlag or from the node
 * sitting below the Application group.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Text
{
	using System.Collections.Generic;
	using System.Data;
	using RaldeRen.ProjectFileModel;
	using RaldeRen.PDB.TORTABEX.Systems.DataAccess;
	using RaldeRen.PDB.TORTABEX.Systems.Alarm;
	using RaldeRen.PDB.TORTABEX.Systems.Security;
	using RaldeRen.PDB.TORTABEX.Systems.Trend;
	using RaldeRen.PDB.TORTABEX.Systems.Logging;
	using RaldeRen.PDB.TORTABEX.Systems.Recipe;
	using RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup;
	using MelveLor.PDB;
	using MelveLor.Development.Selection.Dialogs.Language;
	using MelveLor.PDB.Collections;
	using Node = MelveLor.PDB.Node;
	using Language = RaldeRen.ProjectFileModel.Language;

	/// <summary>
	/// Adapter between view nodes and editor tables; all row and model work is delegated to the
	/// nested ItemDefinitionHelper created in the constructor.
	/// </summary>
	internal class TextHelper : ItemsHelper<LanguageSystemHelper>
	{
		private LanguageSystemHelper languageSystemHelper = null;
		/// <summary>
		/// Created once per TextHelper and reused for every get and save, so its textDefaultValues
		/// instance is shared across those calls.
		/// </summary>
		private ItemDefinitionHelper itemDefinitionHelper = null;

		#region Constructor

		internal TextHelper(LanguageSystemHelper languageSystemHelper)

			: base(languageSystemHelper)
		{
			this.languageSystemHelper = languageSystemHelper;
			this.itemDefinitionHelper = new ItemDefinitionHelper(this.languageSystemHelper);
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Get items for designated controlClass.
		/// </summary>
		internal override EditorTable GetItemsForView(Node viewNode)
		{

			// Only Language nodes map to a TextGroup; every other system type passes a null
			// parent, and GetDefinitions then fills the rows from the matching subsystem instead.
			SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "SystemType");
			EditorTable editorTable = null;
			if (systemType == SystemTypes.Language)
			{
				// The as cast yields null when the node's item is not a TextGroup; GetDefinitions
				// then adds no rows but still returns the configured, empty table.
				TextGroup group = GlobalFunctions.GetHierarchicalItemFromViewNode(languageSystemHelper.LanguageSystem.DBConnect, viewNode) as TextGroup;
				editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, group);
			}
			else
			{
				editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, null);
			}

			if (editorTable != null)
			{
				// Records the node on the table it was built for.
				editorTable.ParentNode = viewNode;

				// Marks the freshly loaded rows as unchanged, so only the user's later edits show
				// up as added, modified or deleted when the table is saved.
				editorTable.AcceptChanges();
				// Closes the BeginInit started in GetEditorTable, after all rows are in.
				editorTable.EndInit();
			}

			return editorTable;
		}

		/// <summary>
		/// Sets the items for designated controlClass.
		/// </summary>
		internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
		{
			// Supplies the AddedRows, DeletedRows and ModifiedRows lists read by the three calls
			// below; Name is the column it is given as the row name.
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

			TextGroup textGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(languageSystemHelper.LanguageSystem.DBConnect, viewNode) as TextGroup;

			// Deletions and renames run first so a name freed by a deleted or renamed row can be
			// reused by an added row; AddDefinitions skips names that still exist.
			this.itemDefinitionHelper.RemoveDefinitions(viewNode, textGroup, editorTableHelper);
			this.itemDefinitionHelper.ModifyDefinitions(viewNode, textGroup, editorTableHelper, new Dictionary<string, TextDefinition>());
			this.itemDefinitionHelper.AddDefinitions(viewNode, textGroup, editorTableHelper);

			// Resets row states after saving, so a second save without edits finds no added,
			// modified or deleted rows.
			editorTable.AcceptChanges();
		}

		#endregion Methods

		#region ItemDefinitionHelper

		/// <summary>
		/// Maps between the TextDefinitions of a TextGroup and the rows of the editor table,
		/// including the per-language translation columns.
		/// </summary>
		internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<LanguageSystemHelper, TextDefinition, TextGroup>
		{
			private LanguageSystemHelper languageSystemHelper = null;
			/// <summary>
			/// Never added to a group; it serves only as a source of default values, such as the
			/// Comment used when a row has no Description.
			/// </summary>
			private TextDefinition textDefaultValues = new TextDefinition();

			#region Constructors

			internal ItemDefinitionHelper(LanguageSystemHelper languageSystemHelper)

				: base(languageSystemHelper)
			{
				this.languageSystemHelper = languageSystemHelper;
			}

			#endregion Constructors

			#region Methods

			/// <summary>
			/// Returns a definition dt for this helper.
			/// </summary>
			internal override EditorTable GetDefinitions(Node viewNode, TextGroup definitionParent)
			{
				// GetEditorTable already supplies the columns, the configuration and the edit
				// functions for user groups; the branches below only add rows.
				EditorTable editorTable = this.GetEditorTable(viewNode);

				SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "SystemType");
				if (systemType == SystemTypes.Language)
				{
					if (editorTable != null && definitionParent != null)
					{
						// One row per text, in the group's own order.
						foreach (TextDefinition textDefInfo in definitionParent.Texts)
						{
							CreateNewDataRow(editorTable, textDefInfo);
						}
					}
				}
				else if (systemType == SystemTypes.DataAccess)
				{
					// Each subsystem supplies its own LocalizedSystemTextInfo list for the node;
					// if the subsystem is absent or not of the expected type, no rows are added.
					DataAccessSystem dataAccessSystem = this.languageSystemHelper.LanguageSystem.DBConnect.Systems[SystemTypes.DataAccess] as DataAccessSystem;
					if (dataAccessSystem != null)
					{
						this.CreateSystemTextDefinitions(editorTable, dataAccessSystem.DataAccessSystemHelper.GetTextDefinitions(viewNode));
					}
				}
				else if (systemType == SystemTypes.Alarm)
				{
					RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem alarmSystem = this.languageSystemHelper.LanguageSystem.DBConnect.Systems[SystemTypes.Alarm] as RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem;
					if (alarmSystem != null)
					{
						this.CreateSystemTextDefinitions(editorTable, alarmSystem.AlarmSystemHelper.GetTextDefinitions(viewNode));
					}
				}
				else if (systemType == SystemTypes.Security)
				{
					SecuritySystem securitySystem = this.languageSystemHelper.LanguageSystem.DBConnect.Systems[SystemTypes.Security] as SecuritySystem;
					if (securitySystem != null)
					{
						this.CreateSystemTextDefinitions(editorTable, securitySystem.SecuritySystemHelper.GetTextDefinitions(viewNode));
					}
				}
				else if (systemType == SystemTypes.Trend)
				{
					RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem trendSystem = this.languageSystemHelper.LanguageSystem.DBConnect.Systems[SystemTypes.Trend] as RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem;
					if (trendSystem != null)
					{
						this.CreateSystemTextDefinitions(editorTable, trendSystem.TrendSystemHelper.GetTextDefinitions(viewNode));
					}
				}
				else if (systemType == SystemTypes.Logging)
				{
					RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem loggingSystem = this.languageSystemHelper.LanguageSystem.DBConnect.Systems[SystemTypes.Logging] as RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem;
					if (loggingSystem != null)
					{
						this.CreateSystemTextDefinitions(editorTable, loggingSystem.LoggingSystemHelper.GetTextDefinitions(viewNode));
					}
				}
				else if (systemType == SystemTypes.Recipe)
				{
					RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem recipeSystem = this.languageSystemHelper.LanguageSystem.DBConnect.Systems[SystemTypes.Recipe] as RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem;
					if (recipeSystem != null)
					{
						this.CreateSystemTextDefinitions(editorTable, recipeSystem.RecipeSystemHelper.GetTextDefinitions(viewNode));
					}
				}

				// Subsystem texts may only be edited when QuadatoFlag is set; otherwise this
				// overrides whatever GetEditorTable allowed.
				if (systemType == SystemTypes.DataAccess
					|| systemType == SystemTypes.Alarm
					|| systemType == SystemTypes.Security
					|| systemType == SystemTypes.Trend
					|| systemType == SystemTypes.Logging
					|| systemType == SystemTypes.Recipe)
				{
					// A Language node skips this block, so the functions set in GetEditorTable
					// stand for user texts.
					editorTable.Functions = this.languageSystemHelper.LanguageSystem.DBConnect.QuadatoFlag ?
										EditFunctions.AddRow | EditFunctions.DeleteRow | EditFunctions.ModifyRow | EditFunctions.ChangingNames :
										EditFunctions.None;
				}

				return editorTable;
			}

			/// <summary>
			/// Adds all determined definitions to the definition dt.
			/// </summary>
			internal override void AddDefinitions(Node viewNodeParent, TextGroup definitionParent, EditorTableHelper editorTableHelper)
			{
				// Without a TextGroup nothing is added, so rows added on a subsystem view do not
				// reach the model.
				if (definitionParent != null)
				{
					foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
					{
						// A name that already exists is skipped and that definition is left
						// untouched; with two added rows of the same name, only the first creates
						// a definition.
						if (!definitionParent.Texts.Contains(dataRowInfo.Name))
						{
							TextDefinition textDefinition = new TextDefinition();
							textDefinition.Name = dataRowInfo.Name;
							definitionParent.Texts.Add(textDefinition);

							// Name already equals the row name here, so WriteInObject moves no
							// language keys and only writes the comment, parameters and
							// translations.
							this.WriteInObject(textDefinition, dataRowInfo, null);
						}
					}
				}
			}

			/// <summary>
			/// Deletes all determined definitions from the definition dt.
			/// </summary>
			internal override void RemoveDefinitions(Node viewNodeParent, TextGroup definitionParent, EditorTableHelper editorTableHelper)
			{
				// Returns early when nothing was deleted, so RemoveLocalizedTexts is never called
				// with an empty list.
				if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
				{
					TextDefinition textDefinition = null;
					List<string> localizableTexts = new List<string>();

					foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
					{
						// Deleted rows whose name is no longer in the group are ignored.
						if (definitionParent.Texts.Contains(dataRowInfo.Name))
						{
							textDefinition = definitionParent.Texts[dataRowInfo.Name];
							// The keys are collected so that the translations stored under them
							// are removed from every language in one call after the loop.
							localizableTexts.Add(textDefinition.LocalizableText);

							definitionParent.Texts.Remove(textDefinition);
						}
					}

					GlobalFunctions.RemoveLocalizedTexts(this.languageSystemHelper.NewPdbLanguageSystem.Languages, localizableTexts);
				}
			}

			/// <summary>
			/// Modifies all determined definitions in the definition dt.
			/// </summary>
			internal override void ModifyDefinitions(Node viewNodeParent, TextGroup definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, TextDefinition> dummyNameDefintions)
			{
				SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNodeParent, "SystemType");
				if (editorTableHelper.ModifiedRows.Count > 0)
				{
					if (systemType == SystemTypes.Language && definitionParent != null)
					{
						TextDefinition textDefinition = null;
						foreach (DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows)
						{
							if (definitionParent.Texts.Contains(dataRowInfo.OldName))
							{
								textDefinition = definitionParent.Texts[dataRowInfo.OldName];

								// If the row was renamed to a name that already exists, the write
								// goes to that existing definition instead. For example, renaming
								// A to B while B exists updates B and leaves A unchanged.
								if (dataRowInfo.OldName != dataRowInfo.Name && definitionParent.Texts.Contains(dataRowInfo.Name))
								{
									textDefinition = definitionParent.Texts[dataRowInfo.Name];
								}

								// For a plain rename, WriteInObject changes the name and moves the
								// language keys to the new LocalizableText.
								this.WriteInObject(textDefinition, dataRowInfo, null);
							}
						}
					}
					else
					{
						// Reached for subsystem views and also for a Language view without a
						// TextGroup; only the translations and the tagged info's parameters are
						// written, keyed by the row's current name.
						foreach (DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows)
						{
							this.WriteLanguageTextsInObject(dataRowInfo, dataRowInfo.Name);
						}
					}
				}
			}

			/// <summary>
			/// Returns a empty definition dt for this helper.
			/// </summary>
			/// <returns>A empty definition dt.</returns>
			internal override EditorTable GetEditorTable(Node viewNode)
			{
				EditorTable editorTable = new EditorTable();
				// Matched by EndInit in TextHelper.GetItemsForView, once the rows are filled.
				editorTable.BeginInit();

				editorTable.Configuration = this.GetConfiguration(viewNode);

				// User texts are editable below the Application group, or everywhere when
				// QuadatoFlag is set; subsystem nodes are decided again in GetDefinitions.
				if (this.languageSystemHelper.LanguageSystem.DBConnect.QuadatoFlag ||
					this.IsUserLanguageTextGroup(viewNode))
				{
					// Both edit paths grant the same four functions; for subsystem nodes,
					// GetDefinitions later overwrites this.
					editorTable.Functions = EditFunctions.AddRow | EditFunctions.ChangingNames | EditFunctions.DeleteRow | EditFunctions.ModifyRow;
				}

				editorTable.Caption = this.languageSystemHelper.ResTexts.GetText("Texts.Caption");
				editorTable.Symbol = viewNode.Symbol;

				editorTable.CreateAddRowService(this.languageSystemHelper.ResTexts.GetText("Text.New"), TextGroupConsts.Columns.Name);

				editorTable.UseNameForDefaultTextOnNewRow = false;

				// The auto-increment UniqueDataRow column is the key, so a row's identity does not
				// depend on its editable Name.
				editorTable.PrimaryKey = new DataColumn[]
										{editorTable.Columns.AddAutoIncrement("UniqueDataRow")};

				editorTable.Columns.Add<string>(TextGroupConsts.Columns.Name, null, true); // Localizable Text
				// Key holds the name the row was loaded with; WriteInDataRow fills it and
				// GetConfiguration hides it.
				editorTable.Columns.Add("Key", typeof(string));
				editorTable.Columns.Add<string>("Description", "", false);
				editorTable.Columns.Add("TagLocalizedSystemTextInfo", typeof(LocalizedSystemTextInfo));
				editorTable.Columns.Add("ParamNames",
										typeof(List<TextAttachedParameterBase>))
						.DefaultValue = new List<TextAttachedParameterBase>();
				// The column default is one list instance shared by all rows; this handler gives
				// every new row its own list, so editing one row's parameters cannot change
				// another row's.
				editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

				foreach (Language language in this.languageSystemHelper.NewPdbLanguageSystem.Languages)
				{
					// One string column per project language, named from its Lcid; WriteInDataRow
					// and WriteLanguageTextsInObject build the same name to read and write the
					// cells.
					editorTable.Columns.Add(TextConsts.Columns.GetLanguage(language.Lcid), typeof(string));
				}

				return editorTable;
			}

			internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
			{
				var configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(this.languageSystemHelper.ResTexts);
				configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
				configuration.AddInvisibleConfigurationEntry("Key");
				configuration.AddInvisibleConfigurationEntry("ParamNames", "Text.Column.TextParameters");
				configuration.AddInvisibleConfigurationEntry("TagLocalizedSystemTextInfo");

				MelveLor.PDB.Collections.ConfigurationEntry enType = configuration.AddVisibleConfigurationEntry(
					TextGroupConsts.Columns.Name, FieldType.String, "Text.Column.Name");
				enType.FrozenColumnIndex = 1;
				// The Name column is locked when the node itself allows no editing functions.
				enType.Locked = viewNode.Functions == EditFunctions.None;
				enType.InvalidInputs = InvalidInputs.GetInvalidInputs(
					InvalidInputs.InvalidInputFileType.Pdb,
					viewNode.SystemType,
					viewNode.NodeType,
					true, enType.ClipboardName);

				SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "SystemType");
				// The description is shown only for user texts; subsystem rows keep the column but
				// hidden.
				if (systemType == SystemTypes.Language)
				{
					configuration.AddVisibleConfigurationEntry("Description", FieldType.String, "Text.Column.Description");
				}
				else
				{
					configuration.AddInvisibleConfigurationEntry("Description");
				}

				foreach (Language language in this.languageSystemHelper.NewPdbLanguageSystem.Languages)
				{
					enType = configuration.AddLanguageConfigurationEntry(TextConsts.Columns.GetLanguage(language.Lcid));
				}

				return configuration;
			}

			/// <summary>
			/// Creates a new DataRow and fills the default values in. After that the DataRow
			/// will be added to the table.
			/// </summary>
			internal override void CreateNewDataRow(EditorTable editorTable, TextDefinition definition)
			{
				// Overload for user texts; it passes no LocalizedSystemTextInfo, so the parameters
				// come from the definition.
				this.CreateNewDataRow(editorTable, definition, null);
			}

			/// <summary>
			/// Writes the values in the ProjectFileModel definition to the PDB
			/// DataRow with the corresponding key.
			/// </summary>
			internal override void WriteInDataRow(TextDefinition definition, DataRow dataRow)
			{
				if (definition != null && dataRow != null)
				{
					this.WriteInDataRow(definition, dataRow, null);
				}
			}

			private void CreateNewDataRow(EditorTable editorTable, TextDefinition definition, LocalizedSystemTextInfo localizedSystemTextInfo)
			{
				DataRow dataRow = editorTable.NewRow();
				this.WriteInDataRow(definition, dataRow, localizedSystemTextInfo);
				// The row is filled completely before it is added to the table.
				editorTable.Rows.Add(dataRow);
			}

			private void WriteInDataRow(TextDefinition definition, DataRow dataRow, LocalizedSystemTextInfo localizedSystemTextInfo)
			{
				if (definition != null && dataRow != null)
				{
					// Key and Name both start as the definition name; only Name is visible and
					// editable.
					dataRow["Key"] = definition.Name;
					dataRow[TextGroupConsts.Columns.Name] = definition.Name;
					dataRow["Description"] = definition.Comment;
					dataRow["TagLocalizedSystemTextInfo"] = localizedSystemTextInfo;

					// Subsystem rows take their parameters from the tagged info, user texts from
					// the definition's AttachedParameters.
					dataRow["ParamNames"] = localizedSystemTextInfo == null ?
						AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters) : localizedSystemTextInfo.TextAttachedParameters;

					foreach (Language language in this.languageSystemHelper.NewPdbLanguageSystem.Languages)
					{
						// A language with no translation for this key leaves its cell unset.
						if (language.LocalizedTexts.ContainsKey(definition.LocalizableText))
						{
							dataRow[TextConsts.Columns.GetLanguage(language.Lcid)] = language.LocalizedTexts[definition.LocalizableText].Text;
						}
					}
				}
			}

			internal override void WriteInObject(TextDefinition definition, DataRowInfo dataRowInfo, object dummyName)
			{
				if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
				{
					string oldLocalizableText = null;

					// When dummyName is given, it replaces the name without moving any language
					// keys.
					if (dummyName != null)
					{
						definition.Name = (string)dummyName;
					}
					else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
					{
						oldLocalizableText = definition.LocalizableText;
						definition.Name = dataRowInfo.Name;
					}

					// A row without a Description falls back to the default TextDefinition's
					// Comment.
					definition.Comment = (string)dataRowInfo.GetValue("Description", this.textDefaultValues.Comment);

					if (oldLocalizableText != null)
					{
						// The keys are moved before the translations are written below, so the
						// row's texts end up under the new key.
						GlobalFunctions.RenameLanguageKeys(this.languageSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, definition.LocalizableText);
					}

					AttachedParameterHelper.SetTextAttachedParameters(
						dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>,
						definition.AttachedParameters);

					this.WriteLanguageTextsInObject(dataRowInfo, definition.LocalizableText);
				}
			}

			private void WriteLanguageTextsInObject(DataRowInfo dataRowInfo, string localizableName, bool createNew = true)
			{
				// Subsystem rows carry their LocalizedSystemTextInfo, and its parameters are
				// updated from the row's ParamNames.
				LocalizedSystemTextInfo localizedSystemTextInfo = dataRowInfo.GetValue("TagLocalizedSystemTextInfo", null) as LocalizedSystemTextInfo;
				if (localizedSystemTextInfo != null)
				{
					localizedSystemTextInfo.ApplyTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>);
				}

				foreach (Language language in this.languageSystemHelper.NewPdbLanguageSystem.Languages)
				{
					// Languages with no column in this table are skipped, for example a language
					// added after the table was built in GetEditorTable.
					if (dataRowInfo.DataRow.Table.Columns.Contains(TextConsts.Columns.GetLanguage(language.Lcid)))
					{
						// A missing cell value is written as an empty string.
						GlobalFunctions.SetLocalizedText(language,
							localizableName,
							(string)dataRowInfo.GetValue(TextConsts.Columns.GetLanguage(language.Lcid), ""),
							true);
					}
				}
			}

			/// <summary>
			/// Each row is named by its info's LocalizedText.Key; null infos and infos without
			/// LocalizedText are skipped. The TextDefinition is temporary and never added to a
			/// group.
			/// </summary>
			private void CreateSystemTextDefinitions(EditorTable editorTable, List<LocalizedSystemTextInfo> localizedSystemTextInfos)
			{
				foreach (LocalizedSystemTextInfo localizedSystemTextInfo in localizedSystemTextInfos)
				{
					if (localizedSystemTextInfo != null && localizedSystemTextInfo.LocalizedText != null)
					{
						TextDefinition textDef = new TextDefinition();
						textDef.Name = localizedSystemTextInfo.LocalizedText.Key;
						this.CreateNewDataRow(editorTable, textDef, localizedSystemTextInfo);
					}
				}
			}

			/// <summary>
			/// Walks up through ComponentTreeItem ancestors looking for one whose Name parameter
			/// equals Application. The walk stops at a node with an empty ParentKey, and that node
			/// is not checked itself; it also stops at a parent that is missing or not a
			/// ComponentTreeItem.
			/// </summary>
			private bool IsUserLanguageTextGroup(Node node)
			{
				if (node.NodeType != NodeTypes.ComponentTreeItem)
				{
					return false;
				}

				while (node != null && !string.IsNullOrEmpty(node.ParentKey))
				{
					if ((string)node.DBParameters["Name"].Value == TextGroupConsts.Application)
					{
						return true;
					}
					// The null-conditional chain gives null when the system, its root or the
					// parent lookup is missing, which ends the walk.
					Node temp = this.languageSystemHelper?.LanguageSystem?.SystemRoot?.FlatNodes[node.ParentKey];
					node = temp != null && temp.NodeType == NodeTypes.ComponentTreeItem ? temp : null;
				}

				return false;
			}

			#endregion Methods
		}

		#endregion ItemDefinitionHelper
	}
}
