/*
 * Shows and edits the security settings of an OPC UA channel node. These are a server certificate
 * file name, one security-and-encryption option chosen from a combo box, and eleven checkboxes for
 * allowed connection kinds and encryption policies. Assigning DataSource fills the combo box from
 * the node's configuration and copies every setting into the controls while their change handlers
 * are detached. It then attaches the handlers, so each later edit is written straight into the
 * node. Leaving the page calls ApplyChanges on the node to commit the edits.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using MelveLor.Development;
	using MelveLor.Development.EditControl;
	using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

	/// <summary>
	/// Property page for the security settings of an OPC UA channel.
	/// </summary>
	public class Security : PropertyDialogBase, IPropertyDialog
    {
		/// <summary>
		/// Node being edited. Handlers are attached only after this is checked for null, so the
		/// change handlers use it without a check of their own.
		/// </summary>
		private OPCUAChannelNode _opc = null;

		#region Controls and Components definition
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Seperator sepSecurity;
        private CheckBox chkSecurityIdentifire;
        private CheckBox chkSecurityUnsafe;
        private Seperator sepEncryption;
        private CheckBox chkEncryptionBasic128;
        private CheckBox chkEncryptionNone;
        private CheckBox chkEncryptionBasic128Rsa15;
        private CheckBox chkEncryptionBasic256;
        private CheckBox chkEncryptionBasic192Rsa15;
        private CheckBox chkEncryptionBasic192;
        private CheckBox chkEncryptionBasic256Rsa15;
        private CheckBox chkSecurityIdentifireAndCrypt;
        private CheckBox chkEncryptionBasic256Sha256;
        private ComboBox cboSecureAndCyrptOptions;
        private Label lblServerCertificateFileName;
        private Label lblSecureAndCyrptOptions;
        private EditControl txtServerCertificateFileName;
		#endregion

        /// <summary>
        /// Only builds the controls; nothing is loaded and no handler is attached until DataSource
        /// is set.
        /// </summary>
        public Security()
		{
			InitializeComponent();
		}

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				this.DeleteEvents();
			}
		}

		/// <summary>
		/// Text for Page Header
		/// </summary>
		public string Caption
		{
            get { return GetText("grpSecurity"); }
		}

		public object DataSource
		{
			set
			{
                _opc = value as OPCUAChannelNode;
                // Detaching first stops repeated assignments from double-subscribing. It also
                // leaves the controls disconnected from any node when the value is null or not an
                // OPCUAChannelNode.
                DeleteGridRefreshEvents();
                if (_opc != null)
				{
					// Must run before the SelectedIndex assignment below, because an index only
					// means something once the combo box holds the option list.
					InitMe();
                    txtServerCertificateFileName.Value = CGlobal.GetStringValue(_opc.ServerCertificate);
                    // The stored enum value is converted to int, and ComboBoxItemInt32 turns it
                    // into the position assigned to SelectedIndex within the list FillDataTypes
                    // built.
                    cboSecureAndCyrptOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSecureAndCyrptOptions, (int)(_opc.SecurityAndEncryptionOptions));
                    chkEncryptionNone.Checked = _opc.EncryptionNone;
                    chkEncryptionBasic128.Checked = _opc.EncryptionBasic128;
                    chkEncryptionBasic128Rsa15.Checked = _opc.EncryptionBasic128Rsa15;
                    chkEncryptionBasic192.Checked = _opc.EncryptionBasic192;
                    chkEncryptionBasic192Rsa15.Checked = _opc.EncryptionBasic192Rsa15;
                    chkEncryptionBasic256.Checked = _opc.EncryptionBasic256;
                    chkEncryptionBasic256Rsa15.Checked = _opc.EncryptionBasic256Rsa15;
                    chkEncryptionBasic256Sha256.Checked = _opc.EncryptionBasic256Sha256;
                    chkSecurityUnsafe.Checked = _opc.SecurityUnsafe;
                    chkSecurityIdentifire.Checked = _opc.SecurityIdentifire;
                    chkSecurityIdentifireAndCrypt.Checked = _opc.SecurityIdentifireAndCrypt;
					// Attached last, so none of the assignments above fire a handler and write the
					// loaded values back into the node.
					CreateGridRefreshEvents();
                }
			}
		}

		public void SaveData()
		{
            if (_opc != null)
                _opc.ApplyChanges();
		}

		private void InitMe()
		{
            FillDataTypes();
		}

        private void FillDataTypes()
        {
            // Refills when the list is empty or when its item count differs from the number of
            // enumeration values configured for SecurityAndEncryptionOptions. For example, with 4
            // items shown and 4 configured values nothing is rebuilt, while 0 items or 5
            // configured values trigger a refill. Only the counts are compared, so a same-sized
            // list with different values is kept.
            if ((cboSecureAndCyrptOptions.Items.Count == 0) || (cboSecureAndCyrptOptions.Items.Count != _opc.Configuration["SecurityAndEncryptionOptions"].EnumerationValues.Count))
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboSecureAndCyrptOptions,
                    _opc.Configuration["SecurityAndEncryptionOptions"].EnumerationValues.ToArray());
            }
        }

		#region events
		protected override void OnLeave(EventArgs e)
		{
			// Commits the node's changes whenever focus leaves the page, so edits are applied
			// without an explicit save call.
			SaveData();
			base.OnLeave(e);
		}
		#endregion

		#region Grid Refresh
		/// <summary>
		/// Anmelden der Events für Grid-Refresh
		/// </summary>
		private void CreateGridRefreshEvents()
		{
            // Each control subscribed here needs a matching removal in DeleteGridRefreshEvents, a
            // branch in its handler and a load line in DataSource. A control missing from one of
            // these goes unsaved, shows a stale value or gets subscribed twice.
            txtServerCertificateFileName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            chkEncryptionNone.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic128.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic128Rsa15.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic192.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic192Rsa15.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic256.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic256Rsa15.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic256Sha256.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkSecurityUnsafe.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkSecurityIdentifire.CheckedChanged += new EventHandler(CheckBoxChanged); 
            chkSecurityIdentifireAndCrypt.CheckedChanged += new EventHandler(CheckBoxChanged); 
            cboSecureAndCyrptOptions.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
        }

		/// <summary>
		/// Abmelden der Events für Grid-Refresh
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
            // Removal uses new delegates with the same target and method, which the event matches.
            // Removing a handler that was never added does nothing, so this is harmless on the
            // first DataSource assignment.
            txtServerCertificateFileName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            chkEncryptionNone.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic128.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic128Rsa15.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic192.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic192Rsa15.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic256.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic256Rsa15.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkEncryptionBasic256Sha256.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkSecurityUnsafe.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkSecurityIdentifire.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            chkSecurityIdentifireAndCrypt.CheckedChanged -= new EventHandler(CheckBoxChanged); 
            cboSecureAndCyrptOptions.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;
            if (tb != null)
            {
                // The edit control's Value is cast to string and stored as the node's
                // ServerCertificate as it stands.
                if (tb == txtServerCertificateFileName)
                    _opc.ServerCertificate = (string)tb.Value;
            }
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // One handler serves all eleven checkboxes. The sender is compared by reference
                // against each field in turn, and only the matching node property is set to the
                // new Checked state.
                if (cb == chkEncryptionNone)
                    _opc.EncryptionNone = cb.Checked;
                else if (cb == chkEncryptionBasic128)
                    _opc.EncryptionBasic128 = cb.Checked;
                else if (cb == chkEncryptionBasic128Rsa15)
                    _opc.EncryptionBasic128Rsa15 = cb.Checked;
                else if (cb == chkEncryptionBasic192)
                    _opc.EncryptionBasic192 = cb.Checked;
                else if (cb == chkEncryptionBasic192Rsa15)
                    _opc.EncryptionBasic192Rsa15 = cb.Checked;
                else if (cb == chkEncryptionBasic256)
                    _opc.EncryptionBasic256 = cb.Checked;
                else if (cb == chkEncryptionBasic256Rsa15)
                    _opc.EncryptionBasic256Rsa15 = cb.Checked;
                else if (cb == chkEncryptionBasic256Sha256)
                    _opc.EncryptionBasic256Sha256 = cb.Checked;
                else if (cb == chkSecurityUnsafe)
                    _opc.SecurityUnsafe = cb.Checked;
                else if (cb == chkSecurityIdentifire)
                    _opc.SecurityIdentifire = cb.Checked;
                else if (cb == chkSecurityIdentifireAndCrypt)
                    _opc.SecurityIdentifireAndCrypt = cb.Checked;
            }
        }

        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                // ComboBoxItemInt32 reads the value of the selected item, which is cast back to
                // OPCUASecurityEncryptionOptions before being stored on the node.
                if (cb == cboSecureAndCyrptOptions)
                    _opc.SecurityAndEncryptionOptions = (OPCUASecurityEncryptionOptions)ComboBoxItemInt32.GetComboBoxValue(cb);
            }
        }
		#endregion Grid Refresh

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.sepSecurity = new MelveLor.Development.Seperator();
            this.chkSecurityIdentifire = new System.Windows.Forms.CheckBox();
            this.chkSecurityUnsafe = new System.Windows.Forms.CheckBox();
            this.sepEncryption = new MelveLor.Development.Seperator();
            this.chkEncryptionBasic128 = new System.Windows.Forms.CheckBox();
            this.chkEncryptionNone = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic128Rsa15 = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic256 = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic192Rsa15 = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic192 = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic256Rsa15 = new System.Windows.Forms.CheckBox();
            this.chkSecurityIdentifireAndCrypt = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic256Sha256 = new System.Windows.Forms.CheckBox();
            this.cboSecureAndCyrptOptions = new System.Windows.Forms.ComboBox();
            this.lblServerCertificateFileName = new System.Windows.Forms.Label();
            this.lblSecureAndCyrptOptions = new System.Windows.Forms.Label();
            this.txtServerCertificateFileName = new MelveLor.Development.EditControl.EditControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerCertificateFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // sepSecurity
            // 
            this.sepSecurity.Location = new System.Drawing.Point(82, 61);
            this.sepSecurity.Name = "sepSecurity";
            this.sepSecurity.Size = new System.Drawing.Size(507, 13);
            this.sepSecurity.TabIndex = 4;
            this.sepSecurity.Text = "_Erlaubte Verbindungen";
            // 
            // chkSecurityIdentifire
            // 
            this.chkSecurityIdentifire.AutoSize = true;
            this.chkSecurityIdentifire.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityIdentifire.Location = new System.Drawing.Point(236, 94);
            this.chkSecurityIdentifire.Name = "chkSecurityIdentifire";
            this.chkSecurityIdentifire.Size = new System.Drawing.Size(91, 17);
            this.chkSecurityIdentifire.TabIndex = 6;
            this.chkSecurityIdentifire.Text = "_Identifizieren";
            this.chkSecurityIdentifire.UseVisualStyleBackColor = true;
            // 
            // chkSecurityUnsafe
            // 
            this.chkSecurityUnsafe.AutoSize = true;
            this.chkSecurityUnsafe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityUnsafe.Location = new System.Drawing.Point(236, 75);
            this.chkSecurityUnsafe.Name = "chkSecurityUnsafe";
            this.chkSecurityUnsafe.Size = new System.Drawing.Size(74, 17);
            this.chkSecurityUnsafe.TabIndex = 5;
            this.chkSecurityUnsafe.Text = "_Unsicher";
            this.chkSecurityUnsafe.UseVisualStyleBackColor = true;
            // 
            // sepEncryption
            // 
            this.sepEncryption.Location = new System.Drawing.Point(82, 116);
            this.sepEncryption.Name = "sepEncryption";
            this.sepEncryption.Size = new System.Drawing.Size(507, 13);
            this.sepEncryption.TabIndex = 8;
            this.sepEncryption.Text = "_Erlaubteverschlüsselungen";
            // 
            // chkEncryptionBasic128
            // 
            this.chkEncryptionBasic128.AutoSize = true;
            this.chkEncryptionBasic128.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic128.Location = new System.Drawing.Point(236, 150);
            this.chkEncryptionBasic128.Name = "chkEncryptionBasic128";
            this.chkEncryptionBasic128.Size = new System.Drawing.Size(76, 17);
            this.chkEncryptionBasic128.TabIndex = 10;
            this.chkEncryptionBasic128.Text = "_Basic128";
            this.chkEncryptionBasic128.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionNone
            // 
            this.chkEncryptionNone.AutoSize = true;
            this.chkEncryptionNone.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionNone.Location = new System.Drawing.Point(236, 131);
            this.chkEncryptionNone.Name = "chkEncryptionNone";
            this.chkEncryptionNone.Size = new System.Drawing.Size(58, 17);
            this.chkEncryptionNone.TabIndex = 9;
            this.chkEncryptionNone.Text = "_None";
            this.chkEncryptionNone.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic128Rsa15
            // 
            this.chkEncryptionBasic128Rsa15.AutoSize = true;
            this.chkEncryptionBasic128Rsa15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic128Rsa15.Location = new System.Drawing.Point(236, 169);
            this.chkEncryptionBasic128Rsa15.Name = "chkEncryptionBasic128Rsa15";
            this.chkEncryptionBasic128Rsa15.Size = new System.Drawing.Size(107, 17);
            this.chkEncryptionBasic128Rsa15.TabIndex = 11;
            this.chkEncryptionBasic128Rsa15.Text = "_Basic128Rsa15";
            this.chkEncryptionBasic128Rsa15.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic256
            // 
            this.chkEncryptionBasic256.AutoSize = true;
            this.chkEncryptionBasic256.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic256.Location = new System.Drawing.Point(412, 150);
            this.chkEncryptionBasic256.Name = "chkEncryptionBasic256";
            this.chkEncryptionBasic256.Size = new System.Drawing.Size(79, 17);
            this.chkEncryptionBasic256.TabIndex = 14;
            this.chkEncryptionBasic256.Text = "_Basic256 ";
            this.chkEncryptionBasic256.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic192Rsa15
            // 
            this.chkEncryptionBasic192Rsa15.AutoSize = true;
            this.chkEncryptionBasic192Rsa15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic192Rsa15.Location = new System.Drawing.Point(412, 131);
            this.chkEncryptionBasic192Rsa15.Name = "chkEncryptionBasic192Rsa15";
            this.chkEncryptionBasic192Rsa15.Size = new System.Drawing.Size(107, 17);
            this.chkEncryptionBasic192Rsa15.TabIndex = 13;
            this.chkEncryptionBasic192Rsa15.Text = "_Basic192Rsa15";
            this.chkEncryptionBasic192Rsa15.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic192
            // 
            this.chkEncryptionBasic192.AutoSize = true;
            this.chkEncryptionBasic192.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic192.Location = new System.Drawing.Point(236, 188);
            this.chkEncryptionBasic192.Name = "chkEncryptionBasic192";
            this.chkEncryptionBasic192.Size = new System.Drawing.Size(76, 17);
            this.chkEncryptionBasic192.TabIndex = 12;
            this.chkEncryptionBasic192.Text = "_Basic192";
            this.chkEncryptionBasic192.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic256Rsa15
            // 
            this.chkEncryptionBasic256Rsa15.AutoSize = true;
            this.chkEncryptionBasic256Rsa15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic256Rsa15.Location = new System.Drawing.Point(412, 169);
            this.chkEncryptionBasic256Rsa15.Name = "chkEncryptionBasic256Rsa15";
            this.chkEncryptionBasic256Rsa15.Size = new System.Drawing.Size(107, 17);
            this.chkEncryptionBasic256Rsa15.TabIndex = 15;
            this.chkEncryptionBasic256Rsa15.Text = "_Basic256Rsa15";
            this.chkEncryptionBasic256Rsa15.UseVisualStyleBackColor = true;
            // 
            // chkSecurityIdentifireAndCrypt
            // 
            this.chkSecurityIdentifireAndCrypt.AutoSize = true;
            this.chkSecurityIdentifireAndCrypt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityIdentifireAndCrypt.Location = new System.Drawing.Point(412, 75);
            this.chkSecurityIdentifireAndCrypt.Name = "chkSecurityIdentifireAndCrypt";
            this.chkSecurityIdentifireAndCrypt.Size = new System.Drawing.Size(179, 17);
            this.chkSecurityIdentifireAndCrypt.TabIndex = 7;
            this.chkSecurityIdentifireAndCrypt.Text = "_Identifizieren und verschlüsseln";
            this.chkSecurityIdentifireAndCrypt.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic256Sha256
            // 
            this.chkEncryptionBasic256Sha256.AutoSize = true;
            this.chkEncryptionBasic256Sha256.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic256Sha256.Location = new System.Drawing.Point(412, 188);
            this.chkEncryptionBasic256Sha256.Name = "chkEncryptionBasic256Sha256";
            this.chkEncryptionBasic256Sha256.Size = new System.Drawing.Size(113, 17);
            this.chkEncryptionBasic256Sha256.TabIndex = 16;
            this.chkEncryptionBasic256Sha256.Text = "_Basic256Sha256";
            this.chkEncryptionBasic256Sha256.UseVisualStyleBackColor = true;
            // 
            // cboSecureAndCyrptOptions
            // 
            this.cboSecureAndCyrptOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSecureAndCyrptOptions.FormattingEnabled = true;
            this.cboSecureAndCyrptOptions.Location = new System.Drawing.Point(233, 28);
            this.cboSecureAndCyrptOptions.Name = "cboSecureAndCyrptOptions";
            this.cboSecureAndCyrptOptions.Size = new System.Drawing.Size(356, 21);
            this.cboSecureAndCyrptOptions.TabIndex = 3;
            // 
            // lblServerCertificateFileName
            // 
            this.lblServerCertificateFileName.Location = new System.Drawing.Point(3, 3);
            this.lblServerCertificateFileName.Name = "lblServerCertificateFileName";
            this.lblServerCertificateFileName.Size = new System.Drawing.Size(224, 16);
            this.lblServerCertificateFileName.TabIndex = 0;
            this.lblServerCertificateFileName.Text = "_Dateiname Server Zertifikat";
            this.lblServerCertificateFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSecureAndCyrptOptions
            // 
            this.lblSecureAndCyrptOptions.Location = new System.Drawing.Point(3, 29);
            this.lblSecureAndCyrptOptions.Name = "lblSecureAndCyrptOptions";
            this.lblSecureAndCyrptOptions.Size = new System.Drawing.Size(224, 16);
            this.lblSecureAndCyrptOptions.TabIndex = 2;
            this.lblSecureAndCyrptOptions.Text = "_Sicherheits- und Verschlüsselungsoptionen";
            this.lblSecureAndCyrptOptions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtServerCertificateFileName
            // 
            this.txtServerCertificateFileName.LimitMax = 255D;
            this.txtServerCertificateFileName.Location = new System.Drawing.Point(233, 3);
            this.txtServerCertificateFileName.Name = "txtServerCertificateFileName";
            this.txtServerCertificateFileName.Size = new System.Drawing.Size(356, 20);
            this.txtServerCertificateFileName.TabIndex = 1;
            this.txtServerCertificateFileName.Text = "txtServerCertificateFileName";
            // 
            // Security
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtServerCertificateFileName);
            this.Controls.Add(this.lblSecureAndCyrptOptions);
            this.Controls.Add(this.lblServerCertificateFileName);
            this.Controls.Add(this.cboSecureAndCyrptOptions);
            this.Controls.Add(this.chkSecurityIdentifire);
            this.Controls.Add(this.chkEncryptionBasic256Sha256);
            this.Controls.Add(this.chkEncryptionBasic256Rsa15);
            this.Controls.Add(this.chkEncryptionBasic256);
            this.Controls.Add(this.chkEncryptionBasic192Rsa15);
            this.Controls.Add(this.chkEncryptionBasic192);
            this.Controls.Add(this.chkEncryptionBasic128Rsa15);
            this.Controls.Add(this.chkEncryptionBasic128);
            this.Controls.Add(this.chkEncryptionNone);
            this.Controls.Add(this.chkSecurityUnsafe);
            this.Controls.Add(this.chkSecurityIdentifireAndCrypt);
            this.Controls.Add(this.sepSecurity);
            this.Controls.Add(this.sepEncryption);
            this.Name = "Security";
            this.Size = new System.Drawing.Size(594, 204);
            ((System.ComponentModel.ISupportInitialize)(this.txtServerCertificateFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code

        #endregion Windows Form Designer generated code
    }
}
