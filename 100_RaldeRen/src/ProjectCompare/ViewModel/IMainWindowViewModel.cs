/*
 * Main window view-model that holds the App, a title and replaceable UserControl content.
 */
using System.Windows.Controls;

namespace RaldeRen.ProjectCompare.ViewModel
{
    public interface IMainWindowViewModel : IViewModel
    {
        App App { get; set; }
        string Title { get; set; }
        UserControl Content { get; set; }
    }
}
