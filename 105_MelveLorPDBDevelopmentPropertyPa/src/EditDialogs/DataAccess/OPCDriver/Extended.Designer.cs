using System.Drawing;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    partial class Extended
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
            
            DisposeObjects(disposing);

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkShowDiagnosticDialog = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkShowDiagnosticDialog
            // 
            this.chkShowDiagnosticDialog.AutoSize = true;
            this.chkShowDiagnosticDialog.Location = new System.Drawing.Point(3, 0);
            this.chkShowDiagnosticDialog.Name = "chkShowDiagnosticDialog";
            this.chkShowDiagnosticDialog.Size = new System.Drawing.Size(139, 17);
            this.chkShowDiagnosticDialog.TabIndex = 2;
            this.chkShowDiagnosticDialog.Tag = "ShowDiagnosticDialog";
            this.chkShowDiagnosticDialog.Text = "_ShowDiagnosticDialog";
            this.chkShowDiagnosticDialog.UseVisualStyleBackColor = true;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkShowDiagnosticDialog);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(558, 208);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }//end InitializeComponent

        #endregion

        #region private declarations of the components

        private System.Windows.Forms.CheckBox chkShowDiagnosticDialog;

        #endregion

        #region Driver constanten

        #region Driver constanten
        private enum DriverWindowSytle
        {
            InVisible,
            Icon,
            Visible,
            DebugInfo,
            ManualStart
        }
        #endregion
        
        #endregion

    }//end class Extended
}//end namespace
