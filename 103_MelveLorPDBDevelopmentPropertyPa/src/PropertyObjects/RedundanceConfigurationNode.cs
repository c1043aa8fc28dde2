/*
 * Exposes one redundancy configuration row as properties for a single Common edit dialog: master
 * and slave computer names, ports and timing values. Getters read the row's named columns, and
 * setters write them and then call OnChanged. The integer properties unbox the cell directly, so
 * the row must already hold Int32 values in those columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()]
	public class RedundanceConfigurationNode : DataRowObjectBase
	{
		public RedundanceConfigurationNode(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// Builds the list afresh on every read; it holds only the Common configuration dialog.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				List<Type> types = new List<Type>();

				types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Redundance.Configuration.Common));

				return types.ToArray();
			}
		}
        
        public string MasterComputerName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "master");
            }
            // The name goes to FSelectComputerName.AddComputerName before the row is written. It
            // is therefore passed on even if the assignment to the master column then throws.
            set
            {
                SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value);
                _dataRow["master"] = value;
                OnChanged();
            }
        }

        public string SlaveComputerName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "slave");
            }
            // Same order as MasterComputerName: the name is handed to AddComputerName first, then
            // stored in the slave column.
            set
            {
                SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value);
                _dataRow["slave"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The direct (int) unbox throws InvalidCastException if the cell is DBNull or holds a
        /// boxed type other than Int32, such as a value stored as Int16. The same holds for every
        /// integer property below.
        /// </summary>
        public int MasterPort { get { return (int)_dataRow["masterport"]; } set { _dataRow["masterport"] = value; OnChanged(); } }

        public int SlavePort { get { return (int)_dataRow["slaveport"]; } set { _dataRow["slaveport"] = value; OnChanged(); } }

        public int IdleTime { get { return (int)_dataRow["idletime"]; } set { _dataRow["idletime"] = value; OnChanged(); } }

        public int CycleTime { get { return (int)_dataRow["cycletime"]; } set { _dataRow["cycletime"] = value; OnChanged(); } }

        public int MasterRequestTimeOut { get { return (int)_dataRow["masterrequesttimeout"]; } set { _dataRow["masterrequesttimeout"] = value; OnChanged(); } }
        
        public int StateTimeOut { get { return (int)_dataRow["statetimeout"]; } set { _dataRow["statetimeout"] = value; OnChanged(); } }
        
        public int NokTimeOut { get { return (int)_dataRow["noktimeout"]; } set { _dataRow["noktimeout"] = value; OnChanged(); } }

        public int TransferTimeOut { get { return (int)_dataRow["transfertimeout"]; } set { _dataRow["transfertimeout"] = value; OnChanged(); } }

        public int SwitchTimeOut { get { return (int)_dataRow["switchtimeout"]; } set { _dataRow["switchtimeout"] = value; OnChanged(); } }
	}
}
