/*
 * Presents the project's global configuration as a one-row editor table and writes edits back into
 * it. GetParameterEditorTableFromProjectFile describes each field in a ConfigurationDictionary,
 * adds typed columns whose defaults come from a freshly built GlobalConfig, fills the single row
 * from the project's GlobalConfig and accepts the changes. SetParameterEditorTableToProjectFile
 * reads a subset of those columns back into the same GlobalConfig, and only from a table with
 * exactly one row, which is the shape Get builds. Both methods keep the cached developer language
 * in step with GlobalConfig.Lcid. A write that changes that language also updates the connection's
 * DevelopmentLCID.
 */
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Global {
	internal class GlobalConfigHelper : IDataConnectParameter {
		/// <summary>
		/// Its property values serve as column defaults in Get and as fallbacks when Set reads a
		/// cell, so both directions share one set of defaults.
		/// </summary>
		RaldeRen.ProjectFileModel.GlobalConfig globalConfigDefaultValues = new ProjectFileModel.GlobalConfig();

		private ProjectSystemHelper projectSystemHelper;
		/// <summary>
		/// Cached language for GlobalConfig.Lcid: resolved in the constructor, refreshed at the end
		/// of Get, and compared against the new Lcid in Set to detect a language change.
		/// </summary>
		private RaldeRen.ProjectFileModel.Language developerLanguage;

		public GlobalConfigHelper(ProjectSystemHelper projectSystemHelper) {
			this.projectSystemHelper = projectSystemHelper;
			this.developerLanguage = GlobalFunctions.GetLanguageByLcid(this.projectSystemHelper.ProjectSystem.DBConnect, this.projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid);
		}

		public RaldeRen.ProjectFileModel.Language DeveloperLanguage {
			get {return developerLanguage;}
		}

		/// <summary>
		/// Builds a new table on every call, so edits made in an earlier table reach this one only
		/// after Set has copied them into GlobalConfig.
		/// </summary>
		public EditorTable GetParameterEditorTableFromProjectFile(Node pdbNode) {
			ConfigurationDictionary config = new ConfigurationDictionary(projectSystemHelper.ResTexts);

			// The Languages entry gets one value per language in the project's LanguageSystem,
			// keyed by LCID and labelled with its locale text; an empty language list leaves the
			// enumeration empty.
			ConfigurationEntry langEntry = config.AddVisibleConfigurationEntry("Languages", FieldType.Enumeration);
			foreach(RaldeRen.ProjectFileModel.Language language in projectSystemHelper.ProjectSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LanguageSystem>().Languages) {
				langEntry.EnumerationValues.Add(language.Lcid, LanguageHelper.GetLocaleString(language.Lcid, true));
			}

			// The entries from here through PlugInSupportOption are all ReadOnly; only the four
			// LCID entries after them use Combobox.
			config.AddVisibleConfigurationEntry("ProjectName", FieldType.ReadOnly, "ProjectConfiguration.Parameter.ProjectName");
			config.AddVisibleConfigurationEntry("ProjectType", FieldType.ReadOnly, "ProjectConfiguration.Parameter.ProjectType");
			config.AddVisibleConfigurationEntry("UIType", FieldType.ReadOnly, "ProjectConfiguration.Parameter.UIType");
			config.AddVisibleConfigurationEntry("ProductType", FieldType.ReadOnly, "ProjectConfiguration.Parameter.ProductType");
			config.AddVisibleConfigurationEntry("RuntimeType", FieldType.ReadOnly, "ProjectConfiguration.Parameter.RuntimeType");
			config.AddVisibleConfigurationEntry("DesignerType", FieldType.ReadOnly, "ProjectConfiguration.Parameter.DesignerType");
			config.AddVisibleConfigurationEntry("DesignerProject", FieldType.ReadOnly, "ProjectConfiguration.Parameter.DesignerProject");
			config.AddVisibleConfigurationEntry("DateCreated", FieldType.ReadOnly, "ProjectConfiguration.Parameter.DateCreated");
			config.AddVisibleConfigurationEntry("DateLastModified", FieldType.ReadOnly, "ProjectConfiguration.Parameter.DateLastModified");
			config.AddVisibleConfigurationEntry("MelveLorVersion", FieldType.ReadOnly, "ProjectConfiguration.Parameter.MelveLorVersion");
			config.AddVisibleConfigurationEntry("ProjectVersion", FieldType.ReadOnly, "ProjectConfiguration.Parameter.ProjectVersion");
			config.AddVisibleConfigurationEntry("Customer", FieldType.ReadOnly, "ProjectConfiguration.Parameter.Customer");
			config.AddVisibleConfigurationEntry("Developer", FieldType.ReadOnly, "ProjectConfiguration.Parameter.Developer");
			config.AddVisibleConfigurationEntry("Comment", FieldType.ReadOnly, "ProjectConfiguration.Parameter.Comment");
			config.AddVisibleConfigurationEntry("LCID", FieldType.ReadOnly, "ProjectConfiguration.Parameter.LCID");
			config.AddVisibleConfigurationEntry("PlugInSupportOption", FieldType.ReadOnly, "ProjectConfiguration.Parameter.PlugInSupportOption");
			// The four combobox fields map to int columns; in the DefaultLCID and StartupLCID
			// columns, 0 stands for a null config value (see Set).
			config.AddVisibleConfigurationEntry("DefaultLCID", FieldType.Combobox, "ProjectConfiguration.Parameter.DefaultLCID");
			config.AddVisibleConfigurationEntry("DesignLCID", FieldType.Combobox, "ProjectConfiguration.Parameter.DesignLCID");
			config.AddVisibleConfigurationEntry("StartupLCID", FieldType.Combobox, "ProjectConfiguration.Parameter.StartupLCID");
			config.AddVisibleConfigurationEntry("HistoryLCID", FieldType.Combobox, "ProjectConfiguration.Parameter.HistoryLCID");

			EditorTable editorTable = new EditorTable() {
				Configuration = config,
				Symbol = "ProjectConfigurationGlobalProperties",
				CaptionItems = projectSystemHelper.ResTexts.GetText("Global.Caption"),
				PropertyObjectTypeName = typeof(GlobalConfigurationNode).FullName
			};

			// Columns are added before the row is created so that NewRow picks up their types and
			// defaults. DBVersion, UserTemplate, ProjectPath, ProjectTemplate and
			// StoreLanguagesExplicit get columns here but have no ConfigurationDictionary entry.
			editorTable.Columns.Add("ProjectType", typeof(string)).DefaultValue = globalConfigDefaultValues.ProductType;
			editorTable.Columns.Add("DateCreated", typeof(string)).DefaultValue = globalConfigDefaultValues.DateCreated;
			editorTable.Columns.Add("ProjectVersion", typeof(string)).DefaultValue = globalConfigDefaultValues.ProjectVersion;
			editorTable.Columns.Add("LCID", typeof(int)).DefaultValue = globalConfigDefaultValues.Lcid;
			editorTable.Columns.Add("DesignerProject", typeof(string)).DefaultValue = globalConfigDefaultValues.DesignerProject;
			editorTable.Columns.Add("DesignerType", typeof(string)).DefaultValue = globalConfigDefaultValues.DesignerType;
			editorTable.Columns.Add("UIType", typeof(string)).DefaultValue = globalConfigDefaultValues.UIType;
			editorTable.Columns.Add("RuntimeType", typeof(string)).DefaultValue = globalConfigDefaultValues.RuntimeType;
			editorTable.Columns.Add("ProductType", typeof(string)).DefaultValue = globalConfigDefaultValues.ProductType;
			editorTable.Columns.Add("DBVersion", typeof(string)).DefaultValue = globalConfigDefaultValues.DBVersion;
			editorTable.Columns.Add("ProjectName", typeof(string)).DefaultValue = globalConfigDefaultValues.PropertyName;
			editorTable.Columns.Add("UserTemplate", typeof(string)).DefaultValue = globalConfigDefaultValues.UserTemplate;
			// ProjectPath has no model default, so it starts as an empty string; the real path is
			// taken from ProjectInfo below.
			editorTable.Columns.Add("ProjectPath", typeof(string)).DefaultValue = "";
			editorTable.Columns.Add("DateLastModified", typeof(string)).DefaultValue = globalConfigDefaultValues.DateLastModified;
			editorTable.Columns.Add("Comment", typeof(string)).DefaultValue = globalConfigDefaultValues.Comment;
			editorTable.Columns.Add("Customer", typeof(string)).DefaultValue = globalConfigDefaultValues.Customer;
			editorTable.Columns.Add("Developer", typeof(string)).DefaultValue = globalConfigDefaultValues.Developer;
			editorTable.Columns.Add("MelveLorVersion", typeof(string)).DefaultValue = globalConfigDefaultValues.RaldeRenVersion;
			editorTable.Columns.Add("ProjectTemplate", typeof(string)).DefaultValue = globalConfigDefaultValues.ProjectTemplate;
			editorTable.Columns.Add("PlugInSupportOption", typeof(string)).DefaultValue = globalConfigDefaultValues.PlugInSupportOption;
			// DefaultLcid is nullable in the model, and GetValueOrDefault turns null into 0, the
			// int this column uses for "not set".
			editorTable.Columns.Add("DefaultLCID", typeof(int)).DefaultValue = globalConfigDefaultValues.DefaultLcid.GetValueOrDefault();
			editorTable.Columns.Add("DesignLCID", typeof(int)).DefaultValue = 0;
			editorTable.Columns.Add("StartupLCID", typeof(int)).DefaultValue = 0;
			editorTable.Columns.Add("HistoryLCID", typeof(int)).DefaultValue = 0;
			editorTable.Columns.Add("StoreLanguagesExplicit", typeof(bool)).DefaultValue = globalConfigDefaultValues.StoreLanguagesExplicit;

			// The single row is attached to the table before it is filled, and every later cell
			// write goes to that row; Set depends on the table holding exactly this one row.
			System.Data.DataRow dataRow = editorTable.NewRow();
			editorTable.Rows.Add(dataRow);
			dataRow["ProjectPath"] = projectSystemHelper.ProjectSystem.DBConnect.ProjectInfo.ProjectPath;
			dataRow["ProjectName"] = projectSystemHelper.ProjectSystem.DBConnect.ProjectInfo.ProjectName;
			dataRow["ProjectTemplate"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ProjectTemplate;
			dataRow["ProjectType"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ProjectType;
			dataRow["ProjectVersion"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ProjectVersion;
			dataRow["DesignerProject"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DesignerProject;
			dataRow["DesignerType"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DesignerType;
			dataRow["MelveLorVersion"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.RaldeRenVersion;
			dataRow["UIType"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.UIType;
			// ProductType is set to a fixed literal whatever GlobalConfig holds, and Set does not
			// write it back.
			dataRow["ProductType"] = "SybeRen";
			dataRow["DateCreated"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DateCreated;
			dataRow["DBVersion"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DBVersion;
			dataRow["UserTemplate"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.UserTemplate;
			dataRow["DateLastModified"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DateLastModified;
			dataRow["Comment"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Comment;
			dataRow["Customer"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Customer;
			dataRow["Developer"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Developer;
			// LCID shows DeveloperLcid when it is non-zero and Lcid otherwise. With Lcid 1031 and
			// DeveloperLcid 1033 the cell holds 1033; with DeveloperLcid 0 it holds 1031.
			dataRow["LCID"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid;
			if(projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DeveloperLcid != 0) {
				dataRow["LCID"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DeveloperLcid;
			}

			dataRow["PlugInSupportOption"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.PlugInSupportOption;
			// DefaultLcid and StartupLcid become 0 when null; DesignLcid and HistoryLcid are
			// copied without conversion.
			dataRow["DefaultLCID"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DefaultLcid.GetValueOrDefault();
			dataRow["DesignLCID"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DesignLcid;
			dataRow["StartupLCID"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.StartupLcid.GetValueOrDefault();
			dataRow["HistoryLCID"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.HistoryLcid;
			dataRow["StoreLanguagesExplicit"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.StoreLanguagesExplicit;

			// The cache is refreshed from Lcid, not from the DeveloperLcid that may be shown in
			// the LCID cell, so the two can differ until Set runs.
			developerLanguage = GlobalFunctions.GetLanguageByLcid(projectSystemHelper.ProjectSystem.DBConnect, projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid);
			// AcceptChanges marks the filled row as unchanged, so only edits made after this call
			// count as changes.
			editorTable.AcceptChanges();
			return editorTable;
		}

		/// <summary>
		/// Writes nothing, and reports nothing, when the table is null or has any row count other
		/// than one.
		/// </summary>
		public void SetParameterEditorTableToProjectFile(Node pdbNode, EditorTable editorTable) {
			if(editorTable != null && editorTable.Rows.Count == 1) {
				System.Data.DataRow dataRow = editorTable.Rows[0];

				// Each read falls back to the model default. Only the columns read in this block
				// are written back, so fields such as ProjectName, DateCreated or ProductType keep
				// their stored values.
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ProjectVersion = dataRow.GetValueTyped<string>("ProjectVersion", globalConfigDefaultValues.ProjectVersion);
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Comment = dataRow.GetValueTyped<string>("Comment", globalConfigDefaultValues.Comment);
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Customer = dataRow.GetValueTyped<string>("Customer", globalConfigDefaultValues.Customer);
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Developer = dataRow.GetValueTyped<string>("Developer", globalConfigDefaultValues.Developer);
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid = dataRow.GetValueTyped<int>("LCID", globalConfigDefaultValues.Lcid);
				// DeveloperLcid is set to the new Lcid so that the next Get shows this same value
				// in the LCID cell rather than an older DeveloperLcid.
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DeveloperLcid = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid;
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.StoreLanguagesExplicit = dataRow.GetValueTyped<bool>("StoreLanguagesExplicit", globalConfigDefaultValues.StoreLanguagesExplicit);
				int defaultLcidToSet = dataRow.GetValueTyped<int>("DefaultLCID", globalConfigDefaultValues.DefaultLcid.GetValueOrDefault());
				// A 0 from the column is stored as null and any other value is kept, so 0 gives
				// null and 1036 gives 1036. This mirrors the null-to-0 step in Get, so an unset
				// value survives a round trip.
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DefaultLcid = defaultLcidToSet != 0 ? defaultLcidToSet : (int?)null;
				// Unlike DefaultLcid and StartupLcid, DesignLcid and HistoryLcid store 0 as 0, and
				// their fallback is 0 rather than a model default.
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.DesignLcid = dataRow.GetValueTyped<int>("DesignLCID", 0);
				int startupLcidToSet = dataRow.GetValueTyped<int>("StartupLCID", globalConfigDefaultValues.StartupLcid.GetValueOrDefault());
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.StartupLcid = startupLcidToSet != 0 ? startupLcidToSet : (int?)null;
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.HistoryLcid = dataRow.GetValueTyped<int>("HistoryLCID", 0);

				// This check must run after Lcid is written so that it compares against the new
				// value. If the resolved language differs from the cache, the cache is replaced
				// and DevelopmentLCID becomes L followed by the LCID, for example 1033 gives
				// L1033.
				if(developerLanguage != GlobalFunctions.GetLanguageByLcid(projectSystemHelper.ProjectSystem.DBConnect, projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid)) {
					developerLanguage = GlobalFunctions.GetLanguageByLcid(projectSystemHelper.ProjectSystem.DBConnect, projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid);
					projectSystemHelper.ProjectSystem.DBConnect.DevelopmentLCID = "L" + developerLanguage.Lcid;
				}

				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.PlugInSupportOption = dataRow.GetValueTyped<string>("PlugInSupportOption", globalConfigDefaultValues.PlugInSupportOption);
			}
		}
	}
}
