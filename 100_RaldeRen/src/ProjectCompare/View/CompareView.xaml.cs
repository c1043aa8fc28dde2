/*
 * Code-behind for a WPF user control that works with CompareViewModel. ViewModel reads and writes
 * the control's DataContext, and the view model is initialised when the control loads.
 */
using System;
using System.Windows.Controls;
using RaldeRen.ProjectCompare.ViewModel;

namespace RaldeRen.ProjectCompare.View
{
    public partial class CompareView : UserControl, IView
    {
        public CompareView()
        {
            InitializeComponent();
        }

        public Type ViewModelType => typeof(CompareViewModel);

        public IViewModel ViewModel
        {
            get => DataContext as IViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Init runs only when DataContext is a CompareViewModel by the time the control loads; any
        /// other DataContext skips it silently.
        /// </summary>
        private void CompareView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as CompareViewModel)?.Init();
        }
    }
}
