using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RaldeRen.Tools;
using RaldeRen.TextImExport.Properties;
namespace RaldeRen.TextImExport
{
    partial class FTextImExport
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button cmdQuit;
        private System.Windows.Forms.Button cmdSearchExportFile;
        private System.Windows.Forms.TextBox txtExportFile;
        private System.Windows.Forms.Button cmdExport;
        private System.Windows.Forms.RadioButton optExportConditionAll;
        private System.Windows.Forms.RadioButton optImportConditionEmpty;
        private System.Windows.Forms.RadioButton optImportConditionAll;
        private System.Windows.Forms.Button cmdImport;
        private System.Windows.Forms.TextBox txtImportFile;
        private System.Windows.Forms.Button cmdSearchImportFile;
        private System.Windows.Forms.SaveFileDialog sfdExportFile;
        private System.Windows.Forms.OpenFileDialog ofdImportFile;
        private System.Windows.Forms.TextBox txtProjectFileName;
        private System.Windows.Forms.Label lblProjectFile;
        private System.Windows.Forms.TabPage tpgExport;
        private System.Windows.Forms.TabPage tpgImport;
        private System.Windows.Forms.Label lblExportFileName;
        private System.Windows.Forms.Label lblImportFileName;
        private System.Windows.Forms.Label lblImportNote2;
        private System.Windows.Forms.Label lblImportNote1;
        private System.Windows.Forms.TabControl tab;
        private System.Windows.Forms.Button cmdSearchProjectFile;
        private System.Windows.Forms.OpenFileDialog ofdProjectFile;
        private System.Windows.Forms.Button cmdSelectGroups;
        private System.Windows.Forms.Label lblDatSelectedGroups;
        private System.Windows.Forms.Label lblSelectedGroups;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdPasteFromClipboard;
        private System.Windows.Forms.Panel pnlImport;
        private System.Windows.Forms.Panel pnlExport;
        private System.Windows.Forms.Button cmdDeleteClipboardData;
        private System.Windows.Forms.TextBox txtClipboardData;
        private System.Windows.Forms.RadioButton optExportConditionTranslationMemory;
        private System.Windows.Forms.Label lblExportFileType;
        private ComboBoxEx cboExportFileType;
        private System.Windows.Forms.ComboBox cboSourceLanguage;

        private System.Windows.Forms.Label lblExportSourceLanguage;
        private System.Windows.Forms.TableLayoutPanel tlbLanguages;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmdDeselectAll;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.Button cmdMoveDown;
        private System.Windows.Forms.Button cmdMoveUp;
        private System.Windows.Forms.Label lblTargetLanguages;
        private System.Windows.Forms.CheckedListBox lstAdditionalLanguages;
        private System.Windows.Forms.Label lblAdditionalLanguages;
        private System.Windows.Forms.CheckedListBox lstTargetLanguages;
        private System.Windows.Forms.RadioButton optExportConditionEmpty;
        private System.Windows.Forms.CheckBox chkImportConditionTextParameters;
        private System.Windows.Forms.CheckBox chkImportConditionIdentically;
        private System.Windows.Forms.Button cmdDeselectAllImport;
        private System.Windows.Forms.Button cmdSelectAllImport;
        private System.Windows.Forms.CheckedListBox lstImportLanguages;
        private System.Windows.Forms.Label lblImportSourceLanguage;
        private System.Windows.Forms.Label lblImportTargetLanguages;
        private System.Windows.Forms.ColumnHeader colLanguage;
        private System.Windows.Forms.ColumnHeader colFileName;
        private System.Windows.Forms.Label lblPlaceholder;
        private ComboBoxEx cboLanguagePlaceholderType;
        private System.Windows.Forms.Panel pnlExportFile;
        private System.Windows.Forms.CheckBox chkMultiFiles;
        private System.Windows.Forms.Label lblColumnNameType;
        private ComboBoxEx cboColumnNameType;
        private System.Windows.Forms.TabControl tabExport;
        private System.Windows.Forms.TabPage tpgExportFile;
        private System.Windows.Forms.TabPage tpgExportLanguages;
        private System.Windows.Forms.TabPage tpgExportOptions;
        private System.Windows.Forms.Panel pnlExportLanguages;
        private System.Windows.Forms.Panel pnlExportOptions;

        private System.Windows.Forms.TabControl tabImport;
        private System.Windows.Forms.TabPage tpgImportFile;
        private System.Windows.Forms.Panel pnlImportFile;
        private System.Windows.Forms.TabPage tpgImportLanguages;
        private System.Windows.Forms.TabPage tpgImportOptions;
        private System.Windows.Forms.Panel pnlImportLanguages;
        private System.Windows.Forms.Panel pnlImportOptions;
        private System.Windows.Forms.Label lblImportConditions;
        private ListView lvwExportStatistics;
        private ColumnHeader colExpStatDummy;
        private ColumnHeader colExpStatExportFile;
        private ColumnHeader colExpStatLanguage;
        private ColumnHeader colExpStatProjectFile;
        private TabPage tpgExportStatistics;
        private CheckBox chkFlattenHierarchy;
        private Label datImportSourceLanguage;
        private TabPage tpgImportStatistics;
        private ListView lvwImportStatistics;
        private ColumnHeader colImpStatDummy;
        private ColumnHeader colImpStatImportFile;
        private ColumnHeader colImpStatLanguage;
        private ColumnHeader colImpStatTextGroupCount;
        private ColumnHeader colImpStatTextCount;
        private LinkLabel lblAbout;
        private CheckBox chkExportConditionSourceNotEmpty;
        private TabPage tpgExportPrevious;
        private TabPage tpgExportNext;
        private Timer tmrTab;
        private ImageList imageList1;
        private TabPage tpgImportPrevious;
        private TabPage tpgImportNext;
        private CheckBox chkImportSourceLanguage;
        private LinkLabel lblSettings;
        private Label lblTargetLanguagesCount;
        private Label lblAdditionalLanguagesCount;
        private Label lblImportLanguagesCount;
        private Timer tmrItemChecked;
        private Label lblNoTmSupport;
        private Label lblExportConditionTranslationMemory;

        /// <summary>
        /// Die maximale Anzahl der in der Vorlage enthaltenen Zielsprachen.
        /// </summary>
        internal static int MaxCountExportLanguages;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Anzahl Textgruppen", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Anzahl Texte", System.Windows.Forms.HorizontalAlignment.Left);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTextImExport));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmdQuit = new System.Windows.Forms.Button();
            this.tab = new System.Windows.Forms.TabControl();
            this.tpgExport = new System.Windows.Forms.TabPage();
            this.pnlExport = new System.Windows.Forms.Panel();
            this.tabExport = new System.Windows.Forms.TabControl();
            this.tpgExportPrevious = new System.Windows.Forms.TabPage();
            this.tpgExportFile = new System.Windows.Forms.TabPage();
            this.pnlExportFile = new System.Windows.Forms.Panel();
            this.chkFlattenHierarchy = new System.Windows.Forms.CheckBox();
            this.lblColumnNameType = new System.Windows.Forms.Label();
            this.cboColumnNameType = new RaldeRen.Tools.ComboBoxEx();
            this.chkMultiFiles = new System.Windows.Forms.CheckBox();
            this.cboExportFileType = new RaldeRen.Tools.ComboBoxEx();
            this.cboLanguagePlaceholderType = new RaldeRen.Tools.ComboBoxEx();
            this.lblPlaceholder = new System.Windows.Forms.Label();
            this.lblExportFileType = new System.Windows.Forms.Label();
            this.cmdSearchExportFile = new System.Windows.Forms.Button();
            this.txtExportFile = new System.Windows.Forms.TextBox();
            this.lblExportFileName = new System.Windows.Forms.Label();
            this.tpgExportLanguages = new System.Windows.Forms.TabPage();
            this.pnlExportLanguages = new System.Windows.Forms.Panel();
            this.lblExportSourceLanguage = new System.Windows.Forms.Label();
            this.tlbLanguages = new System.Windows.Forms.TableLayoutPanel();
            this.lblTargetLanguagesCount = new System.Windows.Forms.Label();
            this.lblAdditionalLanguagesCount = new System.Windows.Forms.Label();
            this.lblTargetLanguages = new System.Windows.Forms.Label();
            this.lstTargetLanguages = new System.Windows.Forms.CheckedListBox();
            this.lblAdditionalLanguages = new System.Windows.Forms.Label();
            this.lstAdditionalLanguages = new System.Windows.Forms.CheckedListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdDeselectAll = new System.Windows.Forms.Button();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.cmdMoveDown = new System.Windows.Forms.Button();
            this.cmdMoveUp = new System.Windows.Forms.Button();
            this.cboSourceLanguage = new System.Windows.Forms.ComboBox();
            this.tpgExportOptions = new System.Windows.Forms.TabPage();
            this.pnlExportOptions = new System.Windows.Forms.Panel();
            this.lblExportConditionTranslationMemory = new System.Windows.Forms.Label();
            this.lblNoTmSupport = new System.Windows.Forms.Label();
            this.chkExportConditionSourceNotEmpty = new System.Windows.Forms.CheckBox();
            this.optExportConditionEmpty = new System.Windows.Forms.RadioButton();
            this.lblSelectedGroups = new System.Windows.Forms.Label();
            this.optExportConditionAll = new System.Windows.Forms.RadioButton();
            this.cmdSelectGroups = new System.Windows.Forms.Button();
            this.optExportConditionTranslationMemory = new System.Windows.Forms.RadioButton();
            this.lblDatSelectedGroups = new System.Windows.Forms.Label();
            this.tpgExportStatistics = new System.Windows.Forms.TabPage();
            this.lvwExportStatistics = new System.Windows.Forms.ListView();
            this.colExpStatDummy = new System.Windows.Forms.ColumnHeader();
            this.colExpStatProjectFile = new System.Windows.Forms.ColumnHeader();
            this.colExpStatExportFile = new System.Windows.Forms.ColumnHeader();
            this.colExpStatLanguage = new System.Windows.Forms.ColumnHeader();
            this.tpgExportNext = new System.Windows.Forms.TabPage();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cmdExport = new System.Windows.Forms.Button();
            this.tpgImport = new System.Windows.Forms.TabPage();
            this.pnlImport = new System.Windows.Forms.Panel();
            this.tabImport = new System.Windows.Forms.TabControl();
            this.tpgImportPrevious = new System.Windows.Forms.TabPage();
            this.tpgImportFile = new System.Windows.Forms.TabPage();
            this.pnlImportFile = new System.Windows.Forms.Panel();
            this.lblImportFileName = new System.Windows.Forms.Label();
            this.cmdSearchImportFile = new System.Windows.Forms.Button();
            this.txtClipboardData = new System.Windows.Forms.TextBox();
            this.txtImportFile = new System.Windows.Forms.TextBox();
            this.cmdDeleteClipboardData = new System.Windows.Forms.Button();
            this.cmdPasteFromClipboard = new System.Windows.Forms.Button();
            this.tpgImportLanguages = new System.Windows.Forms.TabPage();
            this.pnlImportLanguages = new System.Windows.Forms.Panel();
            this.lblImportLanguagesCount = new System.Windows.Forms.Label();
            this.chkImportSourceLanguage = new System.Windows.Forms.CheckBox();
            this.datImportSourceLanguage = new System.Windows.Forms.Label();
            this.cmdDeselectAllImport = new System.Windows.Forms.Button();
            this.cmdSelectAllImport = new System.Windows.Forms.Button();
            this.lstImportLanguages = new System.Windows.Forms.CheckedListBox();
            this.lblImportSourceLanguage = new System.Windows.Forms.Label();
            this.lblImportTargetLanguages = new System.Windows.Forms.Label();
            this.tpgImportOptions = new System.Windows.Forms.TabPage();
            this.pnlImportOptions = new System.Windows.Forms.Panel();
            this.chkImportConditionTextParameters = new System.Windows.Forms.CheckBox();
            this.lblImportConditions = new System.Windows.Forms.Label();
            this.chkImportConditionIdentically = new System.Windows.Forms.CheckBox();
            this.optImportConditionAll = new System.Windows.Forms.RadioButton();
            this.optImportConditionEmpty = new System.Windows.Forms.RadioButton();
            this.lblImportNote2 = new System.Windows.Forms.Label();
            this.lblImportNote1 = new System.Windows.Forms.Label();
            this.tpgImportStatistics = new System.Windows.Forms.TabPage();
            this.lvwImportStatistics = new System.Windows.Forms.ListView();
            this.colImpStatDummy = new System.Windows.Forms.ColumnHeader();
            this.colImpStatImportFile = new System.Windows.Forms.ColumnHeader();
            this.colImpStatTextGroupCount = new System.Windows.Forms.ColumnHeader();
            this.colImpStatTextCount = new System.Windows.Forms.ColumnHeader();
            this.colImpStatLanguage = new System.Windows.Forms.ColumnHeader();
            this.tpgImportNext = new System.Windows.Forms.TabPage();
            this.cmdImport = new System.Windows.Forms.Button();
            this.colLanguage = new System.Windows.Forms.ColumnHeader();
            this.colFileName = new System.Windows.Forms.ColumnHeader();
            this.txtProjectFileName = new System.Windows.Forms.TextBox();
            this.lblProjectFile = new System.Windows.Forms.Label();
            this.cmdSearchProjectFile = new System.Windows.Forms.Button();
            this.sfdExportFile = new System.Windows.Forms.SaveFileDialog();
            this.ofdImportFile = new System.Windows.Forms.OpenFileDialog();
            this.ofdProjectFile = new System.Windows.Forms.OpenFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.lblAbout = new System.Windows.Forms.LinkLabel();
            this.tmrTab = new System.Windows.Forms.Timer(this.components);
            this.lblSettings = new System.Windows.Forms.LinkLabel();
            this.tmrItemChecked = new System.Windows.Forms.Timer(this.components);
            this.tab.SuspendLayout();
            this.tpgExport.SuspendLayout();
            this.pnlExport.SuspendLayout();
            this.tabExport.SuspendLayout();
            this.tpgExportFile.SuspendLayout();
            this.pnlExportFile.SuspendLayout();
            this.tpgExportLanguages.SuspendLayout();
            this.pnlExportLanguages.SuspendLayout();
            this.tlbLanguages.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpgExportOptions.SuspendLayout();
            this.pnlExportOptions.SuspendLayout();
            this.tpgExportStatistics.SuspendLayout();
            this.tpgImport.SuspendLayout();
            this.pnlImport.SuspendLayout();
            this.tabImport.SuspendLayout();
            this.tpgImportFile.SuspendLayout();
            this.pnlImportFile.SuspendLayout();
            this.tpgImportLanguages.SuspendLayout();
            this.pnlImportLanguages.SuspendLayout();
            this.tpgImportOptions.SuspendLayout();
            this.pnlImportOptions.SuspendLayout();
            this.tpgImportStatistics.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdQuit
            // 
            this.cmdQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdQuit.Image = global::RaldeRen.TextImExport.Properties.Resources.Exit;
            this.cmdQuit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdQuit.Location = new System.Drawing.Point(403, 376);
            this.cmdQuit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.cmdQuit.Name = "cmdQuit";
            this.cmdQuit.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.cmdQuit.Size = new System.Drawing.Size(88, 26);
            this.cmdQuit.TabIndex = 4;
            this.cmdQuit.Text = "&Beenden";
            this.cmdQuit.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.cmdQuit.Click += new System.EventHandler(this.cmdQuit_Click);
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add(this.tpgExport);
            this.tab.Controls.Add(this.tpgImport);
            this.tab.Enabled = false;
            this.tab.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tab.ItemSize = new System.Drawing.Size(120, 25);
            this.tab.Location = new System.Drawing.Point(6, 51);
            this.tab.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(592, 364);
            this.tab.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tab.TabIndex = 3;
            // 
            // tpgExport
            // 
            this.tpgExport.Controls.Add(this.pnlExport);
            this.tpgExport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpKeyword(this.tpgExport, "Werkzeuge/Uebersetzungsmanager/ExportVonTexten.html");
            this.helpProvider1.SetHelpNavigator(this.tpgExport, System.Windows.Forms.HelpNavigator.Topic);
            this.tpgExport.Location = new System.Drawing.Point(4, 29);
            this.tpgExport.Name = "tpgExport";
            this.helpProvider1.SetShowHelp(this.tpgExport, true);
            this.tpgExport.Size = new System.Drawing.Size(584, 331);
            this.tpgExport.TabIndex = 0;
            this.tpgExport.Text = "Export";
            this.tpgExport.UseVisualStyleBackColor = true;
            // 
            // pnlExport
            // 
            this.pnlExport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExport.Controls.Add(this.tabExport);
            this.pnlExport.Controls.Add(this.cmdExport);
            this.pnlExport.Location = new System.Drawing.Point(3, 3);
            this.pnlExport.Name = "pnlExport";
            this.pnlExport.Padding = new System.Windows.Forms.Padding(3);
            this.pnlExport.Size = new System.Drawing.Size(578, 325);
            this.pnlExport.TabIndex = 0;
            // 
            // tabExport
            // 
            this.tabExport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabExport.Controls.Add(this.tpgExportPrevious);
            this.tabExport.Controls.Add(this.tpgExportFile);
            this.tabExport.Controls.Add(this.tpgExportLanguages);
            this.tabExport.Controls.Add(this.tpgExportOptions);
            this.tabExport.Controls.Add(this.tpgExportStatistics);
            this.tabExport.Controls.Add(this.tpgExportNext);
            this.tabExport.ImageList = this.imageList1;
            this.tabExport.ItemSize = new System.Drawing.Size(93, 20);
            this.tabExport.Location = new System.Drawing.Point(6, 6);
            this.tabExport.Name = "tabExport";
            this.tabExport.SelectedIndex = 0;
            this.tabExport.Size = new System.Drawing.Size(566, 279);
            this.tabExport.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabExport.TabIndex = 15;
            this.tabExport.SelectedIndexChanged += new System.EventHandler(this.tabExport_SelectedIndexChanged);
            this.tabExport.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabExport_Selecting);
            // 
            // tpgExportPrevious
            // 
            this.tpgExportPrevious.ImageIndex = 1;
            this.tpgExportPrevious.Location = new System.Drawing.Point(4, 24);
            this.tpgExportPrevious.Name = "tpgExportPrevious";
            this.tpgExportPrevious.Size = new System.Drawing.Size(558, 251);
            this.tpgExportPrevious.TabIndex = 4;
            // 
            // tpgExportFile
            // 
            this.tpgExportFile.Controls.Add(this.pnlExportFile);
            this.tpgExportFile.Location = new System.Drawing.Point(4, 24);
            this.tpgExportFile.Name = "tpgExportFile";
            this.tpgExportFile.Padding = new System.Windows.Forms.Padding(3);
            this.tpgExportFile.Size = new System.Drawing.Size(558, 251);
            this.tpgExportFile.TabIndex = 0;
            this.tpgExportFile.Text = "Datei";
            this.tpgExportFile.UseVisualStyleBackColor = true;
            // 
            // pnlExportFile
            // 
            this.pnlExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExportFile.BackColor = System.Drawing.SystemColors.Control;
            this.pnlExportFile.Controls.Add(this.chkFlattenHierarchy);
            this.pnlExportFile.Controls.Add(this.lblColumnNameType);
            this.pnlExportFile.Controls.Add(this.cboColumnNameType);
            this.pnlExportFile.Controls.Add(this.chkMultiFiles);
            this.pnlExportFile.Controls.Add(this.cboExportFileType);
            this.pnlExportFile.Controls.Add(this.cboLanguagePlaceholderType);
            this.pnlExportFile.Controls.Add(this.lblPlaceholder);
            this.pnlExportFile.Controls.Add(this.lblExportFileType);
            this.pnlExportFile.Controls.Add(this.cmdSearchExportFile);
            this.pnlExportFile.Controls.Add(this.txtExportFile);
            this.pnlExportFile.Controls.Add(this.lblExportFileName);
            this.pnlExportFile.Location = new System.Drawing.Point(3, 3);
            this.pnlExportFile.Name = "pnlExportFile";
            this.pnlExportFile.Padding = new System.Windows.Forms.Padding(3);
            this.pnlExportFile.Size = new System.Drawing.Size(552, 245);
            this.pnlExportFile.TabIndex = 14;
            // 
            // chkFlattenHierarchy
            // 
            this.chkFlattenHierarchy.AutoSize = true;
            this.chkFlattenHierarchy.Location = new System.Drawing.Point(6, 223);
            this.chkFlattenHierarchy.Name = "chkFlattenHierarchy";
            this.chkFlattenHierarchy.Size = new System.Drawing.Size(265, 19);
            this.chkFlattenHierarchy.TabIndex = 10;
            this.chkFlattenHierarchy.Text = "Hierarchie der Textgruppen flach abspeichern";
            this.chkFlattenHierarchy.UseVisualStyleBackColor = true;
            // 
            // lblColumnNameType
            // 
            this.lblColumnNameType.AutoSize = true;
            this.lblColumnNameType.Enabled = false;
            this.lblColumnNameType.Location = new System.Drawing.Point(6, 180);
            this.lblColumnNameType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblColumnNameType.Name = "lblColumnNameType";
            this.lblColumnNameType.Size = new System.Drawing.Size(107, 15);
            this.lblColumnNameType.TabIndex = 3;
            this.lblColumnNameType.Text = "Spaltenbenennung";
            // 
            // cboColumnNameType
            // 
            this.cboColumnNameType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboColumnNameType.Enabled = false;
            this.cboColumnNameType.Location = new System.Drawing.Point(6, 196);
            this.cboColumnNameType.Name = "cboColumnNameType";
            this.cboColumnNameType.Size = new System.Drawing.Size(246, 23);
            this.cboColumnNameType.TabIndex = 4;
            // 
            // chkMultiFiles
            // 
            this.chkMultiFiles.AutoSize = true;
            this.chkMultiFiles.Location = new System.Drawing.Point(6, 49);
            this.chkMultiFiles.Name = "chkMultiFiles";
            this.chkMultiFiles.Size = new System.Drawing.Size(237, 19);
            this.chkMultiFiles.TabIndex = 2;
            this.chkMultiFiles.Text = "Für jede Zielsprache eine Datei erzeugen";
            this.chkMultiFiles.UseVisualStyleBackColor = true;
            this.chkMultiFiles.CheckedChanged += new System.EventHandler(this.chkMultiFiles_CheckedChanged);
            // 
            // cboExportFileType
            // 
            this.cboExportFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExportFileType.Location = new System.Drawing.Point(6, 22);
            this.cboExportFileType.Name = "cboExportFileType";
            this.cboExportFileType.Size = new System.Drawing.Size(246, 23);
            this.cboExportFileType.TabIndex = 1;
            this.cboExportFileType.SelectedIndexChanged += new System.EventHandler(this.cboExportFileType_SelectedIndexChanged);
            // 
            // cboLanguagePlaceholderType
            // 
            this.cboLanguagePlaceholderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguagePlaceholderType.Enabled = false;
            this.cboLanguagePlaceholderType.Location = new System.Drawing.Point(6, 130);
            this.cboLanguagePlaceholderType.Name = "cboLanguagePlaceholderType";
            this.cboLanguagePlaceholderType.Size = new System.Drawing.Size(246, 23);
            this.cboLanguagePlaceholderType.TabIndex = 9;
            // 
            // lblPlaceholder
            // 
            this.lblPlaceholder.AutoSize = true;
            this.lblPlaceholder.Enabled = false;
            this.lblPlaceholder.Location = new System.Drawing.Point(6, 114);
            this.lblPlaceholder.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblPlaceholder.Name = "lblPlaceholder";
            this.lblPlaceholder.Size = new System.Drawing.Size(204, 15);
            this.lblPlaceholder.TabIndex = 8;
            this.lblPlaceholder.Text = "{language}-Platzhalter ersetzen durch";
            // 
            // lblExportFileType
            // 
            this.lblExportFileType.AutoSize = true;
            this.lblExportFileType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExportFileType.Location = new System.Drawing.Point(6, 6);
            this.lblExportFileType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblExportFileType.Name = "lblExportFileType";
            this.lblExportFileType.Size = new System.Drawing.Size(55, 15);
            this.lblExportFileType.TabIndex = 0;
            this.lblExportFileType.Text = "Dateityp";
            // 
            // cmdSearchExportFile
            // 
            this.cmdSearchExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSearchExportFile.Enabled = false;
            this.cmdSearchExportFile.Location = new System.Drawing.Point(522, 88);
            this.cmdSearchExportFile.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.cmdSearchExportFile.Name = "cmdSearchExportFile";
            this.cmdSearchExportFile.Size = new System.Drawing.Size(24, 23);
            this.cmdSearchExportFile.TabIndex = 7;
            this.cmdSearchExportFile.Text = "…";
            this.cmdSearchExportFile.Click += new System.EventHandler(this.cmdSearchExportFile_Click);
            // 
            // txtExportFile
            // 
            this.txtExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExportFile.Enabled = false;
            this.txtExportFile.Location = new System.Drawing.Point(6, 88);
            this.txtExportFile.Name = "txtExportFile";
            this.txtExportFile.Size = new System.Drawing.Size(513, 23);
            this.txtExportFile.TabIndex = 6;
            this.txtExportFile.TabStop = false;
            this.txtExportFile.DoubleClick += new System.EventHandler(this.txtExportFile_DoubleClick);
            // 
            // lblExportFileName
            // 
            this.lblExportFileName.AutoSize = true;
            this.lblExportFileName.Enabled = false;
            this.lblExportFileName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExportFileName.Location = new System.Drawing.Point(6, 72);
            this.lblExportFileName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblExportFileName.Name = "lblExportFileName";
            this.lblExportFileName.Size = new System.Drawing.Size(68, 15);
            this.lblExportFileName.TabIndex = 5;
            this.lblExportFileName.Text = "Dateiname";
            // 
            // tpgExportLanguages
            // 
            this.tpgExportLanguages.Controls.Add(this.pnlExportLanguages);
            this.tpgExportLanguages.Location = new System.Drawing.Point(4, 24);
            this.tpgExportLanguages.Name = "tpgExportLanguages";
            this.tpgExportLanguages.Padding = new System.Windows.Forms.Padding(3);
            this.tpgExportLanguages.Size = new System.Drawing.Size(558, 251);
            this.tpgExportLanguages.TabIndex = 1;
            this.tpgExportLanguages.Text = "Sprachen";
            this.tpgExportLanguages.UseVisualStyleBackColor = true;
            // 
            // pnlExportLanguages
            // 
            this.pnlExportLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExportLanguages.BackColor = System.Drawing.SystemColors.Control;
            this.pnlExportLanguages.Controls.Add(this.lblExportSourceLanguage);
            this.pnlExportLanguages.Controls.Add(this.tlbLanguages);
            this.pnlExportLanguages.Controls.Add(this.cboSourceLanguage);
            this.pnlExportLanguages.Location = new System.Drawing.Point(3, 3);
            this.pnlExportLanguages.Name = "pnlExportLanguages";
            this.pnlExportLanguages.Padding = new System.Windows.Forms.Padding(3);
            this.pnlExportLanguages.Size = new System.Drawing.Size(552, 245);
            this.pnlExportLanguages.TabIndex = 0;
            // 
            // lblExportSourceLanguage
            // 
            this.lblExportSourceLanguage.AutoSize = true;
            this.lblExportSourceLanguage.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExportSourceLanguage.Location = new System.Drawing.Point(6, 6);
            this.lblExportSourceLanguage.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblExportSourceLanguage.Name = "lblExportSourceLanguage";
            this.lblExportSourceLanguage.Size = new System.Drawing.Size(79, 15);
            this.lblExportSourceLanguage.TabIndex = 0;
            this.lblExportSourceLanguage.Text = "Quellsprache";
            // 
            // tlbLanguages
            // 
            this.tlbLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tlbLanguages.ColumnCount = 3;
            this.tlbLanguages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlbLanguages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlbLanguages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlbLanguages.Controls.Add(this.lblTargetLanguagesCount, 0, 2);
            this.tlbLanguages.Controls.Add(this.lblAdditionalLanguagesCount, 0, 2);
            this.tlbLanguages.Controls.Add(this.lblTargetLanguages, 0, 0);
            this.tlbLanguages.Controls.Add(this.lstTargetLanguages, 0, 1);
            this.tlbLanguages.Controls.Add(this.lblAdditionalLanguages, 1, 0);
            this.tlbLanguages.Controls.Add(this.lstAdditionalLanguages, 1, 1);
            this.tlbLanguages.Controls.Add(this.panel1, 2, 1);
            this.tlbLanguages.Location = new System.Drawing.Point(6, 49);
            this.tlbLanguages.Name = "tlbLanguages";
            this.tlbLanguages.RowCount = 3;
            this.tlbLanguages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlbLanguages.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlbLanguages.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlbLanguages.Size = new System.Drawing.Size(540, 190);
            this.tlbLanguages.TabIndex = 4;
            // 
            // lblTargetLanguagesCount
            // 
            this.lblTargetLanguagesCount.AutoSize = true;
            this.lblTargetLanguagesCount.Location = new System.Drawing.Point(3, 175);
            this.lblTargetLanguagesCount.Name = "lblTargetLanguagesCount";
            this.lblTargetLanguagesCount.Size = new System.Drawing.Size(10, 15);
            this.lblTargetLanguagesCount.TabIndex = 18;
            this.lblTargetLanguagesCount.Text = " ";
            // 
            // lblAdditionalLanguagesCount
            // 
            this.lblAdditionalLanguagesCount.AutoSize = true;
            this.lblAdditionalLanguagesCount.Location = new System.Drawing.Point(257, 175);
            this.lblAdditionalLanguagesCount.Name = "lblAdditionalLanguagesCount";
            this.lblAdditionalLanguagesCount.Size = new System.Drawing.Size(10, 15);
            this.lblAdditionalLanguagesCount.TabIndex = 17;
            this.lblAdditionalLanguagesCount.Text = " ";
            // 
            // lblTargetLanguages
            // 
            this.lblTargetLanguages.AutoSize = true;
            this.lblTargetLanguages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTargetLanguages.Location = new System.Drawing.Point(3, 0);
            this.lblTargetLanguages.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblTargetLanguages.Name = "lblTargetLanguages";
            this.lblTargetLanguages.Size = new System.Drawing.Size(77, 15);
            this.lblTargetLanguages.TabIndex = 0;
            this.lblTargetLanguages.Text = "Zielsprachen";
            // 
            // lstTargetLanguages
            // 
            this.lstTargetLanguages.CheckOnClick = true;
            this.lstTargetLanguages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstTargetLanguages.IntegralHeight = false;
            this.lstTargetLanguages.Location = new System.Drawing.Point(0, 18);
            this.lstTargetLanguages.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lstTargetLanguages.Name = "lstTargetLanguages";
            this.lstTargetLanguages.Size = new System.Drawing.Size(251, 154);
            this.lstTargetLanguages.Sorted = true;
            this.lstTargetLanguages.TabIndex = 1;
            this.lstTargetLanguages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstTargetLanguages_ItemCheck);
            this.lstTargetLanguages.SelectedIndexChanged += new System.EventHandler(this.lstTargetLanguages_SelectedIndexChanged);
            this.lstTargetLanguages.Enter += new System.EventHandler(this.lstTargetLanguages_Enter);
            // 
            // lblAdditionalLanguages
            // 
            this.lblAdditionalLanguages.AutoSize = true;
            this.lblAdditionalLanguages.Location = new System.Drawing.Point(257, 0);
            this.lblAdditionalLanguages.Name = "lblAdditionalLanguages";
            this.lblAdditionalLanguages.Size = new System.Drawing.Size(118, 15);
            this.lblAdditionalLanguages.TabIndex = 2;
            this.lblAdditionalLanguages.Text = "Zusätzliche Sprachen";
            // 
            // lstAdditionalLanguages
            // 
            this.lstAdditionalLanguages.CheckOnClick = true;
            this.lstAdditionalLanguages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstAdditionalLanguages.Enabled = false;
            this.lstAdditionalLanguages.IntegralHeight = false;
            this.lstAdditionalLanguages.Location = new System.Drawing.Point(257, 18);
            this.lstAdditionalLanguages.Name = "lstAdditionalLanguages";
            this.lstAdditionalLanguages.Size = new System.Drawing.Size(248, 154);
            this.lstAdditionalLanguages.Sorted = true;
            this.lstAdditionalLanguages.TabIndex = 3;
            this.lstAdditionalLanguages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstAdditionalLanguages_ItemCheck);
            this.lstAdditionalLanguages.SelectedIndexChanged += new System.EventHandler(this.lstAdditionalLanguages_SelectedIndexChanged);
            this.lstAdditionalLanguages.Enter += new System.EventHandler(this.lstAdditionalLanguages_Enter);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmdDeselectAll);
            this.panel1.Controls.Add(this.cmdSelectAll);
            this.panel1.Controls.Add(this.cmdMoveDown);
            this.panel1.Controls.Add(this.cmdMoveUp);
            this.panel1.Location = new System.Drawing.Point(511, 18);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(28, 119);
            this.panel1.TabIndex = 16;
            // 
            // cmdDeselectAll
            // 
            this.cmdDeselectAll.Image = global::RaldeRen.TextImExport.Properties.Resources.DeselectAll;
            this.cmdDeselectAll.Location = new System.Drawing.Point(0, 92);
            this.cmdDeselectAll.Margin = new System.Windows.Forms.Padding(0);
            this.cmdDeselectAll.Name = "cmdDeselectAll";
            this.cmdDeselectAll.Size = new System.Drawing.Size(28, 28);
            this.cmdDeselectAll.TabIndex = 3;
            this.cmdDeselectAll.UseVisualStyleBackColor = true;
            this.cmdDeselectAll.Click += new System.EventHandler(this.cmdDeselectAll_Click);
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Image = global::RaldeRen.TextImExport.Properties.Resources.SelectAll;
            this.cmdSelectAll.Location = new System.Drawing.Point(0, 63);
            this.cmdSelectAll.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Size = new System.Drawing.Size(28, 28);
            this.cmdSelectAll.TabIndex = 2;
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdMoveDown
            // 
            this.cmdMoveDown.Enabled = false;
            this.cmdMoveDown.Font = new System.Drawing.Font("Wingdings", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.cmdMoveDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(83)))), ((int)(((byte)(156)))));
            this.cmdMoveDown.Location = new System.Drawing.Point(0, 29);
            this.cmdMoveDown.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.cmdMoveDown.Name = "cmdMoveDown";
            this.cmdMoveDown.Size = new System.Drawing.Size(28, 28);
            this.cmdMoveDown.TabIndex = 1;
            this.cmdMoveDown.Text = "ê";
            this.cmdMoveDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdMoveDown.UseCompatibleTextRendering = true;
            this.cmdMoveDown.UseVisualStyleBackColor = true;
            this.cmdMoveDown.Click += new System.EventHandler(this.cmdMoveDown_Click);
            // 
            // cmdMoveUp
            // 
            this.cmdMoveUp.Enabled = false;
            this.cmdMoveUp.Font = new System.Drawing.Font("Wingdings", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.cmdMoveUp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(83)))), ((int)(((byte)(156)))));
            this.cmdMoveUp.Location = new System.Drawing.Point(0, 0);
            this.cmdMoveUp.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.cmdMoveUp.Name = "cmdMoveUp";
            this.cmdMoveUp.Size = new System.Drawing.Size(28, 28);
            this.cmdMoveUp.TabIndex = 0;
            this.cmdMoveUp.Text = "é";
            this.cmdMoveUp.UseCompatibleTextRendering = true;
            this.cmdMoveUp.UseVisualStyleBackColor = true;
            this.cmdMoveUp.Click += new System.EventHandler(this.cmdMoveUp_Click);
            // 
            // cboSourceLanguage
            // 
            this.cboSourceLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboSourceLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSourceLanguage.Location = new System.Drawing.Point(6, 22);
            this.cboSourceLanguage.Name = "cboSourceLanguage";
            this.cboSourceLanguage.Size = new System.Drawing.Size(505, 23);
            this.cboSourceLanguage.Sorted = true;
            this.cboSourceLanguage.TabIndex = 1;
            this.cboSourceLanguage.SelectedIndexChanged += new System.EventHandler(this.cboSourceLanguage_SelectedIndexChanged);
            // 
            // tpgExportOptions
            // 
            this.tpgExportOptions.Controls.Add(this.pnlExportOptions);
            this.tpgExportOptions.Location = new System.Drawing.Point(4, 24);
            this.tpgExportOptions.Name = "tpgExportOptions";
            this.tpgExportOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tpgExportOptions.Size = new System.Drawing.Size(558, 251);
            this.tpgExportOptions.TabIndex = 2;
            this.tpgExportOptions.Text = "Optionen";
            this.tpgExportOptions.UseVisualStyleBackColor = true;
            // 
            // pnlExportOptions
            // 
            this.pnlExportOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExportOptions.BackColor = System.Drawing.SystemColors.Control;
            this.pnlExportOptions.Controls.Add(this.lblExportConditionTranslationMemory);
            this.pnlExportOptions.Controls.Add(this.lblNoTmSupport);
            this.pnlExportOptions.Controls.Add(this.chkExportConditionSourceNotEmpty);
            this.pnlExportOptions.Controls.Add(this.optExportConditionEmpty);
            this.pnlExportOptions.Controls.Add(this.lblSelectedGroups);
            this.pnlExportOptions.Controls.Add(this.optExportConditionAll);
            this.pnlExportOptions.Controls.Add(this.cmdSelectGroups);
            this.pnlExportOptions.Controls.Add(this.optExportConditionTranslationMemory);
            this.pnlExportOptions.Controls.Add(this.lblDatSelectedGroups);
            this.pnlExportOptions.Location = new System.Drawing.Point(3, 3);
            this.pnlExportOptions.Name = "pnlExportOptions";
            this.pnlExportOptions.Padding = new System.Windows.Forms.Padding(3);
            this.pnlExportOptions.Size = new System.Drawing.Size(552, 245);
            this.pnlExportOptions.TabIndex = 1;
            // 
            // lblExportConditionTranslationMemory
            // 
            this.lblExportConditionTranslationMemory.AutoSize = true;
            this.lblExportConditionTranslationMemory.Location = new System.Drawing.Point(23, 148);
            this.lblExportConditionTranslationMemory.Name = "lblExportConditionTranslationMemory";
            this.lblExportConditionTranslationMemory.Size = new System.Drawing.Size(266, 30);
            this.lblExportConditionTranslationMemory.TabIndex = 10;
            this.lblExportConditionTranslationMemory.Text = "- Neue Texte exportieren\r\n- In der Quellsprache geänderte Texte exportieren";
            this.lblExportConditionTranslationMemory.Visible = false;
            // 
            // lblNoTmSupport
            // 
            this.lblNoTmSupport.AutoSize = true;
            this.lblNoTmSupport.Location = new System.Drawing.Point(314, 128);
            this.lblNoTmSupport.Name = "lblNoTmSupport";
            this.lblNoTmSupport.Size = new System.Drawing.Size(165, 15);
            this.lblNoTmSupport.TabIndex = 9;
            this.lblNoTmSupport.Text = "TM-Unterstützung nicht aktiv!";
            // 
            // chkExportConditionSourceNotEmpty
            // 
            this.chkExportConditionSourceNotEmpty.AutoSize = true;
            this.chkExportConditionSourceNotEmpty.Checked = true;
            this.chkExportConditionSourceNotEmpty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExportConditionSourceNotEmpty.Location = new System.Drawing.Point(8, 63);
            this.chkExportConditionSourceNotEmpty.Name = "chkExportConditionSourceNotEmpty";
            this.chkExportConditionSourceNotEmpty.Size = new System.Drawing.Size(343, 19);
            this.chkExportConditionSourceNotEmpty.TabIndex = 8;
            this.chkExportConditionSourceNotEmpty.Text = "Nur Texte exportieren, die in der Quellsprache Text enthalten";
            this.chkExportConditionSourceNotEmpty.UseVisualStyleBackColor = true;
            // 
            // optExportConditionEmpty
            // 
            this.optExportConditionEmpty.AutoSize = true;
            this.optExportConditionEmpty.Location = new System.Drawing.Point(8, 106);
            this.optExportConditionEmpty.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.optExportConditionEmpty.Name = "optExportConditionEmpty";
            this.optExportConditionEmpty.Size = new System.Drawing.Size(303, 19);
            this.optExportConditionEmpty.TabIndex = 4;
            this.optExportConditionEmpty.Text = "Nur Texte exportieren, die in der Zielsprache leer sind";
            // 
            // lblSelectedGroups
            // 
            this.lblSelectedGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectedGroups.Location = new System.Drawing.Point(102, 6);
            this.lblSelectedGroups.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblSelectedGroups.Name = "lblSelectedGroups";
            this.lblSelectedGroups.Size = new System.Drawing.Size(444, 15);
            this.lblSelectedGroups.TabIndex = 1;
            this.lblSelectedGroups.Text = "Ausgewählte Textgruppen (Anzahl)";
            // 
            // optExportConditionAll
            // 
            this.optExportConditionAll.AutoSize = true;
            this.optExportConditionAll.Checked = true;
            this.optExportConditionAll.Location = new System.Drawing.Point(8, 86);
            this.optExportConditionAll.Name = "optExportConditionAll";
            this.optExportConditionAll.Size = new System.Drawing.Size(138, 19);
            this.optExportConditionAll.TabIndex = 3;
            this.optExportConditionAll.TabStop = true;
            this.optExportConditionAll.Text = "Alle Texte exportieren";
            // 
            // cmdSelectGroups
            // 
            this.cmdSelectGroups.Enabled = false;
            this.cmdSelectGroups.Location = new System.Drawing.Point(6, 20);
            this.cmdSelectGroups.Name = "cmdSelectGroups";
            this.cmdSelectGroups.Size = new System.Drawing.Size(90, 38);
            this.cmdSelectGroups.TabIndex = 0;
            this.cmdSelectGroups.Text = "Textgruppen auswählen ...";
            this.cmdSelectGroups.UseVisualStyleBackColor = true;
            this.cmdSelectGroups.Click += new System.EventHandler(this.cmdSelectGroups_Click);
            // 
            // optExportConditionTranslationMemory
            // 
            this.optExportConditionTranslationMemory.AutoSize = true;
            this.optExportConditionTranslationMemory.Location = new System.Drawing.Point(8, 126);
            this.optExportConditionTranslationMemory.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.optExportConditionTranslationMemory.Name = "optExportConditionTranslationMemory";
            this.optExportConditionTranslationMemory.Size = new System.Drawing.Size(220, 19);
            this.optExportConditionTranslationMemory.TabIndex = 5;
            this.optExportConditionTranslationMemory.Text = "Übersetzungsarchiv (TM) verwenden:";
            this.optExportConditionTranslationMemory.Visible = false;
            // 
            // lblDatSelectedGroups
            // 
            this.lblDatSelectedGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDatSelectedGroups.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDatSelectedGroups.Location = new System.Drawing.Point(102, 24);
            this.lblDatSelectedGroups.Margin = new System.Windows.Forms.Padding(3);
            this.lblDatSelectedGroups.Name = "lblDatSelectedGroups";
            this.lblDatSelectedGroups.Size = new System.Drawing.Size(444, 33);
            this.lblDatSelectedGroups.TabIndex = 2;
            // 
            // tpgExportStatistics
            // 
            this.tpgExportStatistics.Controls.Add(this.lvwExportStatistics);
            this.tpgExportStatistics.Location = new System.Drawing.Point(4, 24);
            this.tpgExportStatistics.Name = "tpgExportStatistics";
            this.tpgExportStatistics.Padding = new System.Windows.Forms.Padding(3);
            this.tpgExportStatistics.Size = new System.Drawing.Size(558, 251);
            this.tpgExportStatistics.TabIndex = 3;
            this.tpgExportStatistics.Text = "Statistik";
            this.tpgExportStatistics.UseVisualStyleBackColor = true;
            // 
            // lvwExportStatistics
            // 
            this.lvwExportStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwExportStatistics.BackColor = System.Drawing.SystemColors.Control;
            this.lvwExportStatistics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colExpStatDummy,
            this.colExpStatProjectFile,
            this.colExpStatExportFile,
            this.colExpStatLanguage});
            listViewGroup1.Header = "Anzahl Textgruppen";
            listViewGroup1.Name = "lvwgrpNumberTextGroups";
            listViewGroup2.Header = "Anzahl Texte";
            listViewGroup2.Name = "lvwgrpNumberTexts";
            this.lvwExportStatistics.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.lvwExportStatistics.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwExportStatistics.HideSelection = false;
            this.lvwExportStatistics.Location = new System.Drawing.Point(3, 3);
            this.lvwExportStatistics.MultiSelect = false;
            this.lvwExportStatistics.Name = "lvwExportStatistics";
            this.lvwExportStatistics.Size = new System.Drawing.Size(552, 245);
            this.lvwExportStatistics.TabIndex = 24;
            this.lvwExportStatistics.UseCompatibleStateImageBehavior = false;
            this.lvwExportStatistics.View = System.Windows.Forms.View.Details;
            // 
            // colExpStatDummy
            // 
            this.colExpStatDummy.Name = "colExpStatDummy";
            this.colExpStatDummy.Text = " ";
            this.colExpStatDummy.Width = 0;
            // 
            // colExpStatProjectFile
            // 
            this.colExpStatProjectFile.Name = "colExpStatProjectFile";
            this.colExpStatProjectFile.Text = "Projektdatei";
            this.colExpStatProjectFile.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colExpStatProjectFile.Width = 74;
            // 
            // colExpStatExportFile
            // 
            this.colExpStatExportFile.Name = "colExpStatExportFile";
            this.colExpStatExportFile.Text = "Exportdatei";
            this.colExpStatExportFile.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colExpStatExportFile.Width = 71;
            // 
            // colExpStatLanguage
            // 
            this.colExpStatLanguage.Name = "colExpStatLanguage";
            this.colExpStatLanguage.Text = "Sprache";
            this.colExpStatLanguage.Width = 198;
            // 
            // tpgExportNext
            // 
            this.tpgExportNext.ImageIndex = 2;
            this.tpgExportNext.Location = new System.Drawing.Point(4, 24);
            this.tpgExportNext.Name = "tpgExportNext";
            this.tpgExportNext.Size = new System.Drawing.Size(558, 251);
            this.tpgExportNext.TabIndex = 5;
            this.tpgExportNext.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "MovePrevious.png");
            this.imageList1.Images.SetKeyName(1, "MovePreviousDisabled.png");
            this.imageList1.Images.SetKeyName(2, "MoveNext.png");
            this.imageList1.Images.SetKeyName(3, "MoveNextDisabled.png");
            // 
            // cmdExport
            // 
            this.cmdExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdExport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdExport.Image = global::RaldeRen.TextImExport.Properties.Resources.Export;
            this.cmdExport.Location = new System.Drawing.Point(6, 293);
            this.cmdExport.Margin = new System.Windows.Forms.Padding(3, 6, 3, 9);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.Size = new System.Drawing.Size(120, 26);
            this.cmdExport.TabIndex = 12;
            this.cmdExport.Text = "&Exportieren";
            this.cmdExport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdExport.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // tpgImport
            // 
            this.tpgImport.Controls.Add(this.pnlImport);
            this.tpgImport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpKeyword(this.tpgImport, "Werkzeuge/Uebersetzungsmanager/ImportVonTexten.html");
            this.helpProvider1.SetHelpNavigator(this.tpgImport, System.Windows.Forms.HelpNavigator.Topic);
            this.tpgImport.Location = new System.Drawing.Point(4, 29);
            this.tpgImport.Name = "tpgImport";
            this.helpProvider1.SetShowHelp(this.tpgImport, true);
            this.tpgImport.Size = new System.Drawing.Size(584, 331);
            this.tpgImport.TabIndex = 1;
            this.tpgImport.Text = "Import";
            this.tpgImport.UseVisualStyleBackColor = true;
            // 
            // pnlImport
            // 
            this.pnlImport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlImport.Controls.Add(this.tabImport);
            this.pnlImport.Controls.Add(this.cmdImport);
            this.pnlImport.Location = new System.Drawing.Point(3, 3);
            this.pnlImport.Name = "pnlImport";
            this.pnlImport.Padding = new System.Windows.Forms.Padding(3);
            this.pnlImport.Size = new System.Drawing.Size(578, 325);
            this.pnlImport.TabIndex = 0;
            // 
            // tabImport
            // 
            this.tabImport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabImport.Controls.Add(this.tpgImportPrevious);
            this.tabImport.Controls.Add(this.tpgImportFile);
            this.tabImport.Controls.Add(this.tpgImportLanguages);
            this.tabImport.Controls.Add(this.tpgImportOptions);
            this.tabImport.Controls.Add(this.tpgImportStatistics);
            this.tabImport.Controls.Add(this.tpgImportNext);
            this.tabImport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabImport.ImageList = this.imageList1;
            this.tabImport.ItemSize = new System.Drawing.Size(93, 20);
            this.tabImport.Location = new System.Drawing.Point(6, 6);
            this.tabImport.Name = "tabImport";
            this.tabImport.SelectedIndex = 0;
            this.tabImport.Size = new System.Drawing.Size(566, 279);
            this.tabImport.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabImport.TabIndex = 9;
            this.tabImport.SelectedIndexChanged += new System.EventHandler(this.tabImport_SelectedIndexChanged);
            this.tabImport.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabImport_Selecting);
            // 
            // tpgImportPrevious
            // 
            this.tpgImportPrevious.ImageIndex = 1;
            this.tpgImportPrevious.Location = new System.Drawing.Point(4, 24);
            this.tpgImportPrevious.Name = "tpgImportPrevious";
            this.tpgImportPrevious.Size = new System.Drawing.Size(558, 251);
            this.tpgImportPrevious.TabIndex = 4;
            // 
            // tpgImportFile
            // 
            this.tpgImportFile.Controls.Add(this.pnlImportFile);
            this.tpgImportFile.Location = new System.Drawing.Point(4, 24);
            this.tpgImportFile.Name = "tpgImportFile";
            this.tpgImportFile.Padding = new System.Windows.Forms.Padding(3);
            this.tpgImportFile.Size = new System.Drawing.Size(558, 251);
            this.tpgImportFile.TabIndex = 0;
            this.tpgImportFile.Text = "Datei";
            this.tpgImportFile.UseVisualStyleBackColor = true;
            // 
            // pnlImportFile
            // 
            this.pnlImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlImportFile.BackColor = System.Drawing.SystemColors.Control;
            this.pnlImportFile.Controls.Add(this.lblImportFileName);
            this.pnlImportFile.Controls.Add(this.cmdSearchImportFile);
            this.pnlImportFile.Controls.Add(this.txtClipboardData);
            this.pnlImportFile.Controls.Add(this.txtImportFile);
            this.pnlImportFile.Controls.Add(this.cmdDeleteClipboardData);
            this.pnlImportFile.Controls.Add(this.cmdPasteFromClipboard);
            this.pnlImportFile.Location = new System.Drawing.Point(3, 3);
            this.pnlImportFile.Name = "pnlImportFile";
            this.pnlImportFile.Padding = new System.Windows.Forms.Padding(3);
            this.pnlImportFile.Size = new System.Drawing.Size(552, 245);
            this.pnlImportFile.TabIndex = 0;
            // 
            // lblImportFileName
            // 
            this.lblImportFileName.AutoSize = true;
            this.lblImportFileName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImportFileName.Location = new System.Drawing.Point(6, 6);
            this.lblImportFileName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblImportFileName.Name = "lblImportFileName";
            this.lblImportFileName.Size = new System.Drawing.Size(212, 15);
            this.lblImportFileName.TabIndex = 0;
            this.lblImportFileName.Text = "&Datei mit zu importierender Sprache";
            // 
            // cmdSearchImportFile
            // 
            this.cmdSearchImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSearchImportFile.Location = new System.Drawing.Point(522, 22);
            this.cmdSearchImportFile.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.cmdSearchImportFile.Name = "cmdSearchImportFile";
            this.cmdSearchImportFile.Size = new System.Drawing.Size(24, 23);
            this.cmdSearchImportFile.TabIndex = 2;
            this.cmdSearchImportFile.Text = "…";
            this.cmdSearchImportFile.Click += new System.EventHandler(this.cmdSearchImportFile_Click);
            // 
            // txtClipboardData
            // 
            this.txtClipboardData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtClipboardData.Location = new System.Drawing.Point(6, 76);
            this.txtClipboardData.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.txtClipboardData.Multiline = true;
            this.txtClipboardData.Name = "txtClipboardData";
            this.txtClipboardData.ReadOnly = true;
            this.txtClipboardData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtClipboardData.Size = new System.Drawing.Size(513, 163);
            this.txtClipboardData.TabIndex = 4;
            this.txtClipboardData.WordWrap = false;
            // 
            // txtImportFile
            // 
            this.txtImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtImportFile.Location = new System.Drawing.Point(6, 22);
            this.txtImportFile.Name = "txtImportFile";
            this.txtImportFile.ReadOnly = true;
            this.txtImportFile.Size = new System.Drawing.Size(513, 23);
            this.txtImportFile.TabIndex = 1;
            this.txtImportFile.DoubleClick += new System.EventHandler(this.txtImportFile_DoubleClick);
            // 
            // cmdDeleteClipboardData
            // 
            this.cmdDeleteClipboardData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteClipboardData.Image = global::RaldeRen.TextImExport.Properties.Resources.Delete;
            this.cmdDeleteClipboardData.Location = new System.Drawing.Point(522, 75);
            this.cmdDeleteClipboardData.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.cmdDeleteClipboardData.Name = "cmdDeleteClipboardData";
            this.cmdDeleteClipboardData.Size = new System.Drawing.Size(24, 23);
            this.cmdDeleteClipboardData.TabIndex = 5;
            this.cmdDeleteClipboardData.UseVisualStyleBackColor = true;
            this.cmdDeleteClipboardData.Click += new System.EventHandler(this.cmdDeleteClipboardData_Click);
            // 
            // cmdPasteFromClipboard
            // 
            this.cmdPasteFromClipboard.Location = new System.Drawing.Point(6, 48);
            this.cmdPasteFromClipboard.Name = "cmdPasteFromClipboard";
            this.cmdPasteFromClipboard.Size = new System.Drawing.Size(125, 25);
            this.cmdPasteFromClipboard.TabIndex = 3;
            this.cmdPasteFromClipboard.Text = "Aus Zwischenablage";
            this.cmdPasteFromClipboard.Click += new System.EventHandler(this.cmdPasteFromClipboard_Click);
            // 
            // tpgImportLanguages
            // 
            this.tpgImportLanguages.Controls.Add(this.pnlImportLanguages);
            this.tpgImportLanguages.Location = new System.Drawing.Point(4, 24);
            this.tpgImportLanguages.Name = "tpgImportLanguages";
            this.tpgImportLanguages.Padding = new System.Windows.Forms.Padding(3);
            this.tpgImportLanguages.Size = new System.Drawing.Size(558, 251);
            this.tpgImportLanguages.TabIndex = 1;
            this.tpgImportLanguages.Text = "Sprachen";
            this.tpgImportLanguages.UseVisualStyleBackColor = true;
            // 
            // pnlImportLanguages
            // 
            this.pnlImportLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlImportLanguages.BackColor = System.Drawing.SystemColors.Control;
            this.pnlImportLanguages.Controls.Add(this.lblImportLanguagesCount);
            this.pnlImportLanguages.Controls.Add(this.chkImportSourceLanguage);
            this.pnlImportLanguages.Controls.Add(this.datImportSourceLanguage);
            this.pnlImportLanguages.Controls.Add(this.cmdDeselectAllImport);
            this.pnlImportLanguages.Controls.Add(this.cmdSelectAllImport);
            this.pnlImportLanguages.Controls.Add(this.lstImportLanguages);
            this.pnlImportLanguages.Controls.Add(this.lblImportSourceLanguage);
            this.pnlImportLanguages.Controls.Add(this.lblImportTargetLanguages);
            this.pnlImportLanguages.Location = new System.Drawing.Point(3, 3);
            this.pnlImportLanguages.Name = "pnlImportLanguages";
            this.pnlImportLanguages.Padding = new System.Windows.Forms.Padding(3);
            this.pnlImportLanguages.Size = new System.Drawing.Size(552, 245);
            this.pnlImportLanguages.TabIndex = 1;
            // 
            // lblImportLanguagesCount
            // 
            this.lblImportLanguagesCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblImportLanguagesCount.AutoSize = true;
            this.lblImportLanguagesCount.Location = new System.Drawing.Point(9, 205);
            this.lblImportLanguagesCount.Margin = new System.Windows.Forms.Padding(6, 0, 3, 3);
            this.lblImportLanguagesCount.Name = "lblImportLanguagesCount";
            this.lblImportLanguagesCount.Size = new System.Drawing.Size(10, 15);
            this.lblImportLanguagesCount.TabIndex = 19;
            this.lblImportLanguagesCount.Text = " ";
            // 
            // chkImportSourceLanguage
            // 
            this.chkImportSourceLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkImportSourceLanguage.AutoSize = true;
            this.chkImportSourceLanguage.Location = new System.Drawing.Point(9, 223);
            this.chkImportSourceLanguage.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.chkImportSourceLanguage.Name = "chkImportSourceLanguage";
            this.chkImportSourceLanguage.Size = new System.Drawing.Size(160, 19);
            this.chkImportSourceLanguage.TabIndex = 7;
            this.chkImportSourceLanguage.Text = "Quellsprache importieren";
            this.chkImportSourceLanguage.UseVisualStyleBackColor = true;
            this.chkImportSourceLanguage.Visible = false;
            this.chkImportSourceLanguage.CheckedChanged += new System.EventHandler(this.chkImportSourceLanguage_CheckedChanged);
            // 
            // datImportSourceLanguage
            // 
            this.datImportSourceLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.datImportSourceLanguage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.datImportSourceLanguage.Location = new System.Drawing.Point(6, 22);
            this.datImportSourceLanguage.Margin = new System.Windows.Forms.Padding(3);
            this.datImportSourceLanguage.Name = "datImportSourceLanguage";
            this.datImportSourceLanguage.Size = new System.Drawing.Size(506, 21);
            this.datImportSourceLanguage.TabIndex = 6;
            this.datImportSourceLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdDeselectAllImport
            // 
            this.cmdDeselectAllImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeselectAllImport.Image = global::RaldeRen.TextImExport.Properties.Resources.DeselectAll;
            this.cmdDeselectAllImport.Location = new System.Drawing.Point(518, 96);
            this.cmdDeselectAllImport.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cmdDeselectAllImport.Name = "cmdDeselectAllImport";
            this.cmdDeselectAllImport.Size = new System.Drawing.Size(28, 28);
            this.cmdDeselectAllImport.TabIndex = 5;
            this.cmdDeselectAllImport.UseVisualStyleBackColor = true;
            this.cmdDeselectAllImport.Click += new System.EventHandler(this.cmdDeselectAllImport_Click);
            // 
            // cmdSelectAllImport
            // 
            this.cmdSelectAllImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSelectAllImport.Image = global::RaldeRen.TextImExport.Properties.Resources.SelectAll;
            this.cmdSelectAllImport.Location = new System.Drawing.Point(518, 65);
            this.cmdSelectAllImport.Name = "cmdSelectAllImport";
            this.cmdSelectAllImport.Size = new System.Drawing.Size(28, 28);
            this.cmdSelectAllImport.TabIndex = 4;
            this.cmdSelectAllImport.UseVisualStyleBackColor = true;
            this.cmdSelectAllImport.Click += new System.EventHandler(this.cmdSelectAllImport_Click);
            // 
            // lstImportLanguages
            // 
            this.lstImportLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstImportLanguages.CheckOnClick = true;
            this.lstImportLanguages.IntegralHeight = false;
            this.lstImportLanguages.Location = new System.Drawing.Point(6, 65);
            this.lstImportLanguages.Name = "lstImportLanguages";
            this.lstImportLanguages.Size = new System.Drawing.Size(506, 137);
            this.lstImportLanguages.Sorted = true;
            this.lstImportLanguages.TabIndex = 3;
            this.lstImportLanguages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstImportLanguages_ItemCheck);
            // 
            // lblImportSourceLanguage
            // 
            this.lblImportSourceLanguage.AutoSize = true;
            this.lblImportSourceLanguage.Location = new System.Drawing.Point(6, 6);
            this.lblImportSourceLanguage.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblImportSourceLanguage.Name = "lblImportSourceLanguage";
            this.lblImportSourceLanguage.Size = new System.Drawing.Size(76, 15);
            this.lblImportSourceLanguage.TabIndex = 0;
            this.lblImportSourceLanguage.Text = "Quellsprache";
            // 
            // lblImportTargetLanguages
            // 
            this.lblImportTargetLanguages.AutoSize = true;
            this.lblImportTargetLanguages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImportTargetLanguages.Location = new System.Drawing.Point(6, 49);
            this.lblImportTargetLanguages.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblImportTargetLanguages.Name = "lblImportTargetLanguages";
            this.lblImportTargetLanguages.Size = new System.Drawing.Size(178, 15);
            this.lblImportTargetLanguages.TabIndex = 2;
            this.lblImportTargetLanguages.Text = "Zu importierende Zielsprachen";
            // 
            // tpgImportOptions
            // 
            this.tpgImportOptions.Controls.Add(this.pnlImportOptions);
            this.tpgImportOptions.Location = new System.Drawing.Point(4, 24);
            this.tpgImportOptions.Name = "tpgImportOptions";
            this.tpgImportOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tpgImportOptions.Size = new System.Drawing.Size(558, 251);
            this.tpgImportOptions.TabIndex = 2;
            this.tpgImportOptions.Text = "Optionen";
            this.tpgImportOptions.UseVisualStyleBackColor = true;
            // 
            // pnlImportOptions
            // 
            this.pnlImportOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlImportOptions.BackColor = System.Drawing.SystemColors.Control;
            this.pnlImportOptions.Controls.Add(this.chkImportConditionTextParameters);
            this.pnlImportOptions.Controls.Add(this.lblImportConditions);
            this.pnlImportOptions.Controls.Add(this.chkImportConditionIdentically);
            this.pnlImportOptions.Controls.Add(this.optImportConditionAll);
            this.pnlImportOptions.Controls.Add(this.optImportConditionEmpty);
            this.pnlImportOptions.Controls.Add(this.lblImportNote2);
            this.pnlImportOptions.Controls.Add(this.lblImportNote1);
            this.pnlImportOptions.Location = new System.Drawing.Point(3, 3);
            this.pnlImportOptions.Name = "pnlImportOptions";
            this.pnlImportOptions.Padding = new System.Windows.Forms.Padding(3);
            this.pnlImportOptions.Size = new System.Drawing.Size(552, 245);
            this.pnlImportOptions.TabIndex = 2;
            // 
            // chkImportConditionTextParameters
            // 
            this.chkImportConditionTextParameters.AutoSize = true;
            this.chkImportConditionTextParameters.Checked = true;
            this.chkImportConditionTextParameters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkImportConditionTextParameters.Location = new System.Drawing.Point(6, 91);
            this.chkImportConditionTextParameters.Name = "chkImportConditionTextParameters";
            this.chkImportConditionTextParameters.Size = new System.Drawing.Size(300, 19);
            this.chkImportConditionTextParameters.TabIndex = 4;
            this.chkImportConditionTextParameters.Text = "Nur Texte mit korrekten Textparametern importieren";
            // 
            // lblImportConditions
            // 
            this.lblImportConditions.AutoSize = true;
            this.lblImportConditions.Location = new System.Drawing.Point(6, 6);
            this.lblImportConditions.Margin = new System.Windows.Forms.Padding(3);
            this.lblImportConditions.Name = "lblImportConditions";
            this.lblImportConditions.Size = new System.Drawing.Size(168, 15);
            this.lblImportConditions.TabIndex = 0;
            this.lblImportConditions.Text = "Bedingungen für Textimport *)";
            // 
            // chkImportConditionIdentically
            // 
            this.chkImportConditionIdentically.AutoSize = true;
            this.chkImportConditionIdentically.Checked = true;
            this.chkImportConditionIdentically.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkImportConditionIdentically.Location = new System.Drawing.Point(6, 68);
            this.chkImportConditionIdentically.Name = "chkImportConditionIdentically";
            this.chkImportConditionIdentically.Size = new System.Drawing.Size(529, 19);
            this.chkImportConditionIdentically.TabIndex = 3;
            this.chkImportConditionIdentically.Text = "Nur Texte importieren, die bei der Quellsprache im Projekt und in der Importdatei" +
                " identisch sind";
            this.chkImportConditionIdentically.CheckedChanged += new System.EventHandler(this.chkImportConditionIdentically_CheckedChanged);
            // 
            // optImportConditionAll
            // 
            this.optImportConditionAll.AutoSize = true;
            this.optImportConditionAll.Checked = true;
            this.optImportConditionAll.Location = new System.Drawing.Point(6, 25);
            this.optImportConditionAll.Name = "optImportConditionAll";
            this.optImportConditionAll.Size = new System.Drawing.Size(329, 19);
            this.optImportConditionAll.TabIndex = 1;
            this.optImportConditionAll.TabStop = true;
            this.optImportConditionAll.Text = "Alle Texte importieren, vorhandene werden überschrieben";
            // 
            // optImportConditionEmpty
            // 
            this.optImportConditionEmpty.AutoSize = true;
            this.optImportConditionEmpty.Location = new System.Drawing.Point(6, 45);
            this.optImportConditionEmpty.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.optImportConditionEmpty.Name = "optImportConditionEmpty";
            this.optImportConditionEmpty.Size = new System.Drawing.Size(266, 19);
            this.optImportConditionEmpty.TabIndex = 2;
            this.optImportConditionEmpty.Text = "Nur Texte importieren, die im Projekt leer sind";
            // 
            // lblImportNote2
            // 
            this.lblImportNote2.AutoSize = true;
            this.lblImportNote2.Location = new System.Drawing.Point(16, 137);
            this.lblImportNote2.Margin = new System.Windows.Forms.Padding(3);
            this.lblImportNote2.Name = "lblImportNote2";
            this.lblImportNote2.Size = new System.Drawing.Size(207, 15);
            this.lblImportNote2.TabIndex = 6;
            this.lblImportNote2.Text = "Neue Texte werden nicht hinzugefügt!";
            // 
            // lblImportNote1
            // 
            this.lblImportNote1.AutoSize = true;
            this.lblImportNote1.Location = new System.Drawing.Point(6, 121);
            this.lblImportNote1.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
            this.lblImportNote1.Name = "lblImportNote1";
            this.lblImportNote1.Size = new System.Drawing.Size(371, 15);
            this.lblImportNote1.TabIndex = 5;
            this.lblImportNote1.Text = "*) Es werden nur Texte importiert, die bereits im Projekt definiert sind.";
            // 
            // tpgImportStatistics
            // 
            this.tpgImportStatistics.Controls.Add(this.lvwImportStatistics);
            this.tpgImportStatistics.Location = new System.Drawing.Point(4, 24);
            this.tpgImportStatistics.Name = "tpgImportStatistics";
            this.tpgImportStatistics.Padding = new System.Windows.Forms.Padding(3);
            this.tpgImportStatistics.Size = new System.Drawing.Size(558, 251);
            this.tpgImportStatistics.TabIndex = 3;
            this.tpgImportStatistics.Text = "Statistik";
            this.tpgImportStatistics.UseVisualStyleBackColor = true;
            // 
            // lvwImportStatistics
            // 
            this.lvwImportStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwImportStatistics.BackColor = System.Drawing.SystemColors.Control;
            this.lvwImportStatistics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colImpStatDummy,
            this.colImpStatImportFile,
            this.colImpStatTextGroupCount,
            this.colImpStatTextCount,
            this.colImpStatLanguage});
            this.lvwImportStatistics.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwImportStatistics.HideSelection = false;
            this.lvwImportStatistics.Location = new System.Drawing.Point(3, 3);
            this.lvwImportStatistics.MultiSelect = false;
            this.lvwImportStatistics.Name = "lvwImportStatistics";
            this.lvwImportStatistics.Size = new System.Drawing.Size(552, 245);
            this.lvwImportStatistics.TabIndex = 25;
            this.lvwImportStatistics.UseCompatibleStateImageBehavior = false;
            this.lvwImportStatistics.View = System.Windows.Forms.View.Details;
            // 
            // colImpStatDummy
            // 
            this.colImpStatDummy.Name = "colImpStatDummy";
            this.colImpStatDummy.Text = " ";
            this.colImpStatDummy.Width = 0;
            // 
            // colImpStatImportFile
            // 
            this.colImpStatImportFile.Name = "colImpStatImportFile";
            this.colImpStatImportFile.Text = "Importdatei";
            this.colImpStatImportFile.Width = 89;
            // 
            // colImpStatTextGroupCount
            // 
            this.colImpStatTextGroupCount.Name = "colImpStatTextGroupCount";
            this.colImpStatTextGroupCount.Text = "Anzahl\nTextgruppen";
            this.colImpStatTextGroupCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colImpStatTextGroupCount.Width = 114;
            // 
            // colImpStatTextCount
            // 
            this.colImpStatTextCount.Name = "colImpStatTextCount";
            this.colImpStatTextCount.Text = "Anzahl\nTexte";
            this.colImpStatTextCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colImpStatTextCount.Width = 79;
            // 
            // colImpStatLanguage
            // 
            this.colImpStatLanguage.Name = "colImpStatLanguage";
            this.colImpStatLanguage.Text = "Sprache";
            this.colImpStatLanguage.Width = 198;
            // 
            // tpgImportNext
            // 
            this.tpgImportNext.ImageIndex = 2;
            this.tpgImportNext.Location = new System.Drawing.Point(4, 24);
            this.tpgImportNext.Name = "tpgImportNext";
            this.tpgImportNext.Size = new System.Drawing.Size(558, 251);
            this.tpgImportNext.TabIndex = 5;
            this.tpgImportNext.UseVisualStyleBackColor = true;
            // 
            // cmdImport
            // 
            this.cmdImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdImport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImport.Image = global::RaldeRen.TextImExport.Properties.Resources.Import;
            this.cmdImport.Location = new System.Drawing.Point(6, 293);
            this.cmdImport.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Size = new System.Drawing.Size(120, 26);
            this.cmdImport.TabIndex = 8;
            this.cmdImport.Text = "&Importieren";
            this.cmdImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
            // 
            // txtProjectFileName
            // 
            this.txtProjectFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProjectFileName.Location = new System.Drawing.Point(6, 25);
            this.txtProjectFileName.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtProjectFileName.Name = "txtProjectFileName";
            this.txtProjectFileName.ReadOnly = true;
            this.txtProjectFileName.Size = new System.Drawing.Size(565, 23);
            this.txtProjectFileName.TabIndex = 1;
            this.txtProjectFileName.TextChanged += new System.EventHandler(this.txtProjectFileName_TextChanged);
            this.txtProjectFileName.DoubleClick += new System.EventHandler(this.txtProjectFileName_DoubleClick);
            // 
            // lblProjectFile
            // 
            this.lblProjectFile.AutoSize = true;
            this.lblProjectFile.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProjectFile.Location = new System.Drawing.Point(6, 9);
            this.lblProjectFile.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblProjectFile.Name = "lblProjectFile";
            this.lblProjectFile.Size = new System.Drawing.Size(76, 15);
            this.lblProjectFile.TabIndex = 0;
            this.lblProjectFile.Text = "Projektdatei";
            // 
            // cmdSearchProjectFile
            // 
            this.cmdSearchProjectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSearchProjectFile.Location = new System.Drawing.Point(574, 25);
            this.cmdSearchProjectFile.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cmdSearchProjectFile.Name = "cmdSearchProjectFile";
            this.cmdSearchProjectFile.Size = new System.Drawing.Size(24, 23);
            this.cmdSearchProjectFile.TabIndex = 2;
            this.cmdSearchProjectFile.Text = "…";
            this.cmdSearchProjectFile.Click += new System.EventHandler(this.cmdSearchProjectFile_Click);
            // 
            // sfdExportFile
            // 
            this.sfdExportFile.CheckPathExists = false;
            this.sfdExportFile.OverwritePrompt = false;
            this.sfdExportFile.FileOk += new System.ComponentModel.CancelEventHandler(this.sfdExportFile_FileOk);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdHelp.Image = global::RaldeRen.TextImExport.Properties.Resources.Help;
            this.cmdHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdHelp.Location = new System.Drawing.Point(497, 376);
            this.cmdHelp.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.cmdHelp.Size = new System.Drawing.Size(88, 26);
            this.cmdHelp.TabIndex = 5;
            this.cmdHelp.Text = "Hilfe";
            this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // lblAbout
            // 
            this.lblAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAbout.AutoSize = true;
            this.lblAbout.Location = new System.Drawing.Point(557, 3);
            this.lblAbout.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new System.Drawing.Size(44, 15);
            this.lblAbout.TabIndex = 6;
            this.lblAbout.TabStop = true;
            this.lblAbout.Text = "Über ...";
            this.lblAbout.Click += new System.EventHandler(this.lblAbout_Click);
            // 
            // tmrTab
            // 
            this.tmrTab.Interval = 1;
            this.tmrTab.Tick += new System.EventHandler(this.tmrTab_Tick);
            // 
            // lblSettings
            // 
            this.lblSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSettings.AutoSize = true;
            this.lblSettings.Image = global::RaldeRen.TextImExport.Properties.Resources.Settings;
            this.lblSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSettings.Location = new System.Drawing.Point(450, 3);
            this.lblSettings.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblSettings.Name = "lblSettings";
            this.lblSettings.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this.lblSettings.Size = new System.Drawing.Size(103, 15);
            this.lblSettings.TabIndex = 7;
            this.lblSettings.TabStop = true;
            this.lblSettings.Text = "Einstellungen…";
            this.lblSettings.Click += new System.EventHandler(this.lblSettings_Click);
            // 
            // tmrItemChecked
            // 
            this.tmrItemChecked.Tick += new System.EventHandler(this.tmrItemChecked_Tick);
            // 
            // FTextImExport
            // 
            this.ClientSize = new System.Drawing.Size(604, 422);
            this.Controls.Add(this.lblSettings);
            this.Controls.Add(this.lblAbout);
            this.Controls.Add(this.cmdQuit);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.txtProjectFileName);
            this.Controls.Add(this.lblProjectFile);
            this.Controls.Add(this.cmdSearchProjectFile);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
            this.MinimumSize = new System.Drawing.Size(620, 460);
            this.Name = "FTextImExport";
            this.helpProvider1.SetShowHelp(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RaldeRen\u200A7 ‒ Übersetzungsmanager";
            this.tab.ResumeLayout(false);
            this.tpgExport.ResumeLayout(false);
            this.pnlExport.ResumeLayout(false);
            this.tabExport.ResumeLayout(false);
            this.tpgExportFile.ResumeLayout(false);
            this.pnlExportFile.ResumeLayout(false);
            this.pnlExportFile.PerformLayout();
            this.tpgExportLanguages.ResumeLayout(false);
            this.pnlExportLanguages.ResumeLayout(false);
            this.pnlExportLanguages.PerformLayout();
            this.tlbLanguages.ResumeLayout(false);
            this.tlbLanguages.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tpgExportOptions.ResumeLayout(false);
            this.pnlExportOptions.ResumeLayout(false);
            this.pnlExportOptions.PerformLayout();
            this.tpgExportStatistics.ResumeLayout(false);
            this.tpgImport.ResumeLayout(false);
            this.pnlImport.ResumeLayout(false);
            this.tabImport.ResumeLayout(false);
            this.tpgImportFile.ResumeLayout(false);
            this.pnlImportFile.ResumeLayout(false);
            this.pnlImportFile.PerformLayout();
            this.tpgImportLanguages.ResumeLayout(false);
            this.pnlImportLanguages.ResumeLayout(false);
            this.pnlImportLanguages.PerformLayout();
            this.tpgImportOptions.ResumeLayout(false);
            this.pnlImportOptions.ResumeLayout(false);
            this.pnlImportOptions.PerformLayout();
            this.tpgImportStatistics.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void cboExportFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetControlProperties();
        }

        private void chkMultiFiles_CheckedChanged(object sender, EventArgs e)
        {
            SetControlProperties();
        }

        private void cboSourceLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            FilterExportLanguages();
        }

        private CheckedListBox _currentLanguageList;

        private void lstTargetLanguages_Enter(object sender, EventArgs e)
        {
            _currentLanguageList = lstTargetLanguages;
            lblTargetLanguages.Font = new System.Drawing.Font(lblTargetLanguages.Font, System.Drawing.FontStyle.Bold);
            lblAdditionalLanguages.Font = new System.Drawing.Font(lblAdditionalLanguages.Font, System.Drawing.FontStyle.Regular);
            CheckMoveButtons();
        }

        private void lstTargetLanguages_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            tmrItemChecked.Start();
        }

        private void lstTargetLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckMoveButtons();
        }

        private void lstAdditionalLanguages_Enter(object sender, EventArgs e)
        {
            _currentLanguageList = lstAdditionalLanguages;
            lblTargetLanguages.Font = new System.Drawing.Font(lblTargetLanguages.Font, System.Drawing.FontStyle.Regular);
            lblAdditionalLanguages.Font = new System.Drawing.Font(lblAdditionalLanguages.Font, System.Drawing.FontStyle.Bold);
            CheckMoveButtons();
        }

        private void lstAdditionalLanguages_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            tmrItemChecked.Start();
        }

        private void lstAdditionalLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckMoveButtons();
        }

        private void cmdMoveUp_Click(object sender, EventArgs e)
        {
            MoveLanguage(false);
        }

        private void cmdMoveDown_Click(object sender, EventArgs e)
        {
            MoveLanguage(true);
        }

        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            SetSelection(true);
        }

        private void cmdDeselectAll_Click(object sender, EventArgs e)
        {
            SetSelection(false);
        }

        private void cmdSelectGroups_Click(object sender, EventArgs e)
        {
            Program.Notification.Journalize(JournalizeType.Information, "SelectGroups");

            try
            {
                if (FSelectGroups.ShowDialog(_projectFile.TextGroups) == DialogResult.OK)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;

                    SetSelectedGroupsStatistics();
                }
            }
            catch (Exception ex)
            {
                Program.Notification.Journalize("SelectGroups", ex);
                Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void txtExportFile_DoubleClick(object sender, EventArgs e)
        {
            cmdSearchExportFile.PerformClick();
        }

        private void cmdSearchExportFile_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtExportFile.Text))
            {
                sfdExportFile.InitialDirectory = Path.GetDirectoryName(txtExportFile.Text);
            }
            else if (_projectFile != null)
            {
                sfdExportFile.InitialDirectory = Path.GetDirectoryName(_projectFile.FullFileName);
            }

            if (sfdExportFile.ShowDialog(this) == DialogResult.OK)
            {
                SetExportFileName(sfdExportFile.FileName);
            }
        }

        private void sfdExportFile_FileOk(object sender, CancelEventArgs e)
        {
            if (File.Exists(sfdExportFile.FileName))
            {
                if (Program.Notification.Ask(new NotificationMessage(TextRes.GetText("MsgFileExistsOverwrite", sfdExportFile.FileName), Text), NotificationAnswer.Yes, NotificationAnswer.No).Equals(NotificationAnswer.No))
                {
                    e.Cancel = true;
                }
            }
        }

        private void cmdExport_Click(object sender, EventArgs e)
        {
            if (CheckExportInput())
            {
                Export();
            }
        }

        private int _tabExportCurrentIndex = 1;

        private void tabExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            _tabExportCurrentIndex = tabExport.SelectedIndex;
            tpgExportPrevious.ImageIndex = _tabExportCurrentIndex <= 1 ? 1 : 0;
            tpgExportNext.ImageIndex = _tabExportCurrentIndex < 4 ? 2 : 3;
            if (tabExport.SelectedTab == tpgExportStatistics)
            {
                CalculateExportStatistics(_projectFile);
            }
        }

        private void tabExport_Selecting(Object sender, TabControlCancelEventArgs e)
        {
            if (e.Action == TabControlAction.Selecting)
            {
                int selectedIndex = _tabExportCurrentIndex;

                if (e.TabPageIndex == 0)
                {
                    e.Cancel = true;
                    selectedIndex -= 1;
                    if (selectedIndex < 1)
                    {
                        selectedIndex = 1;
                    }
                    _tabExportCurrentIndex = selectedIndex;
                    tmrTab.Start();
                }

                else if (e.TabPageIndex == 5)
                {
                    e.Cancel = true;
                    selectedIndex += 1;
                    if (selectedIndex > 4)
                    {
                        selectedIndex = 4;
                    }
                    _tabExportCurrentIndex = selectedIndex;
                    tmrTab.Start();
                }
            }
        }

        private void CheckMoveButtons()
        {
            cmdMoveUp.Enabled = _currentLanguageList.SelectedIndex > 0;
            cmdMoveDown.Enabled = _currentLanguageList.SelectedIndex >= 0 && _currentLanguageList.SelectedIndex < _currentLanguageList.Items.Count - 1;
        }

        private void InitializeExportComponents()
        {
            // Dateityp
            cboExportFileType.Items.Add(new EnumViewStruct<FileTypeImExport>(FileTypeImExport.ExcelX));
            cboExportFileType.Items.Add(new EnumViewStruct<FileTypeImExport>(FileTypeImExport.Excel));
            cboExportFileType.Items.Add(new EnumViewStruct<FileTypeImExport>(FileTypeImExport.Text));
            cboExportFileType.Items.Add(new EnumViewStruct<FileTypeImExport>(FileTypeImExport.Xliff));
            cboExportFileType.Items.Add(new EnumViewStruct<FileTypeImExport>(FileTypeImExport.Clipboard));
            cboExportFileType.ItemTooltips.Add(TextRes.GetText(String.Format("tipFileTypeImExport.{0}", FileTypeImExport.ExcelX)));
            cboExportFileType.ItemTooltips.Add(TextRes.GetText(String.Format("tipFileTypeImExport.{0}", FileTypeImExport.Excel)));
            cboExportFileType.ItemTooltips.Add(TextRes.GetText(String.Format("tipFileTypeImExport.{0}", FileTypeImExport.Text)));
            cboExportFileType.ItemTooltips.Add(TextRes.GetText(String.Format("tipFileTypeImExport.{0}", FileTypeImExport.Xliff)));
            cboExportFileType.ItemTooltips.Add(TextRes.GetText(String.Format("tipFileTypeImExport.{0}", FileTypeImExport.Clipboard)));
            cboExportFileType.SelectedIndex = 0;

            // Spaltenbenennung
            cboColumnNameType.Items.Add(new EnumViewStruct<ColumnNameType>(ColumnNameType.Llcid));
            cboColumnNameType.Items.Add(new EnumViewStruct<ColumnNameType>(ColumnNameType.SourceTarget));
            cboColumnNameType.ItemTooltips.Add(TextRes.GetText(String.Format("tipColumnNameType.{0}", ColumnNameType.Llcid)));
            cboColumnNameType.ItemTooltips.Add(TextRes.GetText(String.Format("tipColumnNameType.{0}", ColumnNameType.SourceTarget)));
            cboColumnNameType.SelectedIndex = 0;

            // Sprachplatzhalter
            cboLanguagePlaceholderType.Items.Add(new EnumViewStruct<LanguagePlaceholderType>(LanguagePlaceholderType.Lcid));
            cboLanguagePlaceholderType.Items.Add(new EnumViewStruct<LanguagePlaceholderType>(LanguagePlaceholderType.Name));
            cboLanguagePlaceholderType.Items.Add(new EnumViewStruct<LanguagePlaceholderType>(LanguagePlaceholderType.ThreeLetterWindowsLanguageName));
            cboLanguagePlaceholderType.ItemTooltips.Add(TextRes.GetText(String.Format("tipLanguagePlaceholderType.{0}", LanguagePlaceholderType.Lcid)));
            cboLanguagePlaceholderType.ItemTooltips.Add(TextRes.GetText(String.Format("tipLanguagePlaceholderType.{0}", LanguagePlaceholderType.Name)));
            cboLanguagePlaceholderType.ItemTooltips.Add(TextRes.GetText(String.Format("tipLanguagePlaceholderType.{0}", LanguagePlaceholderType.ThreeLetterWindowsLanguageName)));
            cboLanguagePlaceholderType.SelectedIndex = 0;

            toolTip1.SetToolTip(cmdMoveUp, TextRes.GetText("tipMove"));
            toolTip1.SetToolTip(cmdMoveDown, TextRes.GetText("tipMove"));
            toolTip1.SetToolTip(lstTargetLanguages, TextRes.GetText("tipMove"));
            toolTip1.SetToolTip(txtExportFile, TextRes.GetText("tipFileSelection"));

            _currentLanguageList = lstTargetLanguages;

            MaxCountExportLanguages = Exporter.GetTemplateLanguagesCount();

            SetTranslationMemoryOptions();
        }

        private void SetControlProperties()
        {
            FileTypeImExport fileType = ((EnumViewStruct<FileTypeImExport>)cboExportFileType.SelectedItem).Value;
            sfdExportFile.Filter = TextRes.GetText(String.Format("filExport.{0}{1}", fileType, chkMultiFiles.Checked ? "Multi" : String.Empty));

            chkMultiFiles.Enabled = true;
            lblColumnNameType.Enabled = true;
            cboColumnNameType.Enabled = true;
            lblExportFileName.Enabled = true;
            txtExportFile.Enabled = true;
            txtExportFile.Text = String.Empty;
            cmdSearchExportFile.Enabled = true;
            chkFlattenHierarchy.Enabled = false;

            switch (fileType)
            {
                case FileTypeImExport.Xliff:
                    chkMultiFiles.Checked = true;
                    chkMultiFiles.Enabled = false;
                    lblColumnNameType.Enabled = false;
                    cboColumnNameType.Enabled = false;
                    chkFlattenHierarchy.Enabled = true;
                    break;
                case FileTypeImExport.Clipboard:
                    chkMultiFiles.Checked = false;
                    chkMultiFiles.Enabled = false;
                    lblExportFileName.Enabled = false;
                    txtExportFile.Enabled = false;
                    cmdSearchExportFile.Enabled = false;
                    break;
            }

            if (chkMultiFiles.Checked || fileType == FileTypeImExport.Xliff)
            {
                lblAdditionalLanguages.Enabled = true;
                lstAdditionalLanguages.Enabled = true;
                lstAdditionalLanguages.BackColor = SystemColors.Window;
                lblPlaceholder.Enabled = true;
                cboLanguagePlaceholderType.Enabled = true;
            }
            else
            {
                lblAdditionalLanguages.Enabled = false;
                lstAdditionalLanguages.Enabled = false;
                lstAdditionalLanguages.BackColor = SystemColors.Control;
                lblPlaceholder.Enabled = false;
                cboLanguagePlaceholderType.Enabled = false;
                _currentLanguageList = lstTargetLanguages;
            }
        }

        private void FilterExportLanguages()
        {
            if (cboSourceLanguage.SelectedIndex != -1)
            {
                Language language = (Language)cboSourceLanguage.SelectedItem;

                foreach (Language lang in _projectFile.Languages)
                {
                    if (!lstTargetLanguages.Items.Contains(lang))
                    {
                        lstTargetLanguages.Items.Add(lang);
                    }
                    if (!lstAdditionalLanguages.Items.Contains(lang))
                    {
                        lstAdditionalLanguages.Items.Add(lang);
                    }
                }
                if (!Program.Settings.TreatSourceLanguageAsTargetLanguage)
                {
                    lstTargetLanguages.Items.Remove(language);
                    lstAdditionalLanguages.Items.Remove(language);
                }
                // Sorted is switched off again after sorting, so that MoveLanguage inserts at the
                // index it gives, whether or not the source language was taken out.
                lstTargetLanguages.Sorted = true;
                lstTargetLanguages.Sorted = false;
                lstAdditionalLanguages.Sorted = true;
                lstAdditionalLanguages.Sorted = false;

                DisplayTargetLanguagesCount();
                DisplayAdditionalLanguagesCount();
            }
        }

        private void MoveLanguage(Boolean down)
        {
            if (_currentLanguageList == null)
            {
                return;
            }

            Object value = _currentLanguageList.SelectedItem;
            Int32 index = _currentLanguageList.SelectedIndex;
            Boolean checkState = _currentLanguageList.GetItemChecked(index);
            _currentLanguageList.Items.RemoveAt(index);

            if (down)
            {
                index++;
            }
            else
            {
                index--;
            }

            _currentLanguageList.Items.Insert(index, value);
            _currentLanguageList.SetItemChecked(index, checkState);
            _currentLanguageList.SelectedIndex = index;
        }

        private void SetSelection(Boolean select)
        {
            if (_currentLanguageList == null)
            {
                return;
            }
            for (int index = 0; index < _currentLanguageList.Items.Count; index++)
            {
                _currentLanguageList.SetItemChecked(index, select);
            }
        }

        private void CalculateExportStatistics(ProjectFile projectFile)
        {
            GetExportParameters();

            lvwExportStatistics.Items.Clear();

            Int32 textsCount = 0;
            Int32 textGroupsCount = 0;
            Int32 selectedTextGroupsCount = 0;
            Language sourceLanguage = Language.Empty;

            if (cboSourceLanguage.SelectedItem != null)
            {
                sourceLanguage = (Language)cboSourceLanguage.SelectedItem;
            }
            if (projectFile != null)
            {
                textsCount = projectFile.Texts.Count;
                textGroupsCount = projectFile.TextGroups.Count;
                selectedTextGroupsCount = projectFile.TextGroups.Count(textGroup => textGroup.Selected);
            }
            lvwExportStatistics.Items.Add(new ListViewItem(new[] { String.Empty, textGroupsCount.ToString(), selectedTextGroupsCount.ToString() }, lvwExportStatistics.Groups["lvwgrpNumberTextGroups"]));
            lvwExportStatistics.Items.Add(new ListViewItem(new[] { String.Empty, textsCount.ToString(), String.Empty }, lvwExportStatistics.Groups["lvwgrpNumberTexts"]));
            if (projectFile != null)
            {
                Dictionary<Language, Int32> langTexts = new Dictionary<Language, int>();
                foreach (Language language in lstTargetLanguages.CheckedItems)
                {
                    langTexts.Add(language, 0);
                }

                List<String> textGroupNames = projectFile.TextGroups.Where(textGroup => textGroup.Selected).Select(textGroup => textGroup.FullName).ToList();
                foreach (LocalizableText text in _projectFile.Texts)
                {
                    if (textGroupNames.Contains(text.Path))
                    {
                        if (chkExportConditionSourceNotEmpty.Checked)
                        {
                            if (String.IsNullOrEmpty(text.LocalizedTexts.GetText(sourceLanguage.Lcid)))
                            {
                                continue;
                            }
                        }
                        foreach (Language language in lstTargetLanguages.CheckedItems)
                        {
                            if (optExportConditionEmpty.Checked)
                            {
                                if (String.IsNullOrEmpty(text.LocalizedTexts.GetText(language.Lcid)))
                                {
                                    langTexts[language]++;
                                }
                            }
                            else
                            {
                                langTexts[language]++;
                            }
                        }
                    }
                }
                foreach (KeyValuePair<Language, Int32> pair in langTexts)
                {
                    lvwExportStatistics.Items.Add(new ListViewItem(new[] { String.Empty, String.Empty, pair.Value.ToString(), pair.Key.ToString() }, lvwExportStatistics.Groups["lvwgrpNumberTexts"]));
                }
            }
            colExpStatProjectFile.Width = -2;
            colExpStatExportFile.Width = -2;
            colExpStatLanguage.Width = -1;
            colExpStatLanguage.Width = -2;
        }

        private Boolean CheckExportInput()
        {
            Program.Notification.Journalize(JournalizeType.Information, "CheckExportInput");

            if (String.IsNullOrEmpty(txtProjectFileName.Text))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectProjectFile"));
                cmdSearchProjectFile.Focus();
                return false;
            }
            if (lstTargetLanguages.CheckedItems.Count < 1)
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectTargetLanguages"));
                tabExport.SelectedTab = tpgExportLanguages;
                lstTargetLanguages.Focus();
                return false;
            }
            if (String.IsNullOrEmpty(lblDatSelectedGroups.Text))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectGroups"));
                tabExport.SelectedTab = tpgExportOptions;
                cmdSelectGroups.Focus();
                return false;
            }
            if (optExportConditionTranslationMemory.Checked && String.IsNullOrEmpty(txtImportFile.Text))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectImportFile"));
                tab.SelectedTab = tpgImport;
                tabImport.SelectedTab = tpgImportFile;
                txtImportFile.Focus();
                return false;
            }

            FileTypeImExport fileType = ((EnumViewStruct<FileTypeImExport>)cboExportFileType.SelectedItem).Value;
            if (fileType == FileTypeImExport.Excel)
            {
                if (chkMultiFiles.Checked)
                {
                    if (lstAdditionalLanguages.CheckedItems.Count + 2 > MaxCountExportLanguages)
                    {
                        Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgMaximumCountAdditionalLanguages", MaxCountExportLanguages - 2));
                        tabExport.SelectedTab = tpgExportLanguages;
                        lstAdditionalLanguages.Focus();
                        return false;
                    }
                }
                else
                {
                    if (lstTargetLanguages.CheckedItems.Count + 1 > MaxCountExportLanguages)
                    {
                        Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgMaximumCountTargetLanguages", MaxCountExportLanguages - 1));
                        tabExport.SelectedTab = tpgExportLanguages;
                        lstTargetLanguages.Focus();
                        return false;
                    }
                }
            }
            if (fileType != FileTypeImExport.Clipboard && String.IsNullOrEmpty(txtExportFile.Text))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectExportFile"));
                tabExport.SelectedTab = tpgExportFile;
                cmdSearchExportFile.Focus();
                return false;
            }
            if (chkMultiFiles.Checked && !txtExportFile.Text.Contains("{language}"))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgInsertLanguagePlaceholder"));
                tabExport.SelectedTab = tpgExportFile;
                txtExportFile.Focus();
                return false;
            }
            if ((Int32)lblDatSelectedGroups.Tag == 0)
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgNoTexts"));
                tabExport.SelectedTab = tpgExportOptions;
                cmdSelectGroups.Focus();
                return false;
            }
            return true;
        }

        private void Export()
        {
            Program.Notification.Journalize(JournalizeType.Information, "Export");

            ExportParameters exportParameters = GetExportParameters();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                String projectName = Path.GetFileName(_projectFile.FullFileName);
                FileInfoCollection fileInfos = Exporter.Export(exportParameters, _projectFile, projectName);

                Int32 totalTextsCount = _projectFile.Texts.Count;
                Int32 selectedTextGroupsCount = exportParameters.SelectedTextGroupNames.Count;
                Int32 exportedTextsCount = fileInfos.TotalTextCount;
                Int32 errorsCount = fileInfos.Sum(fileInfo => fileInfo.Errors.Count);

                String exportSuccessful = TextRes.GetText("MsgExportSuccessful", exportedTextsCount, totalTextsCount, selectedTextGroupsCount, _projectFile.TextGroups.Count);
                String exportErrors = TextRes.GetText("MsgExportErrors", errorsCount);

                FErrors.ShowExportErrorDialog(exportSuccessful, exportErrors, fileInfos);
            }
            catch (Exception ex)
            {
                Program.Notification.Journalize("Export", ex);
                Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private ExportParameters GetExportParameters()
        {
            ExportParameters exportParameters = new ExportParameters()
            {
                SourceNotEmpty = chkExportConditionSourceNotEmpty.Checked,
            };

            EnumViewStruct<FileTypeImExport> fileType = (EnumViewStruct<FileTypeImExport>)cboExportFileType.SelectedItem;
            exportParameters.FileType = fileType.Value;
            exportParameters.MultiFiles = chkMultiFiles.Checked;
            EnumViewStruct<ColumnNameType> columnNameType = (EnumViewStruct<ColumnNameType>)cboColumnNameType.SelectedItem;
            exportParameters.ColumnNameType = columnNameType.Value;
            exportParameters.FileName = txtExportFile.Text;
            EnumViewStruct<LanguagePlaceholderType> langPlaceholderType = (EnumViewStruct<LanguagePlaceholderType>)cboLanguagePlaceholderType.SelectedItem;
            exportParameters.LanguagePlaceholderType = langPlaceholderType.Value;
            exportParameters.SourceLanguage = (Language)cboSourceLanguage.SelectedItem;
            foreach (Language language in lstTargetLanguages.CheckedItems)
            {
                exportParameters.TargetLanguages.Add(language);
            }
            foreach (Language language in lstAdditionalLanguages.CheckedItems)
            {
                exportParameters.AdditionalLanguages.Add(language);
            }
            exportParameters.FlattenHierarchy = chkFlattenHierarchy.Checked;
            if (optExportConditionEmpty.Checked)
            {
                exportParameters.TextSelection = ExportSelection.EmptyTexts;
            }
            if (optExportConditionTranslationMemory.Checked)
            {
                exportParameters.TextSelection = ExportSelection.UseTmx;
            }
            exportParameters.SelectedTextGroupNames = _projectFile.TextGroups.GetSelectedGroupNames();

            return exportParameters;
        }

        private void DisplayTargetLanguagesCount()
        {
            lblTargetLanguagesCount.Text = TextRes.GetText("lblCountOfCount", lstTargetLanguages.CheckedItems.Count, lstTargetLanguages.Items.Count);
        }

        private void DisplayAdditionalLanguagesCount()
        {
            lblAdditionalLanguagesCount.Text = TextRes.GetText("lblCountOfCount", lstAdditionalLanguages.CheckedItems.Count, lstAdditionalLanguages.Items.Count);
        }

        private void SetExportFileName(String fileName)
        {
            txtExportFile.Text = fileName;
        }

        private void SetSelectedGroupsStatistics()
        {
            Int32 textsCount = 0;
            Dictionary<String, Tuple<Int32, Int32>> dictTextGroups = new Dictionary<String, Tuple<Int32, Int32>>();

            foreach (TextGroup textGroup in _projectFile.TextGroups)
            {
                if (textGroup.Selected)
                {
                    Int32 tc = _projectFile.Texts.Count(text => text.Path == textGroup.FullName);
                    textsCount += tc;
                    String FirstPartOfGroupPath = textGroup.FullName.Split('.')[0];
                    if (dictTextGroups.ContainsKey(FirstPartOfGroupPath))
                    {
                        dictTextGroups[FirstPartOfGroupPath] = new Tuple<Int32, Int32>(dictTextGroups[FirstPartOfGroupPath].Item1 + 1, dictTextGroups[FirstPartOfGroupPath].Item2 + tc);
                    }
                    else
                    {
                        dictTextGroups.Add(FirstPartOfGroupPath, new Tuple<Int32, Int32>(1, tc));
                    }
                }
            }
            String textGroupsString = dictTextGroups.Aggregate(String.Empty, (current, entry) => String.Format("{0}{1}({2}, {3}), ", current, entry.Key, entry.Value.Item1, entry.Value.Item2));
            if (textGroupsString.Length > 2)
            {
                textGroupsString = textGroupsString.Remove(textGroupsString.Length - 2);
            }
            lblDatSelectedGroups.Text = textGroupsString;
            lblDatSelectedGroups.Tag = textsCount;
        }

        private void GetExportProjectConfiguration()
        {
            FileTypeImExport fileType;
            if (Enum.TryParse(_projectConfiguration.GetValue<String>("Export.File", "FileType", String.Empty), out fileType))
            {
                cboExportFileType.SelectedItem = new EnumViewStruct<FileTypeImExport>(fileType);
            }
            chkMultiFiles.Checked = _projectConfiguration.GetValue<Boolean>("Export.File", "MultiFile", false);

            SetExportFileName(_projectConfiguration.GetValue<String>("Export.File", "ExportFile", String.Empty));
            LanguagePlaceholderType languagePlaceholderType;
            if (Enum.TryParse(_projectConfiguration.GetValue<String>("Export.File", "LanguagePlaceholderType", String.Empty), out languagePlaceholderType))
            {
                cboLanguagePlaceholderType.SelectedItem = new EnumViewStruct<LanguagePlaceholderType>(languagePlaceholderType);
            }
            ColumnNameType columnNameType;
            if (Enum.TryParse(_projectConfiguration.GetValue<String>("Export.File", "ColumnNameType", String.Empty), out columnNameType))
            {
                cboColumnNameType.SelectedItem = new EnumViewStruct<ColumnNameType>(columnNameType);
            }
            chkFlattenHierarchy.Checked = _projectConfiguration.GetValue<Boolean>("Export.File", "FlattenHierarchy", false);

            Language sourceLanguage = new Language(_projectConfiguration.GetValue<String>("Export.Languages", "SourceLanguage", String.Empty));

            if (sourceLanguage != Language.Empty && _projectFile.Languages.Contains(sourceLanguage))
            {
                cboSourceLanguage.SelectedItem = sourceLanguage;
            }

            List<Language> targetLanguages = _projectConfiguration.GetValue<String>("Export.Languages", "TargetLanguages", String.Empty).Split(';').Select(name => new Language(name)).ToList();
            for (Int32 index = 0; index < lstTargetLanguages.Items.Count; index++)
            {
                if (targetLanguages.Contains((Language)lstTargetLanguages.Items[index]))
                {
                    lstTargetLanguages.SetItemChecked(index, true);
                }
            }
            List<Language> additionalLanguages = _projectConfiguration.GetValue<String>("Export.Languages", "AdditionalLanguages", String.Empty).Split(';').Select(name => new Language(name)).ToList();
            for (Int32 index = 0; index < lstAdditionalLanguages.Items.Count; index++)
            {
                if (additionalLanguages.Contains((Language)lstAdditionalLanguages.Items[index]))
                {
                    lstAdditionalLanguages.SetItemChecked(index, true);
                }
            }

            List<String> selectedTextGroups = _projectConfiguration.GetValue<String>("Export.Options", "SelectedTextGroups", String.Empty).Split(';').Select(textGroup => textGroup).ToList();
            foreach (TextGroup textGroup in _projectFile.TextGroups)
            {
                if (selectedTextGroups.Contains(textGroup.FullName))
                {
                    textGroup.Selected = true;
                }
            }
            SetSelectedGroupsStatistics();

            chkExportConditionSourceNotEmpty.Checked = _projectConfiguration.GetValue<Boolean>("Export.Options", "ConditionSourceNotEmpty", true);
            optExportConditionAll.Checked = _projectConfiguration.GetValue<Boolean>("Export.Options", "ConditionAll", true);
            optExportConditionEmpty.Checked = _projectConfiguration.GetValue<Boolean>("Export.Options", "ConditionEmpty", false);
            optExportConditionTranslationMemory.Checked = _projectConfiguration.GetValue<Boolean>("Export.Options", "CompareWithTranslationMemory", false);
        }

        private void SetExportProjectConfiguration()
        {
            if (_projectConfiguration == null)
            {
                return;
            }

            FileTypeImExport fileType = ((EnumViewStruct<FileTypeImExport>)cboExportFileType.SelectedItem).Value;
            _projectConfiguration.SetValue<FileTypeImExport>("Export.File", "FileType", fileType);
            _projectConfiguration.SetValue<Boolean>("Export.File", "MultiFile", chkMultiFiles.Checked);

            _projectConfiguration.SetValue<String>("Export.File", "ExportFile", txtExportFile.Text);
            LanguagePlaceholderType languagePlaceholderType = ((EnumViewStruct<LanguagePlaceholderType>)cboLanguagePlaceholderType.SelectedItem).Value;
            _projectConfiguration.SetValue<LanguagePlaceholderType>("Export.File", "LanguagePlaceholderType", languagePlaceholderType);
            ColumnNameType columnNameType = ((EnumViewStruct<ColumnNameType>)cboColumnNameType.SelectedItem).Value;
            _projectConfiguration.SetValue<ColumnNameType>("Export.File", "ColumnNameType", columnNameType);
            _projectConfiguration.SetValue<Boolean>("Export.File", "FlattenHierarchy", chkFlattenHierarchy.Checked);

            _projectConfiguration.SetValue<String>("Export.Languages", "SourceLanguage", ((Language)cboSourceLanguage.SelectedItem).Name);
            List<String> list = lstTargetLanguages.CheckedItems.Cast<Object>().Select(item => ((Language)item).Name).ToList();
            _projectConfiguration.SetValue<String>("Export.Languages", "TargetLanguages", list.Any() ? list.Aggregate((joined, item) => joined + ";" + item) : String.Empty);
            list = lstAdditionalLanguages.CheckedItems.Cast<Object>().Select(item => ((Language)item).Name).ToList();
            _projectConfiguration.SetValue<String>("Export.Languages", "AdditionalLanguages", list.Any() ? list.Aggregate((joined, item) => joined + ";" + item) : String.Empty);

            List<String> selectedTextGroups = _projectFile.TextGroups.Where(textGroup => textGroup.Selected).Select(textGroup => textGroup.FullName).ToList();
            _projectConfiguration.SetValue<String>("Export.Options", "SelectedTextGroups", selectedTextGroups.Any() ? selectedTextGroups.Aggregate((joined, item) => joined + ";" + item) : String.Empty);

            _projectConfiguration.SetValue<Boolean>("Export.Options", "ConditionSourceNotEmpty", chkExportConditionSourceNotEmpty.Checked);
            _projectConfiguration.SetValue<Boolean>("Export.Options", "ConditionAll", optExportConditionAll.Checked);
            _projectConfiguration.SetValue<Boolean>("Export.Options", "ConditionEmpty", optExportConditionEmpty.Checked);
            _projectConfiguration.SetValue<Boolean>("Export.Options", "CompareWithTranslationMemory", optExportConditionTranslationMemory.Checked);
        }

        private void SetTranslationMemoryOptions()
        {
            optExportConditionTranslationMemory.Visible = Program.Settings.UseTranslationMemory;
            lblNoTmSupport.Visible = Program.Settings.UseTranslationMemory && _projectFile != null && _projectFile.Tmx == null;
        }

        private void txtImportFile_DoubleClick(Object sender, EventArgs e)
        {
            cmdSearchImportFile.PerformClick();
        }

        private void cmdSearchImportFile_Click(Object sender, EventArgs e)
        {
            Program.Notification.Journalize(JournalizeType.Information, "SearchImportFile");

            if (!String.IsNullOrEmpty(txtImportFile.Text))
            {
                ofdImportFile.InitialDirectory = Path.GetDirectoryName(txtImportFile.Text);
            }
            else if (_projectFile != null)
            {
                ofdImportFile.InitialDirectory = Path.GetDirectoryName(_projectFile.FullFileName);
            }

            if (ofdImportFile.ShowDialog(this) == DialogResult.OK)
            {
                SetImportFileName(ofdImportFile.FileName);
            }
        }

        private void cmdPasteFromClipboard_Click(Object sender, EventArgs e)
        {
            Program.Notification.Journalize(JournalizeType.Information, "PasteFromClipboard");

            try
            {
                txtClipboardData.Text = Clipboard.GetText();
                txtImportFile.Text = String.Empty;

                LoadImportFile(true);

                if (_importFiles != null && _projectFile.DevelopmentLanguage != _importFiles.SourceLanguage)
                {
                    Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgDifferentLanguagesImport", _projectFile.DevelopmentLanguage, _importFiles.SourceLanguage) + TextRes.GetText("MsgUnexpectedResults"), false);
                }
            }
            catch (Exception ex)
            {
                txtClipboardData.Text = String.Empty;

                Program.Notification.Journalize("PasteFromClipboard", ex);
                Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
            }
        }

        private void cmdDeleteClipboardData_Click(Object sender, EventArgs e)
        {
            txtClipboardData.Text = String.Empty;
        }

        private void cmdSelectAllImport_Click(Object sender, EventArgs e)
        {
            SetImportLanguagesSelection(true);
        }

        private void cmdDeselectAllImport_Click(Object sender, EventArgs e)
        {
            SetImportLanguagesSelection(false);
        }

        private void chkImportSourceLanguage_CheckedChanged(Object sender, EventArgs e)
        {
            if (chkImportSourceLanguage.Checked)
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgImportConditionIdenticallyOff"));
                chkImportConditionIdentically.Checked = false;
            }
        }

        private void chkImportConditionIdentically_CheckedChanged(Object sender, EventArgs e)
        {
            if (chkImportConditionIdentically.Checked && chkImportSourceLanguage.Checked)
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgNoImportConditionIdentically"));
                chkImportConditionIdentically.Checked = false;
            }
        }

        private void cmdImport_Click(Object sender, EventArgs e)
        {
            if (CheckImportInput())
            {
                Import();
            }
        }

        private Int32 _tabImportCurrentIndex = 1;

        private void tabImport_SelectedIndexChanged(Object sender, EventArgs e)
        {
            _tabImportCurrentIndex = tabImport.SelectedIndex;
            tpgImportPrevious.ImageIndex = _tabImportCurrentIndex <= 1 ? 1 : 0;
            tpgImportNext.ImageIndex = _tabImportCurrentIndex < 4 ? 2 : 3;
        }

        private void tabImport_Selecting(Object sender, TabControlCancelEventArgs e)
        {
            if (e.Action == TabControlAction.Selecting)
            {
                int selectedIndex = _tabImportCurrentIndex;

                if (e.TabPageIndex == 0)
                {
                    e.Cancel = true;
                    selectedIndex -= 1;
                    if (selectedIndex < 1)
                    {
                        selectedIndex = 1;
                    }
                    _tabImportCurrentIndex = selectedIndex;
                    tmrTab.Start();
                }

                else if (e.TabPageIndex == 5)
                {
                    e.Cancel = true;
                    selectedIndex += 1;
                    if (selectedIndex > 4)
                    {
                        selectedIndex = 4;
                    }
                    _tabImportCurrentIndex = selectedIndex;
                    tmrTab.Start();
                }
            }
        }

        private void lstImportLanguages_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            tmrItemChecked.Start();
        }

        private void InitializeImportComponents()
        {
            ofdImportFile.Filter = TextRes.GetText("filImport");

            toolTip1.SetToolTip(txtImportFile, TextRes.GetText("tipFileSelection"));
            toolTip1.SetToolTip(cmdPasteFromClipboard, TextRes.GetText("tipPasteFromClipboard"));

            chkImportSourceLanguage.Visible = Program.Settings.TreatSourceLanguageAsTargetLanguage;
        }

        private void LoadImportFile(Boolean clipboard)
        {
            Program.Notification.Journalize(JournalizeType.Information, "LoadImportFile");

            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (clipboard)
                {
                    _importFiles = ImportFileCollection.LoadFromText(txtClipboardData.Text);
                }
                else
                {
                    _importFiles = ImportFileCollection.Load(txtImportFile.Text);
                }
                datImportSourceLanguage.Text = _importFiles.SourceLanguage.ToString();
                DisplayImportLanguages();
                CalculateImportStatistics();
                tabImport.SelectedTab = tpgImportLanguages;
            }
            catch (MissingDataException ex)
            {
                txtImportFile.Text = String.Empty;

                Program.Notification.Journalize("LoadImportFile", ex);
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgImportDataError", ex.Message), true);
            }
            catch (MissingColumnException ex)
            {
                txtImportFile.Text = String.Empty;

                Program.Notification.Journalize("LoadImportFile", ex);
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgImportDataError", ex.Message), true);
            }
            catch (MissingTableException ex)
            {
                txtImportFile.Text = String.Empty;

                Program.Notification.Journalize("LoadImportFile", ex);
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgImportDataError", ex.Message), true);
            }
            catch (Exception ex)
            {
                txtImportFile.Text = String.Empty;

                Program.Notification.Journalize("LoadImportFile", ex);
                Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void CalculateImportStatistics()
        {
            lvwImportStatistics.Items.Clear();

            foreach (Language language in _importFiles.TargetLanguages)
            {
                ImportFile importFile = _importFiles[language];
                lvwImportStatistics.Items.Add(new ListViewItem(new[] { String.Empty, Path.GetFileName(importFile.FileName), importFile.TextGroupsCount.ToString(), importFile.Texts.Count.ToString(), language.ToString() }));
            }

            colImpStatImportFile.Width = -1;
            colImpStatTextGroupCount.Width = -2;
            colImpStatTextCount.Width = -2;
            colImpStatLanguage.Width = -1;
        }

        private void DisplayImportLanguages()
        {
            lstImportLanguages.Items.Clear();

            if (_importFiles != null)
            {
                foreach (Language language in _importFiles.TargetLanguages)
                {
                    if (_projectFile == null || _projectFile != null && _projectFile.Languages.Contains(language))
                    {
                        lstImportLanguages.Items.Add(language);
                    }
                }
            }
            SetImportLanguagesSelection(true);
            DisplayImportLanguagesCount();
        }

        private void SetImportLanguagesSelection(Boolean select)
        {
            for (int index = 0; index < lstImportLanguages.Items.Count; index++)
            {
                lstImportLanguages.SetItemChecked(index, select);
            }
        }

        private Boolean CheckImportInput()
        {
            Program.Notification.Journalize(JournalizeType.Information, "CheckImportInput");

            if (String.IsNullOrEmpty(txtProjectFileName.Text))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectProjectFile"));
                tabImport.SelectedTab = tpgImportFile;
                cmdSearchProjectFile.Focus();
                return false;
            }
            if ((File.GetAttributes(txtProjectFileName.Text) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgProjectFileReadOnly"));
                tabImport.SelectedTab = tpgImportFile;
                cmdSearchProjectFile.Focus();
                return false;
            }
            if (String.IsNullOrEmpty(txtImportFile.Text) && String.IsNullOrEmpty(txtClipboardData.Text))
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectImportFile"));
                tabImport.SelectedTab = tpgImportFile;
                cmdSearchImportFile.Focus();
                return false;
            }
            if (lstImportLanguages.CheckedItems.Count == 0 && !chkImportSourceLanguage.Checked)
            {
                Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgSelectImportLanguages"));
                tabImport.SelectedTab = tpgImportLanguages;
                lstImportLanguages.Focus();
                return false;
            }
            return true;
        }

        private void Import()
        {
            Program.Notification.Journalize(JournalizeType.Information, "Import");

            ImportParameters importParameters = new ImportParameters();
            if (optImportConditionAll.Checked)
            {
                importParameters.TextSelection = ImportSelection.AllTexts;
            }
            else if (optImportConditionEmpty.Checked)
            {
                importParameters.TextSelection = ImportSelection.EmptyTexts;
            }
            importParameters.CheckOnIdenticalSourceLanguage = chkImportConditionIdentically.Checked;
            importParameters.CheckTextParameters = chkImportConditionTextParameters.Checked;
            importParameters.TargetLanguages.Clear();

            foreach (Language language in lstImportLanguages.CheckedItems)
            {
                importParameters.TargetLanguages.Add(language);
            }
            if (chkImportSourceLanguage.Checked && !importParameters.TargetLanguages.Contains(_importFiles.SourceLanguage))
            {
                importParameters.TargetLanguages.Add(_importFiles.SourceLanguage);
            }

            foreach (ImportFile importFile in _importFiles)
            {
                importFile.Errors.Clear();
                importFile.TextCounts.Clear();
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                Importer.Import(_projectFile, _importFiles, importParameters);

                Int32 linesCount = _importFiles.Max(importFile => importFile.Texts.Count);
                Int32 totalTextsCount = _importFiles.TotalTextCount;
                Int32 errorsCount = _importFiles.Sum(importFile => importFile.Errors.Count);

                String importSuccessful = TextRes.GetText("MsgImportSuccessful", totalTextsCount, linesCount);
                String importErrors = TextRes.GetText("MsgImportErrors", errorsCount, linesCount);

                if (errorsCount == 0)
                {
                    Program.Notification.Notify(NotifyType.Information, importSuccessful);
                }
                else
                {
                    FErrors.ShowImportErrorDialog(importSuccessful, importErrors, _importFiles);
                }
            }
            catch (Exception ex)
            {
                Program.Notification.Journalize("Import", ex);
                Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void DisplayImportLanguagesCount()
        {
            lblImportLanguagesCount.Text = TextRes.GetText("lblCountOfCount", lstImportLanguages.CheckedItems.Count, lstImportLanguages.Items.Count);
        }

        private void SetImportFileName(String fileName)
        {
            txtImportFile.Text = String.Empty;
            datImportSourceLanguage.Text = String.Empty;
            lstImportLanguages.Items.Clear();
            _importFiles = null;
            lvwImportStatistics.Items.Clear();

            if (File.Exists(fileName))
            {
                try
                {
                    txtImportFile.Text = fileName;
                    txtClipboardData.Text = String.Empty;
                    LoadImportFile(false);

                    if (_importFiles != null && _projectFile.DevelopmentLanguage != _importFiles.SourceLanguage)
                    {
                        Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("MsgDifferentLanguagesImport", _projectFile.DevelopmentLanguage, _importFiles.SourceLanguage) + TextRes.GetText("MsgUnexpectedResults"), false);
                    }
                }
                catch (Exception ex)
                {
                    Program.Notification.Journalize("SearchImportFile", ex);
                    Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
                }
            }
        }

        private void GetImportProjectConfiguration()
        {
            SetImportFileName(_projectConfiguration.GetValue<String>("Import.File", "ImportFile", String.Empty));

            if (Program.Settings.TreatSourceLanguageAsTargetLanguage)
            {
                chkImportSourceLanguage.Checked = _projectConfiguration.GetValue<Boolean>("Import.Options", "ImportSourceLanguage", false);
            }
            optImportConditionAll.Checked = _projectConfiguration.GetValue<Boolean>("Import.Options", "ConditionAll", true);
            optImportConditionEmpty.Checked = _projectConfiguration.GetValue<Boolean>("Import.Options", "ConditionEmpty", false);
            chkImportConditionIdentically.Checked = _projectConfiguration.GetValue<Boolean>("Import.Options", "ConditionIdentically", true);
            chkImportConditionTextParameters.Checked = _projectConfiguration.GetValue<Boolean>("Import.Options", "ConditionTextParameters", true);
        }

        private void SetImportProjectConfiguration()
        {
            if (_projectConfiguration == null)
            {
                return;
            }

            _projectConfiguration.SetValue<String>("Import.File", "ImportFile", txtImportFile.Text);
            _projectConfiguration.SetValue<Boolean>("Import.Options", "ImportSourceLanguage", chkImportSourceLanguage.Checked);
            _projectConfiguration.SetValue<Boolean>("Import.Options", "ConditionAll", optImportConditionAll.Checked);
            _projectConfiguration.SetValue<Boolean>("Import.Options", "ConditionEmpty", optImportConditionEmpty.Checked);
            _projectConfiguration.SetValue<Boolean>("Import.Options", "ConditionIdentically", chkImportConditionIdentically.Checked);
            _projectConfiguration.SetValue<Boolean>("Import.Options", "ConditionTextParameters", chkImportConditionTextParameters.Checked);
        }
    }
}
