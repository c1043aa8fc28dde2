/*
 * Lets the user edit a logging system configuration node: file format, SQL Server name, security
 * mode, user name, password, connection timeout and the computer-name flag. Two groups of handlers
 * work together: those hooked in the constructor only enable or disable the SQL fields, while the
 * write-back handlers, hooked by the DataSource setter after the fields are loaded, copy each edit
 * straight into the node. SaveData then calls ApplyChanges on the node, and OnLeave calls it
 * whenever focus leaves the control.
 */
using System;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations
{
    public partial class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Null until DataSource receives a LoggingSystemConfigurationNode; the write-back handlers
        /// use it without a null check, so they are only hooked while it is set.
        /// </summary>
        private LoggingSystemConfigurationNode _config;

        public Extended()
            : base()
        {
            this.InitializeComponent();

            // These handlers only switch fields on and off, so they stay hooked for the control's
            // whole life, whatever node is loaded.
            this.CreateEvents();
            this.InitTagProperties();
        }

        /// <summary>
        /// With disposing true, unhooks the handlers added in the constructor.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                this.DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            this.cboFileFormat.SelectedIndexChanged += this.cboFileFormat_SelectedIndexChanged;
            this.cboSecurity.SelectedIndexChanged += this.cboSecurity_SelectedIndexChanged;
        }

        private void DeleteEvents()
        {
            this.cboFileFormat.SelectedIndexChanged -= this.cboFileFormat_SelectedIndexChanged;
            this.cboSecurity.SelectedIndexChanged -= this.cboSecurity_SelectedIndexChanged;
        }

        /// <summary>
        /// Only the four named input controls are hidden; any other string in the array is ignored.
        /// </summary>
        internal void SetControlsInvisible(string[] invisibleControls)
        {
            foreach (string control in invisibleControls)
            {
                switch (control)
                {
                    case "FileFormat":
                        this.cboFileFormat.Visible = false;
                        break;
                    case "SQLServerName":
                        this.txtSQLServerName.Visible = false;
                        break;
                    case "SQLUserName":
                        this.txtSQLUserName.Visible = false;
                        break;
                    case "SQLPassword":
                        this.txtSQLPassword.Visible = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same names as SetControlsInvisible, but disables the control instead of hiding
        /// it.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "FileFormat":
                        this.cboFileFormat.Enabled = false;
                        break;
                    case "SQLServerName":
                        this.txtSQLServerName.Enabled = false;
                        break;
                    case "SQLUserName":
                        this.txtSQLUserName.Enabled = false;
                        break;
                    case "SQLPassword":
                        this.txtSQLPassword.Enabled = false;
                        break;
                }
            }
        }
        #region IPropertyDialog Attribute and Methoden

        public string Caption
        {
            // Uses the "grpFileFormat" text key as the page caption.
            get { return this.GetMyText("grpFileFormat"); }
        }

        public object DataSource
        {
            set
            {
                this._config = value as LoggingSystemConfigurationNode;
                // The write-back handlers are unhooked first, so that filling the fields below
                // does not write the loaded values back into the node. Removing a handler that is
                // not hooked does nothing, so assigning again is harmless. A value that is not a
                // LoggingSystemConfigurationNode leaves them unhooked.
                this.DeleteGridRefreshEvents();

                if (this._config != null)
                {
                    // Umschalten auf aktuelle Systemsprache
                    this.InitMe();

                        // Gridzeilen eintragen
                        this.cboFileFormat.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboFileFormat, (int)this._config.FileFormat);

                        // Runs before the security mode is chosen, so the credential fields may
                        // first follow the previous selection; the security branch below then sets
                        // them correctly.
                        if (this._config.FileFormat == LoggingFileFormats.SQLServer)
                        {
                            EnableSQLControls(true);
                        }
                        else
                        {
                            EnableSQLControls(false);
                        }

                        // The security mode is not stored in the node: an empty user name means
                        // Windows integrated security, and any other user name means user name and
                        // password.
                        if (this._config.SQLServerUserName.Length == 0)
                        {
                            // Windows NT - Integrated
                            this.cboSecurity.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboSecurity, (int)SQLSecurityMode.WindowsNT);
                            EnableSQLPasswordControls(false);
                        }
                        else
                        {
                            // Username/Passwort
                            this.cboSecurity.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboSecurity, (int)SQLSecurityMode.UsernamePassword);

                            EnableSQLPasswordControls(true);
                        }

                        this.txtSQLServerName.Value = CGlobal.GetStringValue(this._config.SQLServerName);
                        this.txtSQLUserName.Value = CGlobal.GetStringValue(this._config.SQLServerUserName);
                        this.txtSQLPassword.Value = CGlobal.GetStringValue(this._config.SQLServerPassword);

                        // The node holds the timeout in milliseconds and the field shows seconds;
                        // 30000 ms appears as 30.
                        this.numConnectionTimeout.Value = TimeSpan.FromMilliseconds(CGlobal.GetNumericValue(this._config.ConnectionTimeout, 0)).TotalSeconds;
                        this.chkCptNameInDbName.Checked = this._config.IncludeVWEComputernameInDatabaseName;

                        // Hooked last, so only edits the user makes from now on reach the node.
                        this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Changes are already in the node as the user types; this only calls ApplyChanges on it,
        /// and does nothing when no node is loaded.
        /// </summary>
        public void SaveData()
        {
            if (this._config != null)
            {
                this._config.ApplyChanges();
            }
        }
        #endregion
        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
            this.FillFileFormats();
            this.FillSecurities();
        }

        private string GetMyText(string name)
        {
            return this.GetText(name);
        }

        /// <summary>
        /// Fills the list only once, while it is empty, so later nodes reuse the "DataSystem"
        /// enumeration values of the first node loaded.
        /// </summary>
        private void FillFileFormats()
        {
            if (this.cboFileFormat.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboFileFormat, this._config.Configuration["DataSystem"].EnumerationValues.ToArray());
            }
        }

        private void FillSecurities()
        {
            if (this.cboSecurity.Items.Count == 0)
            {
                EnumerationValueCollection sqlSecurityModes = new EnumerationValueCollection();

                // Items are added in enum order, and each text key is "enumSQLSecurityMode" plus
                // the member name, e.g. "enumSQLSecurityModeWindowsNT".
                sqlSecurityModes.Add(new EnumerationValue((Object)SQLSecurityMode.UsernamePassword, this.GetMyText("enumSQLSecurityMode" + SQLSecurityMode.UsernamePassword.ToString())));
                sqlSecurityModes.Add(new EnumerationValue((Object)SQLSecurityMode.WindowsNT, this.GetMyText("enumSQLSecurityMode" + SQLSecurityMode.WindowsNT.ToString())));

                ComboBoxItemInt32.FillComboBoxEnums(this.cboSecurity, sqlSecurityModes.ToArray());
            }
        }

        private void EnableSQLControls(Boolean enabled)
        {
            this.cboSecurity.Enabled = enabled;
            this.txtSQLServerName.Enabled = enabled;
            // User name and password are enabled only for SQL Server with user name and password
            // security; for a file format or integrated security, both stay disabled.
            bool credentialsEnabled = enabled && ComboBoxItemInt32.GetComboBoxValue(this.cboSecurity) != (int)SQLSecurityMode.WindowsNT;
            this.txtSQLUserName.Enabled = credentialsEnabled;
            this.txtSQLPassword.Enabled = credentialsEnabled;

            this.chkCptNameInDbName.Enabled = enabled;
            this.numConnectionTimeout.Enabled = enabled;
            this.lblConnectionTimeoutUnit.Enabled = enabled;
        }

        private void EnableSQLPasswordControls(Boolean enabled)
        {
            // Does nothing while the security combo is disabled, so switching the security mode
            // cannot enable the credential fields when the file format is not SQL Server.
            if (this.cboSecurity.Enabled == true)
            {
                this.txtSQLUserName.Enabled = enabled;
                this.txtSQLPassword.Enabled = enabled;
            }
        }

        private void cboFileFormat_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // SelectedIndex -1 means nothing is selected, and the SQL fields are then left as they
            // are.
            if (this.cboFileFormat.SelectedIndex != -1)
            {
                ComboBoxItemInt32 MyItem = this.cboFileFormat.Items[this.cboFileFormat.SelectedIndex] as ComboBoxItemInt32;

                if (MyItem != null)
                {
                    // SQL-Server
                    if (MyItem.DisplayValue == (int)LoggingFileFormats.SQLServer)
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

        private void cboSecurity_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Runs before ComboBoxChanged for the same event, because it was hooked first in the
            // constructor, so the fields are enabled or disabled before the node is updated.
            if (ComboBoxItemInt32.GetComboBoxValue(this.cboSecurity) == (int)SQLSecurityMode.WindowsNT)
            {
                // Windows NT - Integrated
                EnableSQLPasswordControls(false);
            }
            else
            {
                // Username/Passwort
                EnableSQLPasswordControls(true);
            }
        }

        /// <summary>
        /// Saves whenever focus leaves this control, so a user switching pages does not lose the
        /// edits.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }

        #region Grid-Events
        /// <summary>
        /// Text and numeric fields share TextBoxChanged; both combos share ComboBoxChanged, which
        /// tells them apart by sender.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.txtSQLPassword.ValueChanged += this.TextBoxChanged;
            this.txtSQLServerName.ValueChanged += this.TextBoxChanged;
            this.txtSQLUserName.ValueChanged += this.TextBoxChanged;
            this.cboFileFormat.SelectedIndexChanged += this.ComboBoxChanged;
            this.cboSecurity.SelectedIndexChanged += this.ComboBoxChanged;
            this.chkCptNameInDbName.CheckedChanged += this.CheckBoxChanged;
            this.numConnectionTimeout.ValueChanged += this.TextBoxChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtSQLPassword.ValueChanged -= this.TextBoxChanged;
            this.txtSQLServerName.ValueChanged -= this.TextBoxChanged;
            this.txtSQLUserName.ValueChanged -= this.TextBoxChanged;
            this.cboFileFormat.SelectedIndexChanged -= this.ComboBoxChanged;
            this.cboSecurity.SelectedIndexChanged -= this.ComboBoxChanged;
            this.chkCptNameInDbName.CheckedChanged -= this.CheckBoxChanged;
            this.numConnectionTimeout.ValueChanged -= this.TextBoxChanged;
        }

        /// <summary>
        /// Finds out which field changed by comparing the sender with each edit control and copies
        /// its value into the matching node property.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;

            if (editControl != null)
            {
                // Passwort des SQL-Servers
                if (editControl == this.txtSQLPassword)
                {
                    this._config.SQLServerPassword = (String)editControl.Value;
                }
                else
                {
                    // Name des SQL-Servers
                    if(editControl==this.txtSQLServerName)
                    {
                        this._config.SQLServerName = (String)editControl.Value;
                    }
                    else
                    {
                        // Benutzername des SQL-Servers
                        if(editControl==this.txtSQLUserName)
                        {
                            this._config.SQLServerUserName = (String)editControl.Value;
                        }
                        else
                        {
                            if(editControl==this.numConnectionTimeout)
                            {
                                // Converts seconds back to milliseconds: 15 gives 15000. The
                                // designer limits this field to 2147483, which gives 2147483000 ms
                                // and still fits in an int.
                                this._config.ConnectionTimeout = (int)TimeSpan.FromSeconds(CGlobal.GetNumericValue(editControl.Value, 0)).TotalMilliseconds;
                            }
                        }
                    }
                }
            }
        }

        private void ComboBoxChanged(Object sender, EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;

            // Choosing integrated security, or keeping an empty user name, clears both credentials
            // in the node, and an empty user name then loads as integrated security. Otherwise
            // both are copied from the fields, e.g. user "sa" with its password.
            if (cbo != null)
            {
                // Sicherheit
                if (cbo == this.cboSecurity)
                {
                    // Windows NT - gesicherte Verbindung
                    if (ComboBoxItemInt32.GetComboBoxValue(cbo) == (int)SQLSecurityMode.WindowsNT
                        || this.txtSQLUserName.Value.ToString().Length == 0)
                    {
                        this._config.SQLServerPassword = "";
                        this._config.SQLServerUserName = "";
                    }
                    // Username/Passwort
                    else
                    {
                        this._config.SQLServerUserName= (String)this.txtSQLUserName.Value;
                        this._config.SQLServerPassword = (String)this.txtSQLPassword.Value;
                    }
                }
                else
                {
                    // Dateiformat
                    if (cbo == this.cboFileFormat)
                    {
                        // The selected item's integer value is cast straight to
                        // LoggingFileFormats, so the "DataSystem" enumeration values must match
                        // that enum.
                        this._config.FileFormat = (LoggingFileFormats)ComboBoxItemInt32.GetComboBoxValue(cbo);
                    }
                }
            }
        }

        private void CheckBoxChanged(Object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            if (chk != null)
            {
                if (chk == this.chkCptNameInDbName)
                {
                    // Only the computer-name checkbox is hooked to this handler; the check on
                    // sender keeps other checkboxes from changing the node.
                    this._config.IncludeVWEComputernameInDatabaseName = chk.Checked;
                }
            }
        }
        #endregion

        /// <summary>
        /// The combo items hold these integer values: UsernamePassword is 0 and WindowsNT is 1.
        /// </summary>
        private enum SQLSecurityMode
        {
            UsernamePassword,
            WindowsNT
        }
    }
}
