/*
 * Provides an editing panel for one user record held in a UserDataRowObject. Assigning DataSource
 * fills the login name, full name, code, password, comment and state controls from the record,
 * then hooks change handlers that write each edit straight back into it. Every DataSource
 * assignment first removes the handlers and re-adds them only after the controls are filled, so
 * loading never echoes values back. The password is written only if its text changed after the
 * last load, which a marker in the control's Tag records. Leaving the panel calls SaveData, which
 * asks the record to apply its changes, and disposal removes the handlers.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;    

    /// <summary>
    /// UserView ist das View der Klase User
    /// </summary>
    public class User : PropertyDialogBase, IPropertyDialog
    {
        #region data fields

        /// <summary>
        /// The record being edited, or null until DataSource receives a UserDataRowObject. All
        /// write-back handlers use it, and they are hooked only while it is non-null.
        /// </summary>
        private UserDataRowObject _user = null;

        #endregion

        #region ctor
        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="User"/> Klasse.
        /// </summary>
        public User()
        {
            InitializeComponent();
        }
        #endregion

        #region object override functions

        /// <summary>
        /// DisposeObjects
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeObjects(bool disposing)
        {
            // Handlers are removed only when disposing is true, not when called with false.
            if (disposing)
            {
                // DeleteEvents also removes the write-back handlers, so no edit can reach the
                // record after disposal.
                DeleteEvents();                
            }
        }
        #endregion

        #region private void CreateEvents()
        /// <summary>
        /// Hooks the handler that marks the password as edited. DataSource calls this only after
        /// the controls are filled, so the programmatic fill does not count as an edit.
        /// </summary>
        private void CreateEvents()
        {
            txtPassword.TextChanged += new EventHandler(txtPassword_TextChanged);
        }
        #endregion
        #region private void DeleteEvents()
        /// <summary>
        /// Removing a delegate that was never added has no effect in C#, so this can run before the
        /// first load and more than once.
        /// </summary>
        private void DeleteEvents()
        {
            txtPassword.TextChanged -= new EventHandler( txtPassword_TextChanged);

            DeleteGridRefreshEvents(); 
        }
        #endregion

        #region IPropertyDialog Members

        /// <summary>
        /// Liefert den Namen der Gruppe im InfoView
        /// </summary>
        public new string Caption
        {
            // The text comes from the lookup key "grpStandard" through GetMyText.
            get
            {
                return GetMyText("grpStandard");
            }
        }

        /// <summary>
        /// Declared with new, and the class lists IPropertyDialog again, so calls through the
        /// interface reach this member rather than the base one. Assigning anything that is not a
        /// UserDataRowObject sets _user to null and leaves every handler unhooked.
        /// </summary>
        public new object DataSource
        {
            #region set
            set
            {
                _user= value as UserDataRowObject;
                // Unhook the write-back handlers and the password TextChanged handler before
                // loading the controls, so filling them from the record does not write the
                // values straight back, raise duplicate notices or mark the password as edited.
                DeleteEvents();

                if (_user != null)
                {                   
                    // The combo items must exist before SelectedIndex is set below.
                    InitMe();

                    txtCode.Value = CGlobal.GetStringValue(_user.Code);
                    txtComment.Value = CGlobal.GetStringValue(_user.Comment);
                    txtFullname.Value = CGlobal.GetStringValue(_user.FullName);
                    txtLogInName.Value = CGlobal.GetStringValue(_user.Name);
                    // Clears the edited marker, so a password is written back only after the field
                    // changes following this load.
                    txtPassword.Tag = null;
                    // For example, a stored "ab" is shown masked as "**". An empty or
                    // one-character value is shown unmasked as the placeholder text from key
                    // "infoNotEdited".
                    if (_user.Password.Length > 1)
                    {
                        txtPassword.PasswordChar = '*';
                        txtPassword.Value = CGlobal.GetStringValue(_user.Password);
                    }
                    else
                    {
                        txtPassword.PasswordChar = '\0';
                        txtPassword.Value = GetMyText("infoNotEdited");
                    }

                    // Maps the stored state number to the index of the matching combo item.
                    cboUserState.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboUserState, _user.UserState);
                    
                    // The password marker and the write-back handlers are hooked only after all
                    // values are in place.
                    CreateEvents();

                    CreateGridRefreshEvents();
                }
            }
            #endregion
        }

        void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Any text change, including the user's typing, sets the marker that TextBoxChanged
            // checks before writing the password.
            txtPassword.Tag = "Password";
        }

        /// <summary>
        /// SaveData
        /// </summary>
        public new void SaveData()
        {
            // Does nothing before a record is loaded, which lets OnLeave call it at any time.
            if (_user != null)
            {
                _user.ApplyChanges();
            }
        }

        /// <summary>
        /// SetControlsDisabled
        /// </summary>
        /// <param name="disableControls"></param>
        internal void SetControlsDisabled(String[] disableControls)
        {
            // Keys are matched exactly and case-sensitively. Unknown keys are ignored, and
            // repeated keys do no harm. Nothing here re-enables a control, so a disabled field
            // stays disabled across later loads.
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "Code":
                        txtCode.Enabled = false;
                        break;
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "Fullname":
                        txtFullname.Enabled = false;
                        break;
                    case "LogInName":
                        txtLogInName.Enabled = false;
                        break;
                    case "Password":
                        txtPassword.Enabled = false;
                        break;
                    case "UserState":
                        cboUserState.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// SetControlsInvisible
        /// </summary>
        /// <param name="InvisibleControls"></param>
        internal void SetControlsInvisible(String[] InvisibleControls)
        {
            // Uses the same keys as SetControlsDisabled. Only the input controls are hidden; their
            // labels stay visible.
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    case "Code":
                        txtCode.Visible = false;
                        break;
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "Fullname":
                        txtFullname.Visible = false;
                        break;
                    case "LogInName":
                        txtLogInName.Visible = false;
                        break;
                    case "Password":
                        txtPassword.Visible = false;
                        break;
                    case "UserState":
                        cboUserState.Visible = false;
                        break;
                }
            }
        }

        #endregion
        #region private functions referring the texts

        private void InitMe()
        {
            FillUserStates();
        }
        /// <summary>
        /// Abrufen der Textinformationen
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            return GetText(name);
        }
        private void FillUserStates()
        {
            // Fills the list once per panel. The items come from the "UserState" configuration of
            // the first record loaded and are reused for later records, so repeated loads do not
            // add duplicates.
            if (cboUserState.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboUserState, _user.Configuration["UserState"].EnumerationValues.ToArray());
            }
        }

        #endregion
        #region protected override void OnLeave(EventArgs e)

        /// <summary>
        /// OnLeave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            // Saves before the base handler runs, so edits are applied whenever focus leaves the
            // panel.
            SaveData();

            base.OnLeave(e);
        }
        #endregion // protected
        #region Methoden für das Refreshen aller Controls auf den Form
        private void CreateGridRefreshEvents()
        {
            // Each control kind uses one shared handler, and TextBoxChanged tells the edit
            // controls apart by sender.
            cboUserState.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            txtLogInName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtCode.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtFullname.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtPassword.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }
        private void DeleteGridRefreshEvents()
        {
            cboUserState.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            txtLogInName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtCode.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtFullname.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtPassword.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Writes the changed field into _user. For login name, full name and code, a
        /// ConstraintException from the record shows a message and reverts the field to
        /// e.PreviousValue. Comment is written without such handling.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;

            if (tb != null)
            {
                if (tb == txtCode)
                {
                    try
                    {                        
                        // Code is checked first with Global.IsInputAllowed against the record's
                        // table under the name "Name". Rejected input reverts without a message.
                        if (Global.IsInputAllowed("Name", _user.Table, tb.Value, true))
                        {
                            _user.Code = (string)tb.Value;
                        }
                        else
                        {
                            tb.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException )
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value),GTH.MessageDefinitionExistsCaption);
                        tb.Value =(string) e.PreviousValue;
                    }
                }
                else if (tb == txtFullname)
                {
                    try
                    {
                        _user.FullName = (string)tb.Value;
                    }
                    catch (ConstraintException )
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value),GTH.MessageDefinitionExistsCaption);
                        tb.Value =(string)e.PreviousValue;
                    }
                }
                else if (tb == txtLogInName)
                {
                    try
                    {
                        _user.Name = (string)tb.Value;
                    }
                    catch (ConstraintException )
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value), GTH.MessageDefinitionExistsCaption);
                        tb.Value = (string)e.PreviousValue;
                    }
                }
                else if (tb == txtComment)
                {
                    _user.Comment = (string)tb.Value;
                }
                else if (tb == txtPassword)
                {
                    // Skips the write while the field still shows the value or placeholder set at
                    // load.
                    if (tb.Tag != null)
                    {
                        _user.Password = (string)tb.Value;
                    }
                }
            }
        }
        #endregion
        #region private void ComboBoxChanged(object sender, EventArgs e)
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            if (cb != null)
            {
                if (cb == cboUserState)
                {
                    // Writes the integer value of the selected item, not its index.
                    _user.UserState = ComboBoxItemInt32.GetComboBoxValue(cb);
                }
            }
        }
        #endregion
        #region protected override void Dispose(bool disposing)
        /// <summary>
        /// components is released first, then the handlers are removed before the base disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeObjects(disposing);

            base.Dispose(disposing);



        }
        #endregion
        #region private void InitializeComponent()
        /// <summary>
        /// Lays out the labels at x=1 and the fields at x=105 in rows about 26 pixels apart. The
        /// tab order alternates label and field from login name down to comment. txtPassword starts
        /// masked until DataSource sets its mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtLogInName = new MelveLor.Development.EditControl.EditControl();
            this.txtCode = new MelveLor.Development.EditControl.EditControl();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtPassword = new MelveLor.Development.EditControl.EditControl();
            this.txtFullname = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboUserState = new System.Windows.Forms.ComboBox();
            this.lblUserState = new System.Windows.Forms.Label();
            this.lblFullname = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblLogInName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtLogInName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFullname)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtLogInName
            // 
            this.txtLogInName.LimitMax = ((double)(255));
            this.txtLogInName.Location = new System.Drawing.Point(105, 0);
            this.txtLogInName.Name = "txtLogInName";
            this.txtLogInName.Size = new System.Drawing.Size(336, 20);
            this.txtLogInName.TabIndex = 1;
            this.txtLogInName.Text = "txtLogInName";
            // 
            // txtCode
            // 
            this.txtCode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCode.LimitMax = ((double)(255));
            this.txtCode.Location = new System.Drawing.Point(105, 52);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(336, 20);
            this.txtCode.TabIndex = 5;
            this.txtCode.Text = "txtCode";
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = ((double)(255));
            this.txtComment.Location = new System.Drawing.Point(105, 131);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(336, 20);
            this.txtComment.TabIndex = 11;
            this.txtComment.Text = "txtComment";
            // 
            // txtPassword
            // 
            this.txtPassword.LimitMax = ((double)(255));
            this.txtPassword.Location = new System.Drawing.Point(105, 78);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(336, 20);
            this.txtPassword.TabIndex = 7;
            this.txtPassword.Text = "txtPassword";
            // 
            // txtFullname
            // 
            this.txtFullname.LimitMax = ((double)(255));
            this.txtFullname.Location = new System.Drawing.Point(105, 26);
            this.txtFullname.Name = "txtFullname";
            this.txtFullname.Size = new System.Drawing.Size(336, 20);
            this.txtFullname.TabIndex = 3;
            this.txtFullname.Text = "txtFullname";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 132);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(103, 16);
            this.lblComment.TabIndex = 10;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboUserState
            // 
            this.cboUserState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUserState.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUserState.FormattingEnabled = true;
            this.cboUserState.Location = new System.Drawing.Point(105, 104);
            this.cboUserState.Name = "cboUserState";
            this.cboUserState.Size = new System.Drawing.Size(337, 21);
            this.cboUserState.TabIndex = 9;
            // 
            // lblUserState
            // 
            this.lblUserState.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUserState.Location = new System.Drawing.Point(1, 105);
            this.lblUserState.Name = "lblUserState";
            this.lblUserState.Size = new System.Drawing.Size(103, 16);
            this.lblUserState.TabIndex = 8;
            this.lblUserState.Text = "_Status";
            this.lblUserState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFullname
            // 
            this.lblFullname.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFullname.Location = new System.Drawing.Point(1, 28);
            this.lblFullname.Name = "lblFullname";
            this.lblFullname.Size = new System.Drawing.Size(103, 16);
            this.lblFullname.TabIndex = 2;
            this.lblFullname.Text = "_Voller Name";
            this.lblFullname.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblFullname.UseCompatibleTextRendering = true;
            // 
            // lblPassword
            // 
            this.lblPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPassword.Location = new System.Drawing.Point(1, 79);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(103, 16);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "_Passwort";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCode
            // 
            this.lblCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCode.Location = new System.Drawing.Point(1, 53);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(103, 16);
            this.lblCode.TabIndex = 4;
            this.lblCode.Text = "_maschinelle Code";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLogInName
            // 
            this.lblLogInName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLogInName.Location = new System.Drawing.Point(1, 1);
            this.lblLogInName.Name = "lblLogInName";
            this.lblLogInName.Size = new System.Drawing.Size(103, 16);
            this.lblLogInName.TabIndex = 0;
            this.lblLogInName.Text = "_Anmeldename";
            this.lblLogInName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // User
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtLogInName);
            this.Controls.Add(this.cboUserState);
            this.Controls.Add(this.lblLogInName);
            this.Controls.Add(this.lblUserState);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblFullname);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtFullname);
            this.Controls.Add(this.lblPassword);
            this.Name = "User";
            this.Size = new System.Drawing.Size(443, 153);
            ((System.ComponentModel.ISupportInitialize)(this.txtLogInName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFullname)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region class data fields

        /// <summary>
        /// The designer container, released in Dispose when it is not null.
        /// </summary>
        private IContainer components = null; 
        private EditControl txtLogInName;
        private EditControl txtFullname;
        private EditControl txtCode;
        private EditControl txtPassword;
        private EditControl txtComment;
        private Label lblComment;
        private ComboBox cboUserState;
        private Label lblUserState;
        private Label lblFullname;
        private Label lblPassword;
        private Label lblCode;
        private Label lblLogInName;

        #endregion
    }
}
