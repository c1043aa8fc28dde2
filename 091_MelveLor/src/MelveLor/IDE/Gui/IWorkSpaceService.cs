/*
 * Contract for the IDE workspace. It tracks open documents and tool views, and opens, shows,
 * closes and saves them one at a time, for the whole IDE or per project. It also drives the status
 * text and progress, marshals delegates through Invoke and BeginInvoke, and enables build and web
 * gateway commands. Beyond that it exposes the project's UI type flags, the selected execution
 * target and the application activation events. The enums that follow give tool window placement,
 * close scope, web gateway lifecycle states and status icon kinds.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using MelveLor.IDE.Shared.Services;
using MelveLor.PDB;
using RaldeRen.DeviceService;
using MelveLor.IDE.Services.AssetService;
using SybeRen.Web.Shared;


namespace MelveLor.IDE.Gui
{
    public interface IWorkspaceService
    {

        IDocumentView CurrentDocument { get; }

        /// <summary>
        /// Gets all open documents.
        /// </summary>
        IEnumerable<IDocumentView> Documents { get; }


        /// <summary>
        /// Gets all tools.
        /// </summary>
        IEnumerable<IToolView> Tools { get; }

        IEnumerable<IDocumentView> GetMDIContainerSelectedWindow();

        IEnumerable<IDocumentView> GetFloatingWindows();

        void ShowDocument(IDocumentView document);

        void OpenDocument(IDocumentView document);

        /// <summary>
        /// showSaveDialog has the same meaning as in IWorkspaceWindow.CloseWindow.
        /// </summary>
        bool CloseDocument(IDocumentView document, bool showSaveDialog);

        void ShowTool(IToolView tool, WindowStates state);

        IToolView GetTool(Type type);

        /// <summary>
        /// Closes all open documents.
        /// </summary>
        /// <returns><c>false</c> when the user pressed the 'cancel' button in the save dialog, <c>true</c> otherwise.</returns>
        bool CloseAllDocuments();


        /// <summary>
        /// Omitting closeState passes CloseStates.All.
        /// </summary>
        bool CloseAllProjectDocuments(string projectName, CloseStates closeState = CloseStates.All);

        /// <summary>
        /// Closes all open documents.
        /// </summary>
        /// <param name="promptForSave">Displays a prompt to save dirty documents.</param>
        /// <returns><c>false</c> when the user pressed the 'cancel' button, <c>true</c> otherwise.</returns>
        bool SaveAllDocuments(bool promptForSave);

        bool SaveAllProjectDocuments(string projectName, bool promptForSave, CloseStates closeState = CloseStates.All);

        void SetStatus(string text);
        /// <summary>
        /// This overload reports progress alongside the text. ResetStatus clears both.
        /// </summary>
        void SetStatus(string text, int progressPercentage);
        void ResetStatus();

        object BeginInvoke(Delegate method, params object[] args);

        object Invoke(Delegate method);

        object Invoke(Delegate method, params object[] args);

        void ControlBuildCommands(bool enable);

        void HideStartWindow();

        void ShowStartWindow();

        void ControlWebGatewayCommands(WebGatewayStates webGatewayState);

        event EventHandler<EventArgs> ApplicationActivated;
        event EventHandler<EventArgs> ApplicationDeactivated;

        /// <summary>
        /// Paired calls that bracket a merge, with MergeIsStarted first.
        /// </summary>
        void MergeIsStarted();
        void MergeIsStoped();
        void OpenProjectDocuments(object ideProject);

        bool IsWebUIProject { get; }

        bool IsModernUIProject { get; }

        bool IsHtml5StylingEditorEnabled { get; }

        void SetRibbonTab(string tabName); 
        void SetIsApplicationMenuOpen(bool isOpen);

        /// <summary>
        /// Nullable, so null stands for "no target selected".
        /// </summary>
        ExecutionTarget? SelectedExecutionTarget { get; set; }
        Task ChangeExecutionTargetSettingsTask { get; }

        void SetProjectCreateAndSaveAllowed(IProjectInfo communicatorProjectInfo, UITypes uiType);
        void StartupProjectChanged(IProjectInfo projectInfo);
    }
    /// <summary>
    /// Tool window placement passed to ShowTool, either floating or docked on one of four sides.
    /// </summary>
    public enum WindowStates
    {
        Floating,
        DockTop,
        DockBottom,
        DockLeft,
        DockRight
    }

    /// <summary>
    /// Scope for CloseAllProjectDocuments and SaveAllProjectDocuments.
    /// </summary>
    public enum CloseStates
    {
        All,
        OnlyRaldeRenEditors
    }

    /// <summary>
    /// Passed to ControlWebGatewayCommands. Both starting and stopping have an in-progress, a
    /// success and a failure value.
    /// </summary>
    public enum WebGatewayStates 
    { 
        None,
        Starting,
        StartSucceeded,
        StartFailed,
        Stopping,
        StopSucceeded,
        StopFailed
    }

    /// <summary>
    /// Has a single member, Busy.
    /// </summary>
    public enum StausIconTypes
    {
        Busy
    }

}
