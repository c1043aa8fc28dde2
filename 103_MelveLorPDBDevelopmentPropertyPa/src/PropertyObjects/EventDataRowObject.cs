/*
 * Wraps one event DataRow for the property control in the same way as the category object.
 * Properties map to columns, every write is followed by OnChanged, and plug-ins reach any column
 * by name. Whether the event counts as a system event is judged against the system names of the
 * Name configuration, and that decides whether the plug-in Common page is offered.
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
    /// Features of event for control "MelveLor.PDB.Development.PropertyPages.PropertyControlForDataRowObject"
    /// </summary>
    [Serializable]
    public class EventDataRowObject : DataRowObjectBase,IPlugInDataRowExtension
    {
        public EventDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow) { }

        public override Type[] EditDialogTypes
        {
            get
            {
                // A system event gets only the Event dialog. Otherwise the plug-in Common page is
                // added as the second entry.
                if (IsSystem)
                {
                    return new Type[] { typeof(Event) };
                }
                return new Type[] { typeof(Event), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) };
            }
        }


        #region IPlugInDataRowExtension Member

        public object GetPlugInValue(string name, object defaultValue)
        {
            // The cell is returned even if it is DBNull.Value. defaultValue is used only when no
            // column has that name.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // A write to an unknown column is dropped without calling OnChanged.
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name]=value;
                OnChanged();
            }
        }

        #endregion IPlugInDataRowExtension Member
        #region Properties

        [Category("Standard")]
        public bool ActiveAtRuntime
        {
            // Enabled is read through the helper here instead of with the direct bool cast the
            // category object uses.
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Enabled"); }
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
                // Both conditions must hold. If the Name configuration has no system names,
                // IsSystemName is not consulted and the result is false.
                if (Configuration["Name"].HasSystemNames
                    && Configuration["Name"].IsSystemName(Name))
                { return true; }
                return false;
            }
        }

        #endregion Properties
    }
}
