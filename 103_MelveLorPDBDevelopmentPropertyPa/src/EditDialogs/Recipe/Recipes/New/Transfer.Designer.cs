namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    partial class Transfer
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtInitialRecipeDescription = new MelveLor.Development.EditControl.EditControl();
            this.lblInitialRecipeDescription = new System.Windows.Forms.Label();
            this.txtInitialRecipeName = new MelveLor.Development.EditControl.EditControl();
            this.lblInitialRecipeName = new System.Windows.Forms.Label();
            this.chkLoadLastRecipeFileOnStartup = new System.Windows.Forms.CheckBox();
            this.chkSaveDirekt = new System.Windows.Forms.CheckBox();
            this.chkWriteDirekt = new System.Windows.Forms.CheckBox();
            this.chkKernSaveDirekt = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtInitialRecipeDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInitialRecipeName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtInitialRecipeDescription
            // 
            this.txtInitialRecipeDescription.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtInitialRecipeDescription.LimitMax = 255D;
            this.txtInitialRecipeDescription.Location = new System.Drawing.Point(154, 25);
            this.txtInitialRecipeDescription.Name = "txtInitialRecipeDescription";
            this.txtInitialRecipeDescription.Size = new System.Drawing.Size(376, 20);
            this.txtInitialRecipeDescription.TabIndex = 3;
            this.txtInitialRecipeDescription.Text = "txtInitialRecipeDescription";
            // 
            // lblInitialRecipeDescription
            // 
            this.lblInitialRecipeDescription.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInitialRecipeDescription.Location = new System.Drawing.Point(0, 25);
            this.lblInitialRecipeDescription.Name = "lblInitialRecipeDescription";
            this.lblInitialRecipeDescription.Size = new System.Drawing.Size(152, 16);
            this.lblInitialRecipeDescription.TabIndex = 2;
            this.lblInitialRecipeDescription.Text = "_Initial Rezeptbeschreibung";
            this.lblInitialRecipeDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtInitialRecipeName
            // 
            this.txtInitialRecipeName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtInitialRecipeName.LimitMax = 255D;
            this.txtInitialRecipeName.Location = new System.Drawing.Point(154, 0);
            this.txtInitialRecipeName.Name = "txtInitialRecipeName";
            this.txtInitialRecipeName.Size = new System.Drawing.Size(376, 20);
            this.txtInitialRecipeName.TabIndex = 1;
            this.txtInitialRecipeName.Text = "txtInitialRecipeName";
            // 
            // lblInitialRecipeName
            // 
            this.lblInitialRecipeName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInitialRecipeName.Location = new System.Drawing.Point(0, 1);
            this.lblInitialRecipeName.Name = "lblInitialRecipeName";
            this.lblInitialRecipeName.Size = new System.Drawing.Size(152, 16);
            this.lblInitialRecipeName.TabIndex = 0;
            this.lblInitialRecipeName.Text = "_Initialrezeptname";
            this.lblInitialRecipeName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkLoadLastRecipeFileOnStartup
            // 
            this.chkLoadLastRecipeFileOnStartup.AutoSize = true;
            this.chkLoadLastRecipeFileOnStartup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkLoadLastRecipeFileOnStartup.Location = new System.Drawing.Point(154, 110);
            this.chkLoadLastRecipeFileOnStartup.Name = "chkLoadLastRecipeFileOnStartup";
            this.chkLoadLastRecipeFileOnStartup.Size = new System.Drawing.Size(200, 17);
            this.chkLoadLastRecipeFileOnStartup.TabIndex = 7;
            this.chkLoadLastRecipeFileOnStartup.Text = "_Letzte Rezeptdatei beim Start laden";
            this.chkLoadLastRecipeFileOnStartup.UseVisualStyleBackColor = true;
            // 
            // chkSaveDirekt
            // 
            this.chkSaveDirekt.AutoSize = true;
            this.chkSaveDirekt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveDirekt.Location = new System.Drawing.Point(154, 71);
            this.chkSaveDirekt.Name = "chkSaveDirekt";
            this.chkSaveDirekt.Size = new System.Drawing.Size(192, 17);
            this.chkSaveDirekt.TabIndex = 5;
            this.chkSaveDirekt.Text = "_Geänderte Werte direkt speichern";
            this.chkSaveDirekt.UseVisualStyleBackColor = true;
            // 
            // chkWriteDirekt
            // 
            this.chkWriteDirekt.AutoSize = true;
            this.chkWriteDirekt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkWriteDirekt.Location = new System.Drawing.Point(154, 51);
            this.chkWriteDirekt.Name = "chkWriteDirekt";
            this.chkWriteDirekt.Size = new System.Drawing.Size(192, 17);
            this.chkWriteDirekt.TabIndex = 4;
            this.chkWriteDirekt.Text = "_Geänderte Werte direkt schreiben";
            this.chkWriteDirekt.UseVisualStyleBackColor = true;
            // 
            // chkKernSaveDirekt
            // 
            this.chkKernSaveDirekt.AutoSize = true;
            this.chkKernSaveDirekt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkKernSaveDirekt.Location = new System.Drawing.Point(154, 91);
            this.chkKernSaveDirekt.Name = "chkKernSaveDirekt";
            this.chkKernSaveDirekt.Size = new System.Drawing.Size(252, 17);
            this.chkKernSaveDirekt.TabIndex = 6;
            this.chkKernSaveDirekt.Text = "_geänderte Variablenkernwerte direkt speichern";
            this.chkKernSaveDirekt.UseVisualStyleBackColor = true;
            // 
            // Transfer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkKernSaveDirekt);
            this.Controls.Add(this.chkLoadLastRecipeFileOnStartup);
            this.Controls.Add(this.chkSaveDirekt);
            this.Controls.Add(this.chkWriteDirekt);
            this.Controls.Add(this.txtInitialRecipeDescription);
            this.Controls.Add(this.txtInitialRecipeName);
            this.Controls.Add(this.lblInitialRecipeDescription);
            this.Controls.Add(this.lblInitialRecipeName);
            this.Name = "Transfer";
            this.Size = new System.Drawing.Size(530, 150);
            ((System.ComponentModel.ISupportInitialize)(this.txtInitialRecipeDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInitialRecipeName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MelveLor.Development.EditControl.EditControl txtInitialRecipeDescription;
        private System.Windows.Forms.Label lblInitialRecipeDescription;
        private MelveLor.Development.EditControl.EditControl txtInitialRecipeName;
        private System.Windows.Forms.Label lblInitialRecipeName;
        private System.Windows.Forms.CheckBox chkLoadLastRecipeFileOnStartup;
        private System.Windows.Forms.CheckBox chkSaveDirekt;
        private System.Windows.Forms.CheckBox chkWriteDirekt;
        private System.Windows.Forms.CheckBox chkKernSaveDirekt;
    }
}
