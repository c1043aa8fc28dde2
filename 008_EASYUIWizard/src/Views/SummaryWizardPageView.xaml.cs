/*
 * Code-behind that builds the summary page's XAML UI and turns mouse-wheel input on its
 * ScrollViewer sender into vertical scrolling.
 */
using System.Windows.Controls;
using System.Windows.Input;


namespace EASY.UI.Wizard.Views
{
    /// <summary>
    /// Interaction logic for SummaryWizardPageView
    /// </summary>
    public partial class SummaryWizardPageView
    {
        public SummaryWizardPageView()
        {
            InitializeComponent();
        }

        private void ItemsControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // Wheel delta is positive when rolling away from the user, so one 120 notch lowers the
            // offset by 120.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
        }
    }
}
