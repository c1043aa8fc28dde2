/*
 * Drives the removal view. The start command is enabled only while the controller is Ready, and
 * every controller state event makes the command query that again. Starting shows a confirmation
 * dialog; only Ok goes on to Remove, which marks the license terms accepted, requests uninstall
 * for each removable package and all of its features, starts the run and then switches to the
 * progress view. Any exception along that path is logged as fatal and shown in an error dialog.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Remove;

using Lanrovel.Setup.Frame.Contracts;
using Lanrovel.Setup.Frame.Contracts.EventArguments;
using Lanrovel.Setup.Frame.Contracts.Extensions;
using Lanrovel.Setup.Frame.Gui.Common.Events;
using Lanrovel.Setup.Frame.Gui.Contracts;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Windows.Input;

public class RemoveViewModel : BindableBase
{
    private readonly IViewComposition composition;
    private readonly ISetupController controller;
    private readonly IDialogService dialogService;
    private readonly DelegateCommand removeInstallationCommand;

    public RemoveViewModel(
        ISetupController controller,
        IEventAggregator eventAggregator,
        IViewComposition composition,
        IDialogService dialogService)
    {
        this.dialogService = dialogService;
        this.composition = composition;
        this.controller = controller;

        // commands
        this.removeInstallationCommand = new DelegateCommand(this.OnStartRemove, this.CanExecuteRemove);

        // The thread option from the aggregator is passed to Subscribe, so OnStateChanged runs on
        // the thread that option selects.
        var validThreadOption = eventAggregator.GetValidThreadOption();

        // event handler
        eventAggregator?
        .GetEvent<SetupControllerStateEvent>()
        .Subscribe(
            this.OnStateChanged,
            validThreadOption);
    }

    /// <summary>
    /// Gets den Befehl, der das Starten der Deinstallation signalisiert.
    /// </summary>
    public ICommand StartRemovingCommand => this.removeInstallationCommand;

    /// <summary>
    /// True only for ControllerState.Ready; a null controller yields false.
    /// </summary>
    private bool CanExecuteRemove() => this.controller?.State == ControllerState.Ready;

    private void OnStartRemove()
    {
        // Execute can be called without checking CanExecute first, so the state is tested again
        // here.
        if (this.controller.State != ControllerState.Ready)
        {
            return;
        }

        // The caption is built from the setup application title and the question from the short
        // title; HandleTaskEnd receives the dialog result once the dialog closes.
        this.dialogService
            .ShowConfirmationAsync(
                string.Format(
                    TextData.PopupCaption,
                    this.controller.Content.SetupApplicationTitle),
                string.Format(TextData.PopupQuestion, this.controller.Content.SetupShortTitle),
                DialogIcon.Question, DialogButtons.Ok | DialogButtons.Cancel | DialogButtons.Close)
            .HandleTaskEnd(this.controller, res =>
            {
                // Only Ok goes on to remove; Cancel and Close leave the installation as it is.
                if (res == DialogResult.Ok)
                {
                    this.Remove();
                }
            });
    }

    /// <summary>
    /// Every controller state change makes the command query CanExecuteRemove again, so the button
    /// follows the Ready state.
    /// </summary>
    private void OnStateChanged(StateChangedEventArgs e)
        => this.removeInstallationCommand.RaiseCanExecuteChanged();

    private void Remove()
    {
        try
        {
            // The terms are marked accepted on this path before any package request is set.
            this.controller.SetLicenseTermsAccepted(true);

            foreach (var package in this.controller.Content.Packages)
            {
                // Packages that are not removable keep their requested state; for a removable one,
                // every feature is also set to Uninstall.
                if (package.IsRemovable())
                {
                    package.RequestedState = RequestStateType.Uninstall;

                    foreach (var feature in package.Features)
                    {
                        feature.RequestedState = FeatureStateType.Uninstall;
                    }
                }
            }

            // All requests are set before InstallNow starts the run; if InstallNow throws, the
            // view is not switched to progress.
            this.controller.InstallNow();
            this.composition.ComposeView(ViewCompositionType.Progress);
        }
        catch (Exception ex)
        {
            // The full exception text, including the stack trace, goes to the log; the error
            // dialog then shows it, and the current view stays.
            this.controller.Log(ex.ToString(), LogLevelType.Fatal);
            this.dialogService.ShowErrorAsync(ex).HandleTaskEnd(this.controller);
        }
    }
}
