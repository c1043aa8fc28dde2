/*
 * User control page that edits one driver setting, the ShowDiagnosticDialog flag, stored as an
 * attribute of the Global section through the shared DriverHelper. Setting DataSource loads the
 * flag and writes a default if it is missing. The checkbox handler is attached only after loading,
 * so initializing the box does not write back. Each later checkbox change writes "-1" for checked
 * or "0" otherwise. Changes are applied to the channel when loading altered its configuration and
 * whenever focus leaves the page, and disposing the page also disposes the shared DriverHelper.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    public partial class Extended : PropertyDialogBase, IPropertyDialog
    {
        const string gcsSectionPath = "Global";

        /// <summary>
        /// Set only through DataSource; while null, SaveData does nothing.
        /// </summary>
        private DRVChannelNode _drv;

        #region private events

        #region public initialization, caption- and save-routines

        /// <summary>
        /// Constructor
        /// </summary>
        public Extended()
        {
            InitializeComponent();
            CreateEvents();
        }//end constructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeObjects(bool disposing)
        {
            // Called from Dispose in the designer part; only managed cleanup is done.
            if (disposing == true)
            {
                DeleteEvents();
                DeleteManageData();
            }
        }//end DisposeObjects

        /// <summary>
        /// Create events.
        /// </summary>
        private void CreateEvents()
        {
        }//end CreateEvents

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }//end DeleteEvents

        #endregion

        #region text

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        #endregion

        private void InitMe()
        {
            CreateManageData();
        }

        #endregion

        #region public properties

        /// <summary>
        /// Caption of the property dialog
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText("grpExtended");
            }
        }//end Caption

        /// <summary>
        /// Sets the driver channel to be edited.
        /// </summary>
        public System.Object DataSource
        {
            set
            {
                // Any object that is not a DRVChannelNode leaves _drv null and the page unchanged.
                _drv = value as DRVChannelNode;
                if (_drv != null)
                {
                    String oldConfig = _drv.DriverConfiguration.InnerXml;
                    // Removing a handler that was never added has no effect, so this is harmless
                    // on the first assignment and keeps the load from firing CheckBoxChanged.
                    DeleteGridRefreshEvents();
                    InitMe();
                    // "-1" means checked; any other value, including the default "0", leaves the
                    // box unchecked. With create true a missing Global section or attribute is
                    // written, which the comparison below can detect.
                    chkShowDiagnosticDialog.Checked = DriverHelper.Instance.ReadParameter(gcsSectionPath, chkShowDiagnosticDialog.Tag.ToString(), "0", true) == "-1" ? true : false;
                    CreateGridRefreshEvents();
                    // Applies changes only when loading altered the channel's configuration XML,
                    // for example after the default was written.
                    if (oldConfig != _drv.DriverConfiguration.InnerXml)
                    {
                        SaveData();
                    }
                }
            }
        }//end DataSource

        #endregion 

        #region public methods

        /// <summary>
        /// Apply the changes of the driver channel
        /// </summary>
        public void SaveData()
        {
            if(_drv != null)
                ((PropertyObjectBase)_drv).ApplyChanges();
        }//end SaveData

        #endregion

        #region Ereignisse

        /// <summary>
        /// Beim Verlassen des Dialogs werden die Änderungen übernommen.
        /// </summary>
        /// <param name="e"></param>
        override protected void OnLeave(EventArgs e)
        {
            // Applies the changes before the base class raises Leave.
            SaveData();
            base.OnLeave(e);
        }//end OnLeave

        private void CreateGridRefreshEvents()
        {
            chkShowDiagnosticDialog.CheckedChanged += new EventHandler(CheckBoxChanged);
        }
        private void DeleteGridRefreshEvents()
        {
            chkShowDiagnosticDialog.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                // The checkbox Tag holds the attribute name; replace true overwrites the stored
                // value.
                DriverHelper.Instance.AddParameter(gcsSectionPath, chkBox.Tag.ToString(), chkBox.Checked ? "-1" : "0", true);
            }
        }
        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(_manageData_SetDefaultValues);
        }
        private void DeleteManageData()
        {
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler(_manageData_SetDefaultValues);
                // Disposing the shared helper clears DriverHelper.Instance for every other user
                // until CreateInstance is called again.
                DriverHelper.Instance.Dispose();
            }
        }

        /// <summary>
        /// Unchecking here fires CheckBoxChanged while that handler is attached, so the reset also
        /// writes "0" to the configuration.
        /// </summary>
        private void _manageData_SetDefaultValues(object sender, System.EventArgs e)
        {
            if (chkShowDiagnosticDialog.Checked)
            {
                chkShowDiagnosticDialog.Checked = false;
            }
        }

        #endregion

    }//end class Extended
}//end namespace
