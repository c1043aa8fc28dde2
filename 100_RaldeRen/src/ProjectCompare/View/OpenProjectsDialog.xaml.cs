/*
 * Code-behind for a dialog window whose result is kept in step with an OpenProjectsViewModel.
 * Assigning ViewModel sets DataContext and subscribes to the view model's change events. A
 * DialogResult change on the view model is copied onto the window, and closing the window without
 * a result writes false back to the view model.
 */
using System.ComponentModel;
using System.Windows;
using RaldeRen.ProjectCompare.ViewModel;

namespace RaldeRen.ProjectCompare.View
{
    public partial class OpenProjectsDialog : Window, IView
    {
        public OpenProjectsDialog()
        {
            InitializeComponent();
        }

        public System.Type ViewModelType => typeof(OpenProjectsViewModel);

        public IViewModel ViewModel
        {
            get
            { return DataContext as IViewModel; }
            set
            {
                DataContext = value;
                value.PropertyChanged += Value_PropertyChanged;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // DialogResult is still null when the user closes the window without the view model
            // having set one, so the view model is told false.
            if (!DialogResult.HasValue)
            {
                (DataContext as OpenProjectsViewModel).DialogResult = false;
            }
        }

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(OpenProjectsViewModel.DialogResult))
            {
                // In WPF, setting Window.DialogResult on a dialog opened with ShowDialog closes
                // it, so the view model setting its DialogResult ends the dialog.
                DialogResult = (DataContext as OpenProjectsViewModel).DialogResult;
            }
        }
    }
}
