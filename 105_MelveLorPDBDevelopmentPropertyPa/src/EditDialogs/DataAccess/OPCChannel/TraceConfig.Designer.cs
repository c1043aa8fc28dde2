using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    partial class TraceConfig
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
            DisposeObjects(disposing);
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkTraceToFileOn = new System.Windows.Forms.CheckBox();
            this.numTraceLines = new MelveLor.Development.EditControl.EditControl();
            this.lblTraceLines = new System.Windows.Forms.Label();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.cboDateFormat = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numTraceLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkTraceToFileOn
            // 
            this.chkTraceToFileOn.AutoSize = true;
            this.chkTraceToFileOn.Location = new System.Drawing.Point(186, 2);
            this.chkTraceToFileOn.Name = "chkTraceToFileOn";
            this.chkTraceToFileOn.Size = new System.Drawing.Size(247, 17);
            this.chkTraceToFileOn.TabIndex = 12;
            this.chkTraceToFileOn.Tag = "VWOPC/TraceToFileOn";
            this.chkTraceToFileOn.Text = "_Die Traceausgaben in die Logdatei schreiben";
            this.chkTraceToFileOn.UseVisualStyleBackColor = true;
            // 
            // numTraceLines
            // 
            this.numTraceLines.DataType = MelveLor.Development.EditControl.DataTypes.UDINT;
            this.numTraceLines.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numTraceLines.LimitMax = 4294967295;
            this.numTraceLines.Location = new System.Drawing.Point(186, 24);
            this.numTraceLines.Name = "numTraceLines";
            this.numTraceLines.Size = new System.Drawing.Size(172, 20);
            this.numTraceLines.TabIndex = 16;
            this.numTraceLines.Tag = "VWOPC/TraceLines";
            this.numTraceLines.Text = "numTraceLines";
            // 
            // lblTraceLines
            // 
            this.lblTraceLines.Location = new System.Drawing.Point(1, 26);
            this.lblTraceLines.Name = "lblTraceLines";
            this.lblTraceLines.Size = new System.Drawing.Size(184, 16);
            this.lblTraceLines.TabIndex = 15;
            this.lblTraceLines.Tag = "TraceLines";
            this.lblTraceLines.Text = "_Anzahl Einträge pro Logdatei";
            this.lblTraceLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.Location = new System.Drawing.Point(1, 52);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(184, 16);
            this.lblDateFormat.TabIndex = 17;
            this.lblDateFormat.Text = "_Zeit-/ Datumsformat";
            this.lblDateFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDateFormat
            // 
            this.cboDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDateFormat.FormattingEnabled = true;
            this.cboDateFormat.Location = new System.Drawing.Point(186, 50);
            this.cboDateFormat.Name = "cboDateFormat";
            this.cboDateFormat.Size = new System.Drawing.Size(172, 21);
            this.cboDateFormat.TabIndex = 18;
            this.cboDateFormat.Tag = "VWOPC/DateFormat";
            // 
            // TraceConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboDateFormat);
            this.Controls.Add(this.lblDateFormat);
            this.Controls.Add(this.numTraceLines);
            this.Controls.Add(this.lblTraceLines);
            this.Controls.Add(this.chkTraceToFileOn);
            this.Name = "TraceConfig";
            this.Size = new System.Drawing.Size(449, 73);
            ((System.ComponentModel.ISupportInitialize)(this.numTraceLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkTraceToFileOn;
        private MelveLor.Development.EditControl.EditControl numTraceLines;
        private System.Windows.Forms.Label lblTraceLines;
        private System.Windows.Forms.Label lblDateFormat;
        private System.Windows.Forms.ComboBox cboDateFormat;
    }
}
