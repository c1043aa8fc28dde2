/*
 * Code-behind for an options dialog that binds to itself. The internal constructor sets the owner,
 * makes the window its own DataContext so XAML bindings reach the three option objects, and stores
 * them; OK closes it with a true result.
 */
using System.Windows;
using RaldeRen.ProjectCompare.Components;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.View
{
    public partial class OptionsDialog : Window
    {
        public Options Options { get; private set; }
        public UiOptions UiOptions { get; private set; }
        public AppOptions AppOptions { get; }

        private OptionsDialog()
        {
            InitializeComponent();
        }

        internal OptionsDialog(Options options, UiOptions uiOptions, AppOptions appOptions, Window owner) : this()
        {
            Owner = owner;
            DataContext = this;
            Options = options;
            UiOptions = uiOptions;
            AppOptions = appOptions;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the window and makes ShowDialog return true;
            // closing any other way leaves it unset, so ShowDialog returns false.
            DialogResult = true;
        }
    }
}
