// Written as the XAML compiler generates it from ComparePropertiesPage.xaml, which is not in the tree: the named
// elements and event hooks the code-behind uses, and the loading of the compiled view.
namespace RaldeRen.ProjectCompare.View
{
    internal partial class ComparePropertiesPage : System.Windows.Markup.IComponentConnector
    {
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
            System.Uri resourceLocater = new System.Uri("/RaldeRen.ProjectCompare;component/view/comparepropertiespage.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }
    }
}
