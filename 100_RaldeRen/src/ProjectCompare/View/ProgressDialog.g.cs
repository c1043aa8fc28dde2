// Written as the XAML compiler generates it from ProgressDialog.xaml, which is not in the tree: the named
// elements and event hooks the code-behind uses, and the loading of the compiled view.
namespace RaldeRen.ProjectCompare.View
{
    public partial class ProgressDialog : System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.TextBlock message;

        internal System.Windows.Controls.ProgressBar progressBar;

        internal System.Windows.Controls.Button cancelButton;

        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/RaldeRen.ProjectCompare;component/view/progressdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.message = (System.Windows.Controls.TextBlock)target;
                    return;
                case 2:
                    this.progressBar = (System.Windows.Controls.ProgressBar)target;
                    return;
                case 3:
                    this.cancelButton = (System.Windows.Controls.Button)target;
                    return;
                case 4:
                    ((ProgressDialog)target).Closing += new System.ComponentModel.CancelEventHandler(this.ProgressDialog_Closing);
                    return;
            }

            this._contentLoaded = true;
        }
    }
}
