namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
    partial class PasswordPolicies2
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkUserNameUnequalPassword = new System.Windows.Forms.CheckBox();
            this.chkMustContainUpperandLowerCase = new System.Windows.Forms.CheckBox();
            this.chkPwMCSpecial = new System.Windows.Forms.CheckBox();
            this.chkPwdMCDigits = new System.Windows.Forms.CheckBox();
            this.chkPwdMCLetters = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUserNameUnequalPassword
            // 
            this.chkUserNameUnequalPassword.AutoSize = true;
            this.chkUserNameUnequalPassword.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkUserNameUnequalPassword.Location = new System.Drawing.Point(18, 93);
            this.chkUserNameUnequalPassword.Name = "chkUserNameUnequalPassword";
            this.chkUserNameUnequalPassword.Size = new System.Drawing.Size(168, 17);
            this.chkUserNameUnequalPassword.TabIndex = 4;
            this.chkUserNameUnequalPassword.Text = "_UserNameUnequalPassword";
            this.chkUserNameUnequalPassword.UseVisualStyleBackColor = true;
            // 
            // chkMustContainUpperandLowerCase
            // 
            this.chkMustContainUpperandLowerCase.AutoSize = true;
            this.chkMustContainUpperandLowerCase.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkMustContainUpperandLowerCase.Location = new System.Drawing.Point(18, 70);
            this.chkMustContainUpperandLowerCase.Name = "chkMustContainUpperandLowerCase";
            this.chkMustContainUpperandLowerCase.Size = new System.Drawing.Size(191, 17);
            this.chkMustContainUpperandLowerCase.TabIndex = 3;
            this.chkMustContainUpperandLowerCase.Text = "_MustContainUpperandLowerCase";
            this.chkMustContainUpperandLowerCase.UseVisualStyleBackColor = true;
            // 
            // chkPwMCSpecial
            // 
            this.chkPwMCSpecial.AutoSize = true;
            this.chkPwMCSpecial.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPwMCSpecial.Location = new System.Drawing.Point(18, 47);
            this.chkPwMCSpecial.Name = "chkPwMCSpecial";
            this.chkPwMCSpecial.Size = new System.Drawing.Size(219, 17);
            this.chkPwMCSpecial.TabIndex = 2;
            this.chkPwMCSpecial.Text = "_Passwort muß Sonderzeichen enthalten";
            this.chkPwMCSpecial.UseVisualStyleBackColor = true;
            // 
            // chkPwdMCDigits
            // 
            this.chkPwdMCDigits.AutoSize = true;
            this.chkPwdMCDigits.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPwdMCDigits.Location = new System.Drawing.Point(18, 24);
            this.chkPwdMCDigits.Name = "chkPwdMCDigits";
            this.chkPwdMCDigits.Size = new System.Drawing.Size(181, 17);
            this.chkPwdMCDigits.TabIndex = 1;
            this.chkPwdMCDigits.Text = "_Passwort muß Zahlen enthalten";
            this.chkPwdMCDigits.UseVisualStyleBackColor = true;
            // 
            // chkPwdMCLetters
            // 
            this.chkPwdMCLetters.AutoSize = true;
            this.chkPwdMCLetters.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPwdMCLetters.Location = new System.Drawing.Point(18, 1);
            this.chkPwdMCLetters.Name = "chkPwdMCLetters";
            this.chkPwdMCLetters.Size = new System.Drawing.Size(205, 17);
            this.chkPwdMCLetters.TabIndex = 0;
            this.chkPwdMCLetters.Text = "_Passwort muß Buchstaben enthalten";
            this.chkPwdMCLetters.UseVisualStyleBackColor = true;
            // 
            // PasswordPolicies2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkUserNameUnequalPassword);
            this.Controls.Add(this.chkMustContainUpperandLowerCase);
            this.Controls.Add(this.chkPwMCSpecial);
            this.Controls.Add(this.chkPwdMCDigits);
            this.Controls.Add(this.chkPwdMCLetters);
            this.Name = "PasswordPolicies2";
            this.Size = new System.Drawing.Size(500, 113);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.CheckBox chkUserNameUnequalPassword;
        private System.Windows.Forms.CheckBox chkMustContainUpperandLowerCase;
        private System.Windows.Forms.CheckBox chkPwMCSpecial;
        private System.Windows.Forms.CheckBox chkPwdMCDigits;
        private System.Windows.Forms.CheckBox chkPwdMCLetters;
    }
}
