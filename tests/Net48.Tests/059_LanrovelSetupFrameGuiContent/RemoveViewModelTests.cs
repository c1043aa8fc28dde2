/*
 * Runs the remove page's StartRemovingCommand against a single stub. The stub stands in for the
 * controller, the setup content, the dialog service and the view composition, and each test sets
 * its confirmation answer. The one case answers Close and expects InstallNow, which the stub
 * records in Installing, never to be called.
 */
namespace Net48.Tests.LanrovelSetupFrameGuiContent
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Lanrovel.Setup.Frame.Contracts;
    using Lanrovel.Setup.Frame.Gui.Content.Remove;
    using Lanrovel.Setup.Frame.Gui.Contracts;
    using Xunit;

    /// <summary>
    /// The remove page (059) asks before it removes the installation; the setup frame answers for the controller and the dialog.
    /// </summary>
    public class RemoveViewModelTests
    {
        private sealed class Setup : ISetupController, ISetupContent, IDialogService, IViewComposition
        {
            /// <summary>
            /// Every ShowConfirmationAsync call hands this value back in an already completed task.
            /// </summary>
            public DialogResult Answer;
            /// <summary>
            /// Volatile because InstallNow may run on another thread after the command's
            /// asynchronous step, while the test reads the flag from its own thread.
            /// </summary>
            public volatile bool Installing;

            public ControllerState State => ControllerState.Ready;
            public ISetupMessages Messages => null;
            public ISetupContent Content => this;
            public bool IsRebootApproved => false;
            public void Log(string message, LogLevelType level) { }
            public void SetLicenseTermsAccepted(bool accepted) { }
            public void InstallNow() => Installing = true;
            public void ApproveReboot(bool approved) { }
            public string SetupApplicationTitle => "Plant";
            public string SetupShortTitle => "Plant";
            public IEnumerable<ISetupPackage> Packages => new ISetupPackage[0];
            public Task ShowErrorAsync(Exception exception) => Task.FromResult(0);
            public Task<DialogResult> ShowConfirmationAsync(string caption, string text, DialogIcon icon, DialogButtons buttons) => Task.FromResult(Answer);
            public void ComposeView(ViewCompositionType viewCompositionType) { }
        }

        [Fact]
        public void ClosingTheConfirmationRemovesNothing()
        {
            var setup = new Setup { Answer = DialogResult.Close };

            new RemoveViewModel(setup, null, setup, setup).StartRemovingCommand.Execute(null);

            // The command may still be running after Execute returns, so the test waits before
            // checking that the installation was not started.
            Thread.Sleep(500);
            Assert.False(setup.Installing);
        }
    }
}
