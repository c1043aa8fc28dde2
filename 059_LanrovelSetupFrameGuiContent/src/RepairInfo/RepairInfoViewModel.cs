/*
 * Builds the product line shown on the repair info view from the controller's product title and
 * the middle part of the display version. A subclass with fixed text serves the XAML designer
 * preview.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.RepairInfo;

using Lanrovel.Setup.Frame.Contracts;
using Prism.Mvvm;

public class RepairInfoViewModel : BindableBase
{
    private readonly ISetupController controller;
    private readonly IVersionHelper versionHelper;

    public RepairInfoViewModel(ISetupController controller, IVersionHelper versionHelper)
    {
        this.controller = controller;
        this.versionHelper = versionHelper;
    }

    /// <summary>
    /// The title and version are joined by one space; a null controller or Messages leaves the
    /// title part empty, and a null helper skips the whole version call, including Middle.
    /// </summary>
    public virtual string Product => $"{this.controller?.Messages?.ProductTitle} {this.versionHelper?.GetDisplayVersion(this.controller).Middle}";
}

/// <summary>
/// Die Mockup-RepairInfoViewModel Implementierung für XAML-Vorschau.
/// </summary>
internal class RepairInfoViewModelMockup : RepairInfoViewModel
{
    /// <summary>
    /// Nulls are passed because Product is overridden, so neither dependency is read.
    /// </summary>
    public RepairInfoViewModelMockup()
        : base(null, null)
    {
    }

    public override string Product => "Product 2.4.5.666.7.8";
}
