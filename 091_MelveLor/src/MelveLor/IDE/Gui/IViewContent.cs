using System;
using System.Drawing;

namespace MelveLor.IDE.Gui
{
    /// <summary>
    /// Base contract for anything hosted in a workspace window. Implementations raise
    /// CaptionChanged and ContentChanged when those values are set.
    /// </summary>
    public interface IViewContent : IDisposable
    {
        object Content { get; set; }

        string Caption { get; set; }

        /// <summary>
        /// Gets/sets the icon that is shown alongside this content.
        /// Can be null.
        /// </summary>
        Image Icon { get; set; }

        /// <summary>
        /// Gets or sets the WorkspaceWindow this view is attached to.
        /// </summary>
        IWorkspaceWindow WorkspaceWindow { get; set; }

        event EventHandler CaptionChanged;
        event EventHandler ContentChanged;
    }
}
