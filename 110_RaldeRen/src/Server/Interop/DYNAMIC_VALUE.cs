using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// This structure holds the name and the value of a variable.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct DYNAMIC_VALUE
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrVariableName;
        [MarshalAs(UnmanagedType.Struct)]
        public object vValue;
    };
}
