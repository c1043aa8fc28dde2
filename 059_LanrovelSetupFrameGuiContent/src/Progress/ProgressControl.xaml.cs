/*
 * Code-behind for the progress view: it applies the language before the XAML content is built,
 * optionally takes its view model as data context, and keeps the view model's IsVisible flag in
 * step with whether the control is loaded.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Progress;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for ProgressControl.xaml.
/// </summary>
public partial class ProgressControl : UserControl
{
    public ProgressControl()
    {
        // Runs before InitializeComponent, so the language is set before any XAML content is
        // created.
        this.UpdateLanguage();
        this.InitializeComponent();
    }

    public ProgressControl(ProgressViewModel viewModel)
        : this()
    {
        this.DataContext = viewModel;
    }

    /// <summary>
    /// The Loaded and Unloaded handlers need a ProgressViewModel as DataContext; the cast fails for
    /// any other type.
    /// </summary>
    private ProgressViewModel ViewModel => (ProgressViewModel)this.DataContext;

    /// <summary>
    /// IsVisible is set true on Loaded and false on Unloaded.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e) => this.ViewModel.IsVisible = true;

    private void UserControl_Unloaded(object sender, RoutedEventArgs e) => this.ViewModel.IsVisible = false;
}
