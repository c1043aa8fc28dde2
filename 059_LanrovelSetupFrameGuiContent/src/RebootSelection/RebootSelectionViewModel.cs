/*
 * Exposes the setup controller's reboot approval as a bindable flag: reading returns the
 * controller's current approval, and writing passes a new choice on to the controller and raises a
 * change notification.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.RebootSelection;

using Lanrovel.Setup.Frame.Contracts;
using Prism.Mvvm;

// ANF-ISS-INST-SETUP-CONF-RUNMODE-00020
// ANF-ISS-INST-SETUP-CONF-RUNMODE-00040
public class RebootSelectionViewModel : BindableBase
{
    private readonly ISetupController controller;

    public RebootSelectionViewModel(ISetupController controller) => this.controller = controller;

    public bool DoAutoReboot
    {
        // A null controller reads as false.
        get => this.controller?.IsRebootApproved ?? false;
        set
        {
            // Unchanged values and a missing controller end here, so ApproveReboot and the
            // notification run only on a real change.
            if (this.DoAutoReboot == value || this.controller is null)
            {
                return;
            }

            this.controller.ApproveReboot(value);

            // Notify DoAutoReboot changed
            this.RaisePropertyChanged();
        }
    }
}
