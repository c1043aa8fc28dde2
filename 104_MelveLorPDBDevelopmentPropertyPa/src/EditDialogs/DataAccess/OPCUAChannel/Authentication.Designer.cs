namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	using System.ComponentModel;
    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    
	partial class Authentication
	{

		private IContainer components;

		#region Designer generated code

		private EditControl txtPasswordCrypt1;
        private System.Windows.Forms.Label lblPassword1;
        private EditControl txtLogInName;
        private System.Windows.Forms.Label lblLogInName;
        private Seperator sepUseAuthentication;
        private System.Windows.Forms.CheckBox chkUseAuthentication;
        private System.Windows.Forms.Button btnApplySettings;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtPasswordCrypt1 = new EditControl();
			this.lblPassword1 = new System.Windows.Forms.Label();
			this.txtLogInName = new EditControl();
			this.lblLogInName = new System.Windows.Forms.Label();
			this.sepUseAuthentication = new Seperator();
			this.chkUseAuthentication = new System.Windows.Forms.CheckBox();
			this.btnApplySettings = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.txtPasswordCrypt1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLogInName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtPasswordCrypt1
			// 
			this.txtPasswordCrypt1.LimitMax = 255D;
			this.txtPasswordCrypt1.Location = new System.Drawing.Point(220, 50);
			this.txtPasswordCrypt1.Name = "txtPasswordCrypt1";
			this.txtPasswordCrypt1.PasswordChar = '*';
			this.txtPasswordCrypt1.Size = new System.Drawing.Size(234, 20);
			this.txtPasswordCrypt1.TabIndex = 5;
			this.txtPasswordCrypt1.Text = "txtPasswordCrypt1";
			// 
			// lblPassword1
			// 
			this.lblPassword1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPassword1.Location = new System.Drawing.Point(93, 51);
			this.lblPassword1.Name = "lblPassword1";
			this.lblPassword1.Size = new System.Drawing.Size(125, 16);
			this.lblPassword1.TabIndex = 4;
			this.lblPassword1.Text = "_Passwort";
			this.lblPassword1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// txtLogInName
			// 
			this.txtLogInName.LimitMax = 255D;
			this.txtLogInName.Location = new System.Drawing.Point(220, 22);
			this.txtLogInName.Name = "txtLogInName";
			this.txtLogInName.Size = new System.Drawing.Size(234, 20);
			this.txtLogInName.TabIndex = 3;
			this.txtLogInName.Text = "txtLogInName";
			// 
			// lblLogInName
			// 
			this.lblLogInName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLogInName.Location = new System.Drawing.Point(93, 22);
			this.lblLogInName.Name = "lblLogInName";
			this.lblLogInName.Size = new System.Drawing.Size(125, 16);
			this.lblLogInName.TabIndex = 2;
			this.lblLogInName.Text = "_Anmeldename";
			this.lblLogInName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sepUseAuthentication
			// 
			this.sepUseAuthentication.Location = new System.Drawing.Point(1, 0);
			this.sepUseAuthentication.Name = "sepUseAuthentication";
			this.sepUseAuthentication.Size = new System.Drawing.Size(604, 13);
			this.sepUseAuthentication.TabIndex = 1;
			this.sepUseAuthentication.TabStop = false;
			// 
			// chkUseAuthentication
			// 
			this.chkUseAuthentication.AutoSize = true;
			this.chkUseAuthentication.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkUseAuthentication.Location = new System.Drawing.Point(6, 0);
			this.chkUseAuthentication.Name = "chkUseAuthentication";
			this.chkUseAuthentication.Size = new System.Drawing.Size(166, 17);
			this.chkUseAuthentication.TabIndex = 0;
			this.chkUseAuthentication.Text = "_Authentifizierung verwenden";
			this.chkUseAuthentication.UseVisualStyleBackColor = true;
			// 
			// btnApplySettings
			// 
			this.btnApplySettings.Location = new System.Drawing.Point(370, 76);
			this.btnApplySettings.Name = "btnApplySettings";
			this.btnApplySettings.Size = new System.Drawing.Size(84, 24);
			this.btnApplySettings.TabIndex = 6;
			this.btnApplySettings.Text = "_Übernehmen";
			this.btnApplySettings.UseVisualStyleBackColor = true;
			//
			// EditDialog design
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnApplySettings);
			this.Controls.Add(this.chkUseAuthentication);
			this.Controls.Add(this.txtLogInName);
			this.Controls.Add(this.lblLogInName);
			this.Controls.Add(this.txtPasswordCrypt1);
			this.Controls.Add(this.lblPassword1);
			this.Controls.Add(this.sepUseAuthentication);
			this.Name = "Authentication";
			this.Size = new System.Drawing.Size(610, 210);
			((System.ComponentModel.ISupportInitialize)(this.txtPasswordCrypt1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLogInName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Designer generated code
	}
}
