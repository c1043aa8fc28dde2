namespace MelveLor.IDE.Common {
    /// <summary>
    /// Fixed keys, file extensions and environment variable names used across the project system.
    /// </summary>
    public static class CommonStringDefines {
        public const string VWN7ProjektReferenceKey = "VWN7ProjectReferenceKey";

        /// <summary>
        /// Projekt datenbanke Extension
        /// </summary>
        public const string VW7_ProjectDatabase_Extension = ".vw7";

        /// <summary>
        /// Projekt datenbanke Filter
        /// </summary>
        public const string VW7_ProjectDatabase_Filter = " (*.vw7)|*.vw7";

        /// <summary>
        /// MSbuild exec path
        /// </summary>
        public const string MsbuildExePath = "MSBUILD_EXE_PATH";

        /// <summary>
        /// MSbuild extension path
        /// </summary>
        public const string MsbuildExtensionsPath = "MSBuildExtensionsPath";
        /// <summary>
        /// MSbuild Sdk path
        /// </summary>
        public const string MsbuildSdksPath = "MSBuildSDKsPath";
    }
}
