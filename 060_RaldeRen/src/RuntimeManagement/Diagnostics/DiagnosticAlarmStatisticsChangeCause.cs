/*
 * Lists why alarm statistics changed, numbered by declaration order from New at 0 to Cleared at 4.
 */
namespace RaldeRen.RuntimeManagement.Diagnostics;

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DiagnosticAlarmStatisticsChangeCause
{
    New,
    Reactivated,
    Deaktiveted,
    Acknowledged,
    Cleared
}
