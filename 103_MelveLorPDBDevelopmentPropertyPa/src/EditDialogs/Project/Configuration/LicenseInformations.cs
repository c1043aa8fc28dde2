/*
 * Shows runtime licensing figures for a project. DataSource stores a LicenseInformationNode,
 * resets the count labels to "?" and fills in the project name. Counts are fetched only when the
 * Refresh button, wired in the constructor, runs RefreshMe. RefreshMe reads them through a
 * DataAccessService bound to the project's communicator and derives a license tier from the larger
 * variable count. A failure hides the figures panel and shows the exception text in the error
 * label, which occupies the same area.
 */
using System;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs.DataAccess;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    public partial class LicenseInformations : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        private const string mcsResourceName = "Helper.Resources.RuntimeLicenseInfoDialog";
        private LicenseInformationNode _licenseInformationNode = null;

        public LicenseInformations()
        {
            InitializeComponent();

            CreateEvents();
        }
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
        }
        private void DeleteEvents()
        {
            btnRefresh.Click -= new EventHandler(btnRefresh_Click);
        }


        #region IPropertyDialog - Member
        public string Caption
        {
            get
            {
                return this.GetText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                // Counts are cleared on every assignment, even when the value is not a
                // LicenseInformationNode, so figures from an earlier node do not stay visible
                // until the next refresh.
                lblChannelValue.Text = "?";
                lblInternalVarsValue.Text = "?";
                lblPowertagsValue.Text = "?";
                lblLicenseValue.Text = "?";

                _licenseInformationNode = value as LicenseInformationNode;
                // For any other value, the error label and the panel keep whatever visibility they
                // already had.
                if (_licenseInformationNode != null)
                {
                    lblError.Text = "";
                    lblError.Visible = false;
                    panel1.Visible = true;

                    lblProjectNameValue.Text = _licenseInformationNode.Project.ProjectInfo.ProjectName;
                    lblRuntimeValue.Text = "SybeRen";
                }
            }
        }

        public void SaveData()
        {
            if (_licenseInformationNode != null)
            {
                _licenseInformationNode.ApplyChanges();
            }
        }

        #endregion


        #region Control routines
        private void RefreshMe()
        {
            DataAccessService dataAccessService;
            MelveLor.Development.PowerTagInfo powerTagInfo;

            // If no node has been assigned yet, reading its Project throws here, and the catch
            // below reports it like any other failure.
            try
            {
                MelveLor.Development.CGlobal.ShowMousePointer(true);
                dataAccessService = DataAccessService.GetDataAccessService(_licenseInformationNode.Project.Communicator);
                powerTagInfo = dataAccessService.GetPowerTagInfo();

                lblChannelValue.Text = powerTagInfo.ChannelCount.ToString();
                lblPowertagsValue.Text = powerTagInfo.ExternalVarsCount.ToString();
                lblInternalVarsValue.Text = powerTagInfo.InternalVarsCount.ToString();
                // The tier uses the larger of the external and internal counts: 300 external and
                // 120 internal gives 300, which maps to 500.
                lblLicenseValue.Text = this.GetText("lblLicenseValue", GetLicenseType(Math.Max(powerTagInfo.ExternalVarsCount, powerTagInfo.InternalVarsCount)).ToString());

            }
            catch (Exception ex)
            {
                panel1.Visible = false;

                // An inner exception's message is appended after " : ", so the underlying cause
                // appears next to the outer message.
                if (ex.InnerException != null)
                {
                    lblError.Text = ex.Message + " : " + ex.InnerException.Message;
                }
                else
                {
                    lblError.Text = ex.Message;
                }

                lblError.Visible = true;
            }
            finally
            {
                // Runs in finally, so the pointer set at the start is switched back whether the
                // fetch succeeds or throws.
                MelveLor.Development.CGlobal.ShowMousePointer(false);
            }
        }
        
        /// <summary>
        /// Returns the smallest of 250, 500, 1000, 2000, 4000 or 10000 that is at least varCount.
        /// Anything above 10000 yields 64000, and zero or negative counts yield 250. For example,
        /// 2001 fails the first four tests and returns 4000.
        /// </summary>
        private int GetLicenseType(int varCount)
        {
            if (varCount <= 250)
                return 250;
            else if (varCount <= 500)
                return 500;
            else if (varCount <= 1000)
                return 1000;
            else if (varCount <= 2000)
                return 2000;
            else if (varCount <= 4000)
                return 4000;
            else if (varCount <= 10000)
                return 10000;
            else
                return 64000;
        }
        #endregion

        #region Control Events
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshMe();
        }
        #endregion


    }
}
