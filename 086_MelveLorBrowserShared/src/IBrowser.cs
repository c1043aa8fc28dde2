using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MelveLor.Browser.Shared
{
    #region events

    /// <summary>
    /// Delegate to get notified after <see cref="IBrowser.BrowseCompleted"/> event was called.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Event arguments</param>
    public delegate void BrowseCompletedEventHandler(Object sender, BrowseCompletedEventArgs e);
    
    /// <summary>
    /// Delegate to get notified after a flat browse has completed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Event arguments</param>
    public delegate void BrowseFlatCompletedEventHandler(Object sender, BrowseFlatCompletedEventArgs e);

    /// <summary>
    /// Defines an ProgressChangedEventHandler for a BrowseProgressChangedEventArgs event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    public delegate void BrowseProgressChangedEventHandler(BrowseProgressChangedEventArgs e);

    #endregion

    #region IBrowser

    /// <summary>
    /// This interface ihas to be implemeneted by 
    /// every browser plugin.
    /// </summary>
    public interface IBrowser : IDisposable
    {
        /// <summary>
        /// This member must return name and version of the plugin.
        /// </summary>
        BrowserInfo BrowseInformation { get; }

        /// <summary>
        /// Browser-Parameter
        /// Returns or sets the ISO-Number of Language, fe. 1033 for English.
        /// </summary>
        int LCID { get; set; }

        /// <summary>
        /// Browser-Parameter
        /// Gets or sets the seperator to seperate individual parts of an address.
        /// </summary>
        /// <remarks>
        /// fe. Topic/ComputerName/ServerName/VariableName
        /// </remarks>
        String Seperator { get; set; }

        /// <summary>
        /// Gets whether browse returns the ItemProperties.
        /// true - if we won't get additional information we won't request it, so the procedure is faster.
        /// (in this case you will need to use Edit-dialog to give the Tags additional information)
        /// false - we'll request the additional information.
        /// </summary>
        Boolean ReadItemProperties { get; }

        /// <summary>
        /// This member returns the InitString which will be sent to the plug-in, if a plug-in constructor will be invoked or a
        /// method, like Hide(), Show() or Browse() will be called.
        /// </summary>
        String InitInfo { get; }

        /// <summary>
        /// This method starts the plug-in initialization. This will be done, so the plug-in can work independently from the rest of the applications.
        /// </summary>
        /// <param name="initInfo">Initialization information, like the connection string and information about the channel.</param>
        void Initialize(BrowserInitInfo initInfo);

        /// <summary>
        /// The status if the Browser-Dialog are able to dispaly.
        /// </summary>
        Boolean HasPropertiesDialog { get; }

        /// <summary>
        /// Show Browser-Dialog, where you can change the connectionString.
        /// </summary>
        BrowserDialogResult ShowDialog();

        /// <summary>
        /// The status if the Configuration-Dialog are able to dispaly.
        /// </summary>
        Boolean HasConfigurationDialog { get; }

        /// <summary>
        /// Show Configuration-Dialog, where you can change the connectionString.
        /// </summary>
        /// <param name="sConfiguration">the configuration desired</param>
        BrowserDialogResult ShowConfigurationDialog(String sConfiguration);

        /// <summary>
        /// Displays a list of all avbailable items.
        /// </summary>
        /// <param name="branch">A IBranch object.</param>
        /// <param name="bDeep">Determines the last level of nodes to be browsed.</param>
        /// <returns>The root branch IBranch object.</returns>
        IBranch Browse(IBranch branch, Boolean bDeep);

        /// <summary>
        /// Returns Item properties.
        /// </summary>
        /// <param name="itemInfo">The ItemInfo - input.</param>
        /// <returns>The ItemInfo - output.</returns>
        ItemInfo GetItemProperties(ItemInfo itemInfo);

        /// <summary>
        /// Returns Structure information.
        /// Server has to be a LocalServer.
        /// </summary>
        /// <returns>An array of structures.</returns>
        StructureInfo[] Structures { get; }

        /// <summary>
        /// Returns Structure information.
        /// Server has to be a LocalServer.
        /// </summary>
        /// <param name="sStructName">Name of Structure required.</param>
        /// <returns>An array of structures.</returns>
        StructureInfo GetStructure(String sStructName);

        /// <summary>
        /// An array of the errors occured in the plug-in.
        /// </summary>
        ErrorEntry[] Errors { get; }

        /// <summary>
        /// An event which occurs when the Errors array changes.
        /// </summary>
        event EventHandler ErrorsChanged;

        #region New Browse only in Variant Browser

        /// <summary>Browses asynchron.</summary>
        /// <param name="branch">primary branch</param>
        /// <param name="bDeep">last level of nodes</param>
        void BrowseAsync(IBranch branch, Boolean bDeep);

        /// <summary>
        /// Cancel asynchron browsing.
        /// </summary>
        void CancelAsync();

        /// <summary>Occurs when the progress of the asynchronous browsing changes.</summary>
        event BrowseProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Occurs when the asynchronous browsing has completed.
        /// </summary>
        event BrowseCompletedEventHandler BrowseCompleted;

        #endregion
    }

    #endregion

    #region IBrowser2

    /// <summary>
    /// Extended browser interface resolving item IDs from aliases.
    /// </summary>
    public interface IBrowser2 : IBrowser, IDisposable
    {
        /// <summary>
        /// Returns the item ID for the given alias.
        /// </summary>
        /// <param name="alias">The alias of the item.</param>
        /// <returns>The item ID.</returns>
        string GetItemId(string alias);

        /// <summary>
        /// Returns the item IDs for the given aliases.
        /// </summary>
        /// <param name="aliases">The aliases of the items.</param>
        /// <returns>The item IDs.</returns>
        string[] GetItemIdRange(string[] aliases);
    }

    #endregion
}
