// Written from the designer's (002) calls: the project wizard's window (EASY.UI.Wizard.Content.Views),
// a WPF window whose DataContext is its MainViewModel.
using System.Windows;
using EASY.UI.Wizard.Content.ViewModels;

namespace EASY.UI.Wizard.Content.Views
{
    public class MainView : Window
    {
        public MainView()
        {
            this.DataContext = new MainViewModel();
        }
    }
}
