// Stands in for the trace-texts assembly of the Server Manager (resource Data.bin, not in the tree).
namespace RaldeRen.Resources.Texts
{
    internal static class TextsAssembly
    {
    }
}
