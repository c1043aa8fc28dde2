/*
 * Turns the server-component columns of one configuration row into a ServerComponents flag set and
 * back. ActivatedServerComponents reads the private per-component booleans to build the flags.
 * When it is set, it writes each editable component to its own column, and every private setter
 * calls OnChanged. Kernel and Language have only getters.
 */
using System;
using System.Data;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Features of ServerComponentsConfigurationNode for control "MelveLor.PDB.Development.PropertyPages.PropertyControlForDataRowObject"
    /// </summary>
    [Serializable]
    public class ServerComponentsConfigurationNode : DataRowObjectBase
    {
        public ServerComponentsConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow) { }
        public override Type[] EditDialogTypes
        {
            get { return new Type[] { typeof(ServerSystem) }; }

        }

        #region  Properties 

        public ServerComponents ActivatedServerComponents
        {
            get
            {
                // The result always starts with the Language flag and then ORs in each component
                // whose column is true. Example: with Kernel and Alarm true and the rest false,
                // the result is Language | Kernel | Alarm.
                ServerComponents value = ServerComponents.Language;
                if (Kernel)
                    value |= ServerComponents.Kernel;
                if (Trend)
                    value |= ServerComponents.Trend;
                if (Recipe)
                    value |= ServerComponents.Recipe;
                if (UserManager)
                    value |= ServerComponents.Usermanager;
                if (Logbook)
                    value |= ServerComponents.Logbook;
                if (Supervision)
                    value |= ServerComponents.Supervision;
                if (Alarm)
                    value |= ServerComponents.Alarm;
                if (Redundance)
                    value |= ServerComponents.Redundance;

                return value;
            }
            set
            {
                // Only seven flags are written; any Kernel or Language bits in value are ignored.
                // Each assignment calls OnChanged, so one set raises seven notifications,
                // including for components that did not change.
                Trend = ((value & ServerComponents.Trend) != 0);
                Recipe = ((value & ServerComponents.Recipe) != 0);
                UserManager = ((value & ServerComponents.Usermanager) != 0);
                Logbook = ((value & ServerComponents.Logbook) != 0);
                Supervision = ((value & ServerComponents.Supervision) != 0);
                Alarm = ((value & ServerComponents.Alarm) != 0);
                Redundance = ((value & ServerComponents.Redundance) != 0);
            }
        }

        private bool Kernel
        {
            get { return (bool)_dataRow["Kernel"]; }

        }

        private bool Trend
        {
            get { return (bool)_dataRow["Trend"]; }
            set { _dataRow["Trend"] = value; OnChanged(); }
        }

        private bool Recipe
        {
            get { return (bool)_dataRow["Recipe"]; }
            set { _dataRow["Recipe"] = value; OnChanged(); }
        }

        private bool UserManager
        {
            get { return (bool)_dataRow["UserManager"]; }
            set { _dataRow["UserManager"] = value; OnChanged(); }
        }

        private bool Logbook
        {
            get { return (bool)_dataRow["Logbook"]; }
            set { _dataRow["Logbook"] = value; OnChanged(); }
        }

        private bool Supervision
        {
            get
            {
                // Supervision may be stored as a string: "0" means false and any other string
                // means true, so "1" gives true. Any other cell type is cast to bool.
                object value = _dataRow["Supervision"];
                if (value is string)
                {
                    return (((string)value) != "0") ? true : false;
                }
                else
                {
                    return (bool)value;
                }
            }
            set { _dataRow["Supervision"] = value; OnChanged(); }
        }

        private bool Alarm
        {
            get { return (bool)_dataRow["Alarm"]; }
            set { _dataRow["Alarm"] = value; OnChanged(); }
        }

        private bool Redundance
        {
            // Redundance is backed by the Redundancy column.
            get { return (bool)_dataRow["Redundancy"]; }
            set { _dataRow["Redundancy"] = value; OnChanged(); }
        }

        private bool Language
        {
            get { return (bool)_dataRow["Language"]; }

        }
        #endregion Properties


    }
}
