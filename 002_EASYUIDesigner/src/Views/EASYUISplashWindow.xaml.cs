/*
 * Splash window bound to an injected view model, where closing the window in any way queues an
 * application shutdown on the dispatcher and kills the process if that shutdown throws.
 */
namespace EASY.UI.Designer.Views {
    using System.ComponentModel;
    using System.Windows.Threading;
    using Catel.IoC;
    using EASY.UI.Designer.ViewModels;

    /// <summary>
    /// Interaction logic for EASYUISplashWindow.xaml
    /// </summary>
    public partial class EASYUISplashWindow : System.Windows.Window {
        /// <summary>
        /// Initializes a new instance of the <see cref="EASYUISplashWindow"/> class.
        /// </summary>
        [InjectionConstructor]
        public EASYUISplashWindow(IEASYUISplashWindowViewModel easyUISplashWindowViewModel) {
            // The view model is assigned before InitializeComponent, so the XAML bindings have it
            // as their source when they are created.
            DataContext = easyUISplashWindowViewModel;
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e) {
            // Shutdown is queued rather than called directly, since the window is still mid-close;
            // e is not cancelled.
            Dispatcher.InvokeAsync(ShutdownApplication, DispatcherPriority.Normal);

        }
        private void ShutdownApplication() {
            try
            {
                System.Windows.Application.Current.Shutdown();
            }
            catch (System.Exception)
            {
                // Ends the process abruptly as a last resort.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
