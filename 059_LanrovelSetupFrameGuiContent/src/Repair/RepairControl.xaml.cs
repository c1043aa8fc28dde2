/*
 * Code-behind for the repair view: it applies the language, builds the XAML and binds the given
 * view model.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Repair;

using System.Windows.Controls;

/// <summary>
/// Interaction logic for RepairControl.xaml.
/// </summary>
public partial class RepairControl : UserControl
{
    public RepairControl()
    {
        this.UpdateLanguage();

        this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so the XAML exists before the data context is set.
    /// </summary>
    public RepairControl(RepairViewModel viewmodel)
        : this()
    {
        this.DataContext = viewmodel;
    }
}
