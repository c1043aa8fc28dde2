/*
 * Hands out indexes 0, 1, 2 and onward from one static counter shared by all callers.
 */
namespace EASY.UI.PackageImplementation.CustomCommands
{
    class IndexHelper
    {
        private static int alarmGroupIndex;

        public static int GetAlarmGroupIndex()
        {
            var result = alarmGroupIndex;
            alarmGroupIndex++;

            return result;
        }
    }
}
