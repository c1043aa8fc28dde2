/*
 * A unit row object whose edit dialogs are the UnitProcess dialog and the plug-in Common control;
 * it inherits every unit column accessor from DataAccessUnitsRowObject.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Stellt ein Item für den Propertytree dar 
    /// </summary>
    [Serializable]
    public class DataAccessUnitVD : DataAccessUnitsRowObject
    {
        public DataAccessUnitVD(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        #region overrides
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(Development.PropertyPages.EditDialogs.DataAccess.UnitProcess),
                    typeof(Shared.PlugIn.Controls.Common)
                };
            }
        }

        /// <summary>
        /// Declares its own GetPlugInValue with the same body as the base, which hides it for calls
        /// made through a DataAccessUnitVD reference. Calls through the base type or the interface
        /// reach the base method, with the same result.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name)) return _dataRow[name];
            return defaultValue;
        }

        /// <summary>
        /// Follows the same rule as the base: it writes and calls OnChanged only for an existing
        /// column.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }
        #endregion



    }
}
