// Stands in for the trace-texts assembly of the MDB project runtime (resource Data.bin, not in the tree).
namespace RaldeRen.Runtime.Resources.Texts
{
    internal static class TextsAssembly
    {
    }
}
