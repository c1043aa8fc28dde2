/*
 * Edits the file format, SQL Server connection and runtime options of an alarm system
 * configuration node, writing each change straight back to the node as the user makes it. Setting
 * DataSource detaches the write-back handlers, fills the two combo boxes once, copies the node's
 * values into the controls and then reattaches the write-back handlers, so loading is never
 * recorded as an edit. Handlers attached in the constructor only enable or disable controls and
 * stay attached while values load. SaveData, also run whenever focus leaves the page, passes the
 * collected edits on through ApplyChanges.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.ExtentedApplicationFunctions;
using MelveLor.Development.EditControl;
using MelveLor.Development.C1FlexGridMasterDetail;
using MelveLor.PDB.Interface;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Items.DataSet;
using MelveLor.PDB.Items.Communication;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
{
    /// <summary>
    /// Implements IPropertyDialog through Caption, DataSource and SaveData; the host hands the node
    /// in through DataSource.
    /// </summary>
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// Node being edited, or null until DataSource receives an AlarmSystemConfigurationNode;
        /// the write-back handlers use it without a null check and are attached only while it is
        /// set.
        /// </summary>
        private AlarmSystemConfigurationNode _config = null;

        /// <summary>
        /// Returns the base dialog's text for a key; used for the caption and the security combo
        /// entries.
        /// </summary>
        private string GetMyText(string name)
        {
            return base.GetText (name);
        }

        #region Constructors and Destructors

        public Extended()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // These handlers stay attached from here on, so they also fire while DataSource loads
            // values, unlike the write-back handlers.
            CreateEvents();
            InitTagProperties();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
                if(_config != null)
                {
                    _config = null;
                }
            }
        }

        #endregion Constructors and Destructors
        
        #region Control Events

        /// <summary>
        /// Both handlers only toggle Enabled on controls and never write to _config.
        /// </summary>
        private void CreateEvents()
        {
            this.cboFileFormat.SelectedIndexChanged += new System.EventHandler(this.cboFileFormat_SelectedIndexChanged);
			this.cboSecurity.SelectedIndexChanged += new System.EventHandler(this.cboSecurity_SelectedIndexChanged);
        }

        private void DeleteEvents()
        {
            this.cboFileFormat.SelectedIndexChanged -= new System.EventHandler(this.cboFileFormat_SelectedIndexChanged);
			this.cboSecurity.SelectedIndexChanged -= new System.EventHandler(this.cboSecurity_SelectedIndexChanged);

			this.DeleteGridRefreshEvents();
		}

		#endregion Events

		#region Set Special Controls

		/// <summary>
		/// Hides the input control for each known key and ignores unknown keys; its label is not
		/// touched, so "SQLServerName" hides txtSQLServerName while lblSQLServerName stays visible.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string c in disableControls)
			{
				switch (c)
				{
					case "SystemAlarmPriority":
						this.numSystemAlarmPriority.Visible = false;
						break;
					case "SQLServerName":
						this.txtSQLServerName.Visible = false;
						break;
					case "SQLPassword":
						this.txtSQLPassword.Visible = false;
						break;
					case "ResetAckVar":
						this.chkResetAckVar.Visible = false;
						break;
					case "FileFormat":
						this.cboFileFormat.Visible = false;
						break;
					case "CptNameInDbName":
						this.chkCptNameInDbName.Visible = false;
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same six keys as SetControlsInvisible; EnableSQLControls later sets Enabled on
		/// the server name, password and computer name controls again, so a setting made here can
		/// be overwritten when DataSource is set or the file format changes.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string c in disableControls)
			{
				switch (c)
				{
					case "SystemAlarmPriority":
						this.numSystemAlarmPriority.Enabled = false;
						break;
					case "SQLServerName":
						this.txtSQLServerName.Enabled = false;
						break;
					case "SQLPassword":
						this.txtSQLPassword.Enabled = false;
						break;
					case "ResetAckVar":
						this.chkResetAckVar.Enabled = false;
						break;
					case "FileFormat":
						this.cboFileFormat.Enabled = false;
						break;
					case "CptNameInDbName":
						this.chkCptNameInDbName.Enabled = false;
						break;
				}
			}
		}

		#endregion Set Bounds and Set Special Controls

		#region IPropertyDialog Members

		public string Caption
		{
			get
			{
				// The caption comes from the text key "grpExtended".
				return this.GetMyText ("grpExtended");
			}
		}

		/// <summary>
		/// Sets the DataSource
		/// </summary>
		public object DataSource
		{
			set
			{
				// The as cast gives null for any other type, so the controls keep their previous
				// values and no write-back handlers are attached.
				_config = value as AlarmSystemConfigurationNode;
				// Write-back handlers are detached before the controls are loaded, so the
				// values set below do not go back into _config as edits. They are attached
				// again only at the end of the if block below.
				this.DeleteGridRefreshEvents();
				if(_config != null)
				{
					// The combo boxes must hold their items before GetComboBoxValue can find the
					// index for a stored value.
					this.InitMe ();
					// Setting SelectedIndex here already fires cboFileFormat_SelectedIndexChanged,
					// which toggles the SQL controls; the explicit calls below set the same state
					// from the node's value.
					this.cboFileFormat.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue (this.cboFileFormat, (int)_config.FileFormat);
					if(_config.FileFormat == AlarmFileFormats.SQLServer)
					{
						this.EnableSQLControls(true);
					}
					else
					{
						this.EnableSQLControls(false);
					}
					// No stored user name is read as Windows authentication: a user name of ""
					// selects WindowsNT and disables the credential fields.
					if (string.IsNullOrEmpty (_config.SQLServerUserName))
					{
						this.cboSecurity.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue (this.cboSecurity, (int) SQLSecurityMode.WindowsNT);
						// EnableSQLPasswordControls does nothing while cboSecurity is disabled, so
						// it has to run after EnableSQLControls has set that state.
						this.EnableSQLPasswordControls (false);
					}
					else
					{
						this.cboSecurity.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue (this.cboSecurity, (int) SQLSecurityMode.UsernamePassword);
						this.EnableSQLPasswordControls (true);
					}
					this.txtSQLServerName.Value = CGlobal.GetStringValue (_config.SQLServerName);
					this.txtSQLUserName.Value = CGlobal.GetStringValue (_config.SQLServerUserName);
					this.txtSQLPassword.Value = CGlobal.GetStringValue (_config.SQLServerPassword);
					this.chkCptNameInDbName.Checked = _config.IncludeVWEComputernameInDatabaseName;
					this.chkResetAckVar.Checked = _config.ResetAcknowledgementVariable;
					this.numSystemAlarmPriority.Value = _config.SystemAlarmPriority;
					this.chkStateBitMode.Checked = _config.StateBitMode;
					// Attached only after every value has been set, so none of the assignments
					// above are written back.
					CreateGridRefreshEvents();
				}
			}
		}
	
		/// <summary>
		/// SaveData. Writes all edited information to the datasets
		/// </summary>
		public void SaveData()
		{
			// The individual values were already written to _config by the change handlers; this
			// only calls ApplyChanges and does nothing without a node.
			if(_config != null)
			{
				_config.ApplyChanges();
			}
		}
		#endregion

		#region Load and Fill ComboBoxes, Init EditControls, Tags, ControlToDataSource Binding

		private void InitTagProperties()
		{
		}
	    
		private void InitMe()
		{
			// fill the ComboBoxes
			this.FillFileFormats();
			this.FillSecurities();
		}
	    
		/// <summary>
		/// The list is filled only while empty, so repeated DataSource sets add no duplicates; the
		/// items come from the "DataSystem" entry of the configuration's enumeration values of the
		/// first node loaded.
		/// </summary>
		private void FillFileFormats()
		{
			if (this.cboFileFormat.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums (this.cboFileFormat, this._config.Configuration["DataSystem"].EnumerationValues.ToArray());
			}
		}
	    
		/// <summary>
		/// Implicit values are UsernamePassword = 0 and WindowsNT = 1; they are stored in the combo
		/// items and compared with GetComboBoxValue. The mode is not stored on the node but derived
		/// from whether a user name exists.
		/// </summary>
		enum SQLSecurityMode
		{
			UsernamePassword, WindowsNT
		};
		/// <summary>
		/// Each display text key is "enumSQLSecurityMode" plus the member name, for example
		/// "enumSQLSecurityModeWindowsNT".
		/// </summary>
		private void FillSecurities()
		{
			if (this.cboSecurity.Items.Count == 0)
			{
				var _securityList = new EnumerationValueCollection();
				
				_securityList.Add (new EnumerationValue(SQLSecurityMode.UsernamePassword, GetMyText ("enumSQLSecurityMode" + SQLSecurityMode.UsernamePassword.ToString())));
				_securityList.Add (new EnumerationValue(SQLSecurityMode.WindowsNT, GetMyText ("enumSQLSecurityMode" + SQLSecurityMode.WindowsNT.ToString())));

				ComboBoxItemInt32.FillComboBoxEnums (this.cboSecurity, _securityList.ToArray());
			}
		}
		/// <summary>
		/// Sets the user name and password fields together with the rest, whatever security mode is
		/// selected.
		/// </summary>
		private void EnableSQLControls(bool enabled)
		{
			this.cboSecurity.Enabled = enabled;
			this.txtSQLServerName.Enabled = enabled;
			this.txtSQLUserName.Enabled = enabled;
			this.txtSQLPassword.Enabled = enabled;
			this.chkCptNameInDbName.Enabled = enabled;
		}
		/// <summary>
		/// The guard keeps the credential fields disabled whenever the whole SQL group is disabled.
		/// </summary>
		private void EnableSQLPasswordControls(bool enabled)
		{
			if(this.cboSecurity.Enabled)
			{
				this.txtSQLUserName.Enabled = enabled;
				this.txtSQLPassword.Enabled = enabled;
			}
		}
		#endregion

		#region ComboBox Handlers

		private void cboFileFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// An index of -1 means nothing is selected.
			if (this.cboFileFormat. SelectedIndex != -1)
			{
				ComboBoxItemInt32 itmFileFormat = this.cboFileFormat.Items[this.cboFileFormat. SelectedIndex] as ComboBoxItemInt32;
				if (itmFileFormat != null)
				{
					if (itmFileFormat.DisplayValue == 1)
					{
						EnableSQLControls(true);
					}
					else
					{
						EnableSQLControls(false);
					}
				}
			}
		}
		#endregion

	    #region overrided events

		/// <summary>
		/// Runs both for user changes and when DataSource sets SelectedIndex.
		/// </summary>
		private void cboSecurity_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ComboBoxItemInt32.GetComboBoxValue (this.cboSecurity) == (int) SQLSecurityMode.WindowsNT)
			{
				this.EnableSQLPasswordControls(false);
			}
			else
			{
				this.EnableSQLPasswordControls(true);
			}
		}
		/// <summary>
		/// Saving on every leave means ApplyChanges can run many times per session.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave (e);
		}

		#endregion OverRidedEvents

		#region Events

		/// <summary>
		/// Calling this twice would attach duplicates, which is why DataSource always detaches
		/// first. The two combo boxes also carry the enabling handlers from the constructor, which
		/// were attached earlier and so run before ComboBoxChanged.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtSQLPassword.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLServerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLUserName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			// The numeric priority field shares TextBoxChanged with the three text boxes.
			this.numSystemAlarmPriority.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

			this.chkCptNameInDbName.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
			this.chkResetAckVar.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

			this.cboFileFormat.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
			this.cboSecurity.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.chkStateBitMode.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
        }

		private void DeleteGridRefreshEvents()
		{
			// Removing a new delegate works because delegates with the same target and method
			// compare equal; removing one that is not attached does nothing, so this can run
			// before the first attach.
			this.txtSQLPassword.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLServerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLUserName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numSystemAlarmPriority.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

			this.chkCptNameInDbName.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
			this.chkResetAckVar.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
			
			this.cboFileFormat.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
			this.cboSecurity.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.chkStateBitMode.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
        }

		/// <summary>
		/// Dispatches on which control raised the event and copies that control's value into the
		/// matching node property.
		/// </summary>
		private void TextBoxChanged(Object sender, ValueChangedEventArgs e)
		{
			EditControl tb = sender as EditControl;
			if(tb != null)
			{
				if(tb == this.txtSQLPassword)
				{
					_config.SQLServerPassword = (string)this.txtSQLPassword.Value;
				}
				else if(tb == this.txtSQLServerName)
				{
					_config.SQLServerName = (string)this.txtSQLServerName.Value;
				}
				else if(tb == this.txtSQLUserName)
				{
					_config.SQLServerUserName = (string)this.txtSQLUserName.Value;
				}
				else if(tb == this.numSystemAlarmPriority)
				{
					_config.SystemAlarmPriority = CGlobal.GetNumericValue (tb.Value, 0);
				}

			}
		}
		private void ComboBoxChanged(Object sender, System.EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			if(cb != null)
			{
				if(cb == this.cboSecurity)
				{
					// The non-short-circuit | evaluates both sides. Choosing WindowsNT, or
					// UsernamePassword while the user name box is empty, clears both credentials;
					// in the second case the next load shows WindowsNT again because the stored
					// user name is empty.
					if(ComboBoxItemInt32.GetComboBoxValue (((System.Windows.Forms.ComboBox)(cb))) == (int) SQLSecurityMode.WindowsNT | this.txtSQLUserName.Value.ToString().Length == 0)
					{
						_config.SQLServerPassword = "";
						_config.SQLServerUserName = "";
					}
					else
					{
						_config.SQLServerUserName = (string)this.txtSQLUserName.Value;
						_config.SQLServerPassword = (string)this.txtSQLPassword.Value;
					}
				}
				else if(cb == this.cboFileFormat)
				{
					// The combo item's integer value is cast directly to AlarmFileFormats.
					_config.FileFormat = (AlarmFileFormats)ComboBoxItemInt32.GetComboBoxValue (((System.Windows.Forms.ComboBox)(cb)));
				}
			}
		}
		
		/// <summary>
		/// Dispatches on which check box raised the event and stores its Checked state on the node.
		/// </summary>
		private void CheckBoxChanged(Object sender, System.EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if(chk != null)
			{
				if(chk == this.chkCptNameInDbName)
				{
					_config.IncludeVWEComputernameInDatabaseName = chk.Checked;
				}
				else if(chk == this.chkResetAckVar)
				{
					_config.ResetAcknowledgementVariable = chk.Checked;
                }
				else if(chk == this.chkStateBitMode)
				{
					_config.StateBitMode = chk.Checked;
                }
                
			}
		}

		#endregion Events

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            sepRuntime = new MelveLor.Development.Seperator();
            sepFileFormat = new MelveLor.Development.Seperator();
            lblSQLPassword = new System.Windows.Forms.Label();
            cboFileFormat = new System.Windows.Forms.ComboBox();
            chkCptNameInDbName = new System.Windows.Forms.CheckBox();
            lblFileFormat = new System.Windows.Forms.Label();
            txtSQLPassword = new MelveLor.Development.EditControl.EditControl();
            txtSQLServerName = new MelveLor.Development.EditControl.EditControl();
            txtSQLUserName = new MelveLor.Development.EditControl.EditControl();
            lblSQLServerName = new System.Windows.Forms.Label();
            lblSQLUserName = new System.Windows.Forms.Label();
            cboSecurity = new System.Windows.Forms.ComboBox();
            lblSecurity = new System.Windows.Forms.Label();
            numSystemAlarmPriority = new MelveLor.Development.EditControl.EditControl();
            chkResetAckVar = new System.Windows.Forms.CheckBox();
            lblSystemAlarmPriority = new System.Windows.Forms.Label();
            chkStateBitMode = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)txtSQLPassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtSQLServerName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtSQLUserName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numSystemAlarmPriority).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // sepRuntime
            // 
            sepRuntime.Location = new System.Drawing.Point(0, 151);
            sepRuntime.Name = "sepRuntime";
            sepRuntime.Size = new System.Drawing.Size(555, 13);
            sepRuntime.TabIndex = 12;
            sepRuntime.Text = "_Laufzeitverhalten";
            // 
            // sepFileFormat
            // 
            sepFileFormat.Location = new System.Drawing.Point(0, 0);
            sepFileFormat.Name = "sepFileFormat";
            sepFileFormat.Size = new System.Drawing.Size(555, 13);
            sepFileFormat.TabIndex = 0;
            sepFileFormat.Text = "_Dateiformat";
            // 
            // lblSQLPassword
            // 
            lblSQLPassword.ForeColor = System.Drawing.SystemColors.WindowText;
            lblSQLPassword.Location = new System.Drawing.Point(1, 112);
            lblSQLPassword.Name = "lblSQLPassword";
            lblSQLPassword.Size = new System.Drawing.Size(221, 16);
            lblSQLPassword.TabIndex = 9;
            lblSQLPassword.Text = "_Passwort";
            lblSQLPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFileFormat
            // 
            cboFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboFileFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            cboFileFormat.FormattingEnabled = true;
            cboFileFormat.Location = new System.Drawing.Point(223, 13);
            cboFileFormat.Name = "cboFileFormat";
            cboFileFormat.Size = new System.Drawing.Size(322, 21);
            cboFileFormat.TabIndex = 2;
            // 
            // chkCptNameInDbName
            // 
            chkCptNameInDbName.AutoSize = true;
            chkCptNameInDbName.ForeColor = System.Drawing.SystemColors.WindowText;
            chkCptNameInDbName.Location = new System.Drawing.Point(223, 136);
            chkCptNameInDbName.Name = "chkCptNameInDbName";
            chkCptNameInDbName.Size = new System.Drawing.Size(281, 17);
            chkCptNameInDbName.TabIndex = 11;
            chkCptNameInDbName.Text = "_VWE Rechnernamen in Datenbanknamen einbinden";
            chkCptNameInDbName.UseVisualStyleBackColor = true;
            // 
            // lblFileFormat
            // 
            lblFileFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            lblFileFormat.Location = new System.Drawing.Point(1, 14);
            lblFileFormat.Name = "lblFileFormat";
            lblFileFormat.Size = new System.Drawing.Size(221, 16);
            lblFileFormat.TabIndex = 1;
            lblFileFormat.Text = "_Dateiformat";
            lblFileFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSQLPassword
            // 
            txtSQLPassword.ForeColor = System.Drawing.SystemColors.WindowText;
            txtSQLPassword.LimitMax = 255D;
            txtSQLPassword.Location = new System.Drawing.Point(223, 111);
            txtSQLPassword.Name = "txtSQLPassword";
            txtSQLPassword.PasswordChar = '*';
            txtSQLPassword.Size = new System.Drawing.Size(322, 20);
            txtSQLPassword.TabIndex = 10;
            txtSQLPassword.Text = "txtSQLPassword";
            // 
            // txtSQLServerName
            // 
            txtSQLServerName.ForeColor = System.Drawing.SystemColors.WindowText;
            txtSQLServerName.LimitMax = 255D;
            txtSQLServerName.Location = new System.Drawing.Point(223, 38);
            txtSQLServerName.Name = "txtSQLServerName";
            txtSQLServerName.Size = new System.Drawing.Size(322, 20);
            txtSQLServerName.TabIndex = 4;
            txtSQLServerName.Text = "txtSQLServerName";
            // 
            // txtSQLUserName
            // 
            txtSQLUserName.ForeColor = System.Drawing.SystemColors.WindowText;
            txtSQLUserName.LimitMax = 255D;
            txtSQLUserName.Location = new System.Drawing.Point(223, 87);
            txtSQLUserName.Name = "txtSQLUserName";
            txtSQLUserName.Size = new System.Drawing.Size(322, 20);
            txtSQLUserName.TabIndex = 8;
            txtSQLUserName.Text = "txtSQLUserName";
            // 
            // lblSQLServerName
            // 
            lblSQLServerName.ForeColor = System.Drawing.SystemColors.WindowText;
            lblSQLServerName.Location = new System.Drawing.Point(1, 39);
            lblSQLServerName.Name = "lblSQLServerName";
            lblSQLServerName.Size = new System.Drawing.Size(221, 16);
            lblSQLServerName.TabIndex = 3;
            lblSQLServerName.Text = "_SQL Servername";
            lblSQLServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSQLUserName
            // 
            lblSQLUserName.ForeColor = System.Drawing.SystemColors.WindowText;
            lblSQLUserName.Location = new System.Drawing.Point(1, 87);
            lblSQLUserName.Name = "lblSQLUserName";
            lblSQLUserName.Size = new System.Drawing.Size(221, 16);
            lblSQLUserName.TabIndex = 7;
            lblSQLUserName.Text = "_Benutzername";
            lblSQLUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSecurity
            // 
            cboSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboSecurity.ForeColor = System.Drawing.SystemColors.WindowText;
            cboSecurity.FormattingEnabled = true;
            cboSecurity.Location = new System.Drawing.Point(223, 62);
            cboSecurity.Name = "cboSecurity";
            cboSecurity.Size = new System.Drawing.Size(322, 21);
            cboSecurity.TabIndex = 6;
            // 
            // lblSecurity
            // 
            lblSecurity.ForeColor = System.Drawing.SystemColors.WindowText;
            lblSecurity.Location = new System.Drawing.Point(1, 63);
            lblSecurity.Name = "lblSecurity";
            lblSecurity.Size = new System.Drawing.Size(221, 16);
            lblSecurity.TabIndex = 5;
            lblSecurity.Text = "_Sicherheit";
            lblSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSystemAlarmPriority
            // 
            numSystemAlarmPriority.DataType = MelveLor.Development.EditControl.DataTypes.Double;
            numSystemAlarmPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinToMax;
            numSystemAlarmPriority.LimitMax = 2.147483647E+09D;
            numSystemAlarmPriority.Location = new System.Drawing.Point(472, 188);
            numSystemAlarmPriority.MaxLength = 9;
            numSystemAlarmPriority.Name = "numSystemAlarmPriority";
            numSystemAlarmPriority.Size = new System.Drawing.Size(73, 20);
            numSystemAlarmPriority.TabIndex = 14;
            numSystemAlarmPriority.Text = "numSystemAlarmPriority";
            // 
            // chkResetAckVar
            // 
            chkResetAckVar.AutoSize = true;
            chkResetAckVar.ForeColor = System.Drawing.SystemColors.WindowText;
            chkResetAckVar.Location = new System.Drawing.Point(118, 190);
            chkResetAckVar.Name = "chkResetAckVar";
            chkResetAckVar.Size = new System.Drawing.Size(196, 17);
            chkResetAckVar.TabIndex = 15;
            chkResetAckVar.Text = "_Zurücksetzen der quitierten Alarme";
            chkResetAckVar.UseVisualStyleBackColor = true;
            // 
            // lblSystemAlarmPriority
            // 
            lblSystemAlarmPriority.ForeColor = System.Drawing.SystemColors.WindowText;
            lblSystemAlarmPriority.Location = new System.Drawing.Point(337, 191);
            lblSystemAlarmPriority.Name = "lblSystemAlarmPriority";
            lblSystemAlarmPriority.Size = new System.Drawing.Size(134, 13);
            lblSystemAlarmPriority.TabIndex = 13;
            lblSystemAlarmPriority.Text = "_Priorität der Systemalarme";
            lblSystemAlarmPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkStateBitMode
            // 
            chkStateBitMode.AutoSize = true;
            chkStateBitMode.ForeColor = System.Drawing.SystemColors.WindowText;
            chkStateBitMode.Location = new System.Drawing.Point(118, 164);
            chkStateBitMode.Name = "chkStateBitMode";
            chkStateBitMode.Size = new System.Drawing.Size(427, 17);
            chkStateBitMode.TabIndex = 17;
            chkStateBitMode.Text = "_Alarmsystem setzt nur 1 Bit in der zugehörigen Statusvariablen (Alarm wurde quittiert)";
            chkStateBitMode.UseVisualStyleBackColor = true;
            // 
            // Extended
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(chkStateBitMode);
            Controls.Add(numSystemAlarmPriority);
            Controls.Add(chkResetAckVar);
            Controls.Add(lblSystemAlarmPriority);
            Controls.Add(lblSecurity);
            Controls.Add(cboSecurity);
            Controls.Add(lblSQLPassword);
            Controls.Add(cboFileFormat);
            Controls.Add(chkCptNameInDbName);
            Controls.Add(lblFileFormat);
            Controls.Add(txtSQLPassword);
            Controls.Add(txtSQLServerName);
            Controls.Add(txtSQLUserName);
            Controls.Add(lblSQLServerName);
            Controls.Add(lblSQLUserName);
            Controls.Add(sepRuntime);
            Controls.Add(sepFileFormat);
            Name = "Extended";
            Size = new System.Drawing.Size(557, 208);
            ((System.ComponentModel.ISupportInitialize)txtSQLPassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtSQLServerName).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtSQLUserName).EndInit();
            ((System.ComponentModel.ISupportInitialize)numSystemAlarmPriority).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();

		}
		#endregion

		#region Designer Members

		/// <summary>
		/// Designer container; Dispose releases it when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl txtSQLPassword;
		private MelveLor.Development.EditControl.EditControl txtSQLServerName;
		private MelveLor.Development.EditControl.EditControl txtSQLUserName;
		private MelveLor.Development.EditControl.EditControl numSystemAlarmPriority;
		private MelveLor.Development.Seperator sepRuntime;
		private MelveLor.Development.Seperator sepFileFormat;
		private System.Windows.Forms.Label lblSQLPassword;
		private System.Windows.Forms.ComboBox cboFileFormat;
		private System.Windows.Forms.CheckBox chkCptNameInDbName;
		private System.Windows.Forms.Label lblFileFormat;
		private System.Windows.Forms.Label lblSQLServerName;
		private System.Windows.Forms.Label lblSQLUserName;
		private System.Windows.Forms.ComboBox cboSecurity;
		private System.Windows.Forms.Label lblSecurity;
		private System.Windows.Forms.CheckBox chkResetAckVar;
		private System.Windows.Forms.Label lblSystemAlarmPriority;
		private System.Windows.Forms.CheckBox chkStateBitMode;
	}
	#endregion Designer Members
}
