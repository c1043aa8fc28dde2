using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains all information of a registered server module.
    /// </summary>
    public class DiagnosticServerModuleInfo
    {
        /// <summary>
        /// Contains the description of a server module.
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// Contains the name of the server module.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Contains the version of the server module.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Contains the status of the ServerModule.
        /// </summary>
        public string StatusText { get; set; }

        /// <summary>
        /// Contains the server module assembly path.
        /// </summary>
        public string ServerModuleAssemblyPath { get; set; }
    }
}
