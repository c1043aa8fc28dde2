/*
 * Edits the file-storage settings of a logging system configuration node in a Windows Forms
 * property page. These settings are the path, the file name mode, the file change event with its
 * period or trigger variable, file limits and buffering. Assigning DataSource binds a node: it
 * detaches the write-back handlers, fills the file-change combo once, copies the node's values
 * into the controls, applies enabling rules and restrictions, and then reattaches the handlers.
 * From then on each edit is written straight into the node's HistoricalFileStorageHelper. SaveData
 * commits the node through ApplyChanges, and it also runs whenever focus leaves the page. The
 * lookup buttons find their target edit control through the Tag set in the constructor.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Helper;

using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations
{
	/// <summary>
	/// Standardeinstellungen
	/// </summary>
	public class Common: PropertyDialogBase, IPropertyDialog
	{
		#region Variablen.Windows
		/// <summary>
		/// Designer container; InitializeComponent never assigns it, so it stays null and Dispose
		/// skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The EditControl fields hold the values written back to the node; the numeric ones are
		/// typed Int32 and limited to nine characters.
		/// </summary>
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
		/// <summary>
		/// Index 0 means an automatic (empty) file name and index 1 a manual one; ControlFileName
		/// and SetControlFileName rely on that order.
		/// </summary>
		private System.Windows.Forms.ComboBox cboFileChangeEvent;
		private System.Windows.Forms.ComboBox cboFileName;
		private MelveLor.Development.EditControl.EditControl numMaximumEntriesPerFile;
		private System.Windows.Forms.Label lblMaximumEntriesPerFile;
		private MelveLor.Development.EditControl.EditControl numBufferFlushTime;
		private System.Windows.Forms.Label lblBufferFlushTimeUnit;
		private System.Windows.Forms.Label lblBufferFlushTime;
		private MelveLor.Development.EditControl.EditControl numMaximumBufferedEntriesCount;
		private System.Windows.Forms.Label lblMaximumBufferedEntriesCountUnit;
		private System.Windows.Forms.Label lblMaximumBufferedEntriesCount;
		private System.Windows.Forms.Label lblMaximumEntriesPerFileUnit;
		/// <summary>
		/// The day, hour, minute and second spinners together form the periodic file change
		/// timeout, with maxima of 364, 23, 59 and 59.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numDay;
		private System.Windows.Forms.Label lblDay;
		private System.Windows.Forms.Label lblHour;
		private System.Windows.Forms.NumericUpDown numHour;
		private System.Windows.Forms.Label lblMinute;
		private System.Windows.Forms.NumericUpDown numMinute;
		private System.Windows.Forms.Label lblSecond;
		private System.Windows.Forms.NumericUpDown numSecond;
		#endregion

		#region Variablen
		/// <summary>
		/// The bound node; it stays null until DataSource receives a
		/// LoggingSystemConfigurationNode. The write-back handlers use it unchecked, and they are
		/// attached only in DataSource's non-null branch.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode _config = null;
		#endregion

		#region Konstruktoren und Destruktoren
		/// <summary>
		/// Konstruktor
		/// </summary>
		public Common()
		{
			// The controls must exist before CreateEvents wires them and InitTagProperties links
			// buttons to edit controls.
			InitializeComponent();
			CreateEvents();
			InitTagProperties();

			// Replaces the designer's placeholder file name items with localized texts.
			FillFileNameTypes();
		}


		/// <summary>
		/// Detaches both handler sets and drops the node reference when disposing.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
                if (_config != null)
                    _config = null;
			}
		}


		#region .NET Formular Generated Code
		/// <summary>
		/// Disposes the designer container if present, then lets the base class dispose the
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The numeric EditControls use Limit checking up to int.MaxValue,
		/// btnFileName starts hidden, and cboFileName gets placeholder items.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.cboFileName = new System.Windows.Forms.ComboBox();
			this.numMaximumEntriesPerFile = new MelveLor.Development.EditControl.EditControl();
			this.lblMaximumEntriesPerFile = new System.Windows.Forms.Label();
			this.numBufferFlushTime = new MelveLor.Development.EditControl.EditControl();
			this.lblBufferFlushTimeUnit = new System.Windows.Forms.Label();
			this.lblBufferFlushTime = new System.Windows.Forms.Label();
			this.numMaximumBufferedEntriesCount = new MelveLor.Development.EditControl.EditControl();
			this.lblMaximumBufferedEntriesCountUnit = new System.Windows.Forms.Label();
			this.lblMaximumBufferedEntriesCount = new System.Windows.Forms.Label();
			this.lblMaximumEntriesPerFileUnit = new System.Windows.Forms.Label();
			this.numDay = new System.Windows.Forms.NumericUpDown();
			this.lblDay = new System.Windows.Forms.Label();
			this.lblHour = new System.Windows.Forms.Label();
			this.numHour = new System.Windows.Forms.NumericUpDown();
			this.lblMinute = new System.Windows.Forms.Label();
			this.numMinute = new System.Windows.Forms.NumericUpDown();
			this.lblSecond = new System.Windows.Forms.Label();
			this.numSecond = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaximumEntriesPerFile)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBufferFlushTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaximumBufferedEntriesCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHour)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinute)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSecond)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtFileName
			// 
			this.txtFileName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFileName.LimitMax = 255D;
			this.txtFileName.Location = new System.Drawing.Point(322, 27);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(243, 20);
			this.txtFileName.TabIndex = 12;
			this.txtFileName.Text = "txtFileName";
			// 
			// txtFilePath
			// 
			this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFilePath.LimitMax = 255D;
			this.txtFilePath.Location = new System.Drawing.Point(135, 2);
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.Size = new System.Drawing.Size(430, 20);
			this.txtFilePath.TabIndex = 8;
			this.txtFilePath.Text = "txtFilePath";
			// 
			// txtTriggerVar
			// 
			this.txtTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtTriggerVar.LimitMax = 255D;
			this.txtTriggerVar.Location = new System.Drawing.Point(135, 77);
			this.txtTriggerVar.Name = "txtTriggerVar";
			this.txtTriggerVar.Size = new System.Drawing.Size(430, 20);
			this.txtTriggerVar.TabIndex = 25;
			this.txtTriggerVar.Text = "txtTriggerVar";
			// 
			// numMaxFilesSize
			// 
			this.numMaxFilesSize.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMaxFilesSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
			this.numMaxFilesSize.LimitMax = 2147483647D;
			this.numMaxFilesSize.Location = new System.Drawing.Point(135, 102);
			this.numMaxFilesSize.MaxLength = 9;
			this.numMaxFilesSize.Name = "numMaxFilesSize";
			this.numMaxFilesSize.Size = new System.Drawing.Size(90, 20);
			this.numMaxFilesSize.TabIndex = 28;
			this.numMaxFilesSize.Text = "numMaxFilesSize";
			// 
			// numMaxFilesCount
			// 
			this.numMaxFilesCount.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMaxFilesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
			this.numMaxFilesCount.LimitMax = 2147483647D;
			this.numMaxFilesCount.Location = new System.Drawing.Point(135, 153);
			this.numMaxFilesCount.MaxLength = 9;
			this.numMaxFilesCount.Name = "numMaxFilesCount";
			this.numMaxFilesCount.Size = new System.Drawing.Size(90, 20);
			this.numMaxFilesCount.TabIndex = 40;
			this.numMaxFilesCount.Text = "numMaxFilesCount";
			// 
			// lblMaxFilesSizeUnit
			// 
			this.lblMaxFilesSizeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaxFilesSizeUnit.Location = new System.Drawing.Point(225, 105);
			this.lblMaxFilesSizeUnit.Name = "lblMaxFilesSizeUnit";
			this.lblMaxFilesSizeUnit.Size = new System.Drawing.Size(64, 16);
			this.lblMaxFilesSizeUnit.TabIndex = 29;
			this.lblMaxFilesSizeUnit.Text = "_k";
			this.lblMaxFilesSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFileChangeEvent
			// 
			this.lblFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblFileChangeEvent.Location = new System.Drawing.Point(4, 53);
			this.lblFileChangeEvent.Name = "lblFileChangeEvent";
			this.lblFileChangeEvent.Size = new System.Drawing.Size(129, 16);
			this.lblFileChangeEvent.TabIndex = 14;
			this.lblFileChangeEvent.Text = "_Dateiwechselereignis";
			this.lblFileChangeEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMaxFilesCount
			// 
			this.lblMaxFilesCount.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaxFilesCount.Location = new System.Drawing.Point(4, 154);
			this.lblMaxFilesCount.Name = "lblMaxFilesCount";
			this.lblMaxFilesCount.Size = new System.Drawing.Size(129, 16);
			this.lblMaxFilesCount.TabIndex = 39;
			this.lblMaxFilesCount.Text = "_max. Anzahl Dateien";
			this.lblMaxFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMaxFilesSize
			// 
			this.lblMaxFilesSize.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaxFilesSize.Location = new System.Drawing.Point(4, 103);
			this.lblMaxFilesSize.Name = "lblMaxFilesSize";
			this.lblMaxFilesSize.Size = new System.Drawing.Size(129, 16);
			this.lblMaxFilesSize.TabIndex = 27;
			this.lblMaxFilesSize.Text = "_max Dateigesamtgröße";
			this.lblMaxFilesSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFilePath
			// 
			this.lblFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblFilePath.Location = new System.Drawing.Point(4, 3);
			this.lblFilePath.Name = "lblFilePath";
			this.lblFilePath.Size = new System.Drawing.Size(129, 16);
			this.lblFilePath.TabIndex = 7;
			this.lblFilePath.Text = "_Dateipfad";
			this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFileName
			// 
			this.lblFileName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblFileName.Location = new System.Drawing.Point(4, 29);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(129, 16);
			this.lblFileName.TabIndex = 10;
			this.lblFileName.Text = "_Dateiname";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTriggerVar
			// 
			this.lblTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblTriggerVar.Location = new System.Drawing.Point(4, 78);
			this.lblTriggerVar.Name = "lblTriggerVar";
			this.lblTriggerVar.Size = new System.Drawing.Size(129, 16);
			this.lblTriggerVar.TabIndex = 24;
			this.lblTriggerVar.Text = "_Triggervariable";
			this.lblTriggerVar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnFilePath
			// 
			this.btnFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnFilePath.Image = ((System.Drawing.Image)(Gifs.Find));
			this.btnFilePath.Location = new System.Drawing.Point(568, 1);
			this.btnFilePath.Name = "btnFilePath";
			this.btnFilePath.Size = new System.Drawing.Size(22, 21);
			this.btnFilePath.TabIndex = 9;
			this.btnFilePath.UseVisualStyleBackColor = true;
			// 
			// btnTriggerVar
			// 
			this.btnTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnTriggerVar.Image = ((System.Drawing.Image)(Gifs.Find));
			this.btnTriggerVar.Location = new System.Drawing.Point(568, 76);
			this.btnTriggerVar.Name = "btnTriggerVar";
			this.btnTriggerVar.Size = new System.Drawing.Size(22, 21);
			this.btnTriggerVar.TabIndex = 26;
			this.btnTriggerVar.UseVisualStyleBackColor = true;
			// 
			// btnFileName
			// 
			this.btnFileName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnFileName.Image = ((System.Drawing.Image)(Gifs.Find));
			this.btnFileName.Location = new System.Drawing.Point(568, 27);
			this.btnFileName.Name = "btnFileName";
			this.btnFileName.Size = new System.Drawing.Size(22, 21);
			this.btnFileName.TabIndex = 13;
			this.btnFileName.UseVisualStyleBackColor = true;
			this.btnFileName.Visible = false;
			// 
			// cboFileChangeEvent
			// 
			this.cboFileChangeEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboFileChangeEvent.FormattingEnabled = true;
			this.cboFileChangeEvent.Location = new System.Drawing.Point(135, 52);
			this.cboFileChangeEvent.Name = "cboFileChangeEvent";
			this.cboFileChangeEvent.Size = new System.Drawing.Size(181, 21);
			this.cboFileChangeEvent.TabIndex = 15;
			// 
			// cboFileName
			// 
			this.cboFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFileName.FormattingEnabled = true;
			this.cboFileName.Items.AddRange(new object[] {
			"(Automatic)",
			"(Manual)"});
			this.cboFileName.Location = new System.Drawing.Point(135, 27);
			this.cboFileName.Name = "cboFileName";
			this.cboFileName.Size = new System.Drawing.Size(181, 21);
			this.cboFileName.TabIndex = 11;
			// 
			// numMaximumEntriesPerFile
			// 
			this.numMaximumEntriesPerFile.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMaximumEntriesPerFile.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
			this.numMaximumEntriesPerFile.LimitMax = 2147483647D;
			this.numMaximumEntriesPerFile.Location = new System.Drawing.Point(135, 127);
			this.numMaximumEntriesPerFile.MaxLength = 9;
			this.numMaximumEntriesPerFile.Name = "numMaximumEntriesPerFile";
			this.numMaximumEntriesPerFile.Size = new System.Drawing.Size(90, 20);
			this.numMaximumEntriesPerFile.TabIndex = 34;
			this.numMaximumEntriesPerFile.Text = "numMaximumEntriesPerFile";
			// 
			// lblMaximumEntriesPerFile
			// 
			this.lblMaximumEntriesPerFile.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaximumEntriesPerFile.Location = new System.Drawing.Point(4, 128);
			this.lblMaximumEntriesPerFile.Name = "lblMaximumEntriesPerFile";
			this.lblMaximumEntriesPerFile.Size = new System.Drawing.Size(129, 16);
			this.lblMaximumEntriesPerFile.TabIndex = 33;
			this.lblMaximumEntriesPerFile.Text = "max entries per file";
			this.lblMaximumEntriesPerFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numBufferFlushTime
			// 
			this.numBufferFlushTime.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numBufferFlushTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
			this.numBufferFlushTime.LimitMax = 2147483647D;
			this.numBufferFlushTime.Location = new System.Drawing.Point(475, 102);
			this.numBufferFlushTime.MaxLength = 9;
			this.numBufferFlushTime.Name = "numBufferFlushTime";
			this.numBufferFlushTime.Size = new System.Drawing.Size(90, 20);
			this.numBufferFlushTime.TabIndex = 31;
			this.numBufferFlushTime.Text = "numBufferFlushTime";
			// 
			// lblBufferFlushTimeUnit
			// 
			this.lblBufferFlushTimeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblBufferFlushTimeUnit.Location = new System.Drawing.Point(565, 103);
			this.lblBufferFlushTimeUnit.Name = "lblBufferFlushTimeUnit";
			this.lblBufferFlushTimeUnit.Size = new System.Drawing.Size(61, 16);
			this.lblBufferFlushTimeUnit.TabIndex = 32;
			this.lblBufferFlushTimeUnit.Text = "_Minuten";
			this.lblBufferFlushTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblBufferFlushTime
			// 
			this.lblBufferFlushTime.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblBufferFlushTime.Location = new System.Drawing.Point(329, 103);
			this.lblBufferFlushTime.Name = "lblBufferFlushTime";
			this.lblBufferFlushTime.Size = new System.Drawing.Size(144, 16);
			this.lblBufferFlushTime.TabIndex = 30;
			this.lblBufferFlushTime.Text = "_Vorhaltezeit des Puffers";
			this.lblBufferFlushTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numMaximumBufferedEntriesCount
			// 
			this.numMaximumBufferedEntriesCount.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMaximumBufferedEntriesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
			this.numMaximumBufferedEntriesCount.LimitMax = 2147483647D;
			this.numMaximumBufferedEntriesCount.Location = new System.Drawing.Point(475, 127);
			this.numMaximumBufferedEntriesCount.MaxLength = 9;
			this.numMaximumBufferedEntriesCount.Name = "numMaximumBufferedEntriesCount";
			this.numMaximumBufferedEntriesCount.Size = new System.Drawing.Size(90, 20);
			this.numMaximumBufferedEntriesCount.TabIndex = 37;
			this.numMaximumBufferedEntriesCount.Text = "numMaximumBufferedEntriesCount";
			// 
			// lblMaximumBufferedEntriesCountUnit
			// 
			this.lblMaximumBufferedEntriesCountUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaximumBufferedEntriesCountUnit.Location = new System.Drawing.Point(565, 130);
			this.lblMaximumBufferedEntriesCountUnit.Name = "lblMaximumBufferedEntriesCountUnit";
			this.lblMaximumBufferedEntriesCountUnit.Size = new System.Drawing.Size(61, 16);
			this.lblMaximumBufferedEntriesCountUnit.TabIndex = 38;
			this.lblMaximumBufferedEntriesCountUnit.Text = "_alarms";
			this.lblMaximumBufferedEntriesCountUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMaximumBufferedEntriesCount
			// 
			this.lblMaximumBufferedEntriesCount.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaximumBufferedEntriesCount.Location = new System.Drawing.Point(326, 128);
			this.lblMaximumBufferedEntriesCount.Name = "lblMaximumBufferedEntriesCount";
			this.lblMaximumBufferedEntriesCount.Size = new System.Drawing.Size(147, 16);
			this.lblMaximumBufferedEntriesCount.TabIndex = 36;
			this.lblMaximumBufferedEntriesCount.Text = "_max Größe des Puffers";
			this.lblMaximumBufferedEntriesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMaximumEntriesPerFileUnit
			// 
			this.lblMaximumEntriesPerFileUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMaximumEntriesPerFileUnit.Location = new System.Drawing.Point(225, 128);
			this.lblMaximumEntriesPerFileUnit.Name = "lblMaximumEntriesPerFileUnit";
			this.lblMaximumEntriesPerFileUnit.Size = new System.Drawing.Size(64, 16);
			this.lblMaximumEntriesPerFileUnit.TabIndex = 35;
			this.lblMaximumEntriesPerFileUnit.Text = "_alarms";
			this.lblMaximumEntriesPerFileUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numDay
			// 
			this.numDay.Location = new System.Drawing.Point(322, 52);
			this.numDay.Maximum = new decimal(new int[] {
			364,
			0,
			0,
			0});
			this.numDay.Name = "numDay";
			this.numDay.Size = new System.Drawing.Size(36, 20);
			this.numDay.TabIndex = 16;
			// 
			// lblDay
			// 
			this.lblDay.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblDay.Location = new System.Drawing.Point(358, 55);
			this.lblDay.Name = "lblDay";
			this.lblDay.Size = new System.Drawing.Size(32, 16);
			this.lblDay.TabIndex = 17;
			this.lblDay.Text = "_Tag";
			this.lblDay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblHour
			// 
			this.lblHour.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblHour.Location = new System.Drawing.Point(425, 55);
			this.lblHour.Name = "lblHour";
			this.lblHour.Size = new System.Drawing.Size(32, 16);
			this.lblHour.TabIndex = 19;
			this.lblHour.Text = "_Std";
			this.lblHour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numHour
			// 
			this.numHour.Location = new System.Drawing.Point(392, 52);
			this.numHour.Maximum = new decimal(new int[] {
			23,
			0,
			0,
			0});
			this.numHour.Name = "numHour";
			this.numHour.Size = new System.Drawing.Size(32, 20);
			this.numHour.TabIndex = 18;
			// 
			// lblMinute
			// 
			this.lblMinute.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMinute.Location = new System.Drawing.Point(492, 55);
			this.lblMinute.Name = "lblMinute";
			this.lblMinute.Size = new System.Drawing.Size(32, 16);
			this.lblMinute.TabIndex = 21;
			this.lblMinute.Text = "_Min";
			this.lblMinute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numMinute
			// 
			this.numMinute.Location = new System.Drawing.Point(459, 52);
			this.numMinute.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.numMinute.Name = "numMinute";
			this.numMinute.Size = new System.Drawing.Size(32, 20);
			this.numMinute.TabIndex = 20;
			// 
			// lblSecond
			// 
			this.lblSecond.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblSecond.Location = new System.Drawing.Point(559, 55);
			this.lblSecond.Name = "lblSecond";
			this.lblSecond.Size = new System.Drawing.Size(32, 16);
			this.lblSecond.TabIndex = 23;
			this.lblSecond.Text = "_Sek";
			this.lblSecond.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numSecond
			// 
			this.numSecond.Location = new System.Drawing.Point(525, 52);
			this.numSecond.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.numSecond.Name = "numSecond";
			this.numSecond.Size = new System.Drawing.Size(32, 20);
			this.numSecond.TabIndex = 22;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numSecond);
			this.Controls.Add(this.numMinute);
			this.Controls.Add(this.numHour);
			this.Controls.Add(this.numDay);
			this.Controls.Add(this.numMaximumBufferedEntriesCount);
			this.Controls.Add(this.lblMaximumBufferedEntriesCount);
			this.Controls.Add(this.numBufferFlushTime);
			this.Controls.Add(this.lblBufferFlushTime);
			this.Controls.Add(this.numMaximumEntriesPerFile);
			this.Controls.Add(this.cboFileName);
			this.Controls.Add(this.numMaxFilesSize);
			this.Controls.Add(this.numMaxFilesCount);
			this.Controls.Add(this.txtTriggerVar);
			this.Controls.Add(this.btnFilePath);
			this.Controls.Add(this.btnTriggerVar);
			this.Controls.Add(this.btnFileName);
			this.Controls.Add(this.cboFileChangeEvent);
			this.Controls.Add(this.txtFileName);
			this.Controls.Add(this.txtFilePath);
			this.Controls.Add(this.lblMaximumEntriesPerFileUnit);
			this.Controls.Add(this.lblMaxFilesSizeUnit);
			this.Controls.Add(this.lblMaximumBufferedEntriesCountUnit);
			this.Controls.Add(this.lblBufferFlushTimeUnit);
			this.Controls.Add(this.lblDay);
			this.Controls.Add(this.lblHour);
			this.Controls.Add(this.lblMinute);
			this.Controls.Add(this.lblSecond);
			this.Controls.Add(this.lblMaximumEntriesPerFile);
			this.Controls.Add(this.lblFileChangeEvent);
			this.Controls.Add(this.lblMaxFilesCount);
			this.Controls.Add(this.lblMaxFilesSize);
			this.Controls.Add(this.lblFilePath);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.lblTriggerVar);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(639, 180);
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaximumEntriesPerFile)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBufferFlushTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaximumBufferedEntriesCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHour)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinute)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSecond)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion

		#region Methoden.Events
		/// <summary>
		/// Wires the handlers that do not depend on a bound node: the three lookup buttons and the
		/// two combos that drive enabling. They stay attached for the page's life.
		/// </summary>
		private void CreateEvents()
		{
			this.btnFilePath.Click += new System.EventHandler(this.SelectPath);
			this.btnFileName.Click += new System.EventHandler(this.SelectText);
			this.btnTriggerVar.Click += new System.EventHandler(this.SelectIntegerItem);
			this.cboFileChangeEvent.SelectedIndexChanged += new System.EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
			this.cboFileName.SelectedIndexChanged += new System.EventHandler(this.cboFileName_SelectedIndexChanged);
        }

		/// <summary>
		/// Removing with new delegate instances works because delegates compare equal by target and
		/// method; the write-back handlers are detached too.
		/// </summary>
		private void DeleteEvents()
		{
			this.btnFilePath.Click -= new System.EventHandler(this.SelectPath);
            this.btnFileName.Click -= new System.EventHandler(this.SelectText);
            this.btnTriggerVar.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.cboFileChangeEvent.SelectedIndexChanged -= new System.EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
			this.cboFileName.SelectedIndexChanged -= new System.EventHandler(this.cboFileName_SelectedIndexChanged);

			DeleteGridRefreshEvents();
		}
		#endregion

		#region Methoden.Control
		/// <summary>
		/// Names are matched exactly and unknown names are ignored; only the input control itself
		/// is hidden, not its label or button.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "TriggerVar":
                        txtTriggerVar.Visible = false;
                        break;

                    case "FileChangeEvent":
                        cboFileChangeEvent.Visible = false;
                        break;

                    case "FileName":
                        txtFileName.Visible = false;
                        break;

                    case "FilePath":
                        txtFilePath.Visible = false;
                        break;

                    case "MaxFilesCount":
                        numMaxFilesCount.Visible = false;
                        break;

                    case "MaxFilesSize":
                        numMaxFilesSize.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// A later DataSource assignment or combo change can enable txtTriggerVar and txtFileName
        /// again, through EnableFileChangeControls and ControlFileName.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "TriggerVar":
                        txtTriggerVar.Enabled = false;
                        break;

                    case "FileChangeEvent":
                        cboFileChangeEvent.Enabled = false;
                        break;

                    case "FileName":
                        txtFileName.Enabled = false;
                        break;

                    case "FilePath":
                        txtFilePath.Enabled = false;
                        break;

                    case "MaxFilesCount":
                        numMaxFilesCount.Enabled = false;
                        break;

                    case "MaxFilesSize":
                        numMaxFilesSize.Enabled = false;
                        break;
                }
            }
        }
        #endregion

        #region IPropertyDialog Member
        /// <summary>
        /// Bestimmt den Namen der Eigenschaftsseite.
        /// </summary>
        public string Caption
		{
			// Page title, read from the localized text key "grpStandard".
			get
			{
				return GetMyText("grpStandard");
			}
		}

		/// <summary>
		/// Setzt die Datenherkunft
		/// </summary>
		public object DataSource
		{
			set
			{
				// Any value that is not a LoggingSystemConfigurationNode yields null; the controls
				// then keep their old contents and the write-back handlers stay detached.
				_config = value as LoggingSystemConfigurationNode;
				// Detached before loading so that filling the controls does not write the same
				// values back into the node.
				DeleteGridRefreshEvents();
                if (_config != null)
                {
					InitMe();

					this.txtFileName.Value = CGlobal.GetStringValue(_config.HistoricalFileStorageHelper.FileName);
					this.txtFileName.ParamNames = CGlobal.GetStringValue(_config.FileNameParameters);
					this.txtFilePath.Value = CGlobal.GetStringValue(_config.HistoricalFileStorageHelper.FilePath);
					this.cboFileChangeEvent.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboFileChangeEvent, _config.HistoricalFileStorageHelper.FileChangeEvent);
					// Applied explicitly, because SelectedIndexChanged does not fire when the
					// index is unchanged.
					EnableFileChangeControls(_config.HistoricalFileStorageHelper.FileChangeEvent);
					this.txtTriggerVar.Value = CGlobal.GetStringValue(_config.HistoricalFileStorageHelper.TriggerVariable);
					this.numMaxFilesCount.Value = _config.HistoricalFileStorageHelper.MaxFilesCount;
					this.numMaxFilesSize.Value = _config.HistoricalFileStorageHelper.MaxFilesSize;
					this.numBufferFlushTime.Value = _config.HistoricalFileStorageHelper.FlushTime;
					this.numMaximumBufferedEntriesCount.Value = _config.HistoricalFileStorageHelper.MaximumBufferedEntriesCount;
					this.numMaximumEntriesPerFile.Value = _config.HistoricalFileStorageHelper.MaximumEntriesPerFile;

					// Only the Days, Hours, Minutes and Seconds parts are shown. Days above 364
					// are shown as the numDay maximum of 364, and milliseconds are dropped.
					this.numDay.Value = Math.Min(_config.HistoricalFileStorageHelper.FileChangeTimeout.Days, this.numDay.Maximum);
					// Hours (0-23), minutes and seconds (0-59) always fit the spinner maxima. For
					// example, 400.05:30:10.250 shows 364, 5, 30, 10.
					this.numHour.Value = _config.HistoricalFileStorageHelper.FileChangeTimeout.Hours;
					this.numMinute.Value = _config.HistoricalFileStorageHelper.FileChangeTimeout.Minutes;
					this.numSecond.Value = _config.HistoricalFileStorageHelper.FileChangeTimeout.Seconds;

					// Picks the file name mode from the stored name. Choosing automatic clears
					// txtFileName, which is not written back because the handlers are still
					// detached here.
					SetControlFileName(_config.HistoricalFileStorageHelper.FileName);
					// Restrictions are applied after the values are loaded, so they act on the
					// final control state.
					RestrictionSetParameter();

					// From here on every edit goes straight into _config.
					CreateGridRefreshEvents();
                }
            }
		}

		/// <summary>
		/// Speichert nicht behandelte Attribute.
		/// </summary>
		public void SaveData()
		{
			// No-op while unbound; otherwise the node commits the values the handlers have written
			// into it.
			if (_config != null)
                _config.ApplyChanges();
		}
		#endregion

		#region Methoden
		/// <summary>
		/// The click handlers cast Tag back to EditControl to learn which field a button edits.
		/// </summary>
		private void InitTagProperties()
		{
			btnFilePath.Tag = txtFilePath;
			btnTriggerVar.Tag = txtTriggerVar;
			btnFileName.Tag = txtFileName;
        }

		/// <summary>
		/// Only fills the file-change combo; it needs _config to be set.
		/// </summary>
		private void InitMe()
        {
			FillFileChangeEvents();
		}

		/// <summary>
		/// Cleared first so that repeated calls leave exactly two items, in the order automatic,
		/// manual.
		/// </summary>
		private void FillFileNameTypes()
		{
			this.cboFileName.Items.Clear();

			this.cboFileName.Items.Add(this.GetText("cboFileName.Enum.0"));
			this.cboFileName.Items.Add(this.GetText("cboFileName.Enum.1"));
        }

		/// <summary>
		/// Index 0 empties the name and its parameter names and locks both controls; any other
		/// index, including -1, unlocks them without touching the value.
		/// </summary>
		private void ControlFileName()
		{
			if (cboFileName.SelectedIndex == 0)
            {
				txtFileName.Value = "";
				txtFileName.ParamNames = "";
				txtFileName.Enabled = false;
				btnFileName.Enabled = false;
			}
			else
            {
				txtFileName.Enabled = true;
				btnFileName.Enabled = true;
			}
        }

		/// <summary>
		/// A null or empty name selects automatic and any other name selects manual; for example,
		/// "" gives 0 and "log" gives 1. Changing the index fires cboFileName_SelectedIndexChanged,
		/// and the explicit call covers the unchanged case.
		/// </summary>
		private void SetControlFileName(string archiveFileName)
        {
			if ((archiveFileName == null) || (archiveFileName.Length == 0))
				cboFileName.SelectedIndex = 0;
			else 
				cboFileName.SelectedIndex = 1;

			ControlFileName();
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

        /// <summary>
        /// Filled only on the first binding, from the enumeration values of the node's "PageEvent"
        /// configuration entry; later bindings reuse those items.
        /// </summary>
        private void FillFileChangeEvents()
        {
			if (cboFileChangeEvent.Items.Count == 0)
				ComboBoxItemInt32.FillComboBoxEnums(cboFileChangeEvent, _config.Configuration["PageEvent"].EnumerationValues.ToArray());
		}

		/// <summary>
		/// Periodically shows the timeout spinners and OnTriggerVariableTransition enables the
		/// trigger variable. Any other value hides the spinners and disables the trigger controls;
		/// the spinners are hidden, while the trigger controls are only disabled.
		/// </summary>
		private void EnableFileChangeControls(int fileChangeEvent)
		{
			bool timerMode = (fileChangeEvent == (int)FileChangeEventsTypes.Periodically);
			bool triggerMode = (fileChangeEvent == (int)FileChangeEventsTypes.OnTriggerVariableTransition);

			numDay.Visible = timerMode;
			lblDay.Visible = timerMode;
			numHour.Visible = timerMode;
			lblHour.Visible = timerMode;
			numMinute.Visible = timerMode;
			lblMinute.Visible = timerMode;
			numSecond.Visible = timerMode;
			lblSecond.Visible = timerMode;

			txtTriggerVar.Enabled = triggerMode;
			btnTriggerVar.Enabled = triggerMode;
		}
        #endregion

        #region Methoden.EventHandler
        /// <summary>
        /// Runs on every index change, bound or not, so the enabling rule follows the selection.
        /// </summary>
        private void cboFileName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ControlFileName();
		}

		/// <summary>
		/// Ruft den Dialog zur Variablenauswahl auf.
		/// </summary>
		private void SelectIntegerItem(object sender, System.EventArgs e) 
		{
			// The sender is always one of the Tag-linked buttons, and its Tag must be an
			// EditControl.
			Button button = (Button)sender;
			if ((button != null) && (button.Tag != null))  
			{
				EditControl editControl = (EditControl)button.Tag;
				// Asks for a selection filter matching the project, system and node types; the
				// clipboard name narrows it for the trigger variable.
				ItemSelectionDialogSettings settings = ItemSelectionDialogFilter.GetFilter(
					_config.Project.ProjectInfo.ProjectType, 
					ItemSelectionDialogFilter.ProviderType.PDB, 
					_config.SystemType,
                    _config.NodeType, 
					false, 
					GetClipboardName(button));
				// Without a matching filter, every item data type is allowed.
				if (settings == null)
				{
					settings = new ItemSelectionDialogSettings();
					settings.ItemDataTypeFilter = ItemDataTypeFilter.AllTypes;
				}
				// Seeds the dialog with the current value so it opens on it.
				settings.Item = (string)editControl.Value;
				ItemSelectionDialogSettings result = CommonDialogs.SelectItem(_config.Project.Communicator, settings);
				// A null result means the dialog was cancelled, and the field keeps its value.
				if (result != null)
				{
					editControl.Value = result.Item;
				}
			}
		}

		/// <summary>
		/// Returns "TriggerVariable" for the trigger button and an empty name for any other button.
		/// </summary>
		private string GetClipboardName(System.Windows.Forms.Button btn)
		{
			string name = "";

			if (btn == btnTriggerVar)
			{
				name = "TriggerVariable";
			}
			
			return name;
		}
		/// <summary>
		/// Ruft den Dialog zur Textauswahl auf.
		/// </summary>
		private void SelectText(object sender, System.EventArgs e) 
		{
			// Passes the text and its parameter names together and writes both back, which keeps
			// them paired; the edit control's font is passed as well.
			Button button = (Button)sender;
			if ((button != null) && (button.Tag != null))  
			{
				EditControl editControl = (EditControl)button.Tag;
				CommonDialogs.LocalizedTextInfo result = CommonDialogs.SelectLocalizedText(
					_config.Project.Communicator, 
					new CommonDialogs.LocalizedTextInfo((string)editControl.Value, editControl.ParamNames),
					editControl.Font);
				if (result != null)
				{
                    editControl.Value = result.Text;
                    editControl.ParamNames = result.Paramnames;
				}
			}
		}

		/// <summary>
		/// Seeds the folder dialog with the current path; a null result leaves the path unchanged.
		/// </summary>
		private void SelectPath(object sender, System.EventArgs e) 
		{
			Button button = (Button)sender;
			if ((button != null) && (button.Tag != null))  
			{
				EditControl editControl = (EditControl)button.Tag;
				string selectedPath = CEditDialogs.ShowSelectFolderDialog((string) editControl.Value);
				if (selectedPath != null)
				{
					editControl.Value = selectedPath;
				}
			}
		}

        /// <summary>
        /// The index becomes -1 while the combo is cleared or refilled, so that case is skipped.
        /// </summary>
        private void cboFileChangeEvent_SelectedIndexChanged(object sender, EventArgs e)
        {
			if (cboFileChangeEvent.SelectedIndex != -1) 
			{
				ComboBoxItemInt32 item = cboFileChangeEvent.Items[cboFileChangeEvent.SelectedIndex] as ComboBoxItemInt32;
				if (item != null)
                {
					// The item's DisplayValue is the enum integer that EnableFileChangeControls
					// compares.
					EnableFileChangeControls(item.DisplayValue);
				}
			}
		}
		#endregion

		#region Methoden.Overrides
		/// <summary>
		/// Every focus loss commits pending edits, even when nothing changed.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}
		#endregion

		#region EditControl Events
		/// <summary>
		/// Wires the write-back handlers; this must only happen while _config is non-null.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtFileName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFileName.ParamNamesChanged += new System.EventHandler(ParamNamesChanged);
			this.txtFilePath.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtTriggerVar.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaxFilesCount.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaxFilesSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numBufferFlushTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaximumBufferedEntriesCount.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaximumEntriesPerFile.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			// This combo now has two SelectedIndexChanged handlers: the enabling one from
			// CreateEvents and this one, which writes to the node.
			this.cboFileChangeEvent.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);

			this.numDay.ValueChanged += new System.EventHandler(Timespan_ValueChanged);
			this.numHour.ValueChanged += new System.EventHandler(Timespan_ValueChanged);
			this.numMinute.ValueChanged += new System.EventHandler(Timespan_ValueChanged);
			this.numSecond.ValueChanged += new System.EventHandler(Timespan_ValueChanged);

			this.txtTriggerVar.KeyUp += new System.Windows.Forms.KeyEventHandler(TxtTriggerVar_KeyUp);
		}

		/// <summary>
		/// Removing a handler that is not attached has no effect, so DataSource can call this on
		/// the first binding.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			this.txtFileName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFileName.ParamNamesChanged -= new System.EventHandler(ParamNamesChanged);
			this.txtFilePath.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtTriggerVar.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaxFilesCount.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaxFilesSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numBufferFlushTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaximumBufferedEntriesCount.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaximumEntriesPerFile.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.cboFileChangeEvent.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);

			this.numDay.ValueChanged -= new System.EventHandler(Timespan_ValueChanged);
			this.numHour.ValueChanged -= new System.EventHandler(Timespan_ValueChanged);
			this.numMinute.ValueChanged -= new System.EventHandler(Timespan_ValueChanged);
			this.numSecond.ValueChanged -= new System.EventHandler(Timespan_ValueChanged);

			this.txtTriggerVar.KeyUp -= new System.Windows.Forms.KeyEventHandler(TxtTriggerVar_KeyUp);
		}

		#region EventHandlers
		private void Timespan_ValueChanged(object sender, System.EventArgs e)
		{
			// Rebuilds the whole timeout from all four spinners on any change, dropping
			// milliseconds; for example, 1, 2, 3, 4 gives 1.02:03:04.
			_config.HistoricalFileStorageHelper.FileChangeTimeout = new System.TimeSpan(Convert.ToInt32(numDay.Value), Convert.ToInt32(numHour.Value), Convert.ToInt32(numMinute.Value), Convert.ToInt32(numSecond.Value));
		}
		/// <summary>
		/// Überträgt die Controlwerte.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			// Dispatches on the identity of the sender; each edit control maps to one property of
			// the helper, and the numeric ones pass 0 as the fallback argument.
			EditControl editControl = sender as EditControl;
			if (editControl != null) 
			{ 
                if (editControl == this.txtFileName)
                    _config.HistoricalFileStorageHelper.FileName = ((string)editControl.Value);
                else if (editControl == this.txtFilePath)
					_config.HistoricalFileStorageHelper.FilePath = ((string)editControl.Value);
				else if (editControl == this.txtTriggerVar)
					_config.HistoricalFileStorageHelper.TriggerVariable = ((string)editControl.Value);
				else if (editControl == this.numMaxFilesSize)
					_config.HistoricalFileStorageHelper.MaxFilesSize = CGlobal.GetNumericValue(editControl.Value, 0);
				else if (editControl == this.numMaxFilesCount)
					_config.HistoricalFileStorageHelper.MaxFilesCount = CGlobal.GetNumericValue(editControl.Value, 0);
				else if (editControl == this.numBufferFlushTime)
					_config.HistoricalFileStorageHelper.FlushTime = CGlobal.GetNumericValue(editControl.Value, 0);
				else if (editControl == this.numMaximumBufferedEntriesCount)
					_config.HistoricalFileStorageHelper.MaximumBufferedEntriesCount = CGlobal.GetNumericValue(editControl.Value, 0);
				else if (editControl == this.numMaximumEntriesPerFile)
					_config.HistoricalFileStorageHelper.MaximumEntriesPerFile = CGlobal.GetNumericValue(editControl.Value, 0);
            }
		}

		private void ParamNamesChanged(object sender, System.EventArgs e)
		{
			EditControl editControl = sender as EditControl;
			// Only the file name carries parameter names, which are stored on the node, not on the
			// helper.
			if (editControl != null && editControl == this.txtFileName) 
			{
				_config.FileNameParameters = editControl.ParamNames;
			} 
		}

		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Aktuallisiert den entsprechenden Tabelleneintrag.
		/// </summary>
		private void ComboBoxChanged(object sender, System.EventArgs e)
		{
			// Stores the enum value of the selected item as the file change event.
			ComboBox comboBox = sender as ComboBox;
			if (comboBox != null && comboBox == this.cboFileChangeEvent) 
			{
				_config.HistoricalFileStorageHelper.FileChangeEvent = ComboBoxItemInt32.GetComboBoxValue(comboBox);
			}
		}

		private void TxtTriggerVar_KeyUp(object sender, KeyEventArgs e)
		{
			// Key handling for the trigger variable is left entirely to Global.GoToVariable with
			// the bound node.
			Global.GoToVariable(sender, e, _config);
		}
		#endregion
		#endregion

		#region Restrictions
		private void RestrictionSetParameter()
        {
			// Without a restriction helper for the communicator, all controls keep their current
			// state.
			RestrictionHelper helperRestriction = RestrictionHelper.GetRestrictionHelper(_config.Project.Communicator);
			if (helperRestriction != null)
			{
				// Each setting's controls are grouped under its clipboard name, so one restriction
				// governs a field together with its button or mode combo.
				SetRestrictionControls(helperRestriction, new Control[] { numDay, numHour, numMinute, numSecond },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.FileChangeTimeout.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.txtFilePath, this.btnFilePath },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.FilePath.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.txtFileName, this.cboFileName },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.FileName.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.txtTriggerVar, this.btnTriggerVar },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.TriggerVariable.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.numMaximumEntriesPerFile },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.MaximumEntriesPerFile.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.numMaxFilesSize },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.MaxFilesSize.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.numMaxFilesCount },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.MaxFilesCount.ClipboardName);
				// The buffered entries count is restricted under the FlushMaxEntries name.
				SetRestrictionControls(helperRestriction, new Control[] { this.numMaximumBufferedEntriesCount },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.FlushMaxEntries.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.numBufferFlushTime },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.FlushTime.ClipboardName);
				SetRestrictionControls(helperRestriction, new Control[] { this.cboFileChangeEvent },
					PDBNamesHelper.Instance.LoggingSystem.Configuration.FileChangeEvent.ClipboardName);
			}
		}

		private void SetRestrictionControls(RestrictionHelper restrictionHelper, Control[] controls, string clipboardName)
        {
			// Looks up the restriction for this setting of a basic logging node; the ?. passes
			// null on instead of throwing if the helper is null.
			Global.SetControlsRestrictions(restrictionHelper?.GetGroupParameter(SystemTypes.LoggingSystem, NodeTypes.LoggingBasic, clipboardName), controls, _config);
        }
		#endregion
	}
}
