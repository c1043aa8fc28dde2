namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    partial class FileOptions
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
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtFileExtension = new MelveLor.Development.EditControl.EditControl();
            this.btnFilePath = new System.Windows.Forms.Button();
            this.lblFileExtension = new System.Windows.Forms.Label();
            this.txtFilePath = new MelveLor.Development.EditControl.EditControl();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.chkSaveChanges = new System.Windows.Forms.CheckBox();
            this.chkSaveSubRecipes = new System.Windows.Forms.CheckBox();
            this.btnFactorSetItem = new System.Windows.Forms.Button();
            this.lblRecipevalues = new System.Windows.Forms.Label();
            this.rdbAbsolute = new System.Windows.Forms.RadioButton();
            this.rdbRelativ = new System.Windows.Forms.RadioButton();
            this.txtFactorSetItem = new MelveLor.Development.EditControl.EditControl();
            this.lblFactorSetItem = new System.Windows.Forms.Label();
            this.txtNormFaktor = new MelveLor.Development.EditControl.EditControl();
            this.lblNormFaktor = new System.Windows.Forms.Label();
            this.chkProtectRecipeManipulation = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileExtension)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFactorSetItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNormFaktor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFileExtension
            // 
            this.txtFileExtension.Location = new System.Drawing.Point(126, 26);
            this.txtFileExtension.Name = "txtFileExtension";
            this.txtFileExtension.Size = new System.Drawing.Size(83, 20);
            this.txtFileExtension.TabIndex = 4;
            this.txtFileExtension.Text = "txtFileExtension";
            // 
            // btnFilePath
            // 
            this.btnFilePath.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFilePath.Location = new System.Drawing.Point(523, -1);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.Size = new System.Drawing.Size(22, 22);
            this.btnFilePath.TabIndex = 2;
            this.btnFilePath.Tag = "NO";
            // 
            // lblFileExtension
            // 
            this.lblFileExtension.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFileExtension.Location = new System.Drawing.Point(0, 26);
            this.lblFileExtension.Name = "lblFileExtension";
            this.lblFileExtension.Size = new System.Drawing.Size(124, 16);
            this.lblFileExtension.TabIndex = 3;
            this.lblFileExtension.Text = "_Dateiendung";
            this.lblFileExtension.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFilePath
            // 
            this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFilePath.LimitMax = 255;
            this.txtFilePath.Location = new System.Drawing.Point(126, 0);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(395, 20);
            this.txtFilePath.TabIndex = 1;
            this.txtFilePath.Text = "txtFilePath";
            // 
            // lblFilePath
            // 
            this.lblFilePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFilePath.Location = new System.Drawing.Point(0, 1);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(124, 16);
            this.lblFilePath.TabIndex = 0;
            this.lblFilePath.Text = "_Dateipfad";
            this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSaveChanges
            // 
            this.chkSaveChanges.AutoSize = true;
            this.chkSaveChanges.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveChanges.Location = new System.Drawing.Point(126, 70);
            this.chkSaveChanges.Name = "chkSaveChanges";
            this.chkSaveChanges.Size = new System.Drawing.Size(165, 17);
            this.chkSaveChanges.TabIndex = 6;
            this.chkSaveChanges.Text = "_Änderungshistorie aktivieren";
            this.chkSaveChanges.UseVisualStyleBackColor = true;
            // 
            // chkSaveSubRecipes
            // 
            this.chkSaveSubRecipes.AutoSize = true;
            this.chkSaveSubRecipes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveSubRecipes.Location = new System.Drawing.Point(126, 51);
            this.chkSaveSubRecipes.Name = "chkSaveSubRecipes";
            this.chkSaveSubRecipes.Size = new System.Drawing.Size(182, 17);
            this.chkSaveSubRecipes.TabIndex = 5;
            this.chkSaveSubRecipes.Text = "_Unterrezeptwerte hier speichern";
            this.chkSaveSubRecipes.UseVisualStyleBackColor = true;
            // 
            // btnFactorSetItem
            // 
            this.btnFactorSetItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFactorSetItem.Location = new System.Drawing.Point(524, 169);
            this.btnFactorSetItem.Name = "btnFactorSetItem";
            this.btnFactorSetItem.Size = new System.Drawing.Size(22, 21);
            this.btnFactorSetItem.TabIndex = 0;
            this.btnFactorSetItem.Tag = "NO";
            // 
            // lblRecipevalues
            // 
            this.lblRecipevalues.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRecipevalues.Location = new System.Drawing.Point(0, 132);
            this.lblRecipevalues.Name = "lblRecipevalues";
            this.lblRecipevalues.Size = new System.Drawing.Size(124, 16);
            this.lblRecipevalues.TabIndex = 8;
            this.lblRecipevalues.Text = "_Rezeptwerte";
            this.lblRecipevalues.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbAbsolute
            // 
            this.rdbAbsolute.AutoSize = true;
            this.rdbAbsolute.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdbAbsolute.Location = new System.Drawing.Point(126, 132);
            this.rdbAbsolute.Name = "rdbAbsolute";
            this.rdbAbsolute.Size = new System.Drawing.Size(72, 17);
            this.rdbAbsolute.TabIndex = 9;
            this.rdbAbsolute.TabStop = true;
            this.rdbAbsolute.Text = "_Absolute";
            this.rdbAbsolute.UseVisualStyleBackColor = true;
            // 
            // rdbRelativ
            // 
            this.rdbRelativ.AutoSize = true;
            this.rdbRelativ.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdbRelativ.Location = new System.Drawing.Point(126, 150);
            this.rdbRelativ.Name = "rdbRelativ";
            this.rdbRelativ.Size = new System.Drawing.Size(64, 17);
            this.rdbRelativ.TabIndex = 11;
            this.rdbRelativ.TabStop = true;
            this.rdbRelativ.Text = "_Relativ";
            this.rdbRelativ.UseVisualStyleBackColor = true;
            // 
            // txtFactorSetItem
            // 
            this.txtFactorSetItem.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFactorSetItem.LimitMax = 255;
            this.txtFactorSetItem.Location = new System.Drawing.Point(126, 170);
            this.txtFactorSetItem.Name = "txtFactorSetItem";
            this.txtFactorSetItem.Size = new System.Drawing.Size(395, 20);
            this.txtFactorSetItem.TabIndex = 15;
            this.txtFactorSetItem.Text = "txtFactorSetItem";
            // 
            // lblFactorSetItem
            // 
            this.lblFactorSetItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFactorSetItem.Location = new System.Drawing.Point(0, 171);
            this.lblFactorSetItem.Name = "lblFactorSetItem";
            this.lblFactorSetItem.Size = new System.Drawing.Size(124, 16);
            this.lblFactorSetItem.TabIndex = 14;
            this.lblFactorSetItem.Text = "_Sollfaktorvariable";
            this.lblFactorSetItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNormFaktor
            // 
            this.txtNormFaktor.DataType = MelveLor.Development.EditControl.DataTypes.Float;
            this.txtNormFaktor.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckWithMinMax;
            this.txtNormFaktor.LimitMax = 1E+31;
            this.txtNormFaktor.LimitMin = -1E+31;
            this.txtNormFaktor.Location = new System.Drawing.Point(457, 145);
            this.txtNormFaktor.Name = "txtNormFaktor";
            this.txtNormFaktor.Size = new System.Drawing.Size(64, 20);
            this.txtNormFaktor.TabIndex = 13;
            this.txtNormFaktor.Text = "txtNormFaktor";
            // 
            // lblNormFaktor
            // 
            this.lblNormFaktor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNormFaktor.Location = new System.Drawing.Point(356, 147);
            this.lblNormFaktor.Name = "lblNormFaktor";
            this.lblNormFaktor.Size = new System.Drawing.Size(100, 16);
            this.lblNormFaktor.TabIndex = 12;
            this.lblNormFaktor.Text = "_Normfaktor";
            this.lblNormFaktor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkProtectRecipeManipulation
            // 
            this.chkProtectRecipeManipulation.AutoSize = true;
            this.chkProtectRecipeManipulation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkProtectRecipeManipulation.Location = new System.Drawing.Point(126, 89);
            this.chkProtectRecipeManipulation.Name = "chkProtectRecipeManipulation";
            this.chkProtectRecipeManipulation.Size = new System.Drawing.Size(193, 17);
            this.chkProtectRecipeManipulation.TabIndex = 7;
            this.chkProtectRecipeManipulation.Text = "_Rezept vor Manipulation schützen";
            this.chkProtectRecipeManipulation.UseVisualStyleBackColor = true;
            // 
            // FileOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkProtectRecipeManipulation);
            this.Controls.Add(this.btnFactorSetItem);
            this.Controls.Add(this.lblRecipevalues);
            this.Controls.Add(this.rdbAbsolute);
            this.Controls.Add(this.rdbRelativ);
            this.Controls.Add(this.txtFactorSetItem);
            this.Controls.Add(this.lblFactorSetItem);
            this.Controls.Add(this.txtNormFaktor);
            this.Controls.Add(this.lblNormFaktor);
            this.Controls.Add(this.chkSaveChanges);
            this.Controls.Add(this.chkSaveSubRecipes);
            this.Controls.Add(this.txtFileExtension);
            this.Controls.Add(this.btnFilePath);
            this.Controls.Add(this.lblFileExtension);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.lblFilePath);
            this.Name = "FileOptions";
            this.Size = new System.Drawing.Size(545, 192);
            ((System.ComponentModel.ISupportInitialize)(this.txtFileExtension)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFactorSetItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNormFaktor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MelveLor.Development.EditControl.EditControl txtFileExtension;
        private System.Windows.Forms.Button btnFilePath;
        private System.Windows.Forms.Label lblFileExtension;
        private MelveLor.Development.EditControl.EditControl txtFilePath;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.CheckBox chkSaveChanges;
        private System.Windows.Forms.CheckBox chkSaveSubRecipes;
        private System.Windows.Forms.Button btnFactorSetItem;
        private System.Windows.Forms.Label lblRecipevalues;
        private System.Windows.Forms.RadioButton rdbAbsolute;
        private System.Windows.Forms.RadioButton rdbRelativ;
        private MelveLor.Development.EditControl.EditControl txtFactorSetItem;
        private System.Windows.Forms.Label lblFactorSetItem;
        private MelveLor.Development.EditControl.EditControl txtNormFaktor;
        private System.Windows.Forms.Label lblNormFaktor;
        private System.Windows.Forms.CheckBox chkProtectRecipeManipulation;
    }
}
