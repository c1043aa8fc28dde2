/*
 * Shows the settings of a RuntimeConfigurationNode in check boxes and edit controls on a Windows
 * Forms property page, and writes each edit straight back to that node. Setting DataSource first
 * unhooks the change handlers, copies the node's values into the controls and then hooks the
 * handlers again, so loading values never writes them back. Each handler finds out which control
 * fired and sets the matching node property; leaving the page calls SaveData, which asks the node
 * to apply its changes. A separate handler, attached for the page's whole life, enables the
 * password field only while its check box is checked. Callers can hide or disable some controls by
 * passing key strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    /// <summary>
    /// Property page for the runtime configuration.
    /// </summary>
    public class Configuration : PropertyDialogBase, IPropertyDialog
    {
        #region Member Variables

        /// <summary>
        /// The node being edited; null until DataSource receives a RuntimeConfigurationNode, and
        /// reset to null when any other object is assigned.
        /// </summary>
        private RuntimeConfigurationNode _config = null;
        private System.Windows.Forms.Label lblIdletimeUnit;
        private System.Windows.Forms.Label lblCycleTimeUnit;
        private MelveLor.Development.EditControl.EditControl numIdletime;
        private System.Windows.Forms.Label lblIdletime;
        private MelveLor.Development.EditControl.EditControl numCycleTime;
        private System.Windows.Forms.Label lblCycleTime;
        private System.Windows.Forms.CheckBox chkDisableStartStopExit;
        private System.Windows.Forms.CheckBox chkDisableItemDialog;
        private System.Windows.Forms.CheckBox chkDisableConfiguration;
        private System.Windows.Forms.CheckBox chkPasswordForWriteAccess;
        /// <summary>
        /// Bound to the node's EncryptRuntimeData property.
        /// </summary>
        private System.Windows.Forms.CheckBox chkCyreptData;
        private MelveLor.Development.EditControl.EditControl txtPasswordForWriteAccess;
        private System.Windows.Forms.Label lblWaitTimeToMelveLorUnit;
        /// <summary>
        /// Bound to the node's VW32DriverIdleTime property; its unit label shows seconds.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numWaitTimeToMelveLor;
        private System.Windows.Forms.CheckBox chkReadAllItemsOnStart;
        private System.Windows.Forms.Label lblWaitTimeToMelveLor;
        private MelveLor.Development.Seperator sepTimeConfiguration;
        private MelveLor.Development.Seperator sepVWEManager;
        private MelveLor.Development.Seperator sepRuntimeData;
        private MelveLor.Development.Seperator sepCommunication;
        private System.Windows.Forms.CheckBox chkOneThreadPerClient;
        private System.Windows.Forms.CheckBox chkStorageWithNames;
        private System.Windows.Forms.CheckBox chkAllowAccessRaldeRenOPCUAServer;
        private MelveLor.Development.Seperator sepRaldeRenCertificate;
        /// <summary>
        /// Bound to the node's CertificateValidTime property; its unit label shows days.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numRaldeRenCertificate;
        private System.Windows.Forms.Label lblRaldeRenCertificateUnit;
        private System.Windows.Forms.Label lblRaldeRenCertificate;
        private System.Windows.Forms.CheckBox chkProjectServerExtensionsEnabled;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// constructor
        /// </summary>
        public Configuration()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must follow InitializeComponent, because the check box it subscribes to is only
            // created there.
            CreateEvents();
		}

        /// <summary>
        /// Unhooks every handler this class attached when disposing is true; with false it does
        /// nothing.
        /// </summary>
        private void DisposeObjects(Boolean disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            // Kept apart from the grid refresh handlers so the password field still follows its
            // check box while DataSource is loading values.
            chkPasswordForWriteAccess.CheckedChanged += chkPasswordForWriteAccess_CheckedChanged;            
        }

        private void DeleteEvents()
        {
            chkPasswordForWriteAccess.CheckedChanged -= chkPasswordForWriteAccess_CheckedChanged;
            // Removing a handler that was never added is a no-op in C#, so this is fine even if no
            // data source was ever set.
            DeleteGridRefreshEvents();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Matching is exact and case-sensitive, and unknown keys are ignored. Only the edit
        /// controls are hidden, so their labels and unit labels stay visible. Controls without a
        /// case here, such as the certificate time, cannot be hidden this way. A null array makes
        /// the foreach throw.
        /// </summary>
        internal void SetControlsInvisible(string[] invisibleControls)
        {
            foreach (string control in invisibleControls)
            {
                switch(control)
                {
                    case "CycleTime":
                        numCycleTime.Visible = false;
                        break;

                    case "Idletime":
                        numIdletime.Visible = false;
                        break;

                    case "DisableConfiguration":
                        chkDisableConfiguration.Visible = false;
                        break;

                    case "DisableItemDialog":
                        chkDisableItemDialog.Visible = false;
                        break;

                    case "DisableStartStopExit":
                        chkDisableStartStopExit.Visible = false;
                        break;

                    case "WaitTimeToMelveLor":
                        numWaitTimeToMelveLor.Visible = false;
                        break;

                    case "ReadAllItemsOnStart":
                        chkReadAllItemsOnStart.Visible = false;
                        break;

                    case "CyreptData":
                        chkCyreptData.Visible = false;
                        break;

                    // This one key hides both the check box and the password field.
                    case "PasswordForWriteAccess":
                        chkPasswordForWriteAccess.Visible = false;
                        txtPasswordForWriteAccess.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys and rules as SetControlsInvisible but clears Enabled instead. A later
        /// DataSource load or a click on the password check box can enable the password field
        /// again.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "CycleTime":
                        numCycleTime.Enabled = false;
                        break;
                    case "Idletime":
                        numIdletime.Enabled = false;
                        break;

                    case "DisableConfiguration":
                        chkDisableConfiguration.Enabled = false;
                        break;

                    case "DisableItemDialog":
                        chkDisableItemDialog.Enabled = false;
                        break;

                    case "DisableStartStopExit":
                        chkDisableStartStopExit.Enabled = false;
                        break;

                    case "WaitTimeToMelveLor":
                        numWaitTimeToMelveLor.Enabled = false;
                        break;

                    case "ReadAllItemsOnStart":
                        chkReadAllItemsOnStart.Enabled = false;
                        break;

                    case "CyreptData":
                        chkCyreptData.Enabled = false;
                        break;

                    case "PasswordForWriteAccess":
                        chkPasswordForWriteAccess.Enabled = false;
                        txtPasswordForWriteAccess.Enabled = false;
                        break;
                }
            }
        }
        #endregion

        #region IPropertyPage

        /// <summary>
        /// The page title comes from the text lookup in the base class, using the key
        /// "grpStandard".
        /// </summary>
        public string Caption
        {
            get 
            {
                return GetMyText("grpStandard"); 
            }
        }

        /// <summary>
        /// Write-only. A value that is not a RuntimeConfigurationNode, null included, leaves the
        /// page with no node and its handlers detached.
        /// </summary>
        public object DataSource
        {
            set
            {
                _config = value as RuntimeConfigurationNode;
                // Unhook first so the assignments below do not fire the handlers and write each
                // value back to the node. This also means handlers never run while _config is
                // null, and repeated loads do not subscribe twice.
                DeleteGridRefreshEvents();
                if (_config != null)
                {
                    InitMe();
                    numCycleTime.Value = _config.MainCycle;
                    numIdletime.Value = _config.IdleTime;
                    chkDisableConfiguration.Checked = _config.DisableConfigurationDialog;
                    chkDisableItemDialog.Checked = _config.DisableVariablesDialog;
                    chkDisableStartStopExit.Checked = _config.DisableStartStopExitMenu;
                    chkAllowAccessRaldeRenOPCUAServer.Checked = _config.AllowAccessRaldeRenOPCUAServer;
                    numWaitTimeToMelveLor.Value = _config.VW32DriverIdleTime;
                    chkReadAllItemsOnStart.Checked = _config.ReadAllItemsOnStartUp;
                    chkStorageWithNames.Checked = _config.StorageWithNames;
                    chkCyreptData.Checked = _config.EncryptRuntimeData;
                    // Convert.ToString returns an empty string for null, so the length test below
                    // works when no password is stored.
                    txtPasswordForWriteAccess.Value = CGlobal.GetStringValue(_config.RuntimeDataEncryptionPassword);
                    // The box is only checked when a password exists. An empty password leaves the
                    // box in whatever state it had before.
                    if (Convert.ToString(txtPasswordForWriteAccess.Value).Length > 0)
                    {
                        chkPasswordForWriteAccess.Checked = true;
                    }
                    // Called directly because checking the box fires its handler only if the state
                    // actually changed, for example when it was already checked from an earlier
                    // load.
                    EnablePasswordForWriteAccess(chkPasswordForWriteAccess.Checked);
                    chkOneThreadPerClient.Checked = _config.OneThreadPerClient;
                    numRaldeRenCertificate.Value = _config.CertificateValidTime;
                    chkProjectServerExtensionsEnabled.Checked = _config.ProjectServerExtensionsEnabled;
                    // Hooked only after every control holds the node's value, so from here on only
                    // user edits reach the node.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The edits are already on the node, property by property, through the handlers. This
        /// hands them to the node's ApplyChanges, and does nothing when no node is set.
        /// </summary>
        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }

        #endregion

        #region Local Functions

        private void InitMe()
		{
		}

        /// <summary>
        /// Passes through to the base class GetText lookup.
        /// </summary>
        private string GetMyText(string name)
        {
            return (GetText(name));
		}
        #endregion

        #region chkPasswordForWriteAccess
        private void chkPasswordForWriteAccess_CheckedChanged(object sender, EventArgs e)
        {
            // Any state other than Checked disables the password field.
            if (chkPasswordForWriteAccess.CheckState == CheckState.Checked)
            {
                EnablePasswordForWriteAccess(true);
            }
            else
            {
                EnablePasswordForWriteAccess(false);
            }
        }

        private void EnablePasswordForWriteAccess(bool enable)
        {
            txtPasswordForWriteAccess.Enabled = enable;
        }

        #endregion

        /// <summary>
        /// Save data on leave
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            // Runs before base.OnLeave, which raises the Leave event, so the node has applied its
            // changes before Leave subscribers see it.
            SaveData();
            base.OnLeave(e);
        }

        #region GridRefresh

        /// <summary>
        /// Must mirror DeleteGridRefreshEvents one for one. A control added here and not removed
        /// there would be subscribed twice after the next DataSource load.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            chkCyreptData.CheckedChanged += CheckBoxChanged;
            chkDisableConfiguration.CheckedChanged += CheckBoxChanged;
            chkDisableItemDialog.CheckedChanged += CheckBoxChanged;
            chkDisableStartStopExit.CheckedChanged += CheckBoxChanged;
            // CheckBoxChanged has no branch for this box, so toggling it writes nothing to the
            // node. Only edits to the password field change the stored password.
            chkPasswordForWriteAccess.CheckedChanged += CheckBoxChanged;
            chkReadAllItemsOnStart.CheckedChanged += CheckBoxChanged;
            chkOneThreadPerClient.CheckedChanged += CheckBoxChanged;
            chkStorageWithNames.CheckedChanged += CheckBoxChanged;
            chkAllowAccessRaldeRenOPCUAServer.CheckedChanged += CheckBoxChanged;
            chkProjectServerExtensionsEnabled.CheckedChanged += CheckBoxChanged;
            txtPasswordForWriteAccess.ValueChanged += TextBoxChanged;
            numCycleTime.ValueChanged += TextBoxChanged;
            numIdletime.ValueChanged += TextBoxChanged;
            numWaitTimeToMelveLor.ValueChanged += TextBoxChanged;
            numRaldeRenCertificate.ValueChanged += TextBoxChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            chkCyreptData.CheckedChanged -= CheckBoxChanged;
            chkDisableConfiguration.CheckedChanged -= CheckBoxChanged;
            chkDisableItemDialog.CheckedChanged -= CheckBoxChanged;
            chkDisableStartStopExit.CheckedChanged -= CheckBoxChanged;
            chkPasswordForWriteAccess.CheckedChanged -= CheckBoxChanged;
            chkReadAllItemsOnStart.CheckedChanged -= CheckBoxChanged;
            chkOneThreadPerClient.CheckedChanged -= CheckBoxChanged;
            chkStorageWithNames.CheckedChanged -= CheckBoxChanged;
            chkAllowAccessRaldeRenOPCUAServer.CheckedChanged -= CheckBoxChanged;
            chkProjectServerExtensionsEnabled.CheckedChanged -= CheckBoxChanged;
            txtPasswordForWriteAccess.ValueChanged -= TextBoxChanged;
            numCycleTime.ValueChanged -= TextBoxChanged;
            numIdletime.ValueChanged -= TextBoxChanged;
            numWaitTimeToMelveLor.ValueChanged -= TextBoxChanged;
            numRaldeRenCertificate.ValueChanged -= TextBoxChanged;
        }

        /// <summary>
        /// Finds the sending control by reference comparison. Assumes _config is non-null, which
        /// holds because these handlers are attached only after a non-null node is loaded.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;
            if (tb != null)
            {
                if (tb == txtPasswordForWriteAccess)
                {
                    // The cast needs Value to be a string or null; any other type throws
                    // InvalidCastException.
                    _config.RuntimeDataEncryptionPassword = (string)tb.Value;
                }
                else if (tb == numCycleTime)
                {
                    _config.MainCycle = CGlobal.GetNumericValue(tb.Value, 0);
                }
                else if (tb == numIdletime)
                {
                    _config.IdleTime = CGlobal.GetNumericValue(tb.Value, 0);
                }
                else if (tb == numWaitTimeToMelveLor)
                {
                    _config.VW32DriverIdleTime = CGlobal.GetNumericValue(tb.Value, 0);
                }
                else if (tb == numRaldeRenCertificate)
                {
                    // Passes 1825 as the second argument to GetNumericValue, where the other
                    // numeric fields pass 0.
                    _config.CertificateValidTime = CGlobal.GetNumericValue(tb.Value, 1825);
                }
            }
        }

        /// <summary>
        /// Uses the same dispatch by reference as TextBoxChanged, writing the box's Checked value
        /// to the node property that goes with it.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chkB = sender as CheckBox;
            if (chkB != null)
            {
                if (chkB == chkCyreptData)
                {
                    _config.EncryptRuntimeData = chkB.Checked;
                }
                else if (chkB == chkDisableConfiguration)
                {
                    _config.DisableConfigurationDialog = chkB.Checked;
                }
                else if (chkB == chkDisableItemDialog)
                {
                    _config.DisableVariablesDialog = chkB.Checked;
                }
                else if (chkB == chkDisableStartStopExit)
                {
                    _config.DisableStartStopExitMenu = chkB.Checked;
                }
                else if (chkB == chkReadAllItemsOnStart)
                {
                    _config.ReadAllItemsOnStartUp = chkB.Checked;
                }
                else if (chkB == chkOneThreadPerClient)
                {
                    _config.OneThreadPerClient = chkB.Checked;
                }
                else if (chkB == chkStorageWithNames)
                {
                    _config.StorageWithNames = chkB.Checked;
                }
                else if (chkB == chkAllowAccessRaldeRenOPCUAServer)
                {
                    _config.AllowAccessRaldeRenOPCUAServer = chkB.Checked;
                }
                else if (chkB == chkProjectServerExtensionsEnabled)
                {
                    _config.ProjectServerExtensionsEnabled = chkB.Checked;
                }
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the event unhooking in DisposeObjects
            // is separate from this method.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Called for both values of disposing so the base control can release its own
            // resources.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblIdletimeUnit = new System.Windows.Forms.Label();
            this.lblCycleTimeUnit = new System.Windows.Forms.Label();
            this.lblIdletime = new System.Windows.Forms.Label();
            this.lblCycleTime = new System.Windows.Forms.Label();
            this.chkDisableStartStopExit = new System.Windows.Forms.CheckBox();
            this.chkDisableItemDialog = new System.Windows.Forms.CheckBox();
            this.chkDisableConfiguration = new System.Windows.Forms.CheckBox();
            this.txtPasswordForWriteAccess = new MelveLor.Development.EditControl.EditControl();
            this.chkPasswordForWriteAccess = new System.Windows.Forms.CheckBox();
            this.chkCyreptData = new System.Windows.Forms.CheckBox();
            this.lblWaitTimeToMelveLorUnit = new System.Windows.Forms.Label();
            this.chkReadAllItemsOnStart = new System.Windows.Forms.CheckBox();
            this.lblWaitTimeToMelveLor = new System.Windows.Forms.Label();
            this.numWaitTimeToMelveLor = new MelveLor.Development.EditControl.EditControl();
            this.numIdletime = new MelveLor.Development.EditControl.EditControl();
            this.numCycleTime = new MelveLor.Development.EditControl.EditControl();
            this.sepCommunication = new MelveLor.Development.Seperator();
            this.sepRuntimeData = new MelveLor.Development.Seperator();
            this.sepVWEManager = new MelveLor.Development.Seperator();
            this.sepTimeConfiguration = new MelveLor.Development.Seperator();
            this.chkOneThreadPerClient = new System.Windows.Forms.CheckBox();
            this.chkStorageWithNames = new System.Windows.Forms.CheckBox();
            this.chkAllowAccessRaldeRenOPCUAServer = new System.Windows.Forms.CheckBox();
            this.sepRaldeRenCertificate = new MelveLor.Development.Seperator();
            this.numRaldeRenCertificate = new MelveLor.Development.EditControl.EditControl();
            this.lblRaldeRenCertificateUnit = new System.Windows.Forms.Label();
            this.lblRaldeRenCertificate = new System.Windows.Forms.Label();
            this.chkProjectServerExtensionsEnabled = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasswordForWriteAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWaitTimeToMelveLor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIdletime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCycleTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRaldeRenCertificate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIdletimeUnit
            // 
            this.lblIdletimeUnit.AutoSize = true;
            this.lblIdletimeUnit.Location = new System.Drawing.Point(224, 44);
            this.lblIdletimeUnit.Name = "lblIdletimeUnit";
            this.lblIdletimeUnit.Size = new System.Drawing.Size(26, 13);
            this.lblIdletimeUnit.TabIndex = 6;
            this.lblIdletimeUnit.Text = "[ms]";
            this.lblIdletimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCycleTimeUnit
            // 
            this.lblCycleTimeUnit.AutoSize = true;
            this.lblCycleTimeUnit.Location = new System.Drawing.Point(224, 20);
            this.lblCycleTimeUnit.Name = "lblCycleTimeUnit";
            this.lblCycleTimeUnit.Size = new System.Drawing.Size(26, 13);
            this.lblCycleTimeUnit.TabIndex = 3;
            this.lblCycleTimeUnit.Text = "[ms]";
            this.lblCycleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIdletime
            // 
            this.lblIdletime.Location = new System.Drawing.Point(42, 42);
            this.lblIdletime.Name = "lblIdletime";
            this.lblIdletime.Size = new System.Drawing.Size(69, 16);
            this.lblIdletime.TabIndex = 4;
            this.lblIdletime.Text = "_Pausenzeit";
            this.lblIdletime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCycleTime
            // 
            this.lblCycleTime.Location = new System.Drawing.Point(42, 18);
            this.lblCycleTime.Name = "lblCycleTime";
            this.lblCycleTime.Size = new System.Drawing.Size(69, 16);
            this.lblCycleTime.TabIndex = 1;
            this.lblCycleTime.Text = "_Zykluszeit";
            this.lblCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkDisableStartStopExit
            // 
            this.chkDisableStartStopExit.AutoSize = true;
            this.chkDisableStartStopExit.Location = new System.Drawing.Point(113, 116);
            this.chkDisableStartStopExit.Name = "chkDisableStartStopExit";
            this.chkDisableStartStopExit.Size = new System.Drawing.Size(181, 17);
            this.chkDisableStartStopExit.TabIndex = 10;
            this.chkDisableStartStopExit.Text = "_Start/Stop/Beenden deaktiviert";
            this.chkDisableStartStopExit.UseVisualStyleBackColor = true;
            // 
            // chkDisableItemDialog
            // 
            this.chkDisableItemDialog.AutoSize = true;
            this.chkDisableItemDialog.Location = new System.Drawing.Point(113, 98);
            this.chkDisableItemDialog.Name = "chkDisableItemDialog";
            this.chkDisableItemDialog.Size = new System.Drawing.Size(156, 17);
            this.chkDisableItemDialog.TabIndex = 9;
            this.chkDisableItemDialog.Text = "_Variablendialog deaktiviert";
            this.chkDisableItemDialog.UseVisualStyleBackColor = true;
            // 
            // chkDisableConfiguration
            // 
            this.chkDisableConfiguration.AutoSize = true;
            this.chkDisableConfiguration.Location = new System.Drawing.Point(113, 80);
            this.chkDisableConfiguration.Name = "chkDisableConfiguration";
            this.chkDisableConfiguration.Size = new System.Drawing.Size(146, 17);
            this.chkDisableConfiguration.TabIndex = 8;
            this.chkDisableConfiguration.Text = "_Konfiguration deaktiviert";
            this.chkDisableConfiguration.UseVisualStyleBackColor = true;
            // 
            // txtPasswordForWriteAccess
            // 
            this.txtPasswordForWriteAccess.LimitMax = 255D;
            this.txtPasswordForWriteAccess.Location = new System.Drawing.Point(271, 221);
            this.txtPasswordForWriteAccess.Name = "txtPasswordForWriteAccess";
            this.txtPasswordForWriteAccess.PasswordChar = '*';
            this.txtPasswordForWriteAccess.Size = new System.Drawing.Size(108, 20);
            this.txtPasswordForWriteAccess.TabIndex = 17;
            this.txtPasswordForWriteAccess.Text = "txtPasswordForWriteAccess";
            // 
            // chkPasswordForWriteAccess
            // 
            this.chkPasswordForWriteAccess.AutoSize = true;
            this.chkPasswordForWriteAccess.Location = new System.Drawing.Point(113, 222);
            this.chkPasswordForWriteAccess.Name = "chkPasswordForWriteAccess";
            this.chkPasswordForWriteAccess.Size = new System.Drawing.Size(157, 17);
            this.chkPasswordForWriteAccess.TabIndex = 16;
            this.chkPasswordForWriteAccess.Text = "_Passwort für Schreibzugriff";
            this.chkPasswordForWriteAccess.UseVisualStyleBackColor = true;
            // 
            // chkCyreptData
            // 
            this.chkCyreptData.AutoSize = true;
            this.chkCyreptData.Location = new System.Drawing.Point(113, 184);
            this.chkCyreptData.Name = "chkCyreptData";
            this.chkCyreptData.Size = new System.Drawing.Size(125, 17);
            this.chkCyreptData.TabIndex = 14;
            this.chkCyreptData.Text = "_Datenverschlüsseln";
            this.chkCyreptData.UseVisualStyleBackColor = true;
            // 
            // lblWaitTimeToMelveLorUnit
            // 
            this.lblWaitTimeToMelveLorUnit.AutoSize = true;
            this.lblWaitTimeToMelveLorUnit.Location = new System.Drawing.Point(555, 37);
            this.lblWaitTimeToMelveLorUnit.Name = "lblWaitTimeToMelveLorUnit";
            this.lblWaitTimeToMelveLorUnit.Size = new System.Drawing.Size(18, 13);
            this.lblWaitTimeToMelveLorUnit.TabIndex = 21;
            this.lblWaitTimeToMelveLorUnit.Text = "[s]";
            this.lblWaitTimeToMelveLorUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkReadAllItemsOnStart
            // 
            this.chkReadAllItemsOnStart.AutoSize = true;
            this.chkReadAllItemsOnStart.Location = new System.Drawing.Point(444, 63);
            this.chkReadAllItemsOnStart.Name = "chkReadAllItemsOnStart";
            this.chkReadAllItemsOnStart.Size = new System.Drawing.Size(169, 17);
            this.chkReadAllItemsOnStart.TabIndex = 22;
            this.chkReadAllItemsOnStart.Text = "_Alle Items beim Start 1x lesen";
            this.chkReadAllItemsOnStart.UseVisualStyleBackColor = true;
            // 
            // lblWaitTimeToMelveLor
            // 
            this.lblWaitTimeToMelveLor.Location = new System.Drawing.Point(444, 17);
            this.lblWaitTimeToMelveLor.Name = "lblWaitTimeToMelveLor";
            this.lblWaitTimeToMelveLor.Size = new System.Drawing.Size(182, 14);
            this.lblWaitTimeToMelveLor.TabIndex = 19;
            this.lblWaitTimeToMelveLor.Text = "_Wartezeit auf MelveLor- Start";
            // 
            // numWaitTimeToMelveLor
            // 
            this.numWaitTimeToMelveLor.DataType = MelveLor.Development.EditControl.DataTypes.LongInt;
            this.numWaitTimeToMelveLor.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitMinMax;
            this.numWaitTimeToMelveLor.LimitMax = 2147483647D;
            this.numWaitTimeToMelveLor.Location = new System.Drawing.Point(444, 34);
            this.numWaitTimeToMelveLor.MaxLength = 9;
            this.numWaitTimeToMelveLor.Name = "numWaitTimeToMelveLor";
            this.numWaitTimeToMelveLor.Size = new System.Drawing.Size(108, 20);
            this.numWaitTimeToMelveLor.TabIndex = 20;
            this.numWaitTimeToMelveLor.Text = "numWaitTimeToMelveLor";
            // 
            // numIdletime
            // 
            this.numIdletime.DataType = MelveLor.Development.EditControl.DataTypes.LongInt;
            this.numIdletime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitMinMax;
            this.numIdletime.LimitMax = 2147483647D;
            this.numIdletime.Location = new System.Drawing.Point(113, 41);
            this.numIdletime.MaxLength = 9;
            this.numIdletime.Name = "numIdletime";
            this.numIdletime.Size = new System.Drawing.Size(108, 20);
            this.numIdletime.TabIndex = 5;
            this.numIdletime.Text = "numIdletime";
            // 
            // numCycleTime
            // 
            this.numCycleTime.DataType = MelveLor.Development.EditControl.DataTypes.LongInt;
            this.numCycleTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitMinMax;
            this.numCycleTime.LimitMax = 2147483647D;
            this.numCycleTime.LimitMin = 10D;
            this.numCycleTime.Location = new System.Drawing.Point(113, 17);
            this.numCycleTime.MaxLength = 9;
            this.numCycleTime.Name = "numCycleTime";
            this.numCycleTime.Size = new System.Drawing.Size(108, 20);
            this.numCycleTime.TabIndex = 2;
            this.numCycleTime.Text = "numCycleTime";
            // 
            // sepCommunication
            // 
            this.sepCommunication.Location = new System.Drawing.Point(402, 0);
            this.sepCommunication.Name = "sepCommunication";
            this.sepCommunication.Size = new System.Drawing.Size(294, 13);
            this.sepCommunication.TabIndex = 18;
            this.sepCommunication.Text = "_Kommunikation";
            // 
            // sepRuntimeData
            // 
            this.sepRuntimeData.Location = new System.Drawing.Point(0, 170);
            this.sepRuntimeData.Name = "sepRuntimeData";
            this.sepRuntimeData.Size = new System.Drawing.Size(385, 13);
            this.sepRuntimeData.TabIndex = 13;
            this.sepRuntimeData.Text = "_Laufzeitdaten";
            // 
            // sepVWEManager
            // 
            this.sepVWEManager.Location = new System.Drawing.Point(0, 67);
            this.sepVWEManager.Name = "sepVWEManager";
            this.sepVWEManager.Size = new System.Drawing.Size(385, 13);
            this.sepVWEManager.TabIndex = 7;
            this.sepVWEManager.Text = "_VWEManager";
            // 
            // sepTimeConfiguration
            // 
            this.sepTimeConfiguration.Location = new System.Drawing.Point(0, 0);
            this.sepTimeConfiguration.Name = "sepTimeConfiguration";
            this.sepTimeConfiguration.Size = new System.Drawing.Size(385, 13);
            this.sepTimeConfiguration.TabIndex = 0;
            this.sepTimeConfiguration.Text = "_Zeiteinstellungen";
            // 
            // chkOneThreadPerClient
            // 
            this.chkOneThreadPerClient.AutoSize = true;
            this.chkOneThreadPerClient.Location = new System.Drawing.Point(444, 83);
            this.chkOneThreadPerClient.Name = "chkOneThreadPerClient";
            this.chkOneThreadPerClient.Size = new System.Drawing.Size(252, 17);
            this.chkOneThreadPerClient.TabIndex = 23;
            this.chkOneThreadPerClient.Text = "_Wertänderungen per Multithreading versenden";
            this.chkOneThreadPerClient.UseVisualStyleBackColor = true;
            // 
            // chkStorageWithNames
            // 
            this.chkStorageWithNames.AutoSize = true;
            this.chkStorageWithNames.Location = new System.Drawing.Point(113, 202);
            this.chkStorageWithNames.Name = "chkStorageWithNames";
            this.chkStorageWithNames.Size = new System.Drawing.Size(270, 17);
            this.chkStorageWithNames.TabIndex = 15;
            this.chkStorageWithNames.Text = "_Daten mit ihrem Namen anstatt der ID abspeichern";
            this.chkStorageWithNames.UseVisualStyleBackColor = true;
            // 
            // chkAllowAccessRaldeRenOPCUAServer
            // 
            this.chkAllowAccessRaldeRenOPCUAServer.AutoSize = true;
            this.chkAllowAccessRaldeRenOPCUAServer.Location = new System.Drawing.Point(113, 134);
            this.chkAllowAccessRaldeRenOPCUAServer.Name = "chkAllowAccessRaldeRenOPCUAServer";
            this.chkAllowAccessRaldeRenOPCUAServer.Size = new System.Drawing.Size(226, 17);
            this.chkAllowAccessRaldeRenOPCUAServer.TabIndex = 11;
            this.chkAllowAccessRaldeRenOPCUAServer.Text = "_Allow access via RaldeRen OPC UA Server";
            this.chkAllowAccessRaldeRenOPCUAServer.UseVisualStyleBackColor = true;
            // 
            // sepRaldeRenCertificate
            // 
            this.sepRaldeRenCertificate.Location = new System.Drawing.Point(402, 170);
            this.sepRaldeRenCertificate.Name = "sepRaldeRenCertificate";
            this.sepRaldeRenCertificate.Size = new System.Drawing.Size(294, 13);
            this.sepRaldeRenCertificate.TabIndex = 25;
            this.sepRaldeRenCertificate.Text = "_RaldeRen Zertifikate";
            // 
            // numRaldeRenCertificate
            // 
            this.numRaldeRenCertificate.DataType = MelveLor.Development.EditControl.DataTypes.LongInt;
            this.numRaldeRenCertificate.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitMinMax;
            this.numRaldeRenCertificate.LimitMax = 2147483647D;
            this.numRaldeRenCertificate.Location = new System.Drawing.Point(441, 221);
            this.numRaldeRenCertificate.MaxLength = 9;
            this.numRaldeRenCertificate.Name = "numRaldeRenCertificate";
            this.numRaldeRenCertificate.Size = new System.Drawing.Size(111, 20);
            this.numRaldeRenCertificate.TabIndex = 27;
            this.numRaldeRenCertificate.Text = "numRaldeRenCertificate";
            // 
            // lblRaldeRenCertificateUnit
            // 
            this.lblRaldeRenCertificateUnit.AutoSize = true;
            this.lblRaldeRenCertificateUnit.Location = new System.Drawing.Point(555, 224);
            this.lblRaldeRenCertificateUnit.Name = "lblRaldeRenCertificateUnit";
            this.lblRaldeRenCertificateUnit.Size = new System.Drawing.Size(38, 13);
            this.lblRaldeRenCertificateUnit.TabIndex = 28;
            this.lblRaldeRenCertificateUnit.Text = "[Tage]";
            this.lblRaldeRenCertificateUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRaldeRenCertificate
            // 
            this.lblRaldeRenCertificate.Location = new System.Drawing.Point(441, 198);
            this.lblRaldeRenCertificate.Name = "lblRaldeRenCertificate";
            this.lblRaldeRenCertificate.Size = new System.Drawing.Size(155, 20);
            this.lblRaldeRenCertificate.TabIndex = 26;
            this.lblRaldeRenCertificate.Text = "_Gültigkeitsdauer";
            this.lblRaldeRenCertificate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkProjectServerExtensionsEnabled
            // 
            this.chkProjectServerExtensionsEnabled.AutoSize = true;
            this.chkProjectServerExtensionsEnabled.Location = new System.Drawing.Point(113, 152);
            this.chkProjectServerExtensionsEnabled.Name = "chkProjectServerExtensionsEnabled";
            this.chkProjectServerExtensionsEnabled.Size = new System.Drawing.Size(205, 17);
            this.chkProjectServerExtensionsEnabled.TabIndex = 12;
            this.chkProjectServerExtensionsEnabled.Text = "_Projektservererweiterung verwenden";
            this.chkProjectServerExtensionsEnabled.UseVisualStyleBackColor = true;
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkProjectServerExtensionsEnabled);
            this.Controls.Add(this.numRaldeRenCertificate);
            this.Controls.Add(this.chkAllowAccessRaldeRenOPCUAServer);
            this.Controls.Add(this.chkOneThreadPerClient);
            this.Controls.Add(this.numWaitTimeToMelveLor);
            this.Controls.Add(this.txtPasswordForWriteAccess);
            this.Controls.Add(this.chkReadAllItemsOnStart);
            this.Controls.Add(this.lblWaitTimeToMelveLor);
            this.Controls.Add(this.chkPasswordForWriteAccess);
            this.Controls.Add(this.chkDisableStartStopExit);
            this.Controls.Add(this.chkCyreptData);
            this.Controls.Add(this.chkDisableItemDialog);
            this.Controls.Add(this.chkDisableConfiguration);
            this.Controls.Add(this.numIdletime);
            this.Controls.Add(this.lblIdletime);
            this.Controls.Add(this.numCycleTime);
            this.Controls.Add(this.lblCycleTime);
            this.Controls.Add(this.chkStorageWithNames);
            this.Controls.Add(this.lblRaldeRenCertificate);
            this.Controls.Add(this.sepTimeConfiguration);
            this.Controls.Add(this.sepCommunication);
            this.Controls.Add(this.sepVWEManager);
            this.Controls.Add(this.sepRuntimeData);
            this.Controls.Add(this.sepRaldeRenCertificate);
            this.Controls.Add(this.lblWaitTimeToMelveLorUnit);
            this.Controls.Add(this.lblIdletimeUnit);
            this.Controls.Add(this.lblCycleTimeUnit);
            this.Controls.Add(this.lblRaldeRenCertificateUnit);
            this.Name = "Configuration";
            this.Size = new System.Drawing.Size(698, 241);
            ((System.ComponentModel.ISupportInitialize)(this.txtPasswordForWriteAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWaitTimeToMelveLor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIdletime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCycleTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRaldeRenCertificate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	    #endregion
    
    }
}
