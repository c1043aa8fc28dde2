/*
 * Edits the licensee name and license key of a LicenseInformationNode in a property dialog.
 * Assigning DataSource copies the node's two values into the edit controls and then hooks their
 * ValueChanged events, so each later edit is written straight back to the node by TextBoxChanged.
 * SaveData, which also runs when focus leaves the control, calls ApplyChanges on the node. Dispose
 * reaches DeleteEvents through DisposeObjects, which unhooks the handlers again.
 */
using System.Windows.Forms;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    public partial class LicenseSpecific : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {

        #region Constructor, Destructor

        public LicenseSpecific()
        {
            // The controls must exist before CreateEvents or any handler wiring touches them.
            InitializeComponent();
            CreateEvents();
        }

        #endregion

        #region Dispose interne Objekte

        // Freigabe der selbst erstellen Zeiger
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Handlers are only unhooked on explicit disposal; on the finalizer path, where
                // disposing is false, the controls are left alone.
                DeleteEvents();
            }
        }

        #endregion

        #region Events

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        #endregion

        #region IPropertyDialog Member

        /// <summary>
        /// The caption is looked up under the key grpSpecific through the base class text lookup.
        /// </summary>
        public string Caption { get { return GetMyText("grpSpecific"); } }

        private LicenseInformationNode _licenseInformationNode = null;
        public object DataSource
        {
            set
            {
                // Any object that is not a LicenseInformationNode yields null here, which leaves
                // the controls and their handlers as they were.
                _licenseInformationNode = value as LicenseInformationNode;
                if (_licenseInformationNode != null)
                {
                    // Handlers are detached while the fields are filled, so any ValueChanged
                    // raised by the load doesn't reach TextBoxChanged. Reattaching afterwards
                    // keeps one subscription per control even when DataSource is set repeatedly.
                    DeleteGridRefreshEvents();
                    txtLicenseCustomer.Value = MelveLor.Development.CGlobal.GetStringValue(_licenseInformationNode.LicenseCustomer);
                    txtLicenseKey.Value = MelveLor.Development.CGlobal.GetStringValue(_licenseInformationNode.LicenseKey);
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_licenseInformationNode != null)
                _licenseInformationNode.ApplyChanges();
        }

        #endregion

        #region new/modified methods

        /// <summary>
        /// Names other than LicenseKey and LicenseCustomer are ignored, and only the edit fields
        /// are disabled while their labels stay enabled. A null array throws in the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string name in disableControls)
            {
                switch(name)
                {
                    case "LicenseKey":
                        txtLicenseKey.Enabled = false;
                        break;
                    case "LicenseCustomer":
                        txtLicenseCustomer .Enabled = false;
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string name in InvisibleControls)
            {
                switch (name)
                {
                    case "LicenseKey":
                        txtLicenseKey.Visible = false;
                        break;
                    case "LicenseCustomer":
                        txtLicenseCustomer.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region overwrite methods

        /// <summary>
        /// Commits the node on every loss of focus, after the edits that TextBoxChanged has already
        /// written field by field.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region private methods

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        #endregion

        #region EventHandler

        private void CreateGridRefreshEvents()
        {
            // Both controls share one handler, which tells them apart by sender.
            txtLicenseCustomer.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtLicenseKey.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            // A newly built delegate removes the earlier one, because delegates with the same
            // target and method compare equal.
            txtLicenseCustomer.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtLicenseKey.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            if (sender is EditControl)
            {
                // Value is cast to string, so a null Value stores null in the node.
                if (sender == txtLicenseCustomer)
                    _licenseInformationNode.LicenseCustomer = (string)((EditControl)sender).Value;
                else if (sender == txtLicenseKey)
                    _licenseInformationNode.LicenseKey = (string)((EditControl)sender).Value;
            }
        }
        #endregion

    }
}
