/*
 * Subclass of DiagnosticsXS adding no members; its constructor only calls base.
 */
namespace RaldeRen.Driver.Diagnostic
{
    class DiagnosticsXSBlock : DiagnosticsXS
    {
        public DiagnosticsXSBlock()
            : base()
        {
        }
    }
}
