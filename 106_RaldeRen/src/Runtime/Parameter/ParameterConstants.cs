/*
 * Exposes three parameter names as static properties; each is computed on first read by calling
 * ToName on an AttachedSystemParameterNames value and cached in its private field, so later reads
 * return that string.
 */
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.Parameter
{
    public static class ParameterConstants
    {
        /// <summary>
        /// Stays null until PARAM1 is first read; if ToName returned null, the lookup would run
        /// again on every read.
        /// </summary>
        private static string param1Name;
        public static string PARAM1
        {
            get { return param1Name ?? (param1Name = AttachedSystemParameterNames.Param1.ToName()); }
        }

        private static string param2Name;
        public static string PARAM2
        {
            get { return param2Name ?? (param2Name = AttachedSystemParameterNames.Param2.ToName()); }
        }

	    private static string textParamName;
        public static string TEXT
        {
            get { return textParamName ?? (textParamName = AttachedSystemParameterNames.Text.ToName()); }
        }
    }
}
