using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelveLor.PDB;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Defines when and how GetAllVariables is called.
    /// </summary>
    public enum AllVariablesModes
    {
        /// <summary>
        /// RootNode passes only the root, and only when the dialog opens.
        /// </summary>
        RootNode,   //The GetAllVariables is called only with the RootNode when the dialog is shown
        ParentNode, //The GetAllVariables is called with the parent node passed to the browser (used in MDF Browser2)
        /// <summary>
        /// With None, allVariables is not gathered from GetAllVariables for
        /// HandleBrowserResultAsync.
        /// </summary>
        None        //The GetAllVariables is never called
    }

    /// <summary>
    /// This class carries the return values from the BrowserResultHandler
    /// </summary>
    public class HandleBrowserResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the project was modified.
        /// </summary>
        /// <value><c>true</c> if the project was modified.- otherwise when it was not modified.</value>
        public bool Modified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation was cancelled in the BrowserResultHandler.
        /// </summary>
        /// <value><c>true</c> if the operation should be cancelled; otherwise, .</value>
        public bool Cancelled { get; set; }
    }

    /// <summary>
    /// BrowserResultHandler which is used to call back VEDE and not to import variables into the PDB
    /// </summary>
    public interface IBrowserResultHandler
    {
        /// <summary>
        /// Will be called after the Browser has been closed and the user pushed the OK button.
        /// </summary>
        /// <param name="projectInfo">The project info of the currently open VEDE.</param>
        /// <param name="channelName">The friendly name of the channel.</param>
        /// <param name="allVariables">All variables which hve been read or cahched</param>
        /// <param name="selectedVariables">The variables which have been selected by the user.</param>
        /// <param name="structures">The structures which have been read.</param>
        /// <returns>Task&lt;HandleBrowserResult&gt;.</returns>
        Task<HandleBrowserResult> HandleBrowserResultAsync(IDevelopmentProjectInfo projectInfo, string channelName, IEnumerable<ItemInfo> allVariables, IEnumerable<ItemInfo> selectedVariables, IEnumerable<StructureInfo> structures);

        /// <summary>
        /// Gets the mode when GetAllVariables should be called.
        /// </summary>
        /// <param name="projectInfo">The project info of the currently open VEDE.</param>
        /// <returns>AllVariablesModes.</returns>
        AllVariablesModes GetAllVariablesMode(IDevelopmentProjectInfo projectInfo);
    }
}
