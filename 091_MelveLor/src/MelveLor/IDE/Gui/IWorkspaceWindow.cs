using System;

namespace MelveLor.IDE.Gui
{
    public interface IWorkspaceWindow : IDisposable
    {


        string Title { get; set; }

       IViewContent ViewContent { get;}


       /// <summary>
       /// Gets if this window is automatically hidden by the workspace.
       /// </summary>
       bool AutoHidden { get; }


       /// <summary>
       /// Closes the window. If <paramref name="showSaveDialog"/> is <c>true</c>,
       /// the user will get a save dialog in cases where it is necessary.
       /// </summary>
       /// <returns><c>true</c> when the window was closed, <c>false</c> when the user pressed cancel.</returns>
       bool CloseWindow(bool showSaveDialog);


       /// <summary>
       /// Brings this window to front and selects it.
       /// </summary>
       void SelectWindow();

        /// <summary>
        /// Is called, when the window is closed
        /// </summary>
        event EventHandler WindowClosed;

        /// <summary>
        /// Is called when the window is activated
        /// </summary>
        event EventHandler WindowActivated;

        /// <summary>
        /// Is called when the window is deactivated
        /// </summary>
        event EventHandler WindowDeactivated;

    }
}
