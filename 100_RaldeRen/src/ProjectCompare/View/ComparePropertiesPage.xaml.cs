/*
 * Code-behind for a comparison page: it loads its XAML and sets the given CompareViewModel as the
 * data context, so every binding in the page reads from that view model.
 */
using System.Windows.Controls;
using RaldeRen.ProjectCompare.ViewModel;


namespace RaldeRen.ProjectCompare.View
{
    /// <summary>
    /// Interaction logic for ComparePropertiesPage.xaml
    /// </summary>
    internal partial class ComparePropertiesPage : ComparePageBase
    {
      public ComparePropertiesPage(CompareViewModel viewModel)
      {
        this.InitializeComponent();
        this.DataContext = viewModel;
      }
    }
}
