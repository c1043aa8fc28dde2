using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement;


namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Client-side PDB linker.
    /// </summary>
    public partial class PDBLinker
    {
        #region Public Functions


        #region Recipe Functions

        /// <summary>
        /// Locks the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="nTimeOut">The lock timeout</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> LockRecipeAsync(string strServer, string strClass, int nTimeOut)
        {
            // nTimeOut is not passed to TryLockRecipeAsync; the server decides how long to wait.
            // The result tells whether the lock was taken.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.TryLockRecipeAsync(ci, strClass), true, functionName: "LockRecipeAsync");
        }

        /// <summary>
        /// Unlocks the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="bForceUnlock">if set to <c>true</c> [b force unlock].</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> UnlockRecipeAsync(string strServer, string strClass, bool bForceUnlock)
        {
            // With bForceUnlock set, the unlock request is passed to the server as a forced
            // unlock.
            return
                CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.UnlockRecipeAsync(ci, strClass, bForceUnlock), true, functionName: "UnlockRecipeAsync");
        }

        /// <summary>
        /// Unlocks all recipes.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> UnlockAllRecipesAsync(string strServer)
        {
            // Releases every recipe lock on the given server, not only those for one class.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.UnlockAllRecipesAsync(ci), true, functionName: "UnlockAllRecipesAsync");
        }

        /// <summary>
        /// Gets the recipe lock state.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeLockInfo> GetRecipeLockStateAsync(string strServer, string strClass)
        {
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetRecipeLockStateAsync(ci, strClass), true, functionName: "GetRecipeLockStateAsync");
        }

        /// <summary>
        /// Sets the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> SetRecipeAsync(string strServer, string strClass)
        {
            // Despite its name, this writes the recipe's current values to the process through
            // WriteValuesToProcessAsync.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.WriteValuesToProcessAsync(ci, strClass), true, functionName: "SetRecipeAsync");
        }

        /// <summary>
        /// Retrieves the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> GetRecipeAsync(string strServer, string strClass)
        {
            // Reads values from the process into the recipe; the opposite direction to
            // SetRecipeAsync.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ReadValuesFromProcessAsync(ci, strClass), true, functionName: "GetRecipeAsync");
        }

        /// <summary>
        /// Loads the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="strFile">The file name.</param>
        /// <param name="bNormalized">if set to <c>true</c> [b normalized].</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> LoadRecipeAsync(string strServer, string strClass, string strFile,
            bool bNormalized)
        {
            // Loads file values into the recipe only. SendRecipeAsync sends file values straight
            // to the process instead.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.LoadValuesFromFileAsync(ci, strClass, strFile, bNormalized),
                true, functionName: "LoadRecipeAsync");
        }

        /// <summary>
        /// Sets the recipe to default values.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="defaultValueSource">Default value source.</param>
        /// <param name="recursive">Whether the default values should be set recursively.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> SetRecipeDefaultValuesAsync(string strServer, string strClass, RemRecipeDefaultValueSource defaultValueSource, bool recursive)
        {
            // When recursive is true, the default values are also applied recursively, as the
            // parameter's comment describes.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.SetDefaultValuesAsync(ci, strClass, defaultValueSource, recursive),
                true, functionName: "SetRecipeDefaultValuesAsync");
        }

        /// <summary>
        /// Sends the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="strFile">The file name.</param>
        /// <param name="bNormalized">if set to <c>true</c> [b normalized].</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> SendRecipeAsync(string strServer, string strClass, string strFile,
            bool bNormalized)
        {
            // Moves file values directly to the process; compare LoadRecipeAsync, which only loads
            // them into the recipe.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.SendFileValuesToProcessAsync(ci, strClass, strFile, bNormalized),
                true, functionName: "SendRecipeAsync");
        }

        /// <summary>
        /// Saves the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="strFile">The file name.</param>
        /// <param name="strDescription">The description.</param>
        /// <param name="bForceReplace">if set to <c>true</c> [b force replace].</param>
        /// <param name="bNormalized">if set to <c>true</c> [b normalized].</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> SaveRecipeAsync(string strServer, string strClass, string strFile,
            string strDescription, bool bForceReplace, bool bNormalized)
        {
            // If bForceReplace is false, the server decides what happens to an existing file of
            // the same name.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) =>
                    remIf.SaveValuesToFileAsync(ci, strClass, strFile, strDescription, bForceReplace, bNormalized), true, functionName: "SaveRecipeAsync");
        }

        /// <summary>
        /// Determines whether the recipe file exists.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="strFile">The file name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> IsExistingRecipeAsync(string strServer, string strClass, string strFile)
        {
            // The storage calls identify the recipe server by the string from
            // RemRaldeRenServers.RecipeServer.ToString(), so renaming that enum member changes the key
            // sent. These calls pass false instead of true as the helper flag.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.StorageExistsAsync(ci, RemRaldeRenServers.RecipeServer.ToString(), strClass, strFile), false, functionName: "IsExistingRecipeAsync");
        }

        /// <summary>
        /// Retrieves the recipe path.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<string> GetRecipePathAsync(string strServer, string strClass)
        {
            // Returns the server's current directory for this recipe class, not a path on the
            // client.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetCurrentDirectoryAsync(ci, RemRaldeRenServers.RecipeServer.ToString(), strClass), false, functionName: "GetRecipePathAsync");
        }

        /// <summary>
        /// Sets the recipe path.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="strPath">The path.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemChangeDirectorySuccess> SetRecipePathAsync(string strServer, string strClass, string strPath)
        {
            // Changes the directory on the server; the result enum reports whether it succeeded.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.ChangeCurrentDirectoryAsync(ci, RemRaldeRenServers.RecipeServer.ToString(), strClass, strPath), false, functionName: "SetRecipePathAsync");
        }

        /// <summary>
        /// Deletes the recipe.
        /// </summary>
        /// <param name="strServer">The server name.</param>
        /// <param name="strClass">The class name.</param>
        /// <param name="strFile">The file name.</param>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemDeleteStorageSuccess> DeleteRecipeAsync(string strServer, string strClass, string strFile)
        {
            // Deletes the stored recipe file on the server side. The result enum holds the
            // outcome, and the shown code does not check that the file exists first.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.DeleteStorageAsync(ci, RemRaldeRenServers.RecipeServer.ToString(), strClass, strFile), false, functionName: "DeleteRecipeAsync");
        }

        #endregion
        #endregion
    }
}
