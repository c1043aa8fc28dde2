/*
 * A WinForms property page that edits a RuntimeConfigurationNode. The DataSource setter copies the
 * node's timing, dialog, communication and runtime-data settings into edit controls and
 * checkboxes, then attaches change handlers that write each user edit straight back into the node.
 * Handlers are detached at the start of every rebind, so loading values never writes back into the
 * node, and a second bind never subscribes twice. SaveData asks the node to apply what the
 * handlers already wrote, and leaving the page triggers it. The host can hide or disable
 * individual controls by string key.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    public class Configuration : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It is null until DataSource receives a RuntimeConfigurationNode,
        /// and the write-back handlers are attached only after such a bind, so those handlers can
        /// use it without a null check.
        /// </summary>
        private RuntimeConfigurationNode _config = null;
        private System.ComponentModel.IContainer components;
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
        private System.Windows.Forms.CheckBox chkCyreptData;
        private MelveLor.Development.EditControl.EditControl txtPasswordForWriteAccess;
        private System.Windows.Forms.Label lblWaitTimeToMelveLorUnit;
        private MelveLor.Development.EditControl.EditControl numWaitTimeToMelveLor;
        private System.Windows.Forms.CheckBox chkReadAllItemsOnStart;
        private System.Windows.Forms.Label lblWaitTimeToMelveLor;
        private MelveLor.Development.Seperator sepTimeConfiguration;
        private MelveLor.Development.Seperator sepVWEManager;
        private MelveLor.Development.Seperator sepRuntimeData;
        private MelveLor.Development.Seperator sepCommunication;
        private CheckBox chkOneThreadPerClient;

        #region Constructor
        /// <summary>
        /// The password checkbox handler is attached once here, apart from the bind-time handlers.
        /// This lets the password field follow the checkbox even before any data is bound.
        /// </summary>
        public Configuration()
        {
			InitializeComponent();
            CreateEvents();
		}


        private void DisposeObjects(Boolean disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            this.chkPasswordForWriteAccess.CheckedChanged += new System.EventHandler(this.chkPasswordForWriteAccess_CheckedChanged);
        }

        /// <summary>
        /// Removes both the constructor-time handler and the bind-time handlers.
        /// </summary>
        private void DeleteEvents()
        {
            this.chkPasswordForWriteAccess.CheckedChanged -= new System.EventHandler(this.chkPasswordForWriteAccess_CheckedChanged);
            this.DeleteGridRefreshEvents();
        }
        #endregion

        /// <summary>
        /// Keys are matched exactly and case-sensitively, unknown keys are ignored, and a null
        /// array throws when enumerated. Only the input controls are hidden: for "CycleTime",
        /// numCycleTime disappears but lblCycleTime and its "[ms]" unit label stay visible.
        /// "PasswordForWriteAccess" hides both the checkbox and the text field.
        /// </summary>
        internal void SetControlsInvisible(String[] invisibleControls)
        {
            foreach (String strTmp in invisibleControls)
            {
                switch (strTmp)
	            {
                    case "CycleTime":
                        this.numCycleTime.Visible = false;
                        break;
                    case "Idletime":
                        this.numIdletime.Visible = false;
                        break;
                    case "DisableConfiguration":
                        this.chkDisableConfiguration.Visible = false;
                        break;
                    case "DisableItemDialog":
                        this.chkDisableItemDialog.Visible = false;
                        break;
                    case "DisableStartStopExit":
                        this.chkDisableStartStopExit.Visible = false;
                        break;
                    case "WaitTimeToMelveLor":
                        this.numWaitTimeToMelveLor.Visible = false;
                        break;
                    case "ReadAllItemsOnStart":
                        this.chkReadAllItemsOnStart.Visible = false;
                        break;
                    case "CyreptData":
                        this.chkCyreptData.Visible = false;
                        break;
                    case "PasswordForWriteAccess":
                        this.chkPasswordForWriteAccess.Visible = false;
                        this.txtPasswordForWriteAccess.Visible = false;
                        break;
                    default:
                        break;
	            }
            }
        }

        /// <summary>
        /// This uses the same keys and matching as SetControlsInvisible. The password field's
        /// Enabled state is reset from its checkbox whenever DataSource is set, so disabling it
        /// only sticks if this is called after binding.
        /// </summary>
        internal void SetControlsDisabled(String[] disableControls)
        {
            foreach (String strTmp in disableControls)
            {
                switch (strTmp)
	            {
                    case "CycleTime":
                        this.numCycleTime.Enabled = false;
                        break;
                    case "Idletime":
                        this.numIdletime.Enabled = false;
                        break;
                    case "DisableConfiguration":
                        this.chkDisableConfiguration.Enabled = false;
                        break;
                    case "DisableItemDialog":
                        this.chkDisableItemDialog.Enabled = false;
                        break;
                    case "DisableStartStopExit":
                        this.chkDisableStartStopExit.Enabled = false;
                        break;
                    case "WaitTimeToMelveLor":
                        this.numWaitTimeToMelveLor.Enabled = false;
                        break;
                    case "ReadAllItemsOnStart":
                        this.chkReadAllItemsOnStart.Enabled = false;
                        break;
                    case "CyreptData":
                        this.chkCyreptData.Enabled = false;
                        break;
                    case "PasswordForWriteAccess":
                        this.chkPasswordForWriteAccess.Enabled = false;
                        this.txtPasswordForWriteAccess.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #region IPropertyDialog Members

        /// <summary>
        /// The caption is looked up from the base class's text table under the key "grpStandard",
        /// not taken from a literal.
        /// </summary>
        public String Caption
        {
            get
            {
                //Text of the Dialog
                return this.GetMyText("grpStandard");
            }
        }

        public Object DataSource
        {
            set
            {
                // Detaching first stops the assignments below from firing CheckBoxChanged or
                // TextBoxChanged and writing the node's own values back into it. Removing handlers
                // that were never attached, as on the first bind, has no effect.
                DeleteGridRefreshEvents();
                // A value of any other type yields null. The controls then keep their previous
                // contents, and the handlers stay detached, so edits go nowhere.
                _config = value as RuntimeConfigurationNode;
                if(_config != null)
                {
                    this.InitMe();
                    //Data Times
                    numCycleTime.Value = _config.MainCycle;
                    // Both timing fields are configured as UInt32 with a maximum of 2147483647.
                    // Cycle time also has a minimum of 10.
                    numIdletime.Value = _config.IdleTime;
                    //Data Access
                    chkDisableConfiguration.Checked = _config.DisableConfigurationDialog;
                    chkDisableItemDialog.Checked = _config.DisableVariablesDialog;
                    chkDisableStartStopExit.Checked = _config.DisableStartStopExitMenu;
                    //Communication
                    numWaitTimeToMelveLor.Value = _config.VW32DriverIdleTime;
                    chkReadAllItemsOnStart.Checked = _config.ReadAllItemsOnStartUp;
                    //Runtimedata
                    chkCyreptData.Checked = _config.EncryptRuntimeData;
                    // The stored password is normalised to a string first. A non-empty result
                    // checks the checkbox, but an empty one never unchecks it, so after a rebind
                    // the checkbox can stay checked from the previous node.
                    txtPasswordForWriteAccess.Value = CGlobal.GetStringValue(_config.RuntimeDataEncryptionPassword );
                    if (Convert.ToString(txtPasswordForWriteAccess.Value).Length > 0)
                        chkPasswordForWriteAccess.Checked = true;
                    // Setting Checked above only fires CheckedChanged when the state actually
                    // changes. This explicit call syncs the text field's Enabled state in every
                    // case.
                    this.EnablePasswordForWriteAccess(chkPasswordForWriteAccess.Checked);
                    chkOneThreadPerClient.Checked = _config.OneThreadPerClient;
                    // Handlers are attached last, so only later user edits reach _config.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The handlers have already written each edit into _config. This step only tells the node
        /// to apply them, and it does nothing when no node is bound.
        /// </summary>
        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }

        #endregion

        private void InitMe()
        {
        }

        private String GetMyText(String name)
        {
            return base.GetText(name);
        }

        /// <summary>
        /// Enables the password text field only for CheckState.Checked. Unchecked, and the
        /// indeterminate state, both disable it.
        /// </summary>
        private void chkPasswordForWriteAccess_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPasswordForWriteAccess.CheckState == CheckState.Checked)
            {
                this.EnablePasswordForWriteAccess(true);
            }
            else
            {
                this.EnablePasswordForWriteAccess(false);
            }
        }

        private void EnablePasswordForWriteAccess(Boolean enable)
        {
            this.txtPasswordForWriteAccess.Enabled = enable;
        }

        /// <summary>
        /// Edits are committed whenever focus leaves the page, so the host does not have to call
        /// SaveData explicitly. Saving happens before the base class raises Leave.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Wires seven checkboxes to CheckBoxChanged and four edit controls to TextBoxChanged. Both
        /// handlers dispatch on the sender's reference, so any control added here also needs a
        /// branch in its handler.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkCyreptData.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkDisableConfiguration.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkDisableItemDialog.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkDisableStartStopExit.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkPasswordForWriteAccess.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkReadAllItemsOnStart.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkOneThreadPerClient.CheckedChanged += new EventHandler(this.CheckBoxChanged);

            this.txtPasswordForWriteAccess.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numCycleTime.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numIdletime.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numWaitTimeToMelveLor.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// This must mirror CreateGridRefreshEvents line for line. Any handler missing here would
        /// survive a rebind and be attached twice on the next bind.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkCyreptData.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkDisableConfiguration.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkDisableItemDialog.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkDisableStartStopExit.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkPasswordForWriteAccess.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkReadAllItemsOnStart.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkOneThreadPerClient.CheckedChanged -= new EventHandler(this.CheckBoxChanged);

            this.txtPasswordForWriteAccess.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numCycleTime.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numIdletime.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numWaitTimeToMelveLor.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Identifies the changed field by reference equality against the four edit-control fields;
        /// any other sender is ignored. The password value is cast directly to string. Each of the
        /// three numeric fields is converted with CGlobal.GetNumericValue, passing 0 as the second
        /// argument.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editcontrol = sender as EditControl;
            if (editcontrol != null)
            {
                if (editcontrol == this.txtPasswordForWriteAccess)
                {
                    _config.RuntimeDataEncryptionPassword = (string)editcontrol.Value;
                }
                else if (editcontrol == this.numCycleTime)
                {
                    _config.MainCycle = CGlobal.GetNumericValue(editcontrol.Value, 0);
                }
                else if (editcontrol == this.numIdletime)
                {
                    _config.IdleTime = CGlobal.GetNumericValue(editcontrol.Value, 0);
                }
                else if (editcontrol == this.numWaitTimeToMelveLor)
                {
                    _config.VW32DriverIdleTime = CGlobal.GetNumericValue(editcontrol.Value, 0);
                }
            }
        }

        /// <summary>
        /// Copies the new Checked state into the matching node property. chkPasswordForWriteAccess
        /// is subscribed but has no branch here, so toggling it only enables or disables the text
        /// field. What reaches the node is the password text written by TextBoxChanged.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox == this.chkCyreptData)
                {
                    _config.EncryptRuntimeData = checkbox.Checked;
                }
                else if (checkbox == this.chkDisableConfiguration)
                {
                    _config.DisableConfigurationDialog = checkbox.Checked;
                }
                else if (checkbox == this.chkDisableItemDialog)
                {
                    _config.DisableVariablesDialog = checkbox.Checked;
                }
                else if (checkbox == this.chkDisableStartStopExit)
                {
                    _config.DisableStartStopExitMenu = checkbox.Checked;
                }
                else if (checkbox == this.chkReadAllItemsOnStart)
                {
                    _config.ReadAllItemsOnStartUp = checkbox.Checked;
                }
                else if (checkbox == this.chkOneThreadPerClient)
                {
                    _config.OneThreadPerClient = checkbox.Checked;
                }
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Designer-created components are disposed only on an explicit Dispose call, not from
			// a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			// The base class is given the chance to release its own resources whether or not
			// disposing is true.
			base.Dispose(disposing);
		}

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
            this.chkOneThreadPerClient = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasswordForWriteAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWaitTimeToMelveLor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIdletime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCycleTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIdletimeUnit
            // 
            this.lblIdletimeUnit.AutoSize = true;
            this.lblIdletimeUnit.Location = new System.Drawing.Point(250, 46);
            this.lblIdletimeUnit.Name = "lblIdletimeUnit";
            this.lblIdletimeUnit.Size = new System.Drawing.Size(26, 13);
            this.lblIdletimeUnit.TabIndex = 6;
            this.lblIdletimeUnit.Text = "[ms]";
            this.lblIdletimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCycleTimeUnit
            // 
            this.lblCycleTimeUnit.AutoSize = true;
            this.lblCycleTimeUnit.Location = new System.Drawing.Point(250, 20);
            this.lblCycleTimeUnit.Name = "lblCycleTimeUnit";
            this.lblCycleTimeUnit.Size = new System.Drawing.Size(26, 13);
            this.lblCycleTimeUnit.TabIndex = 3;
            this.lblCycleTimeUnit.Text = "[ms]";
            this.lblCycleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIdletime
            // 
            this.lblIdletime.Location = new System.Drawing.Point(1, 43);
            this.lblIdletime.Name = "lblIdletime";
            this.lblIdletime.Size = new System.Drawing.Size(117, 16);
            this.lblIdletime.TabIndex = 4;
            this.lblIdletime.Text = "_Pausenzeit";
            this.lblIdletime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCycleTime
            // 
            this.lblCycleTime.Location = new System.Drawing.Point(1, 18);
            this.lblCycleTime.Name = "lblCycleTime";
            this.lblCycleTime.Size = new System.Drawing.Size(117, 16);
            this.lblCycleTime.TabIndex = 1;
            this.lblCycleTime.Text = "_Zykluszeit";
            this.lblCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkDisableStartStopExit
            // 
            this.chkDisableStartStopExit.Location = new System.Drawing.Point(119, 116);
            this.chkDisableStartStopExit.Name = "chkDisableStartStopExit";
            this.chkDisableStartStopExit.Size = new System.Drawing.Size(197, 17);
            this.chkDisableStartStopExit.TabIndex = 10;
            this.chkDisableStartStopExit.Text = "_Start/Stop/Beenden deaktiviert";
            this.chkDisableStartStopExit.UseVisualStyleBackColor = true;
            // 
            // chkDisableItemDialog
            // 
            this.chkDisableItemDialog.Location = new System.Drawing.Point(119, 98);
            this.chkDisableItemDialog.Name = "chkDisableItemDialog";
            this.chkDisableItemDialog.Size = new System.Drawing.Size(197, 17);
            this.chkDisableItemDialog.TabIndex = 9;
            this.chkDisableItemDialog.Text = "_Variablendialog deaktiviert";
            this.chkDisableItemDialog.UseVisualStyleBackColor = true;
            // 
            // chkDisableConfiguration
            // 
            this.chkDisableConfiguration.Location = new System.Drawing.Point(119, 80);
            this.chkDisableConfiguration.Name = "chkDisableConfiguration";
            this.chkDisableConfiguration.Size = new System.Drawing.Size(197, 17);
            this.chkDisableConfiguration.TabIndex = 8;
            this.chkDisableConfiguration.Text = "_Konfiguration deaktiviert";
            this.chkDisableConfiguration.UseVisualStyleBackColor = true;
            // 
            // txtPasswordForWriteAccess
            // 
            this.txtPasswordForWriteAccess.LimitMax = 255D;
            this.txtPasswordForWriteAccess.Location = new System.Drawing.Point(119, 182);
            this.txtPasswordForWriteAccess.Name = "txtPasswordForWriteAccess";
            this.txtPasswordForWriteAccess.PasswordChar = '*';
            this.txtPasswordForWriteAccess.Size = new System.Drawing.Size(125, 20);
            this.txtPasswordForWriteAccess.TabIndex = 14;
            this.txtPasswordForWriteAccess.Text = "txtPasswordForWriteAccess";
            // 
            // chkPasswordForWriteAccess
            // 
            this.chkPasswordForWriteAccess.Location = new System.Drawing.Point(119, 163);
            this.chkPasswordForWriteAccess.Name = "chkPasswordForWriteAccess";
            this.chkPasswordForWriteAccess.Size = new System.Drawing.Size(167, 17);
            this.chkPasswordForWriteAccess.TabIndex = 13;
            this.chkPasswordForWriteAccess.Text = "_Passwort für Schreibzugriff";
            this.chkPasswordForWriteAccess.UseVisualStyleBackColor = true;
            // 
            // chkCyreptData
            // 
            this.chkCyreptData.Location = new System.Drawing.Point(119, 145);
            this.chkCyreptData.Name = "chkCyreptData";
            this.chkCyreptData.Size = new System.Drawing.Size(167, 17);
            this.chkCyreptData.TabIndex = 12;
            this.chkCyreptData.Text = "_Datenverschlüsseln";
            this.chkCyreptData.UseVisualStyleBackColor = true;
            // 
            // lblWaitTimeToMelveLorUnit
            // 
            this.lblWaitTimeToMelveLorUnit.AutoSize = true;
            this.lblWaitTimeToMelveLorUnit.Location = new System.Drawing.Point(492, 37);
            this.lblWaitTimeToMelveLorUnit.Name = "lblWaitTimeToMelveLorUnit";
            this.lblWaitTimeToMelveLorUnit.Size = new System.Drawing.Size(18, 13);
            this.lblWaitTimeToMelveLorUnit.TabIndex = 18;
            this.lblWaitTimeToMelveLorUnit.Text = "[s]";
            this.lblWaitTimeToMelveLorUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkReadAllItemsOnStart
            // 
            this.chkReadAllItemsOnStart.AutoSize = true;
            this.chkReadAllItemsOnStart.Location = new System.Drawing.Point(361, 60);
            this.chkReadAllItemsOnStart.Name = "chkReadAllItemsOnStart";
            this.chkReadAllItemsOnStart.Size = new System.Drawing.Size(169, 17);
            this.chkReadAllItemsOnStart.TabIndex = 19;
            this.chkReadAllItemsOnStart.Text = "_Alle Items beim Start 1x lesen";
            this.chkReadAllItemsOnStart.UseVisualStyleBackColor = true;
            // 
            // lblWaitTimeToMelveLor
            // 
            this.lblWaitTimeToMelveLor.Location = new System.Drawing.Point(361, 17);
            this.lblWaitTimeToMelveLor.Name = "lblWaitTimeToMelveLor";
            this.lblWaitTimeToMelveLor.Size = new System.Drawing.Size(182, 14);
            this.lblWaitTimeToMelveLor.TabIndex = 16;
            this.lblWaitTimeToMelveLor.Text = "_Wartezeit auf MelveLor- Start";
            // 
            // numWaitTimeToMelveLor
            // 
            this.numWaitTimeToMelveLor.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numWaitTimeToMelveLor.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.numWaitTimeToMelveLor.LimitMax = 2147483647;
            this.numWaitTimeToMelveLor.Location = new System.Drawing.Point(361, 34);
            this.numWaitTimeToMelveLor.MaxLength = 9;
            this.numWaitTimeToMelveLor.Name = "numWaitTimeToMelveLor";
            this.numWaitTimeToMelveLor.Size = new System.Drawing.Size(125, 20);
            this.numWaitTimeToMelveLor.TabIndex = 17;
            this.numWaitTimeToMelveLor.Text = "numWaitTimeToMelveLor";
            // 
            // numIdletime
            // 
            this.numIdletime.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numIdletime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.numIdletime.LimitMax = 2147483647;
            this.numIdletime.Location = new System.Drawing.Point(119, 42);
            this.numIdletime.MaxLength = 9;
            this.numIdletime.Name = "numIdletime";
            this.numIdletime.Size = new System.Drawing.Size(125, 20);
            this.numIdletime.TabIndex = 5;
            this.numIdletime.Text = "numIdletime";
            // 
            // numCycleTime
            // 
            this.numCycleTime.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numCycleTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.numCycleTime.LimitMax = 2147483647;
            this.numCycleTime.LimitMin = 10;
            this.numCycleTime.Location = new System.Drawing.Point(119, 17);
            this.numCycleTime.MaxLength = 9;
            this.numCycleTime.Name = "numCycleTime";
            this.numCycleTime.Size = new System.Drawing.Size(125, 20);
            this.numCycleTime.TabIndex = 2;
            this.numCycleTime.Text = "numCycleTime";
            // 
            // sepCommunication
            // 
            this.sepCommunication.Location = new System.Drawing.Point(338, 0);
            this.sepCommunication.Name = "sepCommunication";
            this.sepCommunication.Size = new System.Drawing.Size(282, 13);
            this.sepCommunication.TabIndex = 15;
            this.sepCommunication.Text = "_Kommunikation";
            // 
            // sepRuntimeData
            // 
            this.sepRuntimeData.Location = new System.Drawing.Point(0, 133);
            this.sepRuntimeData.Name = "sepRuntimeData";
            this.sepRuntimeData.Size = new System.Drawing.Size(304, 13);
            this.sepRuntimeData.TabIndex = 11;
            this.sepRuntimeData.Text = "_Laufzeitdaten";
            // 
            // sepVWEManager
            // 
            this.sepVWEManager.Location = new System.Drawing.Point(0, 67);
            this.sepVWEManager.Name = "sepVWEManager";
            this.sepVWEManager.Size = new System.Drawing.Size(304, 13);
            this.sepVWEManager.TabIndex = 7;
            this.sepVWEManager.Text = "_VWEManager";
            // 
            // sepTimeConfiguration
            // 
            this.sepTimeConfiguration.Location = new System.Drawing.Point(0, 0);
            this.sepTimeConfiguration.Name = "sepTimeConfiguration";
            this.sepTimeConfiguration.Size = new System.Drawing.Size(304, 13);
            this.sepTimeConfiguration.TabIndex = 0;
            this.sepTimeConfiguration.Text = "_Zeiteinstellungen";
            // 
            // chkOneThreadPerClient
            // 
            this.chkOneThreadPerClient.AutoSize = true;
            this.chkOneThreadPerClient.Location = new System.Drawing.Point(361, 80);
            this.chkOneThreadPerClient.Name = "chkOneThreadPerClient";
            this.chkOneThreadPerClient.Size = new System.Drawing.Size(252, 17);
            this.chkOneThreadPerClient.TabIndex = 20;
            this.chkOneThreadPerClient.Text = "_Wertänderungen per Multithreading versenden";
            this.chkOneThreadPerClient.UseVisualStyleBackColor = true;
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkOneThreadPerClient);
            this.Controls.Add(this.lblWaitTimeToMelveLorUnit);
            this.Controls.Add(this.sepCommunication);
            this.Controls.Add(this.numWaitTimeToMelveLor);
            this.Controls.Add(this.txtPasswordForWriteAccess);
            this.Controls.Add(this.chkReadAllItemsOnStart);
            this.Controls.Add(this.sepRuntimeData);
            this.Controls.Add(this.lblWaitTimeToMelveLor);
            this.Controls.Add(this.chkPasswordForWriteAccess);
            this.Controls.Add(this.chkDisableStartStopExit);
            this.Controls.Add(this.chkCyreptData);
            this.Controls.Add(this.sepVWEManager);
            this.Controls.Add(this.chkDisableItemDialog);
            this.Controls.Add(this.lblIdletimeUnit);
            this.Controls.Add(this.chkDisableConfiguration);
            this.Controls.Add(this.sepTimeConfiguration);
            this.Controls.Add(this.numIdletime);
            this.Controls.Add(this.lblCycleTimeUnit);
            this.Controls.Add(this.lblIdletime);
            this.Controls.Add(this.numCycleTime);
            this.Controls.Add(this.lblCycleTime);
            this.Name = "Configuration";
            this.Size = new System.Drawing.Size(620, 204);
            ((System.ComponentModel.ISupportInitialize)(this.txtPasswordForWriteAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWaitTimeToMelveLor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIdletime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCycleTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
