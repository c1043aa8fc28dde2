/*
 * Presents the project's global configuration row for editing: language identifiers, project
 * metadata and plug-in support, with the Common, Extended, Language and Text dialogs offered for
 * it. The read-only metadata properties go through TryToGet, while the LCID properties cast their
 * columns directly. Writable properties store the value and call OnChanged; StoreLanguagesExplicit
 * does so only when the stored value actually changes. Plug-in support depends both on the project
 * type in Project.ProjectInfo and on whether the row's table has a PlugInSupportOption column.
 */
using System;
using System.Data;
using SybeRen.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Interfaces;
using MelveLor;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{

    /// <summary>
    /// Base GlobalConfigurationNode property object.
    /// </summary>
    [Serializable]
    public class GlobalConfigurationNode : DataRowObjectBase
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public GlobalConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #endregion

        /// <summary>
        /// Return the <see cref="Type"/> of dialogs.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                // The array lists four dialogs, Common, Extended, Language and Text, in that
                // order.
                return new Type[]{
                                   typeof(Common),
                                   typeof(Extended),
                                   typeof(Language),
                                   typeof(Text),
                                 };
            }
        }

        #region Properties

        public int LCID
        {
            get
            {
                // LCID, DesignLCID and StartupLCID cast their columns directly, so each must hold
                // a non-null int.
                return (int)_dataRow["LCID"];
            }
            set
            {
                _dataRow["LCID"] = value;
                OnChanged();
            }
        }

        public int DesignLCID
        {
            get
            {
                return (int)_dataRow["DesignLCID"];
            }
            set
            {
                _dataRow["DesignLCID"] = value;
                OnChanged();
            }
        }

        public int StartupLCID
        {
            get
            {
                return (int)_dataRow["StartupLCID"];
            }
            set
            {
                _dataRow["StartupLCID"] = value;
                OnChanged();
            }
        }

        public int FallbackLCID
        {
            get
            {
                // FallbackLCID is stored in the DefaultLCID column, not in a column named
                // FallbackLCID.
                return (int)_dataRow["DefaultLCID"];
            }
            set
            {
                _dataRow["DefaultLCID"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// This property and the other getter-only properties below expose values that this class
        /// never writes.
        /// </summary>
        public string ProjectType
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectType");
            }
        }

        public bool IsPlugInSupportOptionAllowed
        {
            get
            {
                // True only when the project type is a shell plug-in system plug-in and the table
                // defines the PlugInSupportOption column. Any project whose table lacks that
                // column gets false.
                if (((IProjectInfo)Project.ProjectInfo).ProjectType.IsShellPlugInSystemPlugIn() && _dataRow.Table.Columns.Contains("PlugInSupportOption"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string PlugInSupportOption
        {
            get
            {
                // Three guards apply: the option must be allowed, the column must exist, and its
                // value must not be DBNull. If any guard fails, Design is returned as the default.
                if (IsPlugInSupportOptionAllowed && _dataRow.Table.Columns.Contains("PlugInSupportOption") && _dataRow["PlugInSupportOption"] != DBNull.Value)
                {
                    // The stored string is converted to a PlugInSupportOptions value.
                    // GetProjectSupportOption then maps that value for the current project type,
                    // and the result is returned as its name.
                    return ((PlugInSupportOptions)SybeRen.PDB.PlugInSupportOptionsConverter.ChangeType(DataRowObjectHelper<string>.TryToGet(_dataRow, "PlugInSupportOption"))).GetProjectSupportOption(((IProjectInfo)Project.ProjectInfo).ProjectType).ToString();
                }
                else
                {
                    // This fallback covers projects without the column, disallowed plug-in support
                    // and a DBNull cell.
                    return PlugInSupportOptions.Design.ToString();
                }
            }
        }

        public string DateCreated
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "DateCreated");
            }
        }

        public string DesignerProject
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "DesignerProject");
            }
        }

        public string DesignerType
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "DesignerType");
            }
        }

        public string RuntimeType
        {
            get
            {
                // RuntimeType reads the UIType column.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "UIType");
            }
        }

        public string ProjectName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectName");
            }
        }

        public string DBVersion
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "DBVersion");
            }
        }

        public string ProductType
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProductType");
            }
        }

        public string UserTemplate
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "UserTemplate");
            }
        }

        public string ProjectPath
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectPath");
            }
        }

        public string DateLastModified
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "DateLastModified");
            }
        }

        public string MelveLorVersion
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "MelveLorVersion");
            }
        }

        public string ProjectTemplate
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectTemplate");
            }
        }

        public string Developer
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Developer");
            }
            set
            {
                // Developer, Customer, Comment and ProjectVersion always write and call OnChanged,
                // even when the new value equals the stored one.
                _dataRow["Developer"] = value;
                OnChanged();
            }
        }

        public string Customer
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Customer");
            }
            set
            {
                _dataRow["Customer"] = value;
                OnChanged();
            }
        }

        public string Comment
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment");
            }
            set
            {
                _dataRow["Comment"] = value;
                OnChanged();
            }
        }

        public string ProjectVersion
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectVersion");
            }
            set
            {
                _dataRow["ProjectVersion"] = value;
                OnChanged();
            }
        }

        public bool StoreLanguagesExplicit
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "StoreLanguagesExplicit");
            }
            set
            {
                // Writes and raises OnChanged only when the cell is DBNull or holds a different
                // bool, so setting true and then true again reports one change. The DBNull test
                // comes first because casting DBNull to bool would throw.
                if (_dataRow["StoreLanguagesExplicit"] == DBNull.Value || (bool)_dataRow["StoreLanguagesExplicit"] != value)
                {
                    _dataRow["StoreLanguagesExplicit"] = value;
                    OnChanged();
                }
            }
        }

        #endregion

    }
}
