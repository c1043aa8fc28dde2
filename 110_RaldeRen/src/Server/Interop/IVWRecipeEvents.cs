using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Recipe event sink of older recipe servers (without IVWRecipeEvents2). The Communicator
    /// only names it when it connects and disconnects the sink; no member of it is called here.
    /// The IID of the native type library is not in the tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("C2360EC5-7DB3-42BF-A25F-D0C853240F70")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVWRecipeEvents
    {
    }
}
