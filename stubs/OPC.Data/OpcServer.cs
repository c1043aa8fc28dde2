// Stand-in for the OPC DA .NET wrapper (OPC.Data.dll), written from its callers in 093: a client
// of an OPC DA server, here of an OpcDaServerStandIn registered on this machine. Errors are thrown
// as COMException with the OPC result code, as a COM server reports them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using OPC.Data.Interface;

namespace OPC.Data
{
    public class OpcServer
    {
        public const int PropertyDataType = 1;
        public const int PropertyValue = 2;
        public const int PropertyAccessRights = 5;

        private OpcDaServerStandIn server;
        private string position = "";

        /// <summary>
        /// Connects to the server registered under the ProgID on this machine; the stand-in reaches
        /// no other machine.
        /// </summary>
        public void Connect(string progId, string computerName)
        {
            if (!string.IsNullOrEmpty(computerName)
                && !string.Equals(computerName, "localhost", StringComparison.OrdinalIgnoreCase)
                && computerName != "127.0.0.1"
                && !string.Equals(computerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                throw new COMException("The machine '" + computerName + "' can't be reached.", HResults.RPC_S_SERVER_UNAVAILABLE);
            }
            OpcDaServerStandIn found = OpcDaServerStandIn.Find(progId);
            if (found == null)
            {
                throw new COMException("No OPC server is registered as '" + progId + "'.", HResults.CO_E_CLASSSTRING);
            }
            server = found;
            position = "";
        }

        public void Disconnect()
        {
            server = null;
        }

        public OPCNAMESPACETYPE QueryOrganization()
        {
            return Server.Items.Keys.Any(id => id.IndexOf(Server.Separator) >= 0) ? OPCNAMESPACETYPE.OPC_NS_HIERARCHIAL : OPCNAMESPACETYPE.OPC_NS_FLAT;
        }

        public void ChangeBrowsePosition(OPCBROWSEDIRECTION direction, string name)
        {
            string target;
            switch (direction)
            {
                case OPCBROWSEDIRECTION.OPC_BROWSE_TO:
                    target = name ?? "";
                    break;
                case OPCBROWSEDIRECTION.OPC_BROWSE_DOWN:
                    target = position.Length == 0 ? name : position + Server.Separator + name;
                    break;
                default:
                    int cut = position.LastIndexOf(Server.Separator);
                    target = cut < 0 ? "" : position.Substring(0, cut);
                    break;
            }
            if (string.IsNullOrEmpty(name) && direction == OPCBROWSEDIRECTION.OPC_BROWSE_DOWN || !Server.IsBranch(target))
            {
                throw new COMException("'" + target + "' is no branch of the address space.", HResults.E_INVALIDARG);
            }
            position = target;
        }

        /// <summary>
        /// Lists the branches or leaves below the browse position, or with OPC_FLAT the item ids of
        /// all items below it. The filter takes * and ? wildcards; a data type of VT_EMPTY and no
        /// access rights select every item.
        /// </summary>
        public void Browse(OPCBROWSETYPE browseType, string filter, Enum dataTypeFilter, OPCACCESSRIGHTS accessRightsFilter, out ArrayList list)
        {
            OpcDaServerStandIn s = Server;
            string prefix = position.Length == 0 ? "" : position + s.Separator;
            short dataType = Convert.ToInt16(dataTypeFilter);
            Regex match = string.IsNullOrEmpty(filter) ? null
                : new Regex("^" + Regex.Escape(filter).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);

            IEnumerable<OpcDaServerStandIn.Item> below = s.Items.Values.Where(i => i.ItemID.StartsWith(prefix, StringComparison.Ordinal));
            IEnumerable<string> names;
            if (browseType == OPCBROWSETYPE.OPC_BRANCH)
            {
                names = below.Select(i => i.ItemID.Substring(prefix.Length))
                    .Where(rest => rest.IndexOf(s.Separator) > 0)
                    .Select(rest => rest.Substring(0, rest.IndexOf(s.Separator)))
                    .Distinct();
            }
            else
            {
                IEnumerable<OpcDaServerStandIn.Item> items = below.Where(i => (dataType == 0 || (short)i.CanonicalDataType == dataType)
                    && (accessRightsFilter == 0 || (i.AccessRights & accessRightsFilter) == accessRightsFilter));
                names = browseType == OPCBROWSETYPE.OPC_FLAT
                    ? items.Select(i => i.ItemID)
                    : items.Select(i => i.ItemID.Substring(prefix.Length)).Where(rest => rest.IndexOf(s.Separator) < 0);
            }
            list = new ArrayList(names.Where(n => match == null || match.IsMatch(n)).ToList());
        }

        public string GetItemID(string itemDataID)
        {
            if (position.Length == 0 || itemDataID.StartsWith(position + Server.Separator, StringComparison.Ordinal) && Server.Items.ContainsKey(itemDataID))
            {
                return itemDataID;
            }
            return position + Server.Separator + itemDataID;
        }

        public void QueryAvailableProperties(string itemId, out OPCProperty[] properties)
        {
            OpcDaServerStandIn.Item item = GetItem(itemId);
            // Only the data type (1), value (2) and access rights (5) properties are offered. An
            // OPC DA 2.0 server also reports quality (3), timestamp (4) and scan rate (6), which
            // GetItemProperties here answers with OPC_E_INVALID_PID.
            properties = new[]
            {
                new OPCProperty { PropertyID = PropertyDataType, Description = "Item Canonical DataType", DataType = VarEnum.VT_I2 },
                new OPCProperty { PropertyID = PropertyValue, Description = "Item Value", DataType = item.CanonicalDataType },
                new OPCProperty { PropertyID = PropertyAccessRights, Description = "Item Access Rights", DataType = VarEnum.VT_I4 }
            };
        }

        public void GetItemProperties(string itemId, int[] propertyIds, out OPCPropertyData[] data)
        {
            OpcDaServerStandIn.Item item = GetItem(itemId);
            data = propertyIds.Select(id =>
            {
                switch (id)
                {
                    case PropertyDataType:
                        return new OPCPropertyData { PropertyID = id, Error = HResults.S_OK, Data = (short)item.CanonicalDataType };
                    case PropertyValue:
                        return new OPCPropertyData { PropertyID = id, Error = HResults.S_OK, Data = item.Value };
                    case PropertyAccessRights:
                        return new OPCPropertyData { PropertyID = id, Error = HResults.S_OK, Data = (int)item.AccessRights };
                    default:
                        return new OPCPropertyData { PropertyID = id, Error = HResults.OPC_E_INVALID_PID };
                }
            }).ToArray();
        }

        /// <summary>
        /// The stand-in serves no access paths.
        /// </summary>
        public void BrowseAccessPaths(string itemId, out UCOMIEnumString accessPaths)
        {
            GetItem(itemId);
            accessPaths = null;
        }

        public OpcGroup AddGroup(string groupName, bool setActive, int requestedUpdateRate)
        {
            // An OPC DA server makes up a unique name for an empty group name and rejects a name
            // already in use with OPC_E_DUPLICATENAME. This stub keeps no list of groups, so any
            // name is taken as given, and the requested update rate is kept rather than revised by
            // a server.
            return new OpcGroup(this, groupName, setActive, requestedUpdateRate);
        }

        internal OpcDaServerStandIn Server
        {
            get
            {
                if (server == null)
                {
                    throw new COMException("Not connected to an OPC server.", HResults.E_FAIL);
                }
                return server;
            }
        }

        private OpcDaServerStandIn.Item GetItem(string itemId)
        {
            OpcDaServerStandIn.Item item;
            if (itemId == null || !Server.Items.TryGetValue(itemId, out item))
            {
                throw new COMException("Unknown item id '" + itemId + "'.", HResults.OPC_E_UNKNOWNITEMID);
            }
            return item;
        }
    }
}
