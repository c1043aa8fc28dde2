/*
 * Declares the controls of a panel that edits a recipe node's transfer settings: an initial recipe
 * name, an initial recipe description and four option checkboxes. The DataSource setter detaches
 * the change handlers, fills the controls, then reattaches the handlers, so loading values does
 * not write them back into the node. Later edits go straight into the node, and leaving the panel
 * calls SaveData, which applies them.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    using D = MelveLor.Development.Language;


    using MelveLor.Development;
    using GR = MelveLor.Development.C1FlexGrid;
    using EC = MelveLor.Development.EditControl;
    
    public partial class Transfer : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {

        #region components
        /// <summary>
        /// Dispose disposes this container only when disposing is true and the container is not
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private System.Windows.Forms.Label lblInitialRecipeName;
        private System.Windows.Forms.Label lblInitialRecipeDescription;

        /// <summary>
        /// TextBoxChanged casts Value to String and copies it into InitialRecipeName or
        /// InitialRecipeDescription.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtInitialRecipeName;
        private MelveLor.Development.EditControl.EditControl txtInitialRecipeDescription;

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
            // DisposeObjects removes the six change handlers only when disposing is true.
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
            this.txtInitialRecipeDescription = new MelveLor.Development.EditControl.EditControl();
            this.lblInitialRecipeDescription = new System.Windows.Forms.Label();
            this.txtInitialRecipeName = new MelveLor.Development.EditControl.EditControl();
            this.lblInitialRecipeName = new System.Windows.Forms.Label();
            this.chkLoadLastRecipeFileOnStartup = new System.Windows.Forms.CheckBox();
            this.chkSaveDirekt = new System.Windows.Forms.CheckBox();
            this.chkWriteDirekt = new System.Windows.Forms.CheckBox();
            this.chkGetProcessValuesOnChange = new System.Windows.Forms.CheckBox();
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
            // chkGetProcessValuesOnChange
            // 
            this.chkGetProcessValuesOnChange.AutoSize = true;
            this.chkGetProcessValuesOnChange.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkGetProcessValuesOnChange.Location = new System.Drawing.Point(154, 91);
            this.chkGetProcessValuesOnChange.Name = "chkGetProcessValuesOnChange";
            this.chkGetProcessValuesOnChange.Size = new System.Drawing.Size(339, 17);
            this.chkGetProcessValuesOnChange.TabIndex = 6;
            this.chkGetProcessValuesOnChange.Text = "_Geänderte Variablenwerte automatisch in den Rezeptpuffer lesen";
            this.chkGetProcessValuesOnChange.UseVisualStyleBackColor = true;
            // 
            // Transfer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkGetProcessValuesOnChange);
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

        /// <summary>
        /// CheckBoxChanged matches the sender against each of these four boxes. A sender that
        /// matches none changes nothing in the node.
        /// </summary>
        private System.Windows.Forms.CheckBox chkLoadLastRecipeFileOnStartup;

        private System.Windows.Forms.CheckBox chkSaveDirekt;
        private System.Windows.Forms.CheckBox chkWriteDirekt;
        private System.Windows.Forms.CheckBox chkGetProcessValuesOnChange;
        #endregion
    }
}
