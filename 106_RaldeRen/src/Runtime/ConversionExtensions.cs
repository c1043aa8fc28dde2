/*
 * Builds keys for custom alarm parameter values under "@AlarmSystem.Parameters.Alarms.",
 * addressing the alarm either by numeric id or by group full name and alarm name.
 */
namespace RaldeRen.Runtime
{
  public static class ConversionExtensions
  {
    public static string GetCustomAlarmParameterValueKey(int alarmId, string paramName)
    {
      // For alarmId 5 and paramName "Level" this yields "@AlarmSystem.Parameters.Alarms.$5.Level",
      // with a literal dollar sign.
      return "@AlarmSystem" + ".Parameters." + $"Alarms.${alarmId}.{paramName}";
    }

    public static string GetCustomAlarmParameterValueKey(string alarmGroupFullName, string alarmName, string paramName)
    {
      return "@AlarmSystem" + ".Parameters." +
             $"Alarms.{alarmGroupFullName}.{alarmName}.{paramName}";
    }
  }
}
