/*
 * Gives the runtime configuration row six typed properties, each cast directly from the column of
 * the same name and written back followed by OnChanged. EditDialogTypes offers the Common and
 * Compatibility dialogs from the Project.Configuration namespace.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class RuntimeConfigurationNode : DataRowObjectBase
    {
        public RuntimeConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

        public override Type[] EditDialogTypes
        {
            get
            {
                // A new two-element array is built on every read, Common first.
                return new Type[] 
                {
                    typeof(Common),
                    typeof(Compatibility)
                };
            }
        }

        public int BlinkCycle 
		{
			// Every getter here is a direct unboxing cast, so each cell must hold the matching
			// boxed type. DBNull throws InvalidCastException on read.
			get { return (int)_dataRow["BlinkCycle"]; }
			// The value is written before OnChanged, so anything reacting to the notification sees
			// it.
			set { _dataRow["BlinkCycle"] = value; OnChanged(); }
		}
		
		public bool NewLimitEvents 
		{
			get { return (bool)_dataRow["NewLimitEvents"]; }
			set { _dataRow["NewLimitEvents"] = value; OnChanged(); }
		}
		
		public bool NewUnitConversion 
		{
			get { return (bool)_dataRow["NewUnitConversion"]; }
			set { _dataRow["NewUnitConversion"] = value; OnChanged(); }
		}
		
		public bool OptimizedItemActivation 
		{
			get { return (bool)_dataRow["OptimizedItemActivation"]; }
			set { _dataRow["OptimizedItemActivation"] = value; OnChanged(); }
		}
		
		public int ToggleAlarmLineCycle 
		{
			get { return (int)_dataRow["ToggleAlarmLineCycle"]; }
			set { _dataRow["ToggleAlarmLineCycle"] = value; OnChanged(); }
		}
		
		public bool TopAlarmToggleNormal 
		{
			get { return (bool)_dataRow["TopAlarmToggleNormal"]; }
			set { _dataRow["TopAlarmToggleNormal"] = value; OnChanged(); }
		}
	}
}
