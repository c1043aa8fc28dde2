using System;
using System.Configuration;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Creates and releases the native runtime's COM server objects (the manager, CLSID
    /// 67517318-E703-40da-8F12-7E22A28E92F7). The application setting named after the CLSID
    /// ("{67517318-...}"), where present, gives the type, "Namespace.Class, Assembly", that serves
    /// it on a machine without the COM class (no COM subsystem, as under Mono); otherwise the
    /// COM class registered for the CLSID is created.
    /// </summary>
    internal static class ComHelper
    {
        /// <summary>
        /// Returns the server object, or null when it can't be created (the caller reports
        /// ComSubsystemInit then). A null serverName creates it on this machine.
        /// </summary>
        public static object CreateInstance(Guid clsid, string serverName, string userName)
        {
            string typeName = ConfigurationManager.AppSettings[clsid.ToString("B")];
            Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, false);
            if (type == null)
            {
                try
                {
                    type = Type.GetTypeFromCLSID(clsid, serverName, false);
                }
                catch (NotImplementedException)
                {
                }
                catch (NotSupportedException)
                {
                }
            }

            if (type == null)
            {
                return null;
            }

            try
            {
                return Activator.CreateInstance(type);
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// Releases a runtime callable wrapper and clears the reference.
        /// </summary>
        public static void ReleaseServer<T>(ref T server) where T : class
        {
            if (server != null && Marshal.IsComObject(server))
            {
                Marshal.ReleaseComObject(server);
            }

            server = null;
        }
    }
}
