/*
 * Presents a server project configuration row covering a primary server and a slave: names, ports,
 * NIC bindings and connection settings. It offers the redundance, communication and network
 * dialogs. Setters that take a computer or NIC name pass it to FSelectComputerName.AddComputerName
 * before writing the cell, and all row setters then call OnChanged. Redundance is an in-memory
 * flag. It is derived once from the slave computer name when the node is built, and changing it
 * raises RedundanceServerChanged instead of touching the row.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class ServerProjectConfigurationNode : DataRowObjectBase
    {
        /// <summary>
        /// Not backed by any column, so it lives only as long as this object does.
        /// </summary>
        private bool isRedundanceEnabled = false;

        public ServerProjectConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // Any non-empty SlaveComputerName turns redundance on at construction, while an empty
            // string leaves it off. The string cast in ComputerNameSlave throws if the cell is
            // DBNull, so the row must carry a string there. Later edits to ComputerNameSlave do
            // not update this flag.
            if (!string.IsNullOrEmpty(ComputerNameSlave))
                isRedundanceEnabled = true;
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Three dialogs are listed in the order ServerProjectRedundance,
                // ProjectCommunication, NetWork. NetWork is fully qualified, while the other two
                // resolve through the using directives.
                return new Type[] 
                {
                    typeof(ServerProjectRedundance),
                    typeof(ProjectCommunication),
					typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.NetWork)
                };
            }
        }

        public string ComputerName
        {
            get { return (string)_dataRow["ServerComputerName"]; }
            // AddComputerName runs before the cell is written, so if it throws, neither the row
            // write nor OnChanged happens. BindToNIC and both slave name setters follow the same
            // order.
            set { SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value); _dataRow["ServerComputerName"] = value; OnChanged(); }
        }

        public string ProjectName
        {
            get { return (string)_dataRow["ServerProject"]; }
            set { _dataRow["ServerProject"] = value; OnChanged(); }
        }

        public ushort ClientPort
        {
            // The unboxing cast to ushort requires the cell to hold exactly a UInt16. A boxed
            // Int32 there throws InvalidCastException, even for a value such as 8080. The other
            // port properties have the same rule.
            get { return (ushort)_dataRow["ClientPort"]; }
            set { _dataRow["ClientPort"] = value; OnChanged(); }
        }

        public ushort ServerPort
        {
            get { return (ushort)_dataRow["ServerPort"]; }
            set { _dataRow["ServerPort"] = value; OnChanged(); }
        }

        public string BindToNIC
        {
            get { return (string)_dataRow["BindToNIC"]; }
            set { SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value); _dataRow["BindToNIC"] = value; OnChanged(); }
        }

        public string ComputerNameSlave
        {
            // The constructor also reads this value to set the starting IsRedundanceEnabled.
            get { return (string)_dataRow["SlaveComputerName"]; }
            set { SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value); _dataRow["SlaveComputerName"] = value; OnChanged(); }
        }

        public string ProjectNameSlave
        {
            get { return (string)_dataRow["ServerProject"]; }
            set { _dataRow["ServerProject"] = value; OnChanged(); }
        }

        public ushort ClientPortSlave
        {
            get { return (ushort)_dataRow["SlaveClientPort"]; }
            set { _dataRow["SlaveClientPort"] = value; OnChanged(); }
        }

        public ushort ServerPortSlave
        {
            get { return (ushort)_dataRow["SlaveServerPort"]; }
            set { _dataRow["SlaveServerPort"] = value; OnChanged(); }
        }

        public string BindToNICSlave
        {
            get { return (string)_dataRow["SlaveBindToNIC"]; }
            set { SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value); _dataRow["SlaveBindToNIC"] = value; OnChanged(); }
        }

        public bool ConnectSlaveAtStartUp
        {
            get { return (bool)_dataRow["ConnectSlaveAtStartUp"]; }
            set { _dataRow["ConnectSlaveAtStartUp"] = value; OnChanged(); }
        }

        public event EventHandler RedundanceServerChanged;
        public bool IsRedundanceEnabled
        {
            get { return isRedundanceEnabled; }
            // Assigning this property raises RedundanceServerChanged every time, even when the
            // value is unchanged, and never calls OnChanged because no row cell changes. The field
            // is set before the event fires, so handlers read the new value. The null check skips
            // raising the event when there are no subscribers.
            set 
            {
                isRedundanceEnabled = value;
                if (RedundanceServerChanged != null) 
                    RedundanceServerChanged(this, EventArgs.Empty); 
            }
        }

        public int ConnectionTimeout
        {
            // Each remaining getter is a direct cast, so these cells must hold the matching boxed
            // int or bool.
            get { return (int)_dataRow["ConnectionTimeout"]; }
            set { _dataRow["ConnectionTimeout"] = value; OnChanged(); }
        }

        public int RPCTimeOut
        {
            get { return (int)_dataRow["RPCTimeOut"]; }
            set { _dataRow["RPCTimeOut"] = value; OnChanged(); }
        }

        public int MaxReconnect
        {
            get { return (int)_dataRow["MaxReconnect"]; }
            set { _dataRow["MaxReconnect"] = value; OnChanged(); }
        }

        public bool ReconnectOnError
        {
            get { return (bool)_dataRow["ReconnectOnError"]; }
            set { _dataRow["ReconnectOnError"] = value; OnChanged(); }
        }

        public int ConnectionAttempts
        {
            get { return (int)_dataRow["ConnectionAttempts"]; }
            set { _dataRow["ConnectionAttempts"] = value; OnChanged(); }
        }
    }
}
