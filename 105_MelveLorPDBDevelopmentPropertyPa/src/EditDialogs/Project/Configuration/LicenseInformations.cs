/*
 * A property page that shows runtime license figures for a project. Assigning DataSource resets
 * the count labels to "?" and, for a LicenseInformationNode, shows the project name and a fixed
 * runtime text. The counts are fetched only when the Refresh button is clicked. RefreshMe reads
 * PowerTagInfo through the project's communicator, fills the labels and picks the smallest license
 * size that covers the larger variable count. Any exception hides the figures panel and shows the
 * message in the error label, which sits at the same position.
 */
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.DataAccess;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Inputs;
using MelveLor.Development.Selection.DataAccessInconsistenceReportDialog;
using MelveLor.PDB.Global.Kernel;
using MelveLor.PDB.Global.Kernel.Collections;
using MelveLor.PDB.Global.Kernel.Consts;
using MelveLor.PDB.Global.Kernel.Enums;
using MelveLor.PDB.Global.Kernel.Interfaces;
using MelveLor.PDB.Provider.Shared.Consts;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	public class LicenseInformations : PropertyDialogBase, IPropertyDialog
	{
        private const string mcsResourceName = "Helper.Resources.RuntimeLicenseInfoDialog";
        LicenseInformationNode _licenseInformationNode = null;

        #region IPropertyDialog Member

        public string Caption
        {
            get { return GetText("grpStandard"); }
		}

        public object DataSource
        {
            set 
            {
                // Reset before the type check so counts from a previously shown node never remain;
                // they stay "?" until Refresh.
                lblChannelValue.Text = "?";
                lblInternalVarsValue.Text = "?";
                lblPowertagsValue.Text = "?";
                lblLicenseValue.Text = "?";
                _licenseInformationNode = value as LicenseInformationNode;
                if(_licenseInformationNode != null)
                {
                    // Clearing and hiding the error and showing the panel undoes the state a
                    // failed RefreshMe left behind.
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
                ((MelveLor.Development.PropertyObjectBase)_licenseInformationNode).ApplyChanges();
            }
        }
        #endregion

        private void RefreshMe()
        {
            try
            {
                // The true call is paired with the false call in finally, so it is reversed on
                // success and on failure alike.
                CGlobal.ShowMousePointer(true);

                // If no node was assigned, this line throws NullReferenceException, which the
                // catch below turns into the error display.
                DataAccessService dataAccessService = DataAccessService.GetDataAccessService(_licenseInformationNode.Project.Communicator);
                PowerTagInfo info = dataAccessService.GetPowerTagInfo();
                lblChannelValue.Text = info.ChannelCount.ToString();
                lblPowertagsValue.Text = info.ExternalVarsCount.ToString();
                lblInternalVarsValue.Text = info.InternalVarsCount.ToString();
                // Example: 1200 external and 300 internal variables give max 1200, which is above
                // 1000 and so maps to 2000. That number is passed as text into the localized
                // lblLicenseValue string.
                lblLicenseValue.Text = GetText("lblLicenseValue", GetLicenseType(Math.Max(info.ExternalVarsCount, info.InternalVarsCount)).ToString());
            }
            catch (Exception ex)
            {
                panel1.Visible = false;
                // Shows the outer message, plus " : " and the inner message when an inner
                // exception exists; only one level is reported.
                lblError.Text = (ex.InnerException == null) ? ex.Message : ex.Message + " : " + ex.InnerException.Message;
                lblError.Visible = true;
            }
            finally
            {
                CGlobal.ShowMousePointer(false);
            }
        }

        /// <summary>
        /// Maps a variable count to the next license size using strict "greater than" thresholds.
        /// Examples: 1000 gives 1000, 1001 gives 2000, 10001 gives 64000, and 0 or any negative
        /// count gives 250. Counts above 64000 still return 64000.
        /// </summary>
        private int GetLicenseType(int varCount)
        {
            if (varCount > 10000)
                return 64000;
            else if (varCount > 4000)
                return 10000;
            else if (varCount > 2000)
                return 4000;
            else if (varCount > 1000)
                return 2000;
            // Starting a new if here does not change the result, because every earlier branch
            // returns.
            if (varCount > 500)
                return 1000;
            else if (varCount > 250)
                return 500;
            return 250; // Runtime in any case requires a license for 250 powertags (minimum size)
        }
        #region Events
        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            // Counts are queried only on this click, never when DataSource is assigned.
            RefreshMe();
        }
        #endregion

        #region Constructor, Destructor

        public LicenseInformations()
        {
			InitializeComponent();
            CreateEvents();
		}

        private void DisposeObjects(bool disposing)
        {
            // we simply take a point to the object, so we do not need to think abot disposing it
            if (disposing)
            {
                // Detaches the Refresh click handler when disposing is true; with false nothing
                // happens.
                DeleteEvents();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Events
        private void CreateEvents()
        {
            // Runs from the constructor after InitializeComponent, which is what creates
            // btnRefresh.
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
        }

        private void DeleteEvents()
        {
            this.btnRefresh.Click -= new System.EventHandler(this.btnRefresh_Click);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// panel1 groups the caption/value label pairs; lblError has the same location and size as
        /// panel1, so switching their Visible flags swaps the figures for the error text.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRuntimeValue = new System.Windows.Forms.Label();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.lblRuntime = new System.Windows.Forms.Label();
            this.lblLicenseValue = new System.Windows.Forms.Label();
            this.lblInternalVarsValue = new System.Windows.Forms.Label();
            this.lblPowertagsValue = new System.Windows.Forms.Label();
            this.lblChannelValue = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.lblInternalVars = new System.Windows.Forms.Label();
            this.lblPowertags = new System.Windows.Forms.Label();
            this.lblChannels = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblProjectNameValue = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRuntimeValue
            // 
            this.lblRuntimeValue.Location = new System.Drawing.Point(276, 22);
            this.lblRuntimeValue.Name = "lblRuntimeValue";
            this.lblRuntimeValue.Size = new System.Drawing.Size(317, 13);
            this.lblRuntimeValue.TabIndex = 3;
            this.lblRuntimeValue.Text = "Standard";
            this.lblRuntimeValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProjectName
            // 
            this.lblProjectName.Location = new System.Drawing.Point(3, 3);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(271, 13);
            this.lblProjectName.TabIndex = 0;
            this.lblProjectName.Text = "_Name";
            this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRuntime
            // 
            this.lblRuntime.Location = new System.Drawing.Point(3, 22);
            this.lblRuntime.Name = "lblRuntime";
            this.lblRuntime.Size = new System.Drawing.Size(271, 13);
            this.lblRuntime.TabIndex = 2;
            this.lblRuntime.Text = "_Laufzeit:";
            this.lblRuntime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLicenseValue
            // 
            this.lblLicenseValue.AutoSize = true;
            this.lblLicenseValue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicenseValue.Location = new System.Drawing.Point(276, 107);
            this.lblLicenseValue.Name = "lblLicenseValue";
            this.lblLicenseValue.Size = new System.Drawing.Size(88, 14);
            this.lblLicenseValue.TabIndex = 11;
            this.lblLicenseValue.Text = "250 Powertags";
            this.lblLicenseValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInternalVarsValue
            // 
            this.lblInternalVarsValue.Location = new System.Drawing.Point(276, 80);
            this.lblInternalVarsValue.Name = "lblInternalVarsValue";
            this.lblInternalVarsValue.Size = new System.Drawing.Size(317, 13);
            this.lblInternalVarsValue.TabIndex = 9;
            this.lblInternalVarsValue.Text = "0";
            this.lblInternalVarsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPowertagsValue
            // 
            this.lblPowertagsValue.Location = new System.Drawing.Point(276, 60);
            this.lblPowertagsValue.Name = "lblPowertagsValue";
            this.lblPowertagsValue.Size = new System.Drawing.Size(317, 13);
            this.lblPowertagsValue.TabIndex = 7;
            this.lblPowertagsValue.Text = "0";
            this.lblPowertagsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblChannelValue
            // 
            this.lblChannelValue.Location = new System.Drawing.Point(276, 41);
            this.lblChannelValue.Name = "lblChannelValue";
            this.lblChannelValue.Size = new System.Drawing.Size(317, 13);
            this.lblChannelValue.TabIndex = 5;
            this.lblChannelValue.Text = "0";
            this.lblChannelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLicense
            // 
            this.lblLicense.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicense.Location = new System.Drawing.Point(3, 106);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(271, 16);
            this.lblLicense.TabIndex = 10;
            this.lblLicense.Text = "_Nächstmögliche Lizenzierungsvariante:";
            this.lblLicense.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInternalVars
            // 
            this.lblInternalVars.Location = new System.Drawing.Point(3, 80);
            this.lblInternalVars.Name = "lblInternalVars";
            this.lblInternalVars.Size = new System.Drawing.Size(271, 13);
            this.lblInternalVars.TabIndex = 8;
            this.lblInternalVars.Text = "_interne Variablen:";
            this.lblInternalVars.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPowertags
            // 
            this.lblPowertags.Location = new System.Drawing.Point(3, 60);
            this.lblPowertags.Name = "lblPowertags";
            this.lblPowertags.Size = new System.Drawing.Size(271, 13);
            this.lblPowertags.TabIndex = 6;
            this.lblPowertags.Text = "_Powertags:";
            this.lblPowertags.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblChannels
            // 
            this.lblChannels.Location = new System.Drawing.Point(3, 41);
            this.lblChannels.Name = "lblChannels";
            this.lblChannels.Size = new System.Drawing.Size(271, 13);
            this.lblChannels.TabIndex = 4;
            this.lblChannels.Text = "_Aktive Kommunikationskanäle:";
            this.lblChannels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(-1, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(323, 19);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "_Informationen zur  Laufzeitlizenzierung";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProjectNameValue
            // 
            this.lblProjectNameValue.BackColor = System.Drawing.Color.Transparent;
            this.lblProjectNameValue.Location = new System.Drawing.Point(276, 3);
            this.lblProjectNameValue.Name = "lblProjectNameValue";
            this.lblProjectNameValue.Size = new System.Drawing.Size(317, 13);
            this.lblProjectNameValue.TabIndex = 1;
            this.lblProjectNameValue.Text = "_";
            // 
            // lblError
            // 
            this.lblError.Location = new System.Drawing.Point(0, 25);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(595, 125);
            this.lblError.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblProjectNameValue);
            this.panel1.Controls.Add(this.lblChannels);
            this.panel1.Controls.Add(this.lblPowertags);
            this.panel1.Controls.Add(this.lblInternalVars);
            this.panel1.Controls.Add(this.lblRuntimeValue);
            this.panel1.Controls.Add(this.lblLicense);
            this.panel1.Controls.Add(this.lblProjectName);
            this.panel1.Controls.Add(this.lblChannelValue);
            this.panel1.Controls.Add(this.lblRuntime);
            this.panel1.Controls.Add(this.lblPowertagsValue);
            this.panel1.Controls.Add(this.lblLicenseValue);
            this.panel1.Controls.Add(this.lblInternalVarsValue);
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(595, 125);
            this.panel1.TabIndex = 1;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(279, 153);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(86, 23);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "_Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // LicenseInformations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblError);
            this.Name = "LicenseInformations";
            this.Size = new System.Drawing.Size(597, 178);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Stays null because InitializeComponent does not assign it, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblRuntimeValue;
        private System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.Label lblRuntime;
        private System.Windows.Forms.Label lblLicenseValue;
        private System.Windows.Forms.Label lblInternalVarsValue;
        private System.Windows.Forms.Label lblPowertagsValue;
        private System.Windows.Forms.Label lblChannelValue;
        private System.Windows.Forms.Label lblLicense;
        private System.Windows.Forms.Label lblInternalVars;
        private System.Windows.Forms.Label lblPowertags;
        private System.Windows.Forms.Label lblChannels;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblProjectNameValue;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnRefresh;
	}
}
