// Stand-in for an OPC DA 2.0 server (reached through DCOM by its ProgID in the real product): an
// in-process server that serves a small address space of items, each with its canonical data type,
// access rights and value. A host registers it under a ProgID; OpcServer.Connect finds it there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using OPC.Data.Interface;

namespace OPC.Data
{
    public class OpcDaServerStandIn
    {
        private static readonly Dictionary<string, OpcDaServerStandIn> registered = new Dictionary<string, OpcDaServerStandIn>(StringComparer.OrdinalIgnoreCase);

        internal readonly SortedDictionary<string, Item> Items = new SortedDictionary<string, Item>(StringComparer.Ordinal);

        public OpcDaServerStandIn(string progId, string description)
        {
            ProgID = progId;
            Description = description;
        }

        public string ProgID { get; }

        public string Description { get; }

        /// <summary>
        /// The separator of the levels of an item id ("Line1.Motor.Speed").
        /// </summary>
        public char Separator { get; set; } = '.';

        /// <summary>
        /// Adds an item; its id's levels become the branches it is browsed under.
        /// </summary>
        public OpcDaServerStandIn AddItem(string itemId, VarEnum canonicalDataType, OPCACCESSRIGHTS accessRights, object value)
        {
            Items[itemId] = new Item { ItemID = itemId, CanonicalDataType = canonicalDataType, AccessRights = accessRights, Value = value };
            return this;
        }

        /// <summary>
        /// Makes the server reachable under its ProgID on this machine (what a server's COM
        /// registration does).
        /// </summary>
        public void Register()
        {
            lock (registered)
            {
                registered[ProgID] = this;
            }
        }

        public void Unregister()
        {
            lock (registered)
            {
                registered.Remove(ProgID);
            }
        }

        internal static OpcDaServerStandIn Find(string progId)
        {
            lock (registered)
            {
                OpcDaServerStandIn server;
                return progId != null && registered.TryGetValue(progId, out server) ? server : null;
            }
        }

        internal static OpcDaServerStandIn[] All
        {
            get
            {
                lock (registered)
                {
                    return registered.Values.ToArray();
                }
            }
        }

        internal string[] Split(string path)
        {
            return string.IsNullOrEmpty(path) ? new string[0] : path.Split(Separator);
        }

        internal bool IsBranch(string path)
        {
            string prefix = path + Separator;
            return path.Length == 0 || Items.Keys.Any(id => id.StartsWith(prefix, StringComparison.Ordinal));
        }

        internal class Item
        {
            public string ItemID;
            public VarEnum CanonicalDataType;
            public OPCACCESSRIGHTS AccessRights;
            public object Value;
            public int HandleServer;
        }
    }
}
