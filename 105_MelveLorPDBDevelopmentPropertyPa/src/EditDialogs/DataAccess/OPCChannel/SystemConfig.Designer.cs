using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    partial class SystemConfig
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
            this.numMinCycleTime = new MelveLor.Development.EditControl.EditControl();
            this.lblMinCycleTime = new System.Windows.Forms.Label();
            this.numErrorBufferSize = new MelveLor.Development.EditControl.EditControl();
            this.lblErrorBufferSize = new System.Windows.Forms.Label();
            this.chkDesignModeOn = new System.Windows.Forms.CheckBox();
            this.chkTraceErrorOn = new System.Windows.Forms.CheckBox();
            this.lblMinCycleTimeUnit = new System.Windows.Forms.Label();
            this.lblErrorBufferSizeUnit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numMinCycleTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numErrorBufferSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numMinCycleTime
            // 
            this.numMinCycleTime.DataType = MelveLor.Development.EditControl.DataTypes.UDINT;
            this.numMinCycleTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numMinCycleTime.LimitMax = 9999999;
            this.numMinCycleTime.Location = new System.Drawing.Point(187, 0);
            this.numMinCycleTime.Name = "numMinCycleTime";
            this.numMinCycleTime.Size = new System.Drawing.Size(76, 20);
            this.numMinCycleTime.TabIndex = 12;
            this.numMinCycleTime.Tag = "VWOPC/MinCycleTime";
            this.numMinCycleTime.Text = "numMinCycleTime";
            // 
            // lblMinCycleTime
            // 
            this.lblMinCycleTime.Location = new System.Drawing.Point(2, 2);
            this.lblMinCycleTime.Name = "lblMinCycleTime";
            this.lblMinCycleTime.Size = new System.Drawing.Size(184, 16);
            this.lblMinCycleTime.TabIndex = 11;
            this.lblMinCycleTime.Tag = "MinCycleTime";
            this.lblMinCycleTime.Text = "_minimale Zykluszeit";
            this.lblMinCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numErrorBufferSize
            // 
            this.numErrorBufferSize.DataType = MelveLor.Development.EditControl.DataTypes.UDINT;
            this.numErrorBufferSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numErrorBufferSize.LimitMax = 4294967295;
            this.numErrorBufferSize.Location = new System.Drawing.Point(187, 72);
            this.numErrorBufferSize.Name = "numErrorBufferSize";
            this.numErrorBufferSize.Size = new System.Drawing.Size(76, 20);
            this.numErrorBufferSize.TabIndex = 14;
            this.numErrorBufferSize.Tag = "VWOPC/ErrorBufferSize";
            this.numErrorBufferSize.Text = "numErrorBufferSize";
            // 
            // lblErrorBufferSize
            // 
            this.lblErrorBufferSize.Location = new System.Drawing.Point(2, 74);
            this.lblErrorBufferSize.Name = "lblErrorBufferSize";
            this.lblErrorBufferSize.Size = new System.Drawing.Size(184, 16);
            this.lblErrorBufferSize.TabIndex = 13;
            this.lblErrorBufferSize.Text = "_Größe des internen Fehlerpuffers";
            this.lblErrorBufferSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkDesignModeOn
            // 
            this.chkDesignModeOn.AutoSize = true;
            this.chkDesignModeOn.Location = new System.Drawing.Point(187, 26);
            this.chkDesignModeOn.Name = "chkDesignModeOn";
            this.chkDesignModeOn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkDesignModeOn.Size = new System.Drawing.Size(299, 17);
            this.chkDesignModeOn.TabIndex = 15;
            this.chkDesignModeOn.Tag = "VWOPC/DesignModeOn";
            this.chkDesignModeOn.Text = "_Entwicklungsmodus- keine Verbindung  zu der Hardware";
            this.chkDesignModeOn.UseVisualStyleBackColor = true;
            // 
            // chkTraceErrorOn
            // 
            this.chkTraceErrorOn.AutoSize = true;
            this.chkTraceErrorOn.Location = new System.Drawing.Point(187, 49);
            this.chkTraceErrorOn.Name = "chkTraceErrorOn";
            this.chkTraceErrorOn.Size = new System.Drawing.Size(142, 17);
            this.chkTraceErrorOn.TabIndex = 16;
            this.chkTraceErrorOn.Tag = "VWOPC/TraceErrorOn";
            this.chkTraceErrorOn.Text = "_Alle Fehler aufzeichnen";
            this.chkTraceErrorOn.UseVisualStyleBackColor = true;
            // 
            // lblMinCycleTimeUnit
            // 
            this.lblMinCycleTimeUnit.Location = new System.Drawing.Point(265, 1);
            this.lblMinCycleTimeUnit.Name = "lblMinCycleTimeUnit";
            this.lblMinCycleTimeUnit.Size = new System.Drawing.Size(60, 16);
            this.lblMinCycleTimeUnit.TabIndex = 17;
            this.lblMinCycleTimeUnit.Tag = "MinCycleTime";
            this.lblMinCycleTimeUnit.Text = "_ms";
            this.lblMinCycleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblErrorBufferSizeUnit
            // 
            this.lblErrorBufferSizeUnit.Location = new System.Drawing.Point(265, 74);
            this.lblErrorBufferSizeUnit.Name = "lblErrorBufferSizeUnit";
            this.lblErrorBufferSizeUnit.Size = new System.Drawing.Size(60, 16);
            this.lblErrorBufferSizeUnit.TabIndex = 18;
            this.lblErrorBufferSizeUnit.Tag = "MinCycleTime";
            this.lblErrorBufferSizeUnit.Text = "_Zeilen";
            this.lblErrorBufferSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SystemConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblErrorBufferSizeUnit);
            this.Controls.Add(this.lblMinCycleTimeUnit);
            this.Controls.Add(this.chkTraceErrorOn);
            this.Controls.Add(this.chkDesignModeOn);
            this.Controls.Add(this.numErrorBufferSize);
            this.Controls.Add(this.lblErrorBufferSize);
            this.Controls.Add(this.numMinCycleTime);
            this.Controls.Add(this.lblMinCycleTime);
            this.Name = "SystemConfig";
            this.Size = new System.Drawing.Size(500, 94);
            ((System.ComponentModel.ISupportInitialize)(this.numMinCycleTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numErrorBufferSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private EditControl numMinCycleTime;
        private System.Windows.Forms.Label lblMinCycleTime;
        private EditControl numErrorBufferSize;
        private System.Windows.Forms.Label lblErrorBufferSize;
        private System.Windows.Forms.CheckBox chkDesignModeOn;
        private System.Windows.Forms.CheckBox chkTraceErrorOn;
        private System.Windows.Forms.Label lblMinCycleTimeUnit;
        private System.Windows.Forms.Label lblErrorBufferSizeUnit;
    }
}
