using System;
using System.Windows.Forms;
namespace RaldeRen.Driver.Diagnostic
{
    /// <summary>
    /// Carries the current size of the result list and the time difference between result fetches
    /// for display in the diagnostics dialog.
    /// </summary>
    internal delegate void SetResultListValuesEventHandler(int resultListSize, int getResultDiffTime);
    internal delegate void DataChangedEventHandler(object sender, DataChangedEventArgs args);

#pragma warning disable 1591

    /// <summary>
    /// New interface to the Diagnostic Dialog
    /// </summary>
    public interface IDiagnosticsDialog
    {
        /// <summary>
        /// Is raised when the dialog is closed
        /// </summary>
        event EventHandler<EventArgs> Closed;

        /// <summary>
        /// Add text to the user log
        /// </summary>
        /// <param name="newText">Text to be logged</param>
        void AddUserLogText(string newText);

        /// <summary>
        /// Brings the dialog to the foreground
        /// </summary>
        void BringToFront();

        /// <summary>
        /// Clears the user log file
        /// </summary>
        void ClearUserLogText();

        /// <summary>
        /// Closes the Diagnostic dialog and frees the resources
        /// </summary>
        void CloseDialog();
    }

#pragma warning restore 1591
}
