namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
  partial class Extended
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.lblFilterDepth = new System.Windows.Forms.Label();
      this.cboFilter = new System.Windows.Forms.ComboBox();
      this.lblFilter = new System.Windows.Forms.Label();
      this.cboHysteresisMode = new System.Windows.Forms.ComboBox();
      this.lblHysteresisMode = new System.Windows.Forms.Label();
      this.txtHysteresis = new MelveLor.Development.EditControl.EditControl();
      this.btnHysteresis = new System.Windows.Forms.Button();
      this.lblHysteresis = new System.Windows.Forms.Label();
      this.txtDefaultError = new MelveLor.Development.EditControl.EditControl();
      this.btnDefaultError = new System.Windows.Forms.Button();
      this.lblDefaultError = new System.Windows.Forms.Label();
      this.txtDefaultMinimum = new MelveLor.Development.EditControl.EditControl();
      this.btnDefaultMinimum = new System.Windows.Forms.Button();
      this.lblDefaultMinimum = new System.Windows.Forms.Label();
      this.txtDefaultMaximum = new MelveLor.Development.EditControl.EditControl();
      this.btnDefaultMaximum = new System.Windows.Forms.Button();
      this.lblDefaultMaximum = new System.Windows.Forms.Label();
      this.txtMinimum = new MelveLor.Development.EditControl.EditControl();
      this.btnMinimum = new System.Windows.Forms.Button();
      this.lblMinimum = new System.Windows.Forms.Label();
      this.txtMaximum = new MelveLor.Development.EditControl.EditControl();
      this.btnMaximum = new System.Windows.Forms.Button();
      this.lblMaximum = new System.Windows.Forms.Label();
      this.numFilterDepth = new MelveLor.Development.EditControl.EditControl();
      ((System.ComponentModel.ISupportInitialize)(this.txtHysteresis)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultError)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMinimum)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMaximum)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMinimum)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numFilterDepth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // lblFilterDepth
      // 
      this.lblFilterDepth.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblFilterDepth.Location = new System.Drawing.Point(407, 173);
      this.lblFilterDepth.Name = "lblFilterDepth";
      this.lblFilterDepth.Size = new System.Drawing.Size(113, 16);
      this.lblFilterDepth.TabIndex = 22;
      this.lblFilterDepth.Text = "_Filtertiefe";
      this.lblFilterDepth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboFilter
      // 
      this.cboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboFilter.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboFilter.FormattingEnabled = true;
      this.cboFilter.Location = new System.Drawing.Point(115, 171);
      this.cboFilter.Name = "cboFilter";
      this.cboFilter.Size = new System.Drawing.Size(252, 21);
      this.cboFilter.TabIndex = 21;
      // 
      // lblFilter
      // 
      this.lblFilter.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblFilter.Location = new System.Drawing.Point(1, 174);
      this.lblFilter.Name = "lblFilter";
      this.lblFilter.Size = new System.Drawing.Size(113, 16);
      this.lblFilter.TabIndex = 20;
      this.lblFilter.Text = "_Filter";
      this.lblFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboHysteresisMode
      // 
      this.cboHysteresisMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboHysteresisMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboHysteresisMode.FormattingEnabled = true;
      this.cboHysteresisMode.Location = new System.Drawing.Point(115, 120);
      this.cboHysteresisMode.Name = "cboHysteresisMode";
      this.cboHysteresisMode.Size = new System.Drawing.Size(470, 21);
      this.cboHysteresisMode.TabIndex = 16;
      // 
      // lblHysteresisMode
      // 
      this.lblHysteresisMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblHysteresisMode.Location = new System.Drawing.Point(1, 121);
      this.lblHysteresisMode.Name = "lblHysteresisMode";
      this.lblHysteresisMode.Size = new System.Drawing.Size(113, 16);
      this.lblHysteresisMode.TabIndex = 15;
      this.lblHysteresisMode.Text = "Hysterese Modus";
      this.lblHysteresisMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtHysteresis
      // 
      this.txtHysteresis.LimitMax = 255D;
      this.txtHysteresis.Location = new System.Drawing.Point(115, 146);
      this.txtHysteresis.Name = "txtHysteresis";
      this.txtHysteresis.Size = new System.Drawing.Size(470, 20);
      this.txtHysteresis.TabIndex = 18;
      this.txtHysteresis.Text = "txtHysteresis";
      // 
      // btnHysteresis
      // 
      this.btnHysteresis.Image = Gifs.Find;
      this.btnHysteresis.Location = new System.Drawing.Point(587, 145);
      this.btnHysteresis.Name = "btnHysteresis";
      this.btnHysteresis.Size = new System.Drawing.Size(22, 21);
      this.btnHysteresis.TabIndex = 19;
      this.btnHysteresis.Tag = "NO";
      // 
      // lblHysteresis
      // 
      this.lblHysteresis.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblHysteresis.Location = new System.Drawing.Point(1, 146);
      this.lblHysteresis.Name = "lblHysteresis";
      this.lblHysteresis.Size = new System.Drawing.Size(113, 16);
      this.lblHysteresis.TabIndex = 17;
      this.lblHysteresis.Text = "_Hysterese";
      this.lblHysteresis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDefaultError
      // 
      this.txtDefaultError.LimitMax = 255D;
      this.txtDefaultError.Location = new System.Drawing.Point(115, 96);
      this.txtDefaultError.Name = "txtDefaultError";
      this.txtDefaultError.Size = new System.Drawing.Size(470, 20);
      this.txtDefaultError.TabIndex = 13;
      this.txtDefaultError.Text = "txtDefaultError";
      // 
      // btnDefaultError
      // 
      this.btnDefaultError.Image = Gifs.Find;
      this.btnDefaultError.Location = new System.Drawing.Point(587, 95);
      this.btnDefaultError.Name = "btnDefaultError";
      this.btnDefaultError.Size = new System.Drawing.Size(22, 21);
      this.btnDefaultError.TabIndex = 14;
      this.btnDefaultError.Tag = "NO";
      // 
      // lblDefaultError
      // 
      this.lblDefaultError.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDefaultError.Location = new System.Drawing.Point(1, 97);
      this.lblDefaultError.Name = "lblDefaultError";
      this.lblDefaultError.Size = new System.Drawing.Size(113, 16);
      this.lblDefaultError.TabIndex = 12;
      this.lblDefaultError.Text = "_Ersatzwert Fehler";
      this.lblDefaultError.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDefaultMinimum
      // 
      this.txtDefaultMinimum.LimitMax = 255D;
      this.txtDefaultMinimum.Location = new System.Drawing.Point(115, 72);
      this.txtDefaultMinimum.Name = "txtDefaultMinimum";
      this.txtDefaultMinimum.Size = new System.Drawing.Size(470, 20);
      this.txtDefaultMinimum.TabIndex = 10;
      this.txtDefaultMinimum.Text = "txtDefaultMinimum";
      // 
      // btnDefaultMinimum
      // 
      this.btnDefaultMinimum.Image = Gifs.Find;
      this.btnDefaultMinimum.Location = new System.Drawing.Point(587, 71);
      this.btnDefaultMinimum.Name = "btnDefaultMinimum";
      this.btnDefaultMinimum.Size = new System.Drawing.Size(22, 21);
      this.btnDefaultMinimum.TabIndex = 11;
      this.btnDefaultMinimum.Tag = "NO";
      // 
      // lblDefaultMinimum
      // 
      this.lblDefaultMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDefaultMinimum.Location = new System.Drawing.Point(1, 73);
      this.lblDefaultMinimum.Name = "lblDefaultMinimum";
      this.lblDefaultMinimum.Size = new System.Drawing.Size(113, 16);
      this.lblDefaultMinimum.TabIndex = 9;
      this.lblDefaultMinimum.Text = "_Ersatzwert Minimum";
      this.lblDefaultMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDefaultMaximum
      // 
      this.txtDefaultMaximum.LimitMax = 255D;
      this.txtDefaultMaximum.Location = new System.Drawing.Point(115, 48);
      this.txtDefaultMaximum.Name = "txtDefaultMaximum";
      this.txtDefaultMaximum.Size = new System.Drawing.Size(470, 20);
      this.txtDefaultMaximum.TabIndex = 7;
      this.txtDefaultMaximum.Text = "txtDefaultMaximum";
      // 
      // btnDefaultMaximum
      // 
      this.btnDefaultMaximum.Image = Gifs.Find;
      this.btnDefaultMaximum.Location = new System.Drawing.Point(587, 47);
      this.btnDefaultMaximum.Name = "btnDefaultMaximum";
      this.btnDefaultMaximum.Size = new System.Drawing.Size(22, 21);
      this.btnDefaultMaximum.TabIndex = 8;
      this.btnDefaultMaximum.Tag = "NO";
      // 
      // lblDefaultMaximum
      // 
      this.lblDefaultMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDefaultMaximum.Location = new System.Drawing.Point(1, 49);
      this.lblDefaultMaximum.Name = "lblDefaultMaximum";
      this.lblDefaultMaximum.Size = new System.Drawing.Size(113, 16);
      this.lblDefaultMaximum.TabIndex = 6;
      this.lblDefaultMaximum.Text = "_Ersatzwert Maximum";
      this.lblDefaultMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtMinimum
      // 
      this.txtMinimum.LimitMax = 255D;
      this.txtMinimum.Location = new System.Drawing.Point(115, 24);
      this.txtMinimum.Name = "txtMinimum";
      this.txtMinimum.Size = new System.Drawing.Size(470, 20);
      this.txtMinimum.TabIndex = 4;
      this.txtMinimum.Text = "txtMinimum";
      // 
      // btnMinimum
      // 
      this.btnMinimum.Image = Gifs.Find;
      this.btnMinimum.Location = new System.Drawing.Point(587, 23);
      this.btnMinimum.Name = "btnMinimum";
      this.btnMinimum.Size = new System.Drawing.Size(22, 21);
      this.btnMinimum.TabIndex = 5;
      this.btnMinimum.Tag = "NO";
      // 
      // lblMinimum
      // 
      this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblMinimum.Location = new System.Drawing.Point(1, 25);
      this.lblMinimum.Name = "lblMinimum";
      this.lblMinimum.Size = new System.Drawing.Size(113, 16);
      this.lblMinimum.TabIndex = 3;
      this.lblMinimum.Text = "_Minimum";
      this.lblMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtMaximum
      // 
      this.txtMaximum.LimitMax = 255D;
      this.txtMaximum.Location = new System.Drawing.Point(115, 0);
      this.txtMaximum.Name = "txtMaximum";
      this.txtMaximum.Size = new System.Drawing.Size(470, 20);
      this.txtMaximum.TabIndex = 1;
      this.txtMaximum.Text = "txtMaximum";
      // 
      // btnMaximum
      // 
      this.btnMaximum.Image = Gifs.Find;
      this.btnMaximum.Location = new System.Drawing.Point(587, -1);
      this.btnMaximum.Name = "btnMaximum";
      this.btnMaximum.Size = new System.Drawing.Size(22, 21);
      this.btnMaximum.TabIndex = 2;
      this.btnMaximum.Tag = "NO";
      // 
      // lblMaximum
      // 
      this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblMaximum.Location = new System.Drawing.Point(1, 2);
      this.lblMaximum.Name = "lblMaximum";
      this.lblMaximum.Size = new System.Drawing.Size(112, 16);
      this.lblMaximum.TabIndex = 0;
      this.lblMaximum.Text = "_Maximum";
      this.lblMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // numFilterDepth
      // 
      this.numFilterDepth.DataType = (MelveLor.Development.EditControl.DataTypes)4;
      this.numFilterDepth.LimitCheck = (MelveLor.Development.EditControl.LimitCheckMode)1;
      this.numFilterDepth.LimitMax = 2147483647D;
      this.numFilterDepth.Location = new System.Drawing.Point(521, 171);
      this.numFilterDepth.Name = "numFilterDepth";
      this.numFilterDepth.Size = new System.Drawing.Size(64, 20);
      this.numFilterDepth.TabIndex = 23;
      this.numFilterDepth.Text = "numFilterDepth";
      // 
      // Extended
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.numFilterDepth);
      this.Controls.Add(this.lblFilterDepth);
      this.Controls.Add(this.cboFilter);
      this.Controls.Add(this.lblFilter);
      this.Controls.Add(this.cboHysteresisMode);
      this.Controls.Add(this.lblHysteresisMode);
      this.Controls.Add(this.txtHysteresis);
      this.Controls.Add(this.btnHysteresis);
      this.Controls.Add(this.lblHysteresis);
      this.Controls.Add(this.txtDefaultError);
      this.Controls.Add(this.btnDefaultError);
      this.Controls.Add(this.lblDefaultError);
      this.Controls.Add(this.txtDefaultMinimum);
      this.Controls.Add(this.btnDefaultMinimum);
      this.Controls.Add(this.lblDefaultMinimum);
      this.Controls.Add(this.txtDefaultMaximum);
      this.Controls.Add(this.btnDefaultMaximum);
      this.Controls.Add(this.lblDefaultMaximum);
      this.Controls.Add(this.txtMinimum);
      this.Controls.Add(this.btnMinimum);
      this.Controls.Add(this.lblMinimum);
      this.Controls.Add(this.txtMaximum);
      this.Controls.Add(this.btnMaximum);
      this.Controls.Add(this.lblMaximum);
      this.Name = "Extended";
      this.Size = new System.Drawing.Size(610, 196);
      ((System.ComponentModel.ISupportInitialize)(this.txtHysteresis)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultError)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMinimum)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMaximum)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMinimum)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numFilterDepth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private MelveLor.Development.EditControl.EditControl numFilterDepth;
    private MelveLor.Development.EditControl.EditControl txtHysteresis;
    private MelveLor.Development.EditControl.EditControl txtDefaultError;
    private MelveLor.Development.EditControl.EditControl txtDefaultMinimum;
    private MelveLor.Development.EditControl.EditControl txtDefaultMaximum;
    private MelveLor.Development.EditControl.EditControl txtMinimum;
    private MelveLor.Development.EditControl.EditControl txtMaximum;
    private System.Windows.Forms.Label lblFilterDepth;
    private System.Windows.Forms.ComboBox cboFilter;
    private System.Windows.Forms.Label lblFilter;
    private System.Windows.Forms.ComboBox cboHysteresisMode;
    private System.Windows.Forms.Label lblHysteresisMode;
    private System.Windows.Forms.Button btnHysteresis;
    private System.Windows.Forms.Label lblHysteresis;
    private System.Windows.Forms.Button btnDefaultError;
    private System.Windows.Forms.Label lblDefaultError;
    private System.Windows.Forms.Button btnDefaultMinimum;
    private System.Windows.Forms.Label lblDefaultMinimum;
    private System.Windows.Forms.Button btnDefaultMaximum;
    private System.Windows.Forms.Label lblDefaultMaximum;
    private System.Windows.Forms.Button btnMinimum;
    private System.Windows.Forms.Label lblMinimum;
    private System.Windows.Forms.Button btnMaximum;
    private System.Windows.Forms.Label lblMaximum;
  }
}
