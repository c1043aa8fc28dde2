/*
 * Constant key strings for the alarm system and its attached parameters.
 */
namespace RaldeRen.PDBLink
{
    public static class SystemKeys
    {
        public const string AlarmSystem = "Systems[AlarmSystem]";
        /// <summary>
        /// Composite format with one {0} placeholder for string.Format.
        /// </summary>
        public const string AlarmSystemParameterFormat = "Systems[AlarmSystem].AttachedParameters[{0}]";
    }
}
