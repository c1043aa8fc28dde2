/*
 * A WinForms property page that edits the storage settings of an alarm system configuration node:
 * file format, SQL server name, security mode, credentials, a computer-name flag and the
 * connection timeout. Assigning DataSource fills the combos once and copies the node's values into
 * the controls while the write-back handlers are detached, then attaches them. After that, each
 * edit is written straight into the node. A second set of handlers, wired in the constructor, only
 * enables or disables controls. SaveData, which also runs when the page loses focus, calls
 * ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
{
	public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog 		//Basisklasse
	{

		//Zu internen Eigenschaften
		private AlarmSystemConfigurationNode _config = null;

		//Zu Designereigenschaften
		private enum SQLSecurityMode
		{
			/// <summary>
			/// These numeric values are the item values stored in cboSecurity and compared against
			/// GetComboBoxValue results.
			/// </summary>
			UsernamePassword = 0,
			WindowsNT = 1
		}
		
		private System.ComponentModel.IContainer components = null;
		private MelveLor.Development.EditControl.EditControl txtSQLPassword;
		private MelveLor.Development.EditControl.EditControl txtSQLServerName;
		private MelveLor.Development.EditControl.EditControl txtSQLUserName;
		private System.Windows.Forms.Label lblSQLPassword;
		private System.Windows.Forms.ComboBox cboFileFormat;
		private System.Windows.Forms.CheckBox chkCptNameInDbName;
		private System.Windows.Forms.Label lblFileFormat;
		private System.Windows.Forms.Label lblSQLServerName;
		private System.Windows.Forms.Label lblSQLUserName;
		private System.Windows.Forms.ComboBox cboSecurity;
		private System.Windows.Forms.Label lblSecurity;
		/// <summary>
		/// Shows seconds while the node stores milliseconds; LimitMax 2147483 keeps the converted
		/// value (2147483 × 1000 = 2147483000) below int.MaxValue.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numConnectionTimeout;
		private System.Windows.Forms.Label lblConnectionTimeout;
		private System.Windows.Forms.Label lblConnectionTimeoutUnit;

		//Konstruktor
		public Extended()
			: base()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Only the enable/disable handlers are wired here; the handlers that write to the node
			// are attached later by the DataSource setter.
			CreateEvents();
			InitTagProperties();
		}

		//Destruktor
		private void DisposeObjects(bool disposing)
		{
			if (disposing) 
			{
				DeleteEvents();

				if (_config != null)
				{
					_config = null;
				}
			}      
		}

		private void CreateEvents()
		{
			this.cboFileFormat.SelectedIndexChanged += new EventHandler(this.cboFileFormat_SelectedIndexChanged);
			this.cboSecurity.SelectedIndexChanged += new EventHandler(this.cboSecurity_SelectedIndexChanged);
		}

		private void DeleteEvents()
		{
			this.cboFileFormat.SelectedIndexChanged -= new EventHandler(this.cboFileFormat_SelectedIndexChanged);
			this.cboSecurity.SelectedIndexChanged -= new EventHandler(this.cboSecurity_SelectedIndexChanged);

			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Only the four names in the switch are recognised and any other string is ignored; the
		/// matching labels stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			
			foreach(string control in disableControls)
			{
				switch(control)
				{
					case "SQLServerName":
						this.txtSQLServerName.Visible = false;
						break;
					case "SQLPassword":
						this.txtSQLPassword.Visible = false;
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
		/// EnableSQLControls sets Enabled on these controls again, so choosing a file format or
		/// assigning DataSource later can re-enable a control disabled here.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{

			foreach(string control in disableControls)
			{
				switch(control)
				{
					case "SQLServerName":
						this.txtSQLServerName.Enabled = false;
						break;
					case "SQLPassword":
						this.txtSQLPassword.Enabled = false;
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
		#region IPropertyDialog Member

		public string Caption
		{
			get
			{
				// The caption is the localized text stored under the key "grpExtended".
				return GetMyText("grpExtended");
			}
		}

		//Zum setzen der DataSource
		public object DataSource
		{
			set
			{
				// The as-cast yields null for any other type, and then the controls keep their
				// previous contents.
				_config = value as AlarmSystemConfigurationNode;
				// Detaching first stops the control updates below from writing back into the node;
				// otherwise setting the security index could clear the stored credentials before
				// the text boxes are filled.
				DeleteGridRefreshEvents();

				if (_config != null)
				{
					InitMe();

					// Selects the item whose value equals the node's FileFormat; if the index
					// changes, cboFileFormat_SelectedIndexChanged also toggles the SQL controls.
					this.cboFileFormat.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFileFormat,(int)_config.FileFormat);

					if (_config.FileFormat == AlarmFileFormats.SQLServer)
					{
						this.EnableSQLControls(true);
					}
					else
					{
						this.EnableSQLControls(false);
					}

					// The security mode is not stored on the node but derived from it: an empty
					// user name selects WindowsNT, any other name selects UsernamePassword. This
					// must follow EnableSQLControls because EnableSQLPasswordControls checks
					// cboSecurity.Enabled.
					if (_config.SQLServerUserName.Length == 0)
					{
						this.cboSecurity.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSecurity,(int)SQLSecurityMode.WindowsNT);
						this.EnableSQLPasswordControls(false);
					}
					else
					{
						this.cboSecurity.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSecurity,(int)SQLSecurityMode.UsernamePassword);
						this.EnableSQLPasswordControls(true);
					}

					this.txtSQLServerName.Value = CGlobal.GetStringValue(_config.SQLServerName);
					this.txtSQLUserName.Value = CGlobal.GetStringValue(_config.SQLServerUserName);
					this.txtSQLPassword.Value = CGlobal.GetStringValue(_config.SQLServerPassword);
					this.chkCptNameInDbName.Checked = _config.IncludeVWEComputernameInDatabaseName;
					// The stored milliseconds are shown as seconds, e.g. 15000 ms becomes 15.
					this.numConnectionTimeout.Value = TimeSpan.FromMilliseconds((double)CGlobal.GetNumericValue(_config.ConnectionTimeout, 0)).TotalSeconds;

					// Attached only after every control holds the node's value, so only later user
					// edits reach the node.
					CreateGridRefreshEvents();
				}
			}
		}

		//Speichern der Einstellungen
		public void SaveData()
		{
			if (_config != null)
			{
				// Edits are already in the node through the change handlers; this only calls
				// ApplyChanges on it.
				_config.ApplyChanges();
			}
		}
		#endregion

		#region Private Member
		private void InitTagProperties()
		{
            
		}

		//Zeichenketten in Combos einfügen
		private void InitMe()
		{
			FillFileFormats();
			FillSecurities();
		}

		//Hilfsfunktionen (internal)
		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		//Hilfsfunktionen (Initialisieren eines Controls)
		private void FillFileFormats()
		{
			// Guarded by the item count, so assigning DataSource again does not add items twice;
			// the list comes from the node's "DataSystem" enumeration values.
			if (cboFileFormat.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums(this.cboFileFormat,_config.Configuration["DataSystem"].EnumerationValues.ToArray()); 
			}

		}

		private void FillSecurities()
		{
			if (cboSecurity.Items.Count == 0)
			{
				EnumerationValueCollection enums = new EnumerationValueCollection();

				// Display texts are looked up by "enumSQLSecurityMode" plus the enum name, e.g.
				// "enumSQLSecurityModeWindowsNT".
				enums.Add(new EnumerationValue(SQLSecurityMode.UsernamePassword, GetMyText("enumSQLSecurityMode" + SQLSecurityMode.UsernamePassword.ToString())));
				enums.Add(new EnumerationValue(SQLSecurityMode.WindowsNT, GetMyText("enumSQLSecurityMode" + SQLSecurityMode.WindowsNT.ToString())));								
				
				ComboBoxItemInt32.FillComboBoxEnums(this.cboSecurity,enums.ToArray());
			}

		}

		private void EnableSQLControls(bool enabled)
		{
			this.cboSecurity.Enabled = enabled;
			this.txtSQLServerName.Enabled = enabled;
			this.txtSQLUserName.Enabled = enabled;
			this.txtSQLPassword.Enabled = enabled;
			this.chkCptNameInDbName.Enabled = enabled;
			this.numConnectionTimeout.Enabled = enabled;
			this.lblConnectionTimeoutUnit.Enabled = enabled;
		}

		/// <summary>
		/// Does nothing while cboSecurity is disabled, so the credential boxes stay disabled for
		/// non-SQL formats whatever the security mode is.
		/// </summary>
		private void EnableSQLPasswordControls(bool enabled)
		{
			if (this.cboSecurity.Enabled)
			{
				this.txtSQLUserName.Enabled = enabled;
				this.txtSQLPassword.Enabled = enabled;
			}
		}


		#region Events der Controls
		private void cboFileFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cboFileFormat.SelectedIndex != -1)
			{	
				ComboBoxItemInt32 selected = cboFileFormat.Items[this.cboFileFormat.SelectedIndex] as ComboBoxItemInt32;

				if (selected != null)
				{
					// An item whose DisplayValue is 1 enables the SQL controls; any other value
					// disables them.
					if ((int)selected.DisplayValue == 1)
					{
						this.EnableSQLControls(true);
					}
					else
					{
						this.EnableSQLControls(false);
					}
				}
			}
		}

		private void cboSecurity_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the value of the selected item, not its index.
			int mode = ComboBoxItemInt32.GetComboBoxValue(this.cboSecurity);
			
			if (mode == (int)SQLSecurityMode.WindowsNT)
			{
				this.EnableSQLPasswordControls(false);
			}
			else
			{
				this.EnableSQLPasswordControls(true);
			}
		}

		#endregion

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page commits the edits without an explicit save step.
			SaveData();

			base.OnLeave(e);
		}


		/// <summary>
		/// These run in addition to the CreateEvents handlers on both combos and assume _config is
		/// set, which is why only the DataSource setter attaches them.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtSQLPassword.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLServerName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLUserName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.chkCptNameInDbName.CheckedChanged += new EventHandler(this.CheckBoxChanged);
			this.cboFileFormat.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
			this.cboSecurity.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
			this.numConnectionTimeout.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.txtSQLPassword.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLServerName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSQLUserName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.chkCptNameInDbName.CheckedChanged -= new EventHandler(this.CheckBoxChanged);            
			this.cboFileFormat.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
			this.cboSecurity.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
			this.numConnectionTimeout.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

		}

		/// <summary>
		/// Writes the value of whichever edit control raised the event into the matching node
		/// property.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl tmpEdit = sender as EditControl;

			if (tmpEdit != null)
			{
				if (tmpEdit == this.txtSQLPassword)
				{
					_config.SQLServerPassword = (string)this.txtSQLPassword.Value;
				}
				else if (tmpEdit == this.txtSQLServerName)
				{
					_config.SQLServerName = (string)this.txtSQLServerName.Value;
				}
				else if (tmpEdit == this.txtSQLUserName)
				{
					_config.SQLServerUserName = (string)this.txtSQLUserName.Value;
				}
				else if (tmpEdit == numConnectionTimeout)
				{
					// Converts seconds back to milliseconds, e.g. 30 becomes 30000; the control's
					// maximum of 2147483 gives 2147483000, which fits in int.
					_config.ConnectionTimeout = (int)TimeSpan.FromSeconds((double)CGlobal.GetNumericValue(tmpEdit.Value, 0)).TotalMilliseconds;
				}
			}
		}
		
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox tmpCbo = sender as ComboBox;
			
			if (tmpCbo != null)
			{
				if (tmpCbo == this.cboSecurity)
				{
					int mode = ComboBoxItemInt32.GetComboBoxValue(tmpCbo);

					// The non-short-circuit | evaluates both sides; WindowsNT mode or an empty
					// user name clears both credentials in the node, while the text boxes keep
					// their text.
					if (mode == (int)SQLSecurityMode.WindowsNT | this.txtSQLUserName.Value.ToString().Length == 0)
					{
						_config.SQLServerPassword = "";
						_config.SQLServerUserName = "";
					}
					else
					{
						// Otherwise the current text box contents are copied, so switching back to
						// UsernamePassword restores what is still shown.
						_config.SQLServerUserName = (string)this.txtSQLUserName.Value;
						_config.SQLServerPassword = (string)this.txtSQLPassword.Value;
					}
				}
				else if (tmpCbo == this.cboFileFormat)
				{
					// The selected item's value is cast directly to the AlarmFileFormats enum.
					_config.FileFormat = (AlarmFileFormats)ComboBoxItemInt32.GetComboBoxValue(tmpCbo);
				}
			}
		}
		
		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox tmpChk = sender as CheckBox;

			if (tmpChk != null)
			{
				if (tmpChk == chkCptNameInDbName)
				{
					// Only chkCptNameInDbName is handled; events from any other checkbox are
					// ignored.
					_config.IncludeVWEComputernameInDatabaseName = tmpChk.Checked;
				}
			}       
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container; base.Dispose handles the rest of the control.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Code-Generator generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode
		/// darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblSQLPassword = new System.Windows.Forms.Label();
			this.cboFileFormat = new System.Windows.Forms.ComboBox();
			this.chkCptNameInDbName = new System.Windows.Forms.CheckBox();
			this.lblFileFormat = new System.Windows.Forms.Label();
			this.txtSQLPassword = new MelveLor.Development.EditControl.EditControl();
			this.txtSQLServerName = new MelveLor.Development.EditControl.EditControl();
			this.txtSQLUserName = new MelveLor.Development.EditControl.EditControl();
			this.lblSQLServerName = new System.Windows.Forms.Label();
			this.lblSQLUserName = new System.Windows.Forms.Label();
			this.cboSecurity = new System.Windows.Forms.ComboBox();
			this.lblSecurity = new System.Windows.Forms.Label();
			this.numConnectionTimeout = new MelveLor.Development.EditControl.EditControl();
			this.lblConnectionTimeout = new System.Windows.Forms.Label();
			this.lblConnectionTimeoutUnit = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtSQLPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSQLServerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSQLUserName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			this.lblSQLPassword.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblSQLPassword.Location = new System.Drawing.Point(0, 102);
			this.lblSQLPassword.Name = "lblSQLPassword";
			this.lblSQLPassword.Size = new System.Drawing.Size(139, 16);
			this.lblSQLPassword.TabIndex = 8;
			this.lblSQLPassword.Text = "_Passwort";
			this.lblSQLPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cboFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFileFormat.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboFileFormat.FormattingEnabled = true;
			this.cboFileFormat.Location = new System.Drawing.Point(140, 3);
			this.cboFileFormat.Name = "cboFileFormat";
			this.cboFileFormat.Size = new System.Drawing.Size(322, 21);
			this.cboFileFormat.TabIndex = 1;
			this.chkCptNameInDbName.AutoSize = true;
			this.chkCptNameInDbName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkCptNameInDbName.Location = new System.Drawing.Point(140, 153);
			this.chkCptNameInDbName.Name = "chkCptNameInDbName";
			this.chkCptNameInDbName.Size = new System.Drawing.Size(281, 17);
			this.chkCptNameInDbName.TabIndex = 13;
			this.chkCptNameInDbName.Text = "_VWE Rechnernamen in Datenbanknamen einbinden";
			this.chkCptNameInDbName.UseVisualStyleBackColor = true;
			this.lblFileFormat.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblFileFormat.Location = new System.Drawing.Point(0, 4);
			this.lblFileFormat.Name = "lblFileFormat";
			this.lblFileFormat.Size = new System.Drawing.Size(139, 16);
			this.lblFileFormat.TabIndex = 0;
			this.lblFileFormat.Text = "_Dateiformat";
			this.lblFileFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.txtSQLPassword.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSQLPassword.LimitMax = 255D;
			this.txtSQLPassword.Location = new System.Drawing.Point(140, 101);
			this.txtSQLPassword.Name = "txtSQLPassword";
			this.txtSQLPassword.PasswordChar = '*';
			this.txtSQLPassword.Size = new System.Drawing.Size(322, 20);
			this.txtSQLPassword.TabIndex = 9;
			this.txtSQLPassword.Text = "txtSQLPassword";
			this.txtSQLServerName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSQLServerName.LimitMax = 255D;
			this.txtSQLServerName.Location = new System.Drawing.Point(140, 28);
			this.txtSQLServerName.Name = "txtSQLServerName";
			this.txtSQLServerName.Size = new System.Drawing.Size(322, 20);
			this.txtSQLServerName.TabIndex = 3;
			this.txtSQLServerName.Text = "txtSQLServerName";
			this.txtSQLUserName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSQLUserName.LimitMax = 255D;
			this.txtSQLUserName.Location = new System.Drawing.Point(140, 77);
			this.txtSQLUserName.Name = "txtSQLUserName";
			this.txtSQLUserName.Size = new System.Drawing.Size(322, 20);
			this.txtSQLUserName.TabIndex = 7;
			this.txtSQLUserName.Text = "txtSQLUserName";
			this.lblSQLServerName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblSQLServerName.Location = new System.Drawing.Point(0, 29);
			this.lblSQLServerName.Name = "lblSQLServerName";
			this.lblSQLServerName.Size = new System.Drawing.Size(139, 16);
			this.lblSQLServerName.TabIndex = 2;
			this.lblSQLServerName.Text = "_SQL Servername";
			this.lblSQLServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblSQLUserName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblSQLUserName.Location = new System.Drawing.Point(0, 77);
			this.lblSQLUserName.Name = "lblSQLUserName";
			this.lblSQLUserName.Size = new System.Drawing.Size(139, 16);
			this.lblSQLUserName.TabIndex = 6;
			this.lblSQLUserName.Text = "_Benutzername";
			this.lblSQLUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cboSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSecurity.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboSecurity.FormattingEnabled = true;
			this.cboSecurity.Location = new System.Drawing.Point(140, 52);
			this.cboSecurity.Name = "cboSecurity";
			this.cboSecurity.Size = new System.Drawing.Size(322, 21);
			this.cboSecurity.TabIndex = 5;
			this.lblSecurity.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblSecurity.Location = new System.Drawing.Point(0, 53);
			this.lblSecurity.Name = "lblSecurity";
			this.lblSecurity.Size = new System.Drawing.Size(139, 16);
			this.lblSecurity.TabIndex = 4;
			this.lblSecurity.Text = "_Sicherheit";
			this.lblSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.numConnectionTimeout.DataType = MelveLor.Development.EditControl.DataTypes.UINT32;
			this.numConnectionTimeout.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MIN_MAX;
			this.numConnectionTimeout.LimitMax = 2147483D;
			this.numConnectionTimeout.Location = new System.Drawing.Point(140, 127);
			this.numConnectionTimeout.Name = "numConnectionTimeout";
			this.numConnectionTimeout.Size = new System.Drawing.Size(90, 20);
			this.numConnectionTimeout.TabIndex = 11;
			this.numConnectionTimeout.Text = "numConnectionTimeout";
			this.lblConnectionTimeout.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblConnectionTimeout.Location = new System.Drawing.Point(0, 128);
			this.lblConnectionTimeout.Name = "lblConnectionTimeout";
			this.lblConnectionTimeout.Size = new System.Drawing.Size(139, 16);
			this.lblConnectionTimeout.TabIndex = 10;
			this.lblConnectionTimeout.Text = "Verbindungs-TimeOut";
			this.lblConnectionTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblConnectionTimeoutUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblConnectionTimeoutUnit.Location = new System.Drawing.Point(232, 129);
			this.lblConnectionTimeoutUnit.Name = "lblConnectionTimeoutUnit";
			this.lblConnectionTimeoutUnit.Size = new System.Drawing.Size(30, 14);
			this.lblConnectionTimeoutUnit.TabIndex = 12;
			this.lblConnectionTimeoutUnit.Text = "s";
			this.lblConnectionTimeoutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numConnectionTimeout);
			this.Controls.Add(this.lblConnectionTimeout);
			this.Controls.Add(this.lblConnectionTimeoutUnit);
			this.Controls.Add(this.lblSecurity);
			this.Controls.Add(this.cboSecurity);
			this.Controls.Add(this.lblSQLPassword);
			this.Controls.Add(this.cboFileFormat);
			this.Controls.Add(this.chkCptNameInDbName);
			this.Controls.Add(this.lblFileFormat);
			this.Controls.Add(this.txtSQLPassword);
			this.Controls.Add(this.txtSQLServerName);
			this.Controls.Add(this.txtSQLUserName);
			this.Controls.Add(this.lblSQLServerName);
			this.Controls.Add(this.lblSQLUserName);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(465, 174);
			((System.ComponentModel.ISupportInitialize)(this.txtSQLPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSQLServerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSQLUserName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
