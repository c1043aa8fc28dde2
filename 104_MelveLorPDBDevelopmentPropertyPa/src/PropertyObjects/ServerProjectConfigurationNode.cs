/*
 * Edits the connection settings for one server project, all kept in the wrapped row: main and
 * slave computer names, project name, ports, timeouts and reconnect counts. Redundancy is the one
 * piece of state outside the row. isRedundanceEnabled starts true when the row already has a slave
 * computer name, and afterwards it changes only through IsRedundanceEnabled, which raises
 * RedundanceServerChanged.
 */
using System;
using System.Data;
using SybeRen.PDB.Global.Helper;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class ServerProjectConfigurationNode : DataRowObjectBase
    {
        /// <summary>
        /// This flag is not saved to the row. It lives only as long as this object and is derived
        /// from SlaveComputerName at construction.
        /// </summary>
        bool isRedundanceEnabled;

        public ServerProjectConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // Reads the row during construction, relying on the base constructor, which runs
            // first, having stored it. A non-empty slave name turns redundancy on, and an empty
            // one leaves it false.
            if (!string.IsNullOrEmpty(ComputerNameSlave))
                isRedundanceEnabled = true;
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // All three dialogs are returned whatever redundancy is set to.
                return new Type[]{ typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerProject) 
                    , typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerProjectCommunication)
                    , typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.RedundanceServer) };
            }
        }

        public string Name
        {
            get
            {
                return (string)this._dataRow["Name"];
            }
            set
            {
                this._dataRow["Name"] = value;
                OnChanged();
            }
        }

        public string ComputerName
        {
            get
            {
                return (string)this._dataRow["ServerComputerName"];
            }
            set
            {
                // Calls FSelectComputerName.AddComputerName with the new name before writing the
                // row. The slave name setter does the same.
                FSelectComputerName.AddComputerName(value);
                this._dataRow["ServerComputerName"] = value;
                OnChanged();
            }
        }

        public string ProjectName
        {
            get
            {
                // A DBNull project name reads as an empty string rather than throwing, unlike Name
                // and ComputerName, which cast directly.
                if (this._dataRow["ServerProject"] != DBNull.Value)
                    return (string)this._dataRow["ServerProject"];
                return "";
            }
            set
            {
                this._dataRow["ServerProject"] = value;
                OnChanged();
            }
        }

        public int ServerPort
        {
            get
            {
                // ServerPort, the timeouts and the delays are direct int casts, so each of these
                // columns must hold an int and not DBNull.
                return (int)this._dataRow["ServerPort"];
            }
            set
            {
                this._dataRow["ServerPort"] = value;
                OnChanged();
            }
        }

        public string ComputerNameSlave
        {
            get
            {
                return (string)this._dataRow["SlaveComputerName"];
            }
            set
            {
                FSelectComputerName.AddComputerName(value);
                this._dataRow["SlaveComputerName"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Reads and writes the same ServerProject column as ProjectName, so main and slave always
        /// share one project name, and setting either one changes both.
        /// </summary>
        public string ProjectNameSlave
        {
            get { return ProjectName; }
            set
            {
                this._dataRow["ServerProject"] = value;
                OnChanged();
            }
        }

        public int ServerPortSlave
        {
            get
            {
                return (int)this._dataRow["SlaveServerPort"];
            }
            set
            {
                this._dataRow["SlaveServerPort"] = value;
                OnChanged();
            }
        }

        public bool ConnectSlaveAtStartUp
        {
            get
            {
                return (bool)this._dataRow["ConnectSlaveAtStartUp"];
            }
            set
            {
                this._dataRow["ConnectSlaveAtStartUp"] = value;
                OnChanged();
            }
        }

        public int ConnectionTimeout
        {
            get
            {
                return (int)this._dataRow["ConnectionTimeout"];
            }
            set
            {
                this._dataRow["ConnectionTimeout"] = value;
                OnChanged();
            }
        }

        public int RPCTimeOut
        {
            get
            {
                return (int)this._dataRow["RPCTimeOut"];
            }
            set
            {
                this._dataRow["RPCTimeOut"] = value;
                OnChanged();
            }
        }

        public int MaxReconnect
        {
            get
            {
                // A DBNull MaxReconnect reads as 0.
                if (this._dataRow["MaxReconnect"] != DBNull.Value)
                    return (int)this._dataRow["MaxReconnect"];
                return 0;
            }
            set
            {
                this._dataRow["MaxReconnect"] = value;
                OnChanged();
            }
        }

        public int ConnectionAttempts
        {
            get
            {
                return (int)this._dataRow["ConnectionAttempts"];
            }
            set
            {
                this._dataRow["ConnectionAttempts"] = value;
                OnChanged();
            }
        }

        public int SlaveConnectDelay
        {
            get
            {
                return (int)this._dataRow["SlaveConnectDelay"];
            }
            set
            {
                this._dataRow["SlaveConnectDelay"] = value;
                OnChanged();
            }
        }

        public int VariableInitializationDelay
        {
            get
            {
                return (int)this._dataRow["VariableInitializationDelay"];
            }
            set
            {
                this._dataRow["VariableInitializationDelay"] = value;
                OnChanged();
            }
        }

        public event EventHandler RedundanceServerChanged;

        /// <summary>
        /// The setter raises RedundanceServerChanged on every assignment, even when the value does
        /// not change. It does not call OnChanged or touch the row.
        /// </summary>
        public bool IsRedundanceEnabled
        {
            get
            {
                return isRedundanceEnabled;
            }
            set
            {
                isRedundanceEnabled = value;
                if (RedundanceServerChanged != null)
                    RedundanceServerChanged(this, EventArgs.Empty);
            }
        }


    }
}
