/*
 * Code-behind for a comparison page: it loads its XAML and sets the passed CompareViewModel as the
 * data context, so every binding in the page reads from that view model.
 */
using System.Windows.Controls;
using RaldeRen.ProjectCompare.ViewModel;


namespace RaldeRen.ProjectCompare.View
{
    /// <summary>
    /// Interaction logic for CompareObjectsPage.xaml
    /// </summary>
    internal partial class CompareObjectsPage : ComparePageBase
    {
      public CompareObjectsPage(CompareViewModel viewModel)
      {
        this.InitializeComponent();
        this.DataContext = viewModel;
      }
    }
}
