using RaldeRen.RemoteService;

namespace RaldeRen.Diagnostics
{
    /// <summary>
    /// Definiert die Namen der Tracegruppen der Runtime.
    /// </summary>
    public static class RuntimeTraceGroupNames
    {
        /// <summary>
        /// These are static fields, set once when the type is initialized.
        /// </summary>
        public static string RuntimeAdapter = "Server Adapter";
        public static string ProjectManager = "Project Manager";
        public static string ComInterop = "ComInterop";
        /// <summary>
        /// Enum ToString yields the member name. Renaming a RemRaldeRenServers member therefore
        /// changes the trace group name that consumers match against.
        /// </summary>
        public static string FileManager = RemRaldeRenServers.StorageManager.ToString();
        public static string LanguageSystem = RemRaldeRenServers.LanguageServer.ToString();
        public static string RecipeSystem = RemRaldeRenServers.RecipeServer.ToString();
        public static string TrendSystem = RemRaldeRenServers.TrendServer.ToString();
        public static string AlarmSystem = RemRaldeRenServers.AlarmServer.ToString();
        public static string VariableSystem = RemRaldeRenServers.VariableServer.ToString();
        public static string UserManagerSystem = RemRaldeRenServers.UserManagerServer.ToString();
    }
}
