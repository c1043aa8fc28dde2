/*
 * Main application window, bound through the view interface. Assigning ViewModel sets the data
 * context, shows the window and, for a main-window view model, registers the window as the
 * application's main window.
 */
using System;
using System.Windows;
using RaldeRen.ProjectCompare.ViewModel;


namespace RaldeRen.ProjectCompare.View
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow: Window, IView
  {
    public MainWindow()
    {
      // Sets the current culture as the default language of every FrameworkElement, so bindings
      // format numbers and dates by that culture.
      System.Windows.FrameworkElement.LanguageProperty.OverrideMetadata(
         typeof(System.Windows.FrameworkElement),
         new System.Windows.FrameworkPropertyMetadata(
            System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

      this.InitializeComponent();
    }

    public Type ViewModelType { get { return typeof(MainWindowViewModel); } }

    public IViewModel ViewModel { get { return DataContext as IViewModel; } 
      set 
      { 
        DataContext = value;
        this.Show();

        // Only a main-window view model carries the App reference; any other view model just gets
        // shown.
        if (value is IMainWindowViewModel viewModel)
          viewModel.App.MainWindow = this;
      }
    }

  }
}
