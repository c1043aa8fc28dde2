/*
 * Code-behind for the brand label on the terms view; it builds the XAML and can bind a terms view
 * model as data context.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Terms;

using System.Windows.Controls;

/// <summary>
/// Interaction logic for TermsControlBrandLabel.xaml.
/// </summary>
public partial class TermsControlBrandLabel : UserControl
{
    /// <summary>
    /// Unlike the other content controls, this one does not call UpdateLanguage before
    /// InitializeComponent.
    /// </summary>
    public TermsControlBrandLabel()
    {
        this.InitializeComponent();
    }

    public TermsControlBrandLabel(TermsViewModel viewModel)
        : this()
    {
        this.DataContext = viewModel;
    }
}
