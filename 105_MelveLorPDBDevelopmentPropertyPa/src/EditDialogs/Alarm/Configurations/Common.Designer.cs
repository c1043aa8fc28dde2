namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations {
    partial class Common {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.txtFileName = new MelveLor.Development.EditControl.EditControl();
            this.txtFilePath = new MelveLor.Development.EditControl.EditControl();
            this.txtTriggerVar = new MelveLor.Development.EditControl.EditControl();
            this.numMaxFilesSize = new MelveLor.Development.EditControl.EditControl();
            this.numMaxFilesCount = new MelveLor.Development.EditControl.EditControl();
            this.lblMaxFilesSizeUnit = new System.Windows.Forms.Label();
            this.lblFileChangeEvent = new System.Windows.Forms.Label();
            this.lblMaxFilesCount = new System.Windows.Forms.Label();
            this.lblMaxFilesSize = new System.Windows.Forms.Label();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblTriggerVar = new System.Windows.Forms.Label();
            this.btnFilePath = new System.Windows.Forms.Button();
            this.btnTriggerVar = new System.Windows.Forms.Button();
            this.btnFileName = new System.Windows.Forms.Button();
            this.cboFileChangeEvent = new System.Windows.Forms.ComboBox();
            this.chkHistoricalOut = new System.Windows.Forms.CheckBox();
            this.chkHistoricalOutAck = new System.Windows.Forms.CheckBox();
            this.chkHistoricalInAck = new System.Windows.Forms.CheckBox();
            this.chkHistoricalIn = new System.Windows.Forms.CheckBox();
            this.numFlushTime = new MelveLor.Development.EditControl.EditControl();
            this.numFlushMaxAlarms = new MelveLor.Development.EditControl.EditControl();
            this.lblFlushMaxAlarms = new System.Windows.Forms.Label();
            this.lblFlushTime = new System.Windows.Forms.Label();
            this.lblFlushTimeUnit = new System.Windows.Forms.Label();
            this.lblFlushMaxAlarmsUnit = new System.Windows.Forms.Label();
            this.sepHistoricalGlobal = new MelveLor.Development.Seperator();
            this.sepHistoricalProtocol = new MelveLor.Development.Seperator();
            this.cboFileName = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblBufferSize = new System.Windows.Forms.Label();
            this.lblBufferSizeUnit = new System.Windows.Forms.Label();
            this.numBufferSize = new MelveLor.Development.EditControl.EditControl();
            this.cboArchiveMode = new System.Windows.Forms.ComboBox();
            this.lblArchiveMode = new System.Windows.Forms.Label();
            this.cboFileFormat = new System.Windows.Forms.ComboBox();
            this.lblFileFormat = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushMaxAlarms)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBufferSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFileName
            // 
            this.txtFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFileName.LimitMax = 255;
            this.txtFileName.Location = new System.Drawing.Point(276, 26);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(258, 20);
            this.txtFileName.TabIndex = 12;
            this.txtFileName.Text = "txtFileName";
            // 
            // txtFilePath
            // 
            this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFilePath.LimitMax = 255;
            this.txtFilePath.Location = new System.Drawing.Point(160, 2);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(374, 20);
            this.txtFilePath.TabIndex = 8;
            this.txtFilePath.Text = "txtFilePath";
            // 
            // txtTriggerVar
            // 
            this.txtTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTriggerVar.LimitMax = 255;
            this.txtTriggerVar.Location = new System.Drawing.Point(160, 74);
            this.txtTriggerVar.Name = "txtTriggerVar";
            this.txtTriggerVar.Size = new System.Drawing.Size(374, 20);
            this.txtTriggerVar.TabIndex = 17;
            this.txtTriggerVar.Text = "txtTriggerVar";
            // 
            // numMaxFilesSize
            // 
            this.numMaxFilesSize.DataType = MelveLor.Development.EditControl.DataTypes.UnsignedInteger;
            this.numMaxFilesSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.User;
            this.numMaxFilesSize.LimitMax = 2.147483647E+09D;
            this.numMaxFilesSize.Location = new System.Drawing.Point(459, 97);
            this.numMaxFilesSize.MaxLength = 9;
            this.numMaxFilesSize.Name = "numMaxFilesSize";
            this.numMaxFilesSize.Size = new System.Drawing.Size(76, 20);
            this.numMaxFilesSize.TabIndex = 23;
            this.numMaxFilesSize.Text = "numMaxFilesSize";
            // 
            // numMaxFilesCount
            // 
            this.numMaxFilesCount.DataType = MelveLor.Development.EditControl.DataTypes.UnsignedInteger;
            this.numMaxFilesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.User;
            this.numMaxFilesCount.LimitMax = 2.147483647E+09D;
            this.numMaxFilesCount.Location = new System.Drawing.Point(459, 120);
            this.numMaxFilesCount.MaxLength = 9;
            this.numMaxFilesCount.Name = "numMaxFilesCount";
            this.numMaxFilesCount.Size = new System.Drawing.Size(76, 20);
            this.numMaxFilesCount.TabIndex = 29;
            this.numMaxFilesCount.Text = "numMaxFilesCount";
            // 
            // lblMaxFilesSizeUnit
            // 
            this.lblMaxFilesSizeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesSizeUnit.Location = new System.Drawing.Point(535, 99);
            this.lblMaxFilesSizeUnit.Name = "lblMaxFilesSizeUnit";
            this.lblMaxFilesSizeUnit.Size = new System.Drawing.Size(23, 16);
            this.lblMaxFilesSizeUnit.TabIndex = 24;
            this.lblMaxFilesSizeUnit.Text = "_k";
            this.lblMaxFilesSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFileChangeEvent
            // 
            this.lblFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileChangeEvent.Location = new System.Drawing.Point(2, 51);
            this.lblFileChangeEvent.Name = "lblFileChangeEvent";
            this.lblFileChangeEvent.Size = new System.Drawing.Size(157, 16);
            this.lblFileChangeEvent.TabIndex = 14;
            this.lblFileChangeEvent.Text = "_Dateiwechselereignis";
            this.lblFileChangeEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesCount
            // 
            this.lblMaxFilesCount.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesCount.Location = new System.Drawing.Point(320, 121);
            this.lblMaxFilesCount.Name = "lblMaxFilesCount";
            this.lblMaxFilesCount.Size = new System.Drawing.Size(138, 16);
            this.lblMaxFilesCount.TabIndex = 28;
            this.lblMaxFilesCount.Text = "_max. Anzahl Dateien";
            this.lblMaxFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesSize
            // 
            this.lblMaxFilesSize.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesSize.Location = new System.Drawing.Point(320, 98);
            this.lblMaxFilesSize.Name = "lblMaxFilesSize";
            this.lblMaxFilesSize.Size = new System.Drawing.Size(138, 16);
            this.lblMaxFilesSize.TabIndex = 22;
            this.lblMaxFilesSize.Text = "_max Dateigesamtgröße";
            this.lblMaxFilesSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFilePath
            // 
            this.lblFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFilePath.Location = new System.Drawing.Point(2, 3);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(157, 16);
            this.lblFilePath.TabIndex = 7;
            this.lblFilePath.Text = "_Dateipfad";
            this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFileName
            // 
            this.lblFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileName.Location = new System.Drawing.Point(2, 27);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(157, 16);
            this.lblFileName.TabIndex = 10;
            this.lblFileName.Text = "_Dateiname";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTriggerVar
            // 
            this.lblTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblTriggerVar.Location = new System.Drawing.Point(2, 75);
            this.lblTriggerVar.Name = "lblTriggerVar";
            this.lblTriggerVar.Size = new System.Drawing.Size(157, 16);
            this.lblTriggerVar.TabIndex = 16;
            this.lblTriggerVar.Text = "_Triggervariable";
            this.lblTriggerVar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFilePath
            // 
            this.btnFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnFilePath.Image = Gifs.Find;
            this.btnFilePath.Location = new System.Drawing.Point(535, 1);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.Size = new System.Drawing.Size(22, 21);
            this.btnFilePath.TabIndex = 9;
            this.btnFilePath.UseVisualStyleBackColor = true;
            this.btnFilePath.Visible = false;
            // 
            // btnTriggerVar
            // 
            this.btnTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnTriggerVar.Image = Gifs.Find;
            this.btnTriggerVar.Location = new System.Drawing.Point(535, 73);
            this.btnTriggerVar.Name = "btnTriggerVar";
            this.btnTriggerVar.Size = new System.Drawing.Size(22, 21);
            this.btnTriggerVar.TabIndex = 18;
            this.btnTriggerVar.UseVisualStyleBackColor = true;
            // 
            // btnFileName
            // 
            this.btnFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnFileName.Image = Gifs.Find;
            this.btnFileName.Location = new System.Drawing.Point(535, 25);
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.Size = new System.Drawing.Size(22, 21);
            this.btnFileName.TabIndex = 13;
            this.btnFileName.UseVisualStyleBackColor = true;
            // 
            // cboFileChangeEvent
            // 
            this.cboFileChangeEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboFileChangeEvent.FormattingEnabled = true;
            this.cboFileChangeEvent.Location = new System.Drawing.Point(160, 50);
            this.cboFileChangeEvent.Name = "cboFileChangeEvent";
            this.cboFileChangeEvent.Size = new System.Drawing.Size(374, 21);
            this.cboFileChangeEvent.TabIndex = 15;
            // 
            // chkHistoricalOut
            // 
            this.chkHistoricalOut.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalOut.Location = new System.Drawing.Point(164, 27);
            this.chkHistoricalOut.Name = "chkHistoricalOut";
            this.chkHistoricalOut.Size = new System.Drawing.Size(150, 17);
            this.chkHistoricalOut.TabIndex = 3;
            this.chkHistoricalOut.Text = "_gegangen";
            this.chkHistoricalOut.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalOutAck
            // 
            this.chkHistoricalOutAck.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalOutAck.Location = new System.Drawing.Point(376, 27);
            this.chkHistoricalOutAck.Name = "chkHistoricalOutAck";
            this.chkHistoricalOutAck.Size = new System.Drawing.Size(150, 17);
            this.chkHistoricalOutAck.TabIndex = 4;
            this.chkHistoricalOutAck.Text = "_quittiert gegangen";
            this.chkHistoricalOutAck.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalInAck
            // 
            this.chkHistoricalInAck.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalInAck.Location = new System.Drawing.Point(376, 10);
            this.chkHistoricalInAck.Name = "chkHistoricalInAck";
            this.chkHistoricalInAck.Size = new System.Drawing.Size(150, 17);
            this.chkHistoricalInAck.TabIndex = 2;
            this.chkHistoricalInAck.Text = "_gekommen quittiert";
            this.chkHistoricalInAck.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalIn
            // 
            this.chkHistoricalIn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalIn.Location = new System.Drawing.Point(164, 10);
            this.chkHistoricalIn.Name = "chkHistoricalIn";
            this.chkHistoricalIn.Size = new System.Drawing.Size(150, 17);
            this.chkHistoricalIn.TabIndex = 1;
            this.chkHistoricalIn.Text = "_gekommen";
            this.chkHistoricalIn.UseVisualStyleBackColor = true;
            // 
            // numFlushTime
            // 
            this.numFlushTime.DataType = MelveLor.Development.EditControl.DataTypes.UnsignedInteger;
            this.numFlushTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.User;
            this.numFlushTime.LimitMax = 2.147483647E+09D;
            this.numFlushTime.Location = new System.Drawing.Point(160, 97);
            this.numFlushTime.MaxLength = 9;
            this.numFlushTime.Name = "numFlushTime";
            this.numFlushTime.Size = new System.Drawing.Size(76, 20);
            this.numFlushTime.TabIndex = 20;
            this.numFlushTime.Text = "numFlushTime";
            // 
            // numFlushMaxAlarms
            // 
            this.numFlushMaxAlarms.DataType = MelveLor.Development.EditControl.DataTypes.UnsignedInteger;
            this.numFlushMaxAlarms.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.User;
            this.numFlushMaxAlarms.LimitMax = 2.147483647E+09D;
            this.numFlushMaxAlarms.Location = new System.Drawing.Point(160, 120);
            this.numFlushMaxAlarms.MaxLength = 9;
            this.numFlushMaxAlarms.Name = "numFlushMaxAlarms";
            this.numFlushMaxAlarms.Size = new System.Drawing.Size(76, 20);
            this.numFlushMaxAlarms.TabIndex = 26;
            this.numFlushMaxAlarms.Text = "numFlushMaxAlarms";
            // 
            // lblFlushMaxAlarms
            // 
            this.lblFlushMaxAlarms.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushMaxAlarms.Location = new System.Drawing.Point(2, 120);
            this.lblFlushMaxAlarms.Name = "lblFlushMaxAlarms";
            this.lblFlushMaxAlarms.Size = new System.Drawing.Size(157, 16);
            this.lblFlushMaxAlarms.TabIndex = 25;
            this.lblFlushMaxAlarms.Text = "_FlushMaxAlarms";
            this.lblFlushMaxAlarms.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFlushTime
            // 
            this.lblFlushTime.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushTime.Location = new System.Drawing.Point(2, 99);
            this.lblFlushTime.Name = "lblFlushTime";
            this.lblFlushTime.Size = new System.Drawing.Size(157, 16);
            this.lblFlushTime.TabIndex = 19;
            this.lblFlushTime.Text = "_Flushtime";
            this.lblFlushTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFlushTimeUnit
            // 
            this.lblFlushTimeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushTimeUnit.Location = new System.Drawing.Point(236, 99);
            this.lblFlushTimeUnit.Name = "lblFlushTimeUnit";
            this.lblFlushTimeUnit.Size = new System.Drawing.Size(67, 16);
            this.lblFlushTimeUnit.TabIndex = 21;
            this.lblFlushTimeUnit.Text = "_Minute(n)";
            this.lblFlushTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFlushMaxAlarmsUnit
            // 
            this.lblFlushMaxAlarmsUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushMaxAlarmsUnit.Location = new System.Drawing.Point(236, 122);
            this.lblFlushMaxAlarmsUnit.Name = "lblFlushMaxAlarmsUnit";
            this.lblFlushMaxAlarmsUnit.Size = new System.Drawing.Size(67, 16);
            this.lblFlushMaxAlarmsUnit.TabIndex = 27;
            this.lblFlushMaxAlarmsUnit.Text = "_Meldungen";
            this.lblFlushMaxAlarmsUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sepHistoricalGlobal
            // 
            this.sepHistoricalGlobal.Location = new System.Drawing.Point(0, 42);
            this.sepHistoricalGlobal.Name = "sepHistoricalGlobal";
            this.sepHistoricalGlobal.Size = new System.Drawing.Size(595, 12);
            this.sepHistoricalGlobal.TabIndex = 5;
            this.sepHistoricalGlobal.Text = "_Historische Meldungen";
            // 
            // sepHistoricalProtocol
            // 
            this.sepHistoricalProtocol.Location = new System.Drawing.Point(0, 0);
            this.sepHistoricalProtocol.Name = "sepHistoricalProtocol";
            this.sepHistoricalProtocol.Size = new System.Drawing.Size(595, 13);
            this.sepHistoricalProtocol.TabIndex = 0;
            this.sepHistoricalProtocol.Text = "_Protokulierte Meldezustände";
            // 
            // cboFileName
            // 
            this.cboFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileName.FormattingEnabled = true;
            this.cboFileName.Items.AddRange(new object[] {
            "(Automatic)",
            "(Manual)"});
            this.cboFileName.Location = new System.Drawing.Point(160, 26);
            this.cboFileName.Name = "cboFileName";
            this.cboFileName.Size = new System.Drawing.Size(110, 21);
            this.cboFileName.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblBufferSize);
            this.panel1.Controls.Add(this.lblBufferSizeUnit);
            this.panel1.Controls.Add(this.numBufferSize);
            this.panel1.Controls.Add(this.txtFilePath);
            this.panel1.Controls.Add(this.cboFileName);
            this.panel1.Controls.Add(this.txtFileName);
            this.panel1.Controls.Add(this.cboFileChangeEvent);
            this.panel1.Controls.Add(this.lblFlushMaxAlarmsUnit);
            this.panel1.Controls.Add(this.btnFileName);
            this.panel1.Controls.Add(this.lblFlushTimeUnit);
            this.panel1.Controls.Add(this.btnTriggerVar);
            this.panel1.Controls.Add(this.numFlushTime);
            this.panel1.Controls.Add(this.btnFilePath);
            this.panel1.Controls.Add(this.numFlushMaxAlarms);
            this.panel1.Controls.Add(this.txtTriggerVar);
            this.panel1.Controls.Add(this.lblFlushMaxAlarms);
            this.panel1.Controls.Add(this.lblTriggerVar);
            this.panel1.Controls.Add(this.lblFlushTime);
            this.panel1.Controls.Add(this.lblFileName);
            this.panel1.Controls.Add(this.lblFilePath);
            this.panel1.Controls.Add(this.lblMaxFilesSize);
            this.panel1.Controls.Add(this.lblMaxFilesCount);
            this.panel1.Controls.Add(this.lblFileChangeEvent);
            this.panel1.Controls.Add(this.lblMaxFilesSizeUnit);
            this.panel1.Controls.Add(this.numMaxFilesCount);
            this.panel1.Controls.Add(this.numMaxFilesSize);
            this.panel1.Location = new System.Drawing.Point(4, 80);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(596, 141);
            this.panel1.TabIndex = 30;
            // 
            // lblBufferSize
            // 
            this.lblBufferSize.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblBufferSize.Location = new System.Drawing.Point(320, 98);
            this.lblBufferSize.Name = "lblBufferSize";
            this.lblBufferSize.Size = new System.Drawing.Size(138, 16);
            this.lblBufferSize.TabIndex = 30;
            this.lblBufferSize.Text = "_Ringpuffergrröße";
            this.lblBufferSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBufferSizeUnit
            // 
            this.lblBufferSizeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblBufferSizeUnit.Location = new System.Drawing.Point(534, 99);
            this.lblBufferSizeUnit.Name = "lblBufferSizeUnit";
            this.lblBufferSizeUnit.Size = new System.Drawing.Size(60, 16);
            this.lblBufferSizeUnit.TabIndex = 32;
            this.lblBufferSizeUnit.Text = "Meldungen";
            this.lblBufferSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numBufferSize
            // 
            this.numBufferSize.DataType = MelveLor.Development.EditControl.DataTypes.UnsignedInteger;
            this.numBufferSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.User;
            this.numBufferSize.LimitMax = 2.147483647E+09D;
            this.numBufferSize.Location = new System.Drawing.Point(459, 97);
            this.numBufferSize.MaxLength = 9;
            this.numBufferSize.Name = "numBufferSize";
            this.numBufferSize.Size = new System.Drawing.Size(76, 20);
            this.numBufferSize.TabIndex = 31;
            this.numBufferSize.Text = "numBufferSize";
            // 
            // cboArchiveMode
            // 
            this.cboArchiveMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArchiveMode.FormattingEnabled = true;
            this.cboArchiveMode.Location = new System.Drawing.Point(164, 58);
            this.cboArchiveMode.Name = "cboArchiveMode";
            this.cboArchiveMode.Size = new System.Drawing.Size(174, 21);
            this.cboArchiveMode.TabIndex = 32;
            // 
            // lblArchiveMode
            // 
            this.lblArchiveMode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblArchiveMode.Location = new System.Drawing.Point(33, 60);
            this.lblArchiveMode.Name = "lblArchiveMode";
            this.lblArchiveMode.Size = new System.Drawing.Size(130, 17);
            this.lblArchiveMode.TabIndex = 31;
            this.lblArchiveMode.Text = "Archivierungsmodus";
            this.lblArchiveMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFileFormat
            // 
            this.cboFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileFormat.FormattingEnabled = true;
            this.cboFileFormat.Location = new System.Drawing.Point(412, 58);
            this.cboFileFormat.Name = "cboFileFormat";
            this.cboFileFormat.Size = new System.Drawing.Size(126, 21);
            this.cboFileFormat.TabIndex = 34;
            // 
            // lblFileFormat
            // 
            this.lblFileFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileFormat.Location = new System.Drawing.Point(344, 60);
            this.lblFileFormat.Name = "lblFileFormat";
            this.lblFileFormat.Size = new System.Drawing.Size(67, 17);
            this.lblFileFormat.TabIndex = 33;
            this.lblFileFormat.Text = "_File Format";
            this.lblFileFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboFileFormat);
            this.Controls.Add(this.lblFileFormat);
            this.Controls.Add(this.cboArchiveMode);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chkHistoricalOut);
            this.Controls.Add(this.chkHistoricalOutAck);
            this.Controls.Add(this.chkHistoricalInAck);
            this.Controls.Add(this.chkHistoricalIn);
            this.Controls.Add(this.sepHistoricalGlobal);
            this.Controls.Add(this.lblArchiveMode);
            this.Controls.Add(this.sepHistoricalProtocol);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(600, 221);
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushMaxAlarms)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBufferSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private MelveLor.Development.EditControl.EditControl txtFileName;
        private MelveLor.Development.EditControl.EditControl txtFilePath;
        private MelveLor.Development.EditControl.EditControl txtTriggerVar;
        private MelveLor.Development.EditControl.EditControl numMaxFilesSize;
        private MelveLor.Development.EditControl.EditControl numMaxFilesCount;
        private System.Windows.Forms.Label lblMaxFilesSizeUnit;
        private System.Windows.Forms.Label lblFileChangeEvent;
        private System.Windows.Forms.Label lblMaxFilesCount;
        private System.Windows.Forms.Label lblMaxFilesSize;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblTriggerVar;
        private System.Windows.Forms.Button btnFilePath;
        private System.Windows.Forms.Button btnTriggerVar;
        private System.Windows.Forms.Button btnFileName;
        private System.Windows.Forms.ComboBox cboFileChangeEvent;
        private System.Windows.Forms.CheckBox chkHistoricalOut;
        private System.Windows.Forms.CheckBox chkHistoricalOutAck;
        private System.Windows.Forms.CheckBox chkHistoricalInAck;
        private System.Windows.Forms.CheckBox chkHistoricalIn;
        private MelveLor.Development.Seperator sepHistoricalProtocol;
        private MelveLor.Development.Seperator sepHistoricalGlobal;
        private MelveLor.Development.EditControl.EditControl numFlushTime;
        private MelveLor.Development.EditControl.EditControl numFlushMaxAlarms;
        private System.Windows.Forms.Label lblFlushMaxAlarms;
        private System.Windows.Forms.Label lblFlushTime;
        private System.Windows.Forms.Label lblFlushTimeUnit;
        private System.Windows.Forms.Label lblFlushMaxAlarmsUnit;
        private System.Windows.Forms.ComboBox cboFileName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cboArchiveMode;
        private System.Windows.Forms.Label lblArchiveMode;
        private System.Windows.Forms.ComboBox cboFileFormat;
        private System.Windows.Forms.Label lblFileFormat;
        private System.Windows.Forms.Label lblBufferSize;
        private System.Windows.Forms.Label lblBufferSizeUnit;
        private MelveLor.Development.EditControl.EditControl numBufferSize;
    }
}
