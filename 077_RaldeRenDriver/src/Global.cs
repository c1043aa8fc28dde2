/*
 * Holds process-wide static state for the driver: a transaction id counter, the shared user log
 * and logger, the runtime type, and the switch that decides whether new Item objects keep access
 * counters. It also reads the file version attribute of an assembly.
 */
using Diagnostic = RaldeRen.Driver.Diagnostic;
using System;
using System.Reflection;
using RaldeRen.Driver;

namespace RaldeRen.Driver
{
    public static class Global
    {
        private static int transactionId = 0;

        public static UserLogging UserLogging = null;

        /// <summary>
        /// Run time type which is set after initializing of the driver.
        /// </summary>
        public static RunTimeType RuntimeType { get; internal set; }

        /// <summary>
        /// Global logger property.
        /// </summary>
        [System.Obsolete("This global Logger property is obsolete and will be removed in a future version. Use an instance-level logger instead: this.logger.", false)]
        public static Logger Logger { get; internal set; } = null;


		/// <summary>
		/// Successive calls return 1, 2, …, Int32.MaxValue and then wrap to 0, so the first call
		/// returns 1 and 0 comes back once per wrap.
		/// </summary>
		internal static Int32 GetNewTransactionId()
		{
			if (transactionId == System.Int32.MaxValue)
			{
				Global.transactionId = 0;
			}
			else
			{
				Global.transactionId++;
			}

			return Global.transactionId;
		}

      

        #region static properties

        static public string AssemblyFileVersionCore
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return GetAssemblyFileVersion(assembly);
            }
        }

        #endregion static properties

        #region static methods

        /// <summary>
        /// Item reads this when it is constructed and again on every statistics update, so items
        /// built while it was false keep a null AccessDiagnostics even after it is turned on.
        /// </summary>
        public static bool UseAccessDiagnostics { get; set; }

        /// <summary>
        /// Returns the Version of the first AssemblyFileVersionAttribute; a null assembly or one
        /// without the attribute gives "unknown version".
        /// </summary>
        public static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                // get version info
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

                if (attributes != null && attributes.Length > 0)
                {
                    AssemblyFileVersionAttribute versionAttribute = attributes[0] as AssemblyFileVersionAttribute;

                    if (versionAttribute != null)
                    {
                        return versionAttribute.Version;
                    }
                }
            }

            return "unknown version";
        }

        #endregion static methods
    }
}
