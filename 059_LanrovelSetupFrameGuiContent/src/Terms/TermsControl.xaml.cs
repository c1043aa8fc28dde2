/*
 * Code-behind for the terms view: it applies the language, builds the XAML and binds the given
 * view model.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Terms;

using System.Windows.Controls;

/// <summary>
/// Interaction logic for TermsControl.xaml.
/// </summary>
public partial class TermsControl : UserControl
{
    public TermsControl()
    {
        this.UpdateLanguage();

        this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so the XAML exists before the data context is set.
    /// </summary>
    public TermsControl(TermsViewModel viewModel)
        : this()
    {
        this.DataContext = viewModel;
    }
}
