/*
 * Holds one parameter value in several typed slots: unsigned, signed, float, an inline
 * 81-character string and a text list ID.
 */
using System.Runtime.InteropServices;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public struct LEMParaValue
    {

        public uint dwValue;

        public int dnValue;

        public float fValue;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 81)]
        public char[] stValue;

        public uint dwTextListID;

    }
}
