/*
 * A unit row object that differs from DataAccessUnitsRowObject only in its edit dialogs: the
 * UnitLanguage dialog followed by the plug-in Common control.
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
    public class DataAccessUnitLD : DataAccessUnitsRowObject
    {
        public DataAccessUnitLD(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        #region overrides
        public override Type[] EditDialogTypes
        {
            get
            {
                // Builds a new array on each read.
                return new Type[] { 
                    typeof(Development.PropertyPages.EditDialogs.DataAccess.UnitLanguage),
                    typeof(Shared.PlugIn.Controls.Common)
                };
            }
        }
        #endregion



    }
}
