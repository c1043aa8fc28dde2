namespace Lanrovel.Setup.Frame.Gui.Contracts
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// The pages the setup frame window can show.
    /// </summary>
    public enum ViewCompositionType
    {
        Welcome,
        Terms,
        Repair,
        Remove,
        Progress,
        Finish
    }

    /// <summary>
    /// The icon of a dialog.
    /// </summary>
    public enum DialogIcon
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }

    /// <summary>
    /// The buttons of a dialog.
    /// </summary>
    [Flags]
    public enum DialogButtons
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Close = 4
    }

    /// <summary>
    /// The button a dialog was closed with.
    /// </summary>
    public enum DialogResult
    {
        None,
        Ok,
        Cancel,
        Close
    }

    /// <summary>
    /// Shows dialogs over the setup frame window.
    /// </summary>
    public interface IDialogService
    {
        Task ShowErrorAsync(Exception exception);

        Task<DialogResult> ShowConfirmationAsync(string caption, string text, DialogIcon icon, DialogButtons buttons);
    }

    /// <summary>
    /// Switches the page shown in the setup frame window.
    /// </summary>
    public interface IViewComposition
    {
        void ComposeView(ViewCompositionType viewCompositionType);
    }
}
