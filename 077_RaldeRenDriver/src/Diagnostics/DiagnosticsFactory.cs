using RaldeRen.Driver.Diagnostic;
using System.Windows.Forms;
using RaldeRen.Driver.Internal;
using System.Drawing;

namespace RaldeRen.Driver.Diagnostics
{
    /// <summary>
    /// Chooses the dialog variant that fits the primary screen.
    /// </summary>
    public class DiagnosticsFactory
    {
        /// <summary class="engine" id="DiagnosticsFactory_ShowNewDiagnosticsDialog_Member">
        /// Creates the appropriate library version of the diagnostics dialog
        /// IDiagnosticsDialog and shows it until it is closed.
        /// 
        ///   Attention: This is a function! It must not be called in the driver's main thread! 
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        /// <param name="driverDiagnostics">DriverDiagnostics object which 
        /// everyone who need to access driver diagnostics informations will reference</param>
        /// <param name="channelName">text which is displayed in dialog box caption</param>
        /// <param name="diagnosticDialogOnTop">switches the top mode of the 
        /// diagnostics dialog on/off</param>
        /// <returns>interface to the diagnostics dialog, which is a generic solution 
        /// since it may belong to different library versions, due to different 
        /// display resolutions. As long as the library needs, it owns this interface.
        /// As soon as the dialog is closed, the library may unload this interface.
        /// So everyone who needs it, must hold something to prevent an exception 
        /// due to an uncontrolled unloading of the library</returns>
        public static IDiagnosticsDialog ShowNewDiagnosticsDialog(DriverDiagnostics driverDiagnostics, string channelName, bool diagnosticDialogOnTop)
        {
            //NOTE: may launch exceptions
            //ATTENTION: Dont't add usings to dialog version assemblies, which may lead to implicit implementation of namespace Diagnostic

            DiagnosticsBase diagnosticDialog;
            // Only the primary screen is measured, even if the dialog appears on another one.
            Rectangle resolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // Either dimension alone can select the smaller dialog. For example, 1024x480 is below
            // 600 in height and gets DiagnosticsM.
            if ((resolution.Width < 440) || (resolution.Height < 300))
            {
                // The smallest variant is not given the driver object.
                diagnosticDialog = new RaldeRen.Driver.Diagnostic.DiagnosticsXS();
            }
            else if ((resolution.Width < 800) || (resolution.Height < 600))
            {
                diagnosticDialog = new RaldeRen.Driver.Diagnostic.DiagnosticsM(driverDiagnostics.Driver);
            }
            else
            {
                diagnosticDialog = new RaldeRen.Driver.Diagnostic.DiagnosticsXL(driverDiagnostics.Driver);
            }
            
            diagnosticDialog.Text += ": " + channelName;
            // Show does not block. The form then needs a message loop on the calling thread to
            // stay responsive.
            diagnosticDialog.Show();
            diagnosticDialog.Activate();
            // Set after Show and Activate, so the window appears first and is then switched to
            // topmost or not.
            diagnosticDialog.TopMost = diagnosticDialogOnTop;

            //LACK Notification, as we cannot call this function from driver 
            // main thread, the first data changed event is lost, so generate 
            // one now forcedly
            driverDiagnostics.OnDriverDataChanged(DiagEventTypes.NewData);

            // The caller receives the open form and is responsible for keeping it and closing it.
            return diagnosticDialog;
        }
    }
}
