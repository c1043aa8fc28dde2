// Stand-in for the OPC DA .NET wrapper (OPC.Data.dll), written from its callers in 093: the item
// definition, item result and property records of OPC DA 2.0.
using System.Runtime.InteropServices;
using OPC.Data.Interface;

namespace OPC.Data
{
    public class OPCItemDef
    {
        public string ItemID;
    }

    public class OPCItemResult
    {
        public int Error;
        public int HandleServer;
        public VarEnum CanonicalDataType;
        public OPCACCESSRIGHTS AccessRights;
    }

    public class OPCProperty
    {
        public int PropertyID;
        public string Description;
        public VarEnum DataType;
    }

    public class OPCPropertyData
    {
        public int PropertyID;
        public int Error;
        public object Data;
    }

    /// <summary>
    /// A server this machine offers, with the category (specification) it implements.
    /// </summary>
    public class OpcServerInfo
    {
        public string ProgID;
        public string Description;
    }

    /// <summary>
    /// The OPC DA servers registered on this machine (what the OPC server list component reports).
    /// </summary>
    public static class OpcServerList
    {
        public static OpcServerInfo[] GetServers()
        {
            return System.Array.ConvertAll(OpcDaServerStandIn.All, s => new OpcServerInfo { ProgID = s.ProgID, Description = s.Description });
        }
    }
}
