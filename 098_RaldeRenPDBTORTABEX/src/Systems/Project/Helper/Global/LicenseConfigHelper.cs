/*
 * Shows the project's licensee and license key as a two-column, one-row editor table and copies
 * edits back into GlobalConfig. LicenseConfigConsts names the two column keys. Get builds the
 * table with an empty ConfigurationDictionary, fills the row and accepts the changes. Set writes
 * both cells back only when the table holds exactly one row.
 */
using System;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Global {
	internal class LicenseConfigConsts {

		/// <summary>
		/// Get adds its columns using the same literal keys, so these strings and those literals
		/// must stay identical.
		/// </summary>
		internal class Columns {
			internal const String Licensee = "CN";
			internal const String LicenseKey = "CK";
		}
	}

	internal class LicenseConfigHelper : IDataConnectParameter {
		private ProjectSystemHelper projectSystemHelper;
		/// <summary>
		/// Resolved once in the constructor; neither method in this class updates it.
		/// </summary>
		private RaldeRen.ProjectFileModel.Language developerLanguage;

		public LicenseConfigHelper(ProjectSystemHelper projectSystemHelper) {
			this.projectSystemHelper = projectSystemHelper;
			this.developerLanguage = GlobalFunctions.GetLanguageByLcid(this.projectSystemHelper.ProjectSystem.DBConnect, this.projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid);
		}

		public RaldeRen.ProjectFileModel.Language DeveloperLanguage {
			get {return developerLanguage;}
		}

		public EditorTable GetParameterEditorTableFromProjectFile(Node pdbNode) {
			ConfigurationDictionary config = new ConfigurationDictionary(projectSystemHelper.ResTexts);

			EditorTable editorTable = new EditorTable() {
				Configuration = config,
				Symbol = "ProjectConfigurationLicenseInformation",
				CaptionItems = projectSystemHelper.ResTexts.GetText("LicenseInformation.Caption"),
				PropertyObjectTypeName = typeof(LicenseInformationNode).FullName
			};

			// A fresh GlobalConfig supplies only the column defaults; the cell values come from
			// the project's GlobalConfig.
			ProjectFileModel.GlobalConfig globalConfigDefaultValues = new ProjectFileModel.GlobalConfig();
			editorTable.Columns.Add("CN", typeof(string)).DefaultValue = globalConfigDefaultValues.Licensee;
			editorTable.Columns.Add("CK", typeof(string)).DefaultValue = globalConfigDefaultValues.LicenseKey;

			System.Data.DataRow dataRow = editorTable.NewRow();
			editorTable.Rows.Add(dataRow);
			dataRow["CN"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Licensee;
			dataRow["CK"] = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.LicenseKey;

			editorTable.AcceptChanges();
			return editorTable;
		}

		public void SetParameterEditorTableToProjectFile(Node pdbNode, EditorTable editorTable) {
			if(editorTable != null && editorTable.Rows.Count == 1) {
				System.Data.DataRow dataRow = editorTable.Rows[0];

				// Both cells are copied by a direct string cast with no model-default fallback,
				// unlike the global helper.
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Licensee = (string)dataRow[LicenseConfigConsts.Columns.Licensee];
				projectSystemHelper.NewPdbProjectSystem.GlobalConfig.LicenseKey = (string)dataRow[LicenseConfigConsts.Columns.LicenseKey];
			}
		}
	}
}
