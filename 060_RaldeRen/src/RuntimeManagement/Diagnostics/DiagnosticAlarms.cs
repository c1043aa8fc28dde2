/*
 * Empty class with no members; the diagnostics proxy returns arrays of it.
 */
namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public class DiagnosticAlarms
    {
    }
}
