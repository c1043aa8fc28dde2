using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public partial class ExtendedWPF : global::MelveLor.Development.PropertyDialogBase, global::MelveLor.Development.IPropertyDialog
    {
        private System.ComponentModel.IContainer components;
        private ClientListBox lstView;
        private ClientListBox lstFile;

        #region Vom Designer generierter Code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstFile = new ClientListBox();
            this.lstView = new ClientListBox();
            ((System.ComponentModel.ISupportInitialize)(this.lstFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lstFile
            // 
            this.lstFile.AutoScroll = true;
            this.lstFile.Caption = "_Logbuch Einstellungen";
            this.lstFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFile.Location = new System.Drawing.Point(0, 0);
            this.lstFile.Name = "lstFile";
            this.lstFile.Size = new System.Drawing.Size(588, 207);
            this.lstFile.TabIndex = 1;
            // 
            // lstView
            // 
            this.lstView.AutoScroll = true;
            this.lstView.Caption = "_Anzeige Einstellungen";
            this.lstView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstView.Location = new System.Drawing.Point(0, 0);
            this.lstView.Name = "lstView";
            this.lstView.Size = new System.Drawing.Size(588, 207);
            this.lstView.TabIndex = 0;
            this.lstView.Visible = false;
            // 
            // ExtendedWPF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstFile);
            this.Controls.Add(this.lstView);
            this.Name = "ExtendedWPF";
            this.Size = new System.Drawing.Size(588, 207);
            ((System.ComponentModel.ISupportInitialize)(this.lstFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    
        #endregion
    }
}
