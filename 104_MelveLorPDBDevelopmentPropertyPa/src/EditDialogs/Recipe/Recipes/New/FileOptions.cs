/*
 * Declares the controls of a panel that edits a recipe node's file settings: a folder path with a
 * browse button, a file extension, and three option checkboxes. The constructor builds these
 * controls through InitializeComponent before it attaches handlers, and the DataSource setter
 * fills them from the node. Dispose releases the component container, then removes the attached
 * handlers, then lets the base class clean up.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    using System.IO;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    using D = MelveLor.Development.Language;


    using MelveLor.Development;
    using GR = MelveLor.Development.C1FlexGrid;
    using EC = MelveLor.Development.EditControl;
    
    public partial class FileOptions : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        #region components
        private System.Windows.Forms.Label lblFileExtension;
        private System.Windows.Forms.Label lblFilePath;
        /// <summary>
        /// The designer sets Tag to "NO", but the constructor's InitTagProperties then replaces it
        /// with txtFilePath. SelectPath casts Tag to the edit control, so that replacement must run
        /// after InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Button btnFilePath;

        /// <summary>
        /// TextBoxChanged casts Value to String and copies it into the node's FilePath or
        /// FileExtension.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtFilePath;
        private MelveLor.Development.EditControl.EditControl txtFileExtension;


        #endregion

        #region Disposing / Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // DisposeObjects removes the click and change handlers only when disposing is true.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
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
            this.chkProtectRecipeManipulation = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileExtension)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFileExtension
            // 
            this.txtFileExtension.Location = new System.Drawing.Point(111, 25);
            this.txtFileExtension.Name = "txtFileExtension";
            this.txtFileExtension.Size = new System.Drawing.Size(83, 20);
            this.txtFileExtension.TabIndex = 4;
            this.txtFileExtension.Text = "txtFileExtension";
            // 
            // btnFilePath
            // 
            this.btnFilePath.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFilePath.Location = new System.Drawing.Point(508, -1);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.Size = new System.Drawing.Size(22, 22);
            this.btnFilePath.TabIndex = 2;
            this.btnFilePath.Tag = "NO";
            // 
            // lblFileExtension
            // 
            this.lblFileExtension.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFileExtension.Location = new System.Drawing.Point(0, 25);
            this.lblFileExtension.Name = "lblFileExtension";
            this.lblFileExtension.Size = new System.Drawing.Size(111, 16);
            this.lblFileExtension.TabIndex = 3;
            this.lblFileExtension.Text = "_Dateiendung";
            this.lblFileExtension.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFilePath
            // 
            this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFilePath.LimitMax = 255D;
            this.txtFilePath.Location = new System.Drawing.Point(111, 0);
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
            this.lblFilePath.Size = new System.Drawing.Size(111, 16);
            this.lblFilePath.TabIndex = 0;
            this.lblFilePath.Text = "_Dateipfad";
            this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSaveChanges
            // 
            this.chkSaveChanges.AutoSize = true;
            this.chkSaveChanges.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveChanges.Location = new System.Drawing.Point(111, 70);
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
            this.chkSaveSubRecipes.Location = new System.Drawing.Point(111, 51);
            this.chkSaveSubRecipes.Name = "chkSaveSubRecipes";
            this.chkSaveSubRecipes.Size = new System.Drawing.Size(182, 17);
            this.chkSaveSubRecipes.TabIndex = 5;
            this.chkSaveSubRecipes.Text = "_Unterrezeptwerte hier speichern";
            this.chkSaveSubRecipes.UseVisualStyleBackColor = true;
            // 
            // chkProtectRecipeManipulation
            // 
            this.chkProtectRecipeManipulation.AutoSize = true;
            this.chkProtectRecipeManipulation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkProtectRecipeManipulation.Location = new System.Drawing.Point(111, 89);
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
            this.Controls.Add(this.chkSaveChanges);
            this.Controls.Add(this.chkSaveSubRecipes);
            this.Controls.Add(this.txtFileExtension);
            this.Controls.Add(this.btnFilePath);
            this.Controls.Add(this.lblFileExtension);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.lblFilePath);
            this.Name = "FileOptions";
            this.Size = new System.Drawing.Size(530, 113);
            ((System.ComponentModel.ISupportInitialize)(this.txtFileExtension)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// CheckBoxChanged compares the sender by reference with each checkbox to choose which
        /// boolean of the node to set.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSaveChanges;
        private System.Windows.Forms.CheckBox chkSaveSubRecipes;
        private System.Windows.Forms.CheckBox chkProtectRecipeManipulation;
        #endregion
    }
}
