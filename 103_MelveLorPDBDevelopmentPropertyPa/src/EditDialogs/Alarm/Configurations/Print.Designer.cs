using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
{
    public class Print : MelveLor.Development.PropertyDialogBase, IPropertyDialog
    {
        #region private vars
        PropertyObjects.AlarmSystemConfigurationNode _config;
        System.ComponentModel.IContainer components;
        #endregion
        #region ctor/dtor
        public Print()
        {
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
        }
        void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
                if (_config != null)
                {
                    _config = null;
                }
            }
        }
        #endregion
        #region Create/Delete Events
        void CreateEvents()
        {
            btnInTimeFormat.Click += SelectTimeFormat;
            btnOutTimeFormat.Click += SelectTimeFormat;
            btnCurrentTimeFormat.Click += SelectTimeFormat;
            btnAckTimeFormat.Click += SelectTimeFormat;
        }

        void DeleteEvents()
        {
            btnInTimeFormat.Click -= SelectTimeFormat;
            btnOutTimeFormat.Click -= SelectTimeFormat;
            btnCurrentTimeFormat.Click -= SelectTimeFormat;
            btnAckTimeFormat.Click -= SelectTimeFormat;
            DeleteGridRefreshEvents();
        }
        #endregion

        #region User Rights
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "OutAck":
                        chkPrintOutAck.Visible = false;
                        break;
                    case "Out":
                        chkPrintOut.Visible = false;
                        break;
                    case "SaveAlarmStateActiveAcknowledged":
                        chkPrintInAck.Visible = false;
                        break;
                    case "SaveAlarmStateActive":
                        chkPrintIn.Visible = false;
                        break;
                    case "PrinterPort":
                        cboPrinterPort.Visible = false;
                        break;
                    case "PrintColumns":
                        txtPrintColumns.Visible = false;
                        break;
                    case "AckTimeFormat":
                        txtAckTimeFormat.Visible = false;
                        break;
                    case "ColumnWidths":
                        txtColumnWidths.Visible = false;
                        break;
                    case "CurrentTimeFormat":
                        txtCurrentTimeFormat.Visible = false;
                        break;
                    case "InTimeFormat":
                        txtInTimeFormat.Visible = false;
                        break;
                    case "OutTimeFormat":
                        txtOutTimeFormat.Visible = false;
                        break;

                }

            }
        }
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "OutAck":
                        chkPrintOutAck.Enabled = false;
                        break;
                    case "Out":
                        chkPrintOut.Enabled = false;
                        break;
                    case "SaveAlarmStateActiveAcknowledged":
                        chkPrintInAck.Enabled = false;
                        break;
                    case "SaveAlarmStateActive":
                        chkPrintIn.Enabled = false;
                        break;
                    case "PrinterPort":
                        cboPrinterPort.Enabled = false;
                        break;
                    case "PrintColumns":
                        txtPrintColumns.Enabled = false;
                        break;
                    case "AckTimeFormat":
                        txtAckTimeFormat.Enabled = false;
                        break;
                    case "ColumnWidths":
                        txtColumnWidths.Enabled = false;
                        break;
                    case "CurrentTimeFormat":
                        txtCurrentTimeFormat.Enabled = false;
                        break;
                    case "InTimeFormat":
                        txtInTimeFormat.Enabled = false;
                        break;
                    case "OutTimeFormat":
                        txtOutTimeFormat.Enabled = false;
                        break;

                }

            }
        }
        #endregion
        #region IPropertyDialog Members

        public string Caption
        {
            get
            {
                return GetMyText("grpPrint");
            }
        }

        public object DataSource
        {
            set
            {
                _config = value as PropertyObjects.AlarmSystemConfigurationNode;
                DeleteGridRefreshEvents();
                if (_config != null)
                {
                    InitMe();
                    cboPrinterPort.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboPrinterPort, _config.PrinterPort);
                    txtPrintColumns.Value = CGlobal.GetStringValue(_config.PrintColumns);
                    txtColumnWidths.Value = CGlobal.GetStringValue(_config.ColumnWidths);
                    txtCurrentTimeFormat.Value = CGlobal.GetStringValue(_config.CurrentTimeFormat);
                    txtAckTimeFormat.Value = CGlobal.GetStringValue(_config.AckTimeFormat);
                    txtInTimeFormat.Value = CGlobal.GetStringValue(_config.InTimeFormat);
                    txtOutTimeFormat.Value = CGlobal.GetStringValue(_config.OutTimeFormat);
                    chkPrintIn.Checked = _config.PrintAlarmStateActive;
                    chkPrintInAck.Checked = _config.PrintAlarmStateActiveAcknowledged;
                    chkPrintOut.Checked = _config.PrintAlarmStateInactive;
                    chkPrintOutAck.Checked = _config.PrintAlarmStateInactiveAcknowledged;
                    CreateGridRefreshEvents();

                }
            }
        }

        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }
        #endregion
        #region Tag Property
        /// <summary>
        /// set edit controls to buttons as "TAG"
        /// </summary>
        void InitTagProperties()
        {
            btnAckTimeFormat.Tag = txtAckTimeFormat;
            btnCurrentTimeFormat.Tag = txtCurrentTimeFormat;
            btnInTimeFormat.Tag = txtInTimeFormat;
            btnOutTimeFormat.Tag = txtOutTimeFormat;
        }
        #endregion
        #region Misc
        void InitMe()
        {
            FillPrinterPorts();
        }
        string GetMyText(string name)
        {
            return base.GetText(name);
        }

        void FillPrinterPorts()
        {
            if (cboPrinterPort.Items.Count == 0)
            {
                MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(cboPrinterPort, _config.Configuration["PrinterPort"].EnumerationValues.ToArray());
            }
        }


        void SelectTimeFormat(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl ed = (EditControl)btn.Tag;
                string colname = null;
                colname = CommonDialogs.SelectDateTime((string)ed.Value, ed.Font);
                if (colname != null)
                {
                    ed.Value = colname;
                }
            }
        }
        #endregion
        #region Grid Refresh

        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        void CreateGridRefreshEvents()
        {
            // edit controls
            txtAckTimeFormat.ValueChanged += TextBoxChanged;
            txtColumnWidths.ValueChanged += TextBoxChanged;
            txtCurrentTimeFormat.ValueChanged += TextBoxChanged;
            txtInTimeFormat.ValueChanged += TextBoxChanged;
            txtOutTimeFormat.ValueChanged += TextBoxChanged;
            txtPrintColumns.ValueChanged += TextBoxChanged;
            // checkboxes
            chkPrintIn.CheckedChanged += CheckBoxChanged;
            chkPrintInAck.CheckedChanged += CheckBoxChanged;
            chkPrintOut.CheckedChanged += CheckBoxChanged;
            chkPrintOutAck.CheckedChanged += CheckBoxChanged;
            // comboboxen
            cboPrinterPort.SelectedIndexChanged += ComboBoxChanged;
        }
        void DeleteGridRefreshEvents()
        {
            // edit controls
            txtAckTimeFormat.ValueChanged -= TextBoxChanged;
            txtColumnWidths.ValueChanged -= TextBoxChanged;
            txtCurrentTimeFormat.ValueChanged -= TextBoxChanged;
            txtInTimeFormat.ValueChanged -= TextBoxChanged;
            txtOutTimeFormat.ValueChanged -= TextBoxChanged;
            txtPrintColumns.ValueChanged -= TextBoxChanged;
            // checkboxes
            chkPrintIn.CheckedChanged -= CheckBoxChanged;
            chkPrintInAck.CheckedChanged -= CheckBoxChanged;
            chkPrintOut.CheckedChanged -= CheckBoxChanged;
            chkPrintOutAck.CheckedChanged -= CheckBoxChanged;
            // comboboxen
            cboPrinterPort.SelectedIndexChanged -= ComboBoxChanged;
        }

        void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl ctrl = sender as EditControl;
            if (ctrl != null)
            {
                if (ctrl == txtAckTimeFormat)
                {
                    _config.AckTimeFormat = (string)ctrl.Value;
                    return;
                }
                if (ctrl == txtCurrentTimeFormat)
                {
                    _config.CurrentTimeFormat = (string)ctrl.Value;
                    return;
                }
                if (ctrl == txtInTimeFormat)
                {
                    _config.InTimeFormat = (string)ctrl.Value;
                    return;
                }
                if (ctrl == txtOutTimeFormat)
                {
                    _config.OutTimeFormat = (string)ctrl.Value;
                    return;
                }
                if (ctrl == txtColumnWidths)
                {
                    _config.ColumnWidths = (string)ctrl.Value;
                    return;
                }
                if (ctrl == txtPrintColumns)
                {
                    _config.PrintColumns = (string)ctrl.Value;
                    return;
                }
            }
        }
        void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkPrintIn)
                {
                    _config.PrintAlarmStateActive = chk.Checked;
                    return;
                }
                if (chk == chkPrintInAck)
                {
                    _config.PrintAlarmStateActiveAcknowledged = chk.Checked;
                    return;
                }
                if (chk == chkPrintOut)
                {
                    _config.PrintAlarmStateInactive = chk.Checked;
                    return;
                }
                if (chk == chkPrintOutAck)
                {
                    _config.PrintAlarmStateInactiveAcknowledged = chk.Checked;
                    return;
                }
            }
        }
        void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            if (cbo != null)
            {
                if (cbo == cboPrinterPort)
                {
                    _config.PrinterPort = ComboBoxItemInt32.GetComboBoxValue(cbo);
                    return;
                }
            }
        }
        #endregion
        #region component designer generated code
        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Print));
            this.txtOutTimeFormat = new MelveLor.Development.EditControl.EditControl();
            this.txtInTimeFormat = new MelveLor.Development.EditControl.EditControl();
            this.txtCurrentTimeFormat = new MelveLor.Development.EditControl.EditControl();
            this.txtAckTimeFormat = new MelveLor.Development.EditControl.EditControl();
            this.txtColumnWidths = new MelveLor.Development.EditControl.EditControl();
            this.txtPrintColumns = new MelveLor.Development.EditControl.EditControl();
            this.sepPrintEdit = new MelveLor.Development.Seperator();
            this.sepPrintProtocol = new MelveLor.Development.Seperator();
            this.chkPrintOut = new System.Windows.Forms.CheckBox();
            this.chkPrintOutAck = new System.Windows.Forms.CheckBox();
            this.chkPrintInAck = new System.Windows.Forms.CheckBox();
            this.chkPrintIn = new System.Windows.Forms.CheckBox();
            this.cboPrinterPort = new System.Windows.Forms.ComboBox();
            this.lblPrinterPort = new System.Windows.Forms.Label();
            this.lblColumns = new System.Windows.Forms.Label();
            this.lblColumnWidths = new System.Windows.Forms.Label();
            this.lblCurrentTimeFormat = new System.Windows.Forms.Label();
            this.lblOutTimeFormat = new System.Windows.Forms.Label();
            this.lblAckTimeFormat = new System.Windows.Forms.Label();
            this.lblInTimeFormat = new System.Windows.Forms.Label();
            this.btnInTimeFormat = new System.Windows.Forms.Button();
            this.btnCurrentTimeFormat = new System.Windows.Forms.Button();
            this.btnOutTimeFormat = new System.Windows.Forms.Button();
            this.btnAckTimeFormat = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutTimeFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInTimeFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentTimeFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAckTimeFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtColumnWidths)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrintColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtOutTimeFormat
            // 
            this.txtOutTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtOutTimeFormat.LimitMax = 255D;
            this.txtOutTimeFormat.Location = new System.Drawing.Point(164, 186);
            this.txtOutTimeFormat.Name = "txtOutTimeFormat";
            this.txtOutTimeFormat.Size = new System.Drawing.Size(357, 20);
            this.txtOutTimeFormat.TabIndex = 22;
            this.txtOutTimeFormat.Text = "txtOutTimeFormat";
            // 
            // txtInTimeFormat
            // 
            this.txtInTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtInTimeFormat.LimitMax = 255D;
            this.txtInTimeFormat.Location = new System.Drawing.Point(164, 138);
            this.txtInTimeFormat.Name = "txtInTimeFormat";
            this.txtInTimeFormat.Size = new System.Drawing.Size(357, 20);
            this.txtInTimeFormat.TabIndex = 16;
            this.txtInTimeFormat.Text = "txtInTimeFormat";
            // 
            // txtCurrentTimeFormat
            // 
            this.txtCurrentTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCurrentTimeFormat.LimitMax = 255D;
            this.txtCurrentTimeFormat.Location = new System.Drawing.Point(164, 114);
            this.txtCurrentTimeFormat.Name = "txtCurrentTimeFormat";
            this.txtCurrentTimeFormat.Size = new System.Drawing.Size(357, 20);
            this.txtCurrentTimeFormat.TabIndex = 13;
            this.txtCurrentTimeFormat.Text = "txtCurrentTimeFormat";
            // 
            // txtAckTimeFormat
            // 
            this.txtAckTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtAckTimeFormat.LimitMax = 255D;
            this.txtAckTimeFormat.Location = new System.Drawing.Point(164, 162);
            this.txtAckTimeFormat.Name = "txtAckTimeFormat";
            this.txtAckTimeFormat.Size = new System.Drawing.Size(357, 20);
            this.txtAckTimeFormat.TabIndex = 19;
            this.txtAckTimeFormat.Text = "txtAckTimeFormat";
            // 
            // txtColumnWidths
            // 
            this.txtColumnWidths.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtColumnWidths.Location = new System.Drawing.Point(401, 90);
            this.txtColumnWidths.Name = "txtColumnWidths";
            this.txtColumnWidths.Size = new System.Drawing.Size(120, 20);
            this.txtColumnWidths.TabIndex = 11;
            this.txtColumnWidths.Text = "txtColumnWidths";
            // 
            // txtPrintColumns
            // 
            this.txtPrintColumns.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPrintColumns.Location = new System.Drawing.Point(164, 90);
            this.txtPrintColumns.Name = "txtPrintColumns";
            this.txtPrintColumns.Size = new System.Drawing.Size(120, 20);
            this.txtPrintColumns.TabIndex = 9;
            this.txtPrintColumns.Text = "txtPrintColumns";
            // 
            // sepPrintEdit
            // 
            this.sepPrintEdit.Text = "_Drucker Einstellungen";
            this.sepPrintEdit.Location = new System.Drawing.Point(0, 51);
            this.sepPrintEdit.Name = "sepPrintEdit";
            this.sepPrintEdit.Size = new System.Drawing.Size(555, 13);
            this.sepPrintEdit.TabIndex = 5;
            // 
            // sepPrintProtocol
            // 
            this.sepPrintProtocol.Text = "_Protokulierte Meldezustände";
            this.sepPrintProtocol.Location = new System.Drawing.Point(0, 0);
            this.sepPrintProtocol.Name = "sepPrintProtocol";
            this.sepPrintProtocol.Size = new System.Drawing.Size(555, 13);
            this.sepPrintProtocol.TabIndex = 0;
            // 
            // chkPrintOut
            // 
            this.chkPrintOut.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPrintOut.Location = new System.Drawing.Point(164, 30);
            this.chkPrintOut.Name = "chkPrintOut";
            this.chkPrintOut.Size = new System.Drawing.Size(150, 17);
            this.chkPrintOut.TabIndex = 3;
            this.chkPrintOut.Text = "_gegangen";
            this.chkPrintOut.UseVisualStyleBackColor = true;
            // 
            // chkPrintOutAck
            // 
            this.chkPrintOutAck.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPrintOutAck.Location = new System.Drawing.Point(320, 30);
            this.chkPrintOutAck.Name = "chkPrintOutAck";
            this.chkPrintOutAck.Size = new System.Drawing.Size(150, 17);
            this.chkPrintOutAck.TabIndex = 4;
            this.chkPrintOutAck.Text = "_quittiert gegangen";
            this.chkPrintOutAck.UseVisualStyleBackColor = true;
            // 
            // chkPrintInAck
            // 
            this.chkPrintInAck.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPrintInAck.Location = new System.Drawing.Point(320, 12);
            this.chkPrintInAck.Name = "chkPrintInAck";
            this.chkPrintInAck.Size = new System.Drawing.Size(150, 17);
            this.chkPrintInAck.TabIndex = 2;
            this.chkPrintInAck.Text = "_gekommen quittiert";
            this.chkPrintInAck.UseVisualStyleBackColor = true;
            // 
            // chkPrintIn
            // 
            this.chkPrintIn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkPrintIn.Location = new System.Drawing.Point(164, 12);
            this.chkPrintIn.Name = "chkPrintIn";
            this.chkPrintIn.Size = new System.Drawing.Size(150, 17);
            this.chkPrintIn.TabIndex = 1;
            this.chkPrintIn.Text = "_gekommen";
            this.chkPrintIn.UseVisualStyleBackColor = true;
            // 
            // cboPrinterPort
            // 
            this.cboPrinterPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrinterPort.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboPrinterPort.FormattingEnabled = true;
            this.cboPrinterPort.Location = new System.Drawing.Point(164, 65);
            this.cboPrinterPort.Name = "cboPrinterPort";
            this.cboPrinterPort.Size = new System.Drawing.Size(357, 21);
            this.cboPrinterPort.TabIndex = 7;
            // 
            // lblPrinterPort
            // 
            this.lblPrinterPort.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblPrinterPort.Location = new System.Drawing.Point(1, 67);
            this.lblPrinterPort.Name = "lblPrinterPort";
            this.lblPrinterPort.Size = new System.Drawing.Size(162, 16);
            this.lblPrinterPort.TabIndex = 6;
            this.lblPrinterPort.Text = "_Druckerschnittstelle";
            this.lblPrinterPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColumns
            // 
            this.lblColumns.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblColumns.Location = new System.Drawing.Point(1, 91);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(162, 16);
            this.lblColumns.TabIndex = 8;
            this.lblColumns.Text = "_Druckspalten";
            this.lblColumns.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColumnWidths
            // 
            this.lblColumnWidths.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblColumnWidths.Location = new System.Drawing.Point(315, 91);
            this.lblColumnWidths.Name = "lblColumnWidths";
            this.lblColumnWidths.Size = new System.Drawing.Size(85, 16);
            this.lblColumnWidths.TabIndex = 10;
            this.lblColumnWidths.Text = "_Spaltenbreiten";
            this.lblColumnWidths.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCurrentTimeFormat
            // 
            this.lblCurrentTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblCurrentTimeFormat.Location = new System.Drawing.Point(1, 116);
            this.lblCurrentTimeFormat.Name = "lblCurrentTimeFormat";
            this.lblCurrentTimeFormat.Size = new System.Drawing.Size(162, 16);
            this.lblCurrentTimeFormat.TabIndex = 12;
            this.lblCurrentTimeFormat.Text = "_Format  \'Zeit aktuell\'";
            this.lblCurrentTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOutTimeFormat
            // 
            this.lblOutTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblOutTimeFormat.Location = new System.Drawing.Point(1, 188);
            this.lblOutTimeFormat.Name = "lblOutTimeFormat";
            this.lblOutTimeFormat.Size = new System.Drawing.Size(162, 16);
            this.lblOutTimeFormat.TabIndex = 21;
            this.lblOutTimeFormat.Text = "_Format \'Zeit gegangen\'";
            this.lblOutTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAckTimeFormat
            // 
            this.lblAckTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblAckTimeFormat.Location = new System.Drawing.Point(1, 164);
            this.lblAckTimeFormat.Name = "lblAckTimeFormat";
            this.lblAckTimeFormat.Size = new System.Drawing.Size(162, 16);
            this.lblAckTimeFormat.TabIndex = 18;
            this.lblAckTimeFormat.Text = "_Format \'Zeit quittiert\'";
            this.lblAckTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInTimeFormat
            // 
            this.lblInTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblInTimeFormat.Location = new System.Drawing.Point(1, 141);
            this.lblInTimeFormat.Name = "lblInTimeFormat";
            this.lblInTimeFormat.Size = new System.Drawing.Size(162, 16);
            this.lblInTimeFormat.TabIndex = 15;
            this.lblInTimeFormat.Text = "_Format \'Zeit gekommen\'";
            this.lblInTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnInTimeFormat
            // 
            this.btnInTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnInTimeFormat.Image = ((System.Drawing.Image)(resources.GetObject("btnInTimeFormat.Image")));
            this.btnInTimeFormat.Location = new System.Drawing.Point(524, 138);
            this.btnInTimeFormat.Name = "btnInTimeFormat";
            this.btnInTimeFormat.Size = new System.Drawing.Size(22, 21);
            this.btnInTimeFormat.TabIndex = 17;
            this.btnInTimeFormat.UseVisualStyleBackColor = true;
            // 
            // btnCurrentTimeFormat
            // 
            this.btnCurrentTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnCurrentTimeFormat.Image = ((System.Drawing.Image)(resources.GetObject("btnCurrentTimeFormat.Image")));
            this.btnCurrentTimeFormat.Location = new System.Drawing.Point(524, 114);
            this.btnCurrentTimeFormat.Name = "btnCurrentTimeFormat";
            this.btnCurrentTimeFormat.Size = new System.Drawing.Size(22, 21);
            this.btnCurrentTimeFormat.TabIndex = 14;
            this.btnCurrentTimeFormat.UseVisualStyleBackColor = true;
            // 
            // btnOutTimeFormat
            // 
            this.btnOutTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnOutTimeFormat.Image = ((System.Drawing.Image)(resources.GetObject("btnOutTimeFormat.Image")));
            this.btnOutTimeFormat.Location = new System.Drawing.Point(524, 185);
            this.btnOutTimeFormat.Name = "btnOutTimeFormat";
            this.btnOutTimeFormat.Size = new System.Drawing.Size(22, 21);
            this.btnOutTimeFormat.TabIndex = 23;
            this.btnOutTimeFormat.UseVisualStyleBackColor = true;
            // 
            // btnAckTimeFormat
            // 
            this.btnAckTimeFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnAckTimeFormat.Image = ((System.Drawing.Image)(resources.GetObject("btnAckTimeFormat.Image")));
            this.btnAckTimeFormat.Location = new System.Drawing.Point(524, 161);
            this.btnAckTimeFormat.Name = "btnAckTimeFormat";
            this.btnAckTimeFormat.Size = new System.Drawing.Size(22, 21);
            this.btnAckTimeFormat.TabIndex = 20;
            this.btnAckTimeFormat.UseVisualStyleBackColor = true;
            // 
            // Print
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCurrentTimeFormat);
            this.Controls.Add(this.lblOutTimeFormat);
            this.Controls.Add(this.lblAckTimeFormat);
            this.Controls.Add(this.lblInTimeFormat);
            this.Controls.Add(this.btnInTimeFormat);
            this.Controls.Add(this.btnCurrentTimeFormat);
            this.Controls.Add(this.btnOutTimeFormat);
            this.Controls.Add(this.btnAckTimeFormat);
            this.Controls.Add(this.txtOutTimeFormat);
            this.Controls.Add(this.txtInTimeFormat);
            this.Controls.Add(this.txtCurrentTimeFormat);
            this.Controls.Add(this.txtAckTimeFormat);
            this.Controls.Add(this.cboPrinterPort);
            this.Controls.Add(this.lblPrinterPort);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.lblColumnWidths);
            this.Controls.Add(this.txtColumnWidths);
            this.Controls.Add(this.txtPrintColumns);
            this.Controls.Add(this.chkPrintOut);
            this.Controls.Add(this.chkPrintOutAck);
            this.Controls.Add(this.chkPrintInAck);
            this.Controls.Add(this.chkPrintIn);
            this.Controls.Add(this.sepPrintEdit);
            this.Controls.Add(this.sepPrintProtocol);
            this.Name = "Print";
            this.Size = new System.Drawing.Size(557, 208);
            ((System.ComponentModel.ISupportInitialize)(this.txtOutTimeFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInTimeFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentTimeFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAckTimeFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtColumnWidths)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrintColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        Button btnInTimeFormat;
        Button btnCurrentTimeFormat;
        Button btnOutTimeFormat;
        Button btnAckTimeFormat;
        Label lblInTimeFormat;
        Label lblAckTimeFormat;
        Label lblOutTimeFormat;
        Label lblCurrentTimeFormat;
        Label lblColumnWidths;
        Label lblColumns;
        Label lblPrinterPort;
        ComboBox cboPrinterPort;
        CheckBox chkPrintIn;
        CheckBox chkPrintInAck;
        CheckBox chkPrintOutAck;
        CheckBox chkPrintOut;
        Seperator sepPrintEdit;
        Seperator sepPrintProtocol;
        EditControl txtPrintColumns;
        EditControl txtColumnWidths;
        EditControl txtCurrentTimeFormat;
        EditControl txtAckTimeFormat;
        EditControl txtInTimeFormat;
        EditControl txtOutTimeFormat;

        #endregion

    }
}
