/*
 * Presents the project's global configuration row to the property control: language LCIDs,
 * text-field settings and project metadata. Most metadata properties are read-only and read
 * through the helper. The editable ones write their column and call OnChanged. The list of edit
 * dialogs depends on the page's Parameter table. The plug-in support option is derived from the
 * loaded project's type together with the stored column. Some properties read a column with a
 * different name: FallbackLCID reads DefaultLCID and RuntimeType reads UIType.
 */
using System;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Features of GlobalConfiguration for control "MelveLor.PDB.Development.PropertyPages.PropertyControlForDataRowObject"
    /// </summary>
    [Serializable()]
    public class GlobalConfigurationNode : DataRowObjectBase
    {
        public GlobalConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow) { }

        public override Type[] EditDialogTypes
        {
            get
            {
                // The Text dialog is added only if Parameter exists, has exactly one row, has a
                // TextFieldTypeIsMemo column and that cell is true. The checks short-circuit in
                // this order, so Rows[0] is indexed and cast only after the single row and the
                // column are known to exist. Example: a Parameter table with two rows yields
                // Common, Extended, Language.
                if (DataPage.Parameter != null && DataPage.Parameter.Rows.Count == 1
                && DataPage.Parameter.Columns.Contains("TextFieldTypeIsMemo") && (bool)DataPage.Parameter.Rows[0]["TextFieldTypeIsMemo"])
                { return new Type[] { typeof(Common), typeof(Extended), typeof(Language), typeof(Text) }; }
                else
                { return new Type[] { typeof(Common), typeof(Extended), typeof(Language) }; }
            }
        }

        #region Properties 

        public int LCID
        {
            get { return (int)_dataRow["LCID"]; }
            set { _dataRow["LCID"] = value; OnChanged(); }
        }

        public int DesignLCID
        {
            get { return (int)_dataRow["DesignLCID"]; }
            set { _dataRow["DesignLCID"] = value; OnChanged(); }
        }

        public int StartupLCID
        {
            get { return (int)_dataRow["StartupLCID"]; }
            set { _dataRow["StartupLCID"] = value; OnChanged(); }
        }

        public int FallbackLCID
        {
            // Backed by the DefaultLCID column; there is no FallbackLCID column.
            get { return (int)_dataRow["DefaultLCID"]; }
            set { _dataRow["DefaultLCID"] = value; OnChanged(); }
        }

        public int HistoryLCID
        {
            get { return (int)_dataRow["HistoryLCID"]; }
            set { _dataRow["HistoryLCID"] = value; OnChanged(); }
        }

        /// <summary>
        /// There is no setter, so this row's memo flag can only be read through this object.
        /// </summary>
        public bool TextFieldTypeIsMemo
        {
            get { return (bool)_dataRow["TextFieldTypeIsMemo"]; }
        }

        public int TextFieldMaxLength
        {
            get { return (int)_dataRow["TextFieldMaxLength"]; }
            set { _dataRow["TextFieldMaxLength"] = value; OnChanged(); }
        }

        public bool StoreLanguagesExplicit
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "StoreLanguagesExplicit");
            }
            set
            {
                // Writes and notifies only when the cell is DBNull or holds a different value, so
                // setting the current value raises no OnChanged. Example: with true stored,
                // setting true does nothing. With DBNull stored, setting false writes false and
                // notifies.
                if (_dataRow["StoreLanguagesExplicit"] == DBNull.Value || (bool)_dataRow["StoreLanguagesExplicit"] != value)
                {
                    _dataRow["StoreLanguagesExplicit"] = value;
                    OnChanged();
                }
            }
        }


        public string ProjectType
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectType"); }
        }

        public string DateCreated
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DateCreated"); }
        }

        public string DesignerProject
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DesignerProject"); }
        }

        public string DesignerType
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DesignerType"); }
        }

        public string RuntimeType
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "UIType"); }
        }

        public string ProjectName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectName"); }
        }

        public string DBVersion
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DBVersion"); }
        }

        public string ProductType
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProductType"); }
        }

        public string UserTemplate
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "UserTemplate"); }
        }

        public string ProjectPath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectPath"); }
        }

        public string DateLastModified
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DateLastModified"); }

        }

        public string MelveLorVersion
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "MelveLorVersion"); }
        }

        public string ProjectTemplate
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectTemplate"); }
        }

        public string Developer
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Developer"); }
            set { _dataRow["Developer"] = value; OnChanged(); }
        }

        public string Customer
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Customer"); }
            set { _dataRow["Customer"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        public string ProjectVersion
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectVersion"); }
            set { _dataRow["ProjectVersion"] = value; OnChanged(); }
        }

        public bool IsPlugInSupportOptionAllowed
        {
            get
            {
                // Allowed only for project types that IsShellPlugInSystemPlugIn accepts, and only
                // if the row has a PlugInSupportOption column.
                if (((IProjectInfo)Project.ProjectInfo).ProjectType.IsShellPlugInSystemPlugIn() && _dataRow.Table.Columns.Contains("PlugInSupportOption")) { return true; }
                return false;
            }
        }

        public string PlugInSupportOption
        {
            get
            {
                // Converts the stored string to a plug-in support option, maps it through the
                // project type with GetProjectSupportOption and returns its name. When the option
                // is not allowed, the column is missing or the cell is DBNull, the result is the
                // name of NoPlugIns.
                if (IsPlugInSupportOptionAllowed && _dataRow.Table.Columns.Contains("PlugInSupportOption") && _dataRow["PlugInSupportOption"] != DBNull.Value)
                { return SybeRen.PDB.PlugInSupportOptionExtensions.GetProjectSupportOption(SybeRen.PDB.PlugInSupportOptionsConverter.ChangeType(DataRowObjectHelper<string>.TryToGet(_dataRow, "PlugInSupportOption")), ((IProjectInfo)Project.ProjectInfo).ProjectType).ToString(); }
                else
                { return SybeRen.PDB.PlugInSupportOptions.NoPlugIns.ToString(); }
            }
        }

        #endregion Properties



    }
}
