/*
 * Code-behind for the removal view: it applies the language, builds the XAML and binds the given
 * view model.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Remove;

using System.Windows.Controls;

/// <summary>
/// Interaction logic for RemoveControl.xaml.
/// </summary>
public partial class RemoveControl : UserControl
{
    public RemoveControl()
    {
        this.UpdateLanguage();

        this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so the XAML exists before the data context is set.
    /// </summary>
    public RemoveControl(RemoveViewModel viewModel)
        : this()
    {
        this.DataContext = viewModel;
    }
}
