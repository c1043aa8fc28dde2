/*
 * Code-behind for the repair info view: it applies the language, builds the XAML and binds the
 * given view model.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.RepairInfo;

using System.Windows.Controls;

/// <summary>
/// Interaction logic for RepairInfoControl.xaml.
/// </summary>
public partial class RepairInfoControl : UserControl
{
    public RepairInfoControl()
    {
        this.UpdateLanguage();

        this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so the XAML exists before the data context is set.
    /// </summary>
    public RepairInfoControl(RepairInfoViewModel viewModel)
        : this()
    {
        this.DataContext = viewModel;
    }
}
