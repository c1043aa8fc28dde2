using Microsoft.Win32;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Represents the registry properties of the global project info.
    /// For example the key value 'Path' specifies the shortfile name of the project file.
    /// </summary>
    public class GlobalProjectInfo : RegistryConfiguration
    {
        private string projectName;
        private string projectVersion;

        public bool ClearPropertiesOnDispose
        {
            get; set;
        } = true;

        /// <summary>
        /// Version strings such as "703" are normalized to "7.3" for the per-project registry key.
        /// Other property reads and writes always use the "7.3" system key.
        /// </summary>
        public GlobalProjectInfo(string projectVersion)
        {
            this.projectVersion = RuntimeVersionStringToRegistryString(projectVersion);

            // Maps Name to the registry value "Actual Project" instead of "Name". It must be
            // registered before the first Name access.
            AddProperty(() => Name, "Actual Project");           
        }

        /// <summary>
        /// Converts runtime version string to registry key version
        /// </summary>
        /// <param name="runtimeVersionString">"703" or "7.3", handles with and without dot</param>
        public static string RuntimeVersionStringToRegistryString(string runtimeVersionString)
        {
            // Only 702, 703 and 704 are mapped. Any other string, including one that already has a
            // dot, is returned unchanged.
            switch (runtimeVersionString)
            {
                case "702":
                    return "7.2";
                case "703":
                    return "7.3";
                case "704":
                    return "7.4";
                default:
                    return runtimeVersionString;
            }
        }

        public bool NoRegistration
        {
            get => GetProperty(() => NoRegistration);
            // Stored as an integer: 1 for true and 0 for false.
            set => SetProperty(() => NoRegistration, value ? 1 : 0);
        }

        public string Name
        {
            get => GetStringProperty(() => Name);
            set
            {
                SetStringProperty(() => Name, value);
                // The cached projectName is set only through this setter, so StoreTraceList and
                // RestoreTraceList use the name last assigned here, not the value currently in the
                // registry.
                projectName = value;
            }
        }

        /// <summary>
        /// The path to the project.
        /// This property contains the short(8.3) filename path of the project.
        /// </summary>
        /// <example>
        /// This sample shows to retrieve the path.
        /// <code>
        /// GlobalProjectInfo globalInfo= RegistryInfo.GetGlobalProjectInfo();
        ///                  
        /// string projectPath = globalInfo.Path;
        /// </code>
        /// </example>
        public string Path
        {
            get => GetStringProperty(() => Path);
            set => SetStringProperty(() => Path, value);
        }

        /// <summary>
        /// The path to the data files of the project.
        /// This property contains the short(8.3) filename path of the project.
        /// </summary>
        /// <example>
        /// This sample shows to retrieve the path.
        /// <code>
        /// GlobalProjectInfo globalInfo= RegistryInfo.GetGlobalProjectInfo();
        ///                  
        /// string projectDataPath = globalInfo.DataPath;
        /// </code>
        /// </example>
        public string DataPath
        {
            get => GetStringProperty(() => DataPath);
            set => SetStringProperty(() => DataPath, value);
        }

        public string TraceList
        {
            get => GetStringProperty(() => TraceList);
            set => SetStringProperty(() => TraceList, value);
        }

        public void StoreTraceList()
        {
            // If the project key does not exist, nothing is stored.
            using (var compatibleRegKey = new TorrerelRegistryKeys(projectVersion).GetProjectKey(projectName))
            {
                if (compatibleRegKey == null)
                {
                    return;
                }

                compatibleRegKey.SetValue("TraceList", TraceList);
            }
        }

        public void RestoreTraceList()
        {
            using (var compatibleRegKey = new TorrerelRegistryKeys(projectVersion).GetProjectKey(projectName))
            {
                // A missing key or value restores an empty string, which clears the current
                // TraceList.
                TraceList = compatibleRegKey?.GetStringValue("TraceList") ?? string.Empty;
            }
        }

        protected override void OnDisposeUnmanaged()
        {
            // Clearing happens on dispose by default and writes empty values to the shared system
            // key. Set ClearPropertiesOnDispose to false to keep them.
            if (ClearPropertiesOnDispose)
            {
                NoRegistration = false;
                Name = string.Empty;
                Path = string.Empty;
                DataPath = string.Empty;
                TraceList = string.Empty;
            }

            base.OnDisposeUnmanaged();
        }
    }
}
