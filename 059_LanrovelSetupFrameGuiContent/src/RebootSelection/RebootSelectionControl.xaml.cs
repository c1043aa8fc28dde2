/*
 * Code-behind for the reboot choice view: it applies the language, builds the XAML and binds the
 * given view model as data context.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.RebootSelection;

using System.Windows.Controls;

/// <summary>
/// Interaction logic for RebootSelectionControl.xaml.
/// </summary>
public partial class RebootSelectionControl : UserControl
{
    public RebootSelectionControl()
    {
        this.UpdateLanguage();

        this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so the language and XAML are in place before
    /// the data context is set.
    /// </summary>
    public RebootSelectionControl(RebootSelectionViewModel viewmodel)
        : this()
    {
        this.DataContext = viewmodel;
    }
}
