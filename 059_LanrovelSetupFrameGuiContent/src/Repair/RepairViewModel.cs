/*
 * Drives the repair view. The start command is enabled only while the controller is Ready and is
 * re-queried on each controller state event. Starting marks the license terms accepted, requests
 * Repair for present packages, and requests Install for absent ones when the user chose to install
 * everything. It then starts the run and switches to the progress view; failures are logged as
 * fatal and shown in an error dialog.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Repair;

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

public class RepairViewModel : BindableBase
{
    private readonly IViewComposition composition;
    private readonly ISetupController controller;
    private readonly IDialogService dialogService;
    private readonly DelegateCommand repairInstallationCommand;
    /// <summary>
    /// Backing field for the user's choice to also install absent packages during repair; it starts
    /// as false.
    /// </summary>
    private bool isInstallAllSelected;

    public RepairViewModel(
        ISetupController controller,
        IEventAggregator eventAggregator,
        IViewComposition composition,
        IDialogService dialogService)
    {
        this.dialogService = dialogService;
        this.composition = composition;
        this.controller = controller;

        // commands
        this.repairInstallationCommand = new DelegateCommand(this.OnStartRepair, this.CanExecuteRepair);

        var validThreadOption = eventAggregator.GetValidThreadOption();

        // event handler
        eventAggregator?
        .GetEvent<SetupControllerStateEvent>()
        .Subscribe(
            this.OnStateChanged,
            validThreadOption);
    }

    public bool IsInstallAllSelected
    {
        get => this.isInstallAllSelected;
        // SetProperty raises PropertyChanged only when the value actually changes.
        set => this.SetProperty(ref this.isInstallAllSelected, value);
    }

    /// <summary>
    /// Gets den Befehl, der das Starten der Reparatur signalisiert.
    /// </summary>
    public ICommand StartRepairingCommand => this.repairInstallationCommand;

    /// <summary>
    /// True only for ControllerState.Ready; a null controller yields false.
    /// </summary>
    private bool CanExecuteRepair() => this.controller?.State == ControllerState.Ready;

    private void OnStartRepair()
    {
        // Execute can be called without checking CanExecute first, so the state is tested again
        // here.
        if (this.controller.State != ControllerState.Ready)
        {
            return;
        }

        try
        {
            this.controller.SetLicenseTermsAccepted(true);

            foreach (var package in this.controller.Content.Packages)
            {
                // Present packages are always repaired; packages in any other state keep their
                // requested state unless the next check applies.
                if (package.CurrentState == PackageStateType.Present)
                {
                    package.RequestedState = RequestStateType.Repair;
                }

                // Absent packages are added only when install-all is selected, so with the option
                // off an absent package stays as it was.
                if (this.IsInstallAllSelected && package.CurrentState == PackageStateType.Absent)
                {
                    package.RequestedState = RequestStateType.Install;
                }
            }

            // Requests are set before InstallNow; if it throws, the progress view is not composed.
            this.controller.InstallNow();
            this.composition.ComposeView(ViewCompositionType.Progress);
        }
        catch (Exception ex)
        {
            // The full exception text goes to the log as fatal, then the error dialog shows it,
            // and the current view stays.
            this.controller.Log(ex.ToString(), LogLevelType.Fatal);
            this.dialogService.ShowErrorAsync(ex).HandleTaskEnd(this.controller);
        }
    }

    /// <summary>
    /// Each controller state change re-queries CanExecuteRepair, so the button follows the Ready
    /// state.
    /// </summary>
    private void OnStateChanged(StateChangedEventArgs e)
        => this.repairInstallationCommand.RaiseCanExecuteChanged();
}
