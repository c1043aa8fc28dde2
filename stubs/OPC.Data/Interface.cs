// Stand-in for the OPC DA .NET wrapper (OPC.Data.dll): the OPC DA 2.0 enumerations and result
// codes its callers (093) use, with the values of the OPC DA specification.
using System;

namespace OPC.Data.Interface
{
    [Flags]
    public enum OPCACCESSRIGHTS
    {
        OPC_READABLE = 1,
        OPC_WRITEABLE = 2,
        /// <summary>
        /// Read once, when the server starts (an extension beside the two OPC DA bits).
        /// </summary>
        OPC_READ_ONCE = 4
    }

    public enum OPCBROWSETYPE
    {
        OPC_BRANCH = 1,
        OPC_LEAF = 2,
        OPC_FLAT = 3
    }

    public enum OPCBROWSEDIRECTION
    {
        OPC_BROWSE_UP = 1,
        OPC_BROWSE_DOWN = 2,
        OPC_BROWSE_TO = 3
    }

    public enum OPCNAMESPACETYPE
    {
        OPC_NS_HIERARCHIAL = 1,
        OPC_NS_FLAT = 2
    }

    public static class HResults
    {
        public const int S_OK = 0;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        /// <summary>
        /// OPC_E_UNKNOWNITEMID: the item id is not in the server's address space.
        /// </summary>
        public const int OPC_E_UNKNOWNITEMID = unchecked((int)0xC0040007);
        /// <summary>
        /// OPC_E_INVALID_PID: the property id is not valid for the item.
        /// </summary>
        public const int OPC_E_INVALID_PID = unchecked((int)0xC0040203);
        /// <summary>
        /// CO_E_CLASSSTRING: no server is registered under the ProgID.
        /// </summary>
        public const int CO_E_CLASSSTRING = unchecked((int)0x800401F3);
        /// <summary>
        /// RPC_S_SERVER_UNAVAILABLE: the machine can't be reached.
        /// </summary>
        public const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);
    }
}
