/*
 * Wraps one category DataRow as an object for the property grid. Each property reads or writes a
 * named column of the row held by the base class. Every setter calls OnChanged after writing, even
 * when the value is unchanged. Plug-in controls reach any column by name through GetPlugInValue
 * and SetPlugInValue. IsSystem is worked out from the Name column and the Name entry of
 * Configuration, and it decides whether the plug-in Common page is offered among the edit dialogs.
 */
using System;
using System.Data;
using System.ComponentModel;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Shared.PlugIn.Controls;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Features of Category for control "MelveLor.PDB.Development.PropertyPages.PropertyControlForDataRowObject"
    /// </summary>
    [Serializable]
    public class CategoryNode : DataRowObjectBase,IPlugInDataRowExtension
    {
        public CategoryNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow) { }

        public override Type[] EditDialogTypes
        {
            get
            {
                // A system category gets only the Category dialog. Any other category also gets
                // the shared plug-in Common page, so the array holds one or two entries.
                if (IsSystem)
                {
                    return new Type[] { typeof(Category) };
                }
                else
                {
                    
                    return new Type[] { typeof(Category),typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) };
                }
            }
        }

        #region IPlugInDataRowExtension Member

        public object GetPlugInValue(string name, object defaultValue)
        {
            // An unknown name falls back to defaultValue. A known column returns whatever its cell
            // holds, which can be DBNull.Value rather than defaultValue.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // A name with no matching column is ignored and raises no change notification.
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }

        #endregion IPlugInDataRowExtension Member
        #region Properties

        [Category("Standard")]
        public bool ActiveAtRuntime
        {
            // This is a direct cast, so the Enabled cell must hold a bool. A DBNull cell makes
            // this getter throw InvalidCastException.
            get { return (bool)_dataRow["Enabled"]; }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }
        [Category("Standard")]
        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }
        [Category("Standard")]
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }
        [Category("Standard")]
        public string LocalizedText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        [Browsable(false)]
        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }
        public bool IsSystem
        {
            get
            {
                // The result is true only when the Name configuration defines system names and the
                // current Name is one of them. If no system names are defined, every category
                // counts as non-system.
                if (Configuration["Name"].HasSystemNames
                    && Configuration["Name"].IsSystemName(Name))
                { return true; }
                return false;
            }
        }
        #endregion Properties
    }
}
