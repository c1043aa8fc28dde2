namespace Lanrovel.Setup.Frame.Gui.Content.Progress;

using Prism.Mvvm;

/// <summary>
/// The view model of the progress page; <see cref="IsVisible"/> tells whether the page is shown.
/// </summary>
public class ProgressViewModel : BindableBase
{
    private bool isVisible;

    public bool IsVisible
    {
        get => this.isVisible;
        set => this.SetProperty(ref this.isVisible, value);
    }
}
