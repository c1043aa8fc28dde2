using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.Development.Selection.Dialogs;
using System.Windows.Forms;
using System.Drawing;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    partial class Simulation
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grdText = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.cboSimulationFunction = new System.Windows.Forms.ComboBox();
            this.lblSimulationFunction = new System.Windows.Forms.Label();
            this.lblSimulationParameter = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grdText
            // 
            this.grdText.AutoResize = false;
            this.grdText.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:20;}\t1{Caption:\"_Parameter\";}\t2{Caption:\"_Wert\";}" +
                "\t";
            this.grdText.Location = new System.Drawing.Point(0, 57);
            this.grdText.Name = "grdText";
            this.grdText.Rows.Count = 1;
            this.grdText.Rows.DefaultSize = 17;
            this.grdText.Size = new System.Drawing.Size(347, 123);
            this.grdText.TabIndex = 3;
            // 
            // cboSimulationFunction
            // 
            this.cboSimulationFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSimulationFunction.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboSimulationFunction.FormattingEnabled = true;
            this.cboSimulationFunction.Location = new System.Drawing.Point(0, 19);
            this.cboSimulationFunction.Name = "cboSimulationFunction";
            this.cboSimulationFunction.Size = new System.Drawing.Size(347, 21);
            this.cboSimulationFunction.TabIndex = 1;
            // 
            // lblSimulationFunction
            // 
            this.lblSimulationFunction.AutoSize = true;
            this.lblSimulationFunction.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSimulationFunction.Location = new System.Drawing.Point(0, 3);
            this.lblSimulationFunction.Name = "lblSimulationFunction";
            this.lblSimulationFunction.Size = new System.Drawing.Size(54, 13);
            this.lblSimulationFunction.TabIndex = 0;
            this.lblSimulationFunction.Text = "_Funktion";
            this.lblSimulationFunction.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblSimulationParameter
            // 
            this.lblSimulationParameter.AutoSize = true;
            this.lblSimulationParameter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSimulationParameter.Location = new System.Drawing.Point(0, 41);
            this.lblSimulationParameter.Name = "lblSimulationParameter";
            this.lblSimulationParameter.Size = new System.Drawing.Size(61, 13);
            this.lblSimulationParameter.TabIndex = 2;
            this.lblSimulationParameter.Text = "_Parameter";
            this.lblSimulationParameter.TextAlign = ContentAlignment.BottomLeft;
            // 
            // Simulation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grdText);
            this.Controls.Add(this.cboSimulationFunction);
            this.Controls.Add(this.lblSimulationFunction);
            this.Controls.Add(this.lblSimulationParameter);
            this.Name = "Simulation";
            this.Size = new System.Drawing.Size(349, 182);
            ((System.ComponentModel.ISupportInitialize)(this.grdText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private C1.Win.C1FlexGrid.C1FlexGrid grdText;
        private ComboBox cboSimulationFunction;
        private System.Windows.Forms.Label lblSimulationFunction;
        private System.Windows.Forms.Label lblSimulationParameter;
    }
}
