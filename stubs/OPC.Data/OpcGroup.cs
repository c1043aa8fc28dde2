// Stand-in for the OPC DA .NET wrapper (OPC.Data.dll), written from its callers in 093: a group of
// items on a connected server; adding an item reports its canonical data type and access rights.
using System.Collections.Generic;
using OPC.Data.Interface;

namespace OPC.Data
{
    public class OpcGroup
    {
        private readonly OpcServer server;
        private readonly Dictionary<int, string> items = new Dictionary<int, string>();
        private int nextHandle = 1;

        internal OpcGroup(OpcServer server, string name, bool active, int updateRate)
        {
            this.server = server;
            Name = name;
            Active = active;
            UpdateRate = updateRate;
        }

        public string Name { get; }

        public bool Active { get; set; }

        public int UpdateRate { get; }

        public void AddItems(OPCItemDef[] definitions, out OPCItemResult[] results)
        {
            OpcDaServerStandIn standIn = server.Server;
            results = new OPCItemResult[definitions.Length];
            for (int i = 0; i < definitions.Length; i++)
            {
                OpcDaServerStandIn.Item item;
                if (definitions[i] != null && definitions[i].ItemID != null && standIn.Items.TryGetValue(definitions[i].ItemID, out item))
                {
                    int handle = nextHandle++;
                    items.Add(handle, item.ItemID);
                    results[i] = new OPCItemResult { Error = HResults.S_OK, HandleServer = handle, CanonicalDataType = item.CanonicalDataType, AccessRights = item.AccessRights };
                }
                else
                {
                    results[i] = new OPCItemResult { Error = HResults.OPC_E_UNKNOWNITEMID };
                }
            }
        }

        public void RemoveItems(int[] serverHandles, out int[] errors)
        {
            errors = new int[serverHandles.Length];
            for (int i = 0; i < serverHandles.Length; i++)
            {
                errors[i] = items.Remove(serverHandles[i]) ? HResults.S_OK : HResults.E_INVALIDARG;
            }
        }

        /// <summary>
        /// The force argument is ignored and nothing is removed on the server's side. The group
        /// only forgets its item handles and becomes inactive, and it can still take AddItems
        /// afterwards.
        /// </summary>
        public void Remove(bool force)
        {
            items.Clear();
            Active = false;
        }
    }
}
