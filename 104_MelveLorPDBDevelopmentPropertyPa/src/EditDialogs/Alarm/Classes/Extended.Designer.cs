namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.Development.Helper;
    using MelveLor.Development.Restriction;
    using MelveLor.PDB;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


    /// <summary>
    /// Summary description for Extended.
    /// </summary>
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        #region private members

        private AlarmClassesDataRowObject _alarmClass;
        private System.ComponentModel.IContainer components;
        private EditControl txtActiveText;
        private EditControl txtAckInActiveText;
        private EditControl txtActiveAckText;
        private EditControl txtInActiveText;
        private ColorPicker colActiveForeColor;
        private ColorPicker colActiveBackColor;
        private Button btnActiveSymbol;
        private Button btnActiveDeleteSymbol;
        private PictureBox picActiveSymbol;
        private Label lblActiveSymbol;
        private Label lblActiveText;
        private Label lblActiveForeColor;
        private Label lblActiveBackColor;
        private ColorPicker colActiveAckForeColor;
        private ColorPicker colActiveAckBackColor;
        private Button btnActiveAckSymbol;
        private Button btnActiveAckDeleteSymbol;
        private PictureBox picActiveAckSymbol;
        private ColorPicker colInActiveForeColor;
        private ColorPicker colInActiveBackColor;
        private Button btnInActiveSymbol;
        private Button btnInActiveDeleteSymbol;
        private PictureBox picInActiveSymbol;
        private ColorPicker colAckInActiveForeColor;
        private ColorPicker colAckInActiveBackColor;
        private Button btnAckInActiveSymbol;
        private Button btnAckInActiveDeleteSymbol;
        private PictureBox picAckInActiveSymbol;
        private Seperator sepActive;
        private Seperator sepInActive;
        private Seperator sepActiveAck;
        private Seperator sepAckInActive;
        private ColorPicker colClearedForeColor;
        private ColorPicker colClearedBackColor;
        private Button btnClearedSymbol;
        private Button btnClearedDeleteSymbol;
        private PictureBox picClearedSymbol;
        private EditControl txtClearedText;
        private Seperator sepCleared;

        #endregion

        #region constructor/destructor

        public Extended()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            CreateEvents();

            InitTagProperties();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion

        #region private methods

        private void CreateEvents()
        {
            btnActiveSymbol.Click += SelectSymbol;
            btnActiveAckSymbol.Click += SelectSymbol;
            btnInActiveSymbol.Click += SelectSymbol;
            btnAckInActiveSymbol.Click += SelectSymbol;
            btnClearedSymbol.Click += SelectSymbol;
            btnActiveDeleteSymbol.Click += DeleteSymbol;
            btnActiveAckDeleteSymbol.Click += DeleteSymbol;
            btnInActiveDeleteSymbol.Click += DeleteSymbol;
            btnAckInActiveDeleteSymbol.Click += DeleteSymbol;
            btnClearedDeleteSymbol.Click += DeleteSymbol;
        }

        private void DeleteEvents()
        {
            btnActiveSymbol.Click -= SelectSymbol;
            btnActiveAckSymbol.Click -= SelectSymbol;
            btnInActiveSymbol.Click -= SelectSymbol;
            btnAckInActiveSymbol.Click -= SelectSymbol;
            btnClearedSymbol.Click -= SelectSymbol;
            btnActiveDeleteSymbol.Click -= DeleteSymbol;
            btnActiveAckDeleteSymbol.Click -= DeleteSymbol;
            btnInActiveDeleteSymbol.Click -= DeleteSymbol;
            btnAckInActiveDeleteSymbol.Click -= DeleteSymbol;
            btnClearedDeleteSymbol.Click -= DeleteSymbol;

            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "ActiveForeColor":
                        this.colActiveForeColor.Enabled = false;
                        break;
                    case "ActiveAckForeColor":
                        this.colActiveAckForeColor.Enabled = false;
                        break;
                    case "InActiveForeColor":
                        this.colInActiveForeColor.Enabled = false;
                        break;
                    case "AckInActiveForeColor":
                        this.colAckInActiveForeColor.Enabled = false;
                        break;
                    case "ActiveBackColor":
                        this.colActiveBackColor.Enabled = false;
                        break;
                    case "ActiveAckBackColor":
                        this.colActiveAckBackColor.Enabled = false;
                        break;
                    case "InActiveBackColor":
                        this.colInActiveBackColor.Enabled = false;
                        break;
                    case "AckInActiveBackColor":
                        this.colAckInActiveBackColor.Enabled = false;
                        break;
                    case "ActiveSymbol":
                        this.picActiveSymbol.Enabled = false;
                        break;
                    case "ActiveAckSymbol":
                        this.picActiveAckSymbol.Enabled = false;
                        break;
                    case "InActiveSymbol":
                        this.picInActiveSymbol.Enabled = false;
                        break;
                    case "AckInActiveSymbol":
                        this.picAckInActiveSymbol.Enabled = false;
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "ActiveForeColor":
                        this.lblActiveForeColor.Visible = false;
                        this.colActiveForeColor.Visible = false;
                        break;
                    case "ActiveAckForeColor":
                        this.colActiveAckForeColor.Visible = false;
                        break;
                    case "InActiveForeColor":
                        this.colInActiveForeColor.Visible = false;
                        break;
                    case "AckInActiveForeColor":
                        this.colAckInActiveForeColor.Visible = false;
                        break;
                    case "ActiveBackColor":
                        this.lblActiveBackColor.Visible = false;
                        this.colActiveBackColor.Visible = false;
                        break;
                    case "ActiveAckBackColor":
                        this.colActiveAckBackColor.Visible = false;
                        break;
                    case "InActiveBackColor":
                        this.colInActiveBackColor.Visible = false;
                        break;
                    case "AckInActiveBackColor":
                        this.colAckInActiveBackColor.Visible = false;
                        break;
                    case "ActiveSymbol":
                        this.picActiveSymbol.Visible = false;
                        break;
                    case "ActiveAckSymbol":
                        this.picActiveAckSymbol.Visible = false;
                        break;
                    case "InActiveSymbol":
                        this.picInActiveSymbol.Visible = false;
                        break;
                    case "AckInActiveSymbol":
                        this.picAckInActiveSymbol.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region public getter/setter

        /// <summary>
        /// get the Caption of dialog
        /// </summary>
        public string Caption
        {
            get
            {
                return GetText("grpExtended");

            }
        }

        /// <summary>
        /// sets the DataSource of the Dialog
        /// </summary>
        public object DataSource
        {
            set
            {
                _alarmClass = value as AlarmClassesDataRowObject;
                //Don't allow Evenets
                DeleteGridRefreshEvents();

                if (_alarmClass != null)
                {
                    InitMe();

                    colActiveForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrActive);
                    colActiveAckForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrActiveAck);
                    colInActiveForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrInactive);
                    colAckInActiveForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrInactiveAck);
                    colClearedForeColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.FrClrCleared);

                    colActiveBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrActive);
                    colActiveAckBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrActiveAck);
                    colInActiveBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrInactive);
                    colAckInActiveBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrInactiveAck);
                    colClearedBackColor.Value = System.Drawing.ColorTranslator.FromWin32(_alarmClass.BkClrCleared);

                    //Set the Image
                    SetAcknowledgeImage(picActiveSymbol, _alarmClass.IconActive);
                    SetAcknowledgeImage(picActiveAckSymbol, _alarmClass.IconActiveAck);
                    SetAcknowledgeImage(picInActiveSymbol, _alarmClass.IconInactive);
                    SetAcknowledgeImage(picAckInActiveSymbol, _alarmClass.IconInactiveAck);
                    SetAcknowledgeImage(picClearedSymbol, _alarmClass.IconCleared);

                    //set the text
                    txtActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextActive);
                    txtActiveAckText.Value = CGlobal.GetStringValue(_alarmClass.TextActiveAck);
                    txtAckInActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextInActiveAck);
                    txtInActiveText.Value = CGlobal.GetStringValue(_alarmClass.TextInActive);
                    txtClearedText.Value = CGlobal.GetStringValue(_alarmClass.TextCleared);

                    RestrictionSetParameter();

                    CreateGridRefreshEvents();
                }
            }
        }

        #endregion

        #region public method

        public void SaveData()
        {
            if (_alarmClass != null)
                _alarmClass.ApplyChanges();
        }

        #endregion

        #region Private methods

        private void InitTagProperties()
        {
            btnActiveSymbol.Tag = picActiveSymbol;
            btnActiveDeleteSymbol.Tag = picActiveSymbol;

            btnActiveAckSymbol.Tag = picActiveAckSymbol;
            btnActiveAckDeleteSymbol.Tag = picActiveAckSymbol;

            btnInActiveSymbol.Tag = picInActiveSymbol;
            btnInActiveDeleteSymbol.Tag = picInActiveSymbol;

            btnAckInActiveSymbol.Tag = picAckInActiveSymbol;
            btnAckInActiveDeleteSymbol.Tag = picAckInActiveSymbol;

            btnClearedSymbol.Tag = picClearedSymbol;
            btnClearedDeleteSymbol.Tag = picClearedSymbol;
        }

        /// <summary>
        /// Init the Control
        /// </summary>
        private void InitMe()
        {
        }

        /// <summary>
        /// sets the Image of the Boxelement
        /// </summary>
        private void SetAcknowledgeImage(PictureBox pic, byte[] byteArray)
        {
            if (pic != null)
            {
                pic.Image = CEditDialogs.GetImageFromByteArray(byteArray);
            }
        }

        /// <summary>
        /// Query the Localssystem Browser for Symbol Paths
        /// </summary>
        private void SelectSymbol(object sender, EventArgs e)
        {

            byte[] byteArray = CEditDialogs.ShowFileToByteArrayDialog();

            //If null just user pressed cancel
            if (byteArray != null)
            {
                Button btnSender = sender as Button;
                if (btnSender != null && btnSender.Tag != null)
                {
                    PictureBox pic = (PictureBox)btnSender.Tag;
                    pic.Image = CEditDialogs.GetImageFromByteArray(byteArray);

                    //Refresh Class
                    SymbolHasChanged(pic, byteArray);
                }
            }
        }

        private void DeleteSymbol(object sender, EventArgs e)
        {
            Button btnSender = (Button)sender;

            if (btnSender != null & btnSender.Tag != null)
            {
                PictureBox pic = (PictureBox)btnSender.Tag;
                pic.Image = null;
                pic.Tag = null;

                //Refresh Class
                SymbolHasChanged(pic, null);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            SaveData();

            base.OnLeave(e);
        }

        #region GridRefreshMethods

        private void CreateGridRefreshEvents()
        {
            colAckInActiveBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colAckInActiveForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colActiveAckBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colActiveAckForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colActiveBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colActiveForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colInActiveBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colInActiveForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colClearedBackColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            colClearedForeColor.ColorChanged += new EventHandler(this.ColorHasChanged);
            txtAckInActiveText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtActiveAckText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtActiveText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtInActiveText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtClearedText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtActiveText.KeyUp += new KeyEventHandler(this.TxtText_KeyUp);
            txtActiveAckText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
            txtInActiveText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
            txtAckInActiveText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            colAckInActiveBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colAckInActiveForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colActiveAckBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colActiveAckForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colActiveBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colActiveForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colInActiveBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colInActiveForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colClearedBackColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            colClearedForeColor.ColorChanged -= new EventHandler(this.ColorHasChanged);
            txtAckInActiveText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtActiveAckText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtActiveText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtInActiveText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtClearedText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtActiveText.KeyUp -= new KeyEventHandler(this.TxtText_KeyUp);
            txtActiveAckText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
            txtInActiveText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
            txtAckInActiveText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {

            EditControl ecSender = sender as EditControl;

            if (ecSender != null)
            {
                if (ecSender == txtAckInActiveText)
                    _alarmClass.TextInActiveAck = (string)ecSender.Value;
                else if (ecSender == txtActiveAckText)
                    _alarmClass.TextActiveAck = (string)ecSender.Value;
                else if (ecSender == txtActiveText)
                    _alarmClass.TextActive = (string)ecSender.Value;
                else if (ecSender == txtInActiveText)
                    _alarmClass.TextInActive = (string)ecSender.Value;
                else if (ecSender == txtClearedText)
                    _alarmClass.TextCleared = (string)ecSender.Value;
            }
        }

        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToText(e, _alarmClass, _alarmClass.Name, _alarmClass.Text, _alarmClass.ParamNames);
        }

        private void ColorHasChanged(object sender, EventArgs e)
        {
            ColorPicker cp = (ColorPicker)sender;

            if (cp == colActiveForeColor)
                _alarmClass.FrClrActive = System.Drawing.ColorTranslator.ToWin32(colActiveForeColor.Value);
            if (cp == colActiveAckForeColor)
                _alarmClass.FrClrActiveAck = System.Drawing.ColorTranslator.ToWin32(colActiveAckForeColor.Value);
            if (cp == colInActiveForeColor)
                _alarmClass.FrClrInactive = System.Drawing.ColorTranslator.ToWin32(colInActiveForeColor.Value);
            if (cp == colAckInActiveForeColor)
                _alarmClass.FrClrInactiveAck = System.Drawing.ColorTranslator.ToWin32(colAckInActiveForeColor.Value);
            if (cp == colClearedForeColor)
                _alarmClass.FrClrCleared = System.Drawing.ColorTranslator.ToWin32(colClearedForeColor.Value);

            if (cp == colActiveBackColor)
                _alarmClass.BkClrActive = System.Drawing.ColorTranslator.ToWin32(colActiveBackColor.Value);
            if (cp == colActiveAckBackColor)
                _alarmClass.BkClrActiveAck = System.Drawing.ColorTranslator.ToWin32(colActiveAckBackColor.Value);
            if (cp == colInActiveBackColor)
                _alarmClass.BkClrInactive = System.Drawing.ColorTranslator.ToWin32(colInActiveBackColor.Value);
            if (cp == colAckInActiveBackColor)
                _alarmClass.BkClrInactiveAck = System.Drawing.ColorTranslator.ToWin32(colAckInActiveBackColor.Value);
            if (cp == colClearedBackColor)
                _alarmClass.BkClrCleared = System.Drawing.ColorTranslator.ToWin32(colClearedBackColor.Value);
        }

        private void SymbolHasChanged(PictureBox picturebox, byte[] byteArray)
        {
            if (picturebox == picAckInActiveSymbol)
                _alarmClass.IconInactiveAck = byteArray;
            else if (picturebox == picActiveAckSymbol)
                _alarmClass.IconActiveAck = byteArray;
            else if (picturebox == picActiveSymbol)
                _alarmClass.IconActive = byteArray;
            else if (picturebox == picInActiveSymbol)
                _alarmClass.IconInactive = byteArray;
            else if (picturebox == picClearedSymbol)
                _alarmClass.IconCleared = byteArray;
        }


        private void RestrictionSetParameter()
        {

            RestrictionHelper mHelper = RestrictionHelper.GetRestrictionHelper(_alarmClass.Project.Communicator);

            if (mHelper != null)
            {
                Parameter parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.StatusTextActive.ClipboardName);
                if (parTemp != null && txtActiveText.ReadOnly == false)
                {
                    txtActiveText.ReadOnly = !parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.StatusTextActiveAcknowledge.ClipboardName);
                if (parTemp != null && txtActiveAckText.ReadOnly == false)
                {
                    txtActiveAckText.ReadOnly = !parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.StatusTextInActive.ClipboardName);
                if (parTemp != null && txtInActiveText.ReadOnly == false)
                {
                    txtInActiveText.ReadOnly = !parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.StatusTextInActiveAcknowledge.ClipboardName);
                if (parTemp != null && txtAckInActiveText.ReadOnly == false)
                {
                    txtAckInActiveText.ReadOnly = !parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.StatusTextCleared.ClipboardName);
                if (parTemp != null && txtClearedText.ReadOnly == false)
                {
                    txtClearedText.ReadOnly = !parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.IconActive.ClipboardName);
                if (parTemp != null)
                {
                    if (btnActiveSymbol.Enabled == true)
                        btnActiveSymbol.Enabled = parTemp.Enabled;
                    if (btnActiveDeleteSymbol.Enabled == true)
                        btnActiveDeleteSymbol.Enabled = parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.IconActiveAcknowledge.ClipboardName);
                if (parTemp != null)
                {
                    if (btnActiveAckSymbol.Enabled == true)
                        btnActiveAckSymbol.Enabled = parTemp.Enabled;
                    if (btnActiveAckDeleteSymbol.Enabled == true)
                        btnActiveAckDeleteSymbol.Enabled = parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.IconInActive.ClipboardName);
                if (parTemp != null)
                {
                    if (btnInActiveSymbol.Enabled == true)
                        btnInActiveSymbol.Enabled = parTemp.Enabled;
                    if (btnInActiveDeleteSymbol.Enabled == true)
                        btnInActiveDeleteSymbol.Enabled = parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.IconInActiveAcknowledge.ClipboardName);
                if (parTemp != null)
                {
                    if (btnAckInActiveSymbol.Enabled == true)
                        btnAckInActiveSymbol.Enabled = parTemp.Enabled;
                    if (btnAckInActiveDeleteSymbol.Enabled == true)
                        btnAckInActiveDeleteSymbol.Enabled = parTemp.Enabled;
                }
                parTemp = mHelper.GetItemParameter(SystemTypes.PDB, NodeTypes.AlarmClasses, PDBNamesHelper.Instance.AlarmSystem.AlarmClass.IconCleared.ClipboardName);
                if (parTemp != null)
                {
                    if (btnClearedSymbol.Enabled == true)
                        btnClearedSymbol.Enabled = parTemp.Enabled;
                    if (btnClearedDeleteSymbol.Enabled == true)
                        btnClearedDeleteSymbol.Enabled = parTemp.Enabled;
                }
            }
        }

        #endregion

        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Extended));
            this.colActiveForeColor = new MelveLor.Development.ColorPicker();
            this.colActiveBackColor = new MelveLor.Development.ColorPicker();
            this.lblActiveSymbol = new System.Windows.Forms.Label();
            this.lblActiveText = new System.Windows.Forms.Label();
            this.txtActiveText = new MelveLor.Development.EditControl.EditControl();
            this.lblActiveForeColor = new System.Windows.Forms.Label();
            this.lblActiveBackColor = new System.Windows.Forms.Label();
            this.colActiveAckForeColor = new MelveLor.Development.ColorPicker();
            this.colActiveAckBackColor = new MelveLor.Development.ColorPicker();
            this.txtActiveAckText = new MelveLor.Development.EditControl.EditControl();
            this.colInActiveForeColor = new MelveLor.Development.ColorPicker();
            this.colInActiveBackColor = new MelveLor.Development.ColorPicker();
            this.txtInActiveText = new MelveLor.Development.EditControl.EditControl();
            this.colAckInActiveForeColor = new MelveLor.Development.ColorPicker();
            this.colAckInActiveBackColor = new MelveLor.Development.ColorPicker();
            this.txtAckInActiveText = new MelveLor.Development.EditControl.EditControl();
            this.sepAckInActive = new MelveLor.Development.Seperator();
            this.sepActiveAck = new MelveLor.Development.Seperator();
            this.sepInActive = new MelveLor.Development.Seperator();
            this.sepActive = new MelveLor.Development.Seperator();
            this.colClearedForeColor = new MelveLor.Development.ColorPicker();
            this.colClearedBackColor = new MelveLor.Development.ColorPicker();
            this.txtClearedText = new MelveLor.Development.EditControl.EditControl();
            this.sepCleared = new MelveLor.Development.Seperator();
            this.btnClearedDeleteSymbol = new System.Windows.Forms.Button();
            this.btnClearedSymbol = new System.Windows.Forms.Button();
            this.picClearedSymbol = new System.Windows.Forms.PictureBox();
            this.btnAckInActiveSymbol = new System.Windows.Forms.Button();
            this.btnAckInActiveDeleteSymbol = new System.Windows.Forms.Button();
            this.picAckInActiveSymbol = new System.Windows.Forms.PictureBox();
            this.btnInActiveSymbol = new System.Windows.Forms.Button();
            this.btnInActiveDeleteSymbol = new System.Windows.Forms.Button();
            this.picInActiveSymbol = new System.Windows.Forms.PictureBox();
            this.btnActiveAckSymbol = new System.Windows.Forms.Button();
            this.btnActiveAckDeleteSymbol = new System.Windows.Forms.Button();
            this.picActiveAckSymbol = new System.Windows.Forms.PictureBox();
            this.btnActiveSymbol = new System.Windows.Forms.Button();
            this.btnActiveDeleteSymbol = new System.Windows.Forms.Button();
            this.picActiveSymbol = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveAckText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInActiveText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAckInActiveText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtClearedText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClearedSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAckInActiveSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInActiveSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picActiveAckSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picActiveSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // colActiveForeColor
            // 
            this.colActiveForeColor.Location = new System.Drawing.Point(540, 21);
            this.colActiveForeColor.Name = "colActiveForeColor";
            this.colActiveForeColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveForeColor.TabIndex = 9;
            this.colActiveForeColor.Value = System.Drawing.Color.Black;
            // 
            // colActiveBackColor
            // 
            this.colActiveBackColor.Location = new System.Drawing.Point(373, 21);
            this.colActiveBackColor.Name = "colActiveBackColor";
            this.colActiveBackColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveBackColor.TabIndex = 8;
            this.colActiveBackColor.Value = System.Drawing.Color.Red;
            // 
            // lblActiveSymbol
            // 
            this.lblActiveSymbol.AutoSize = true;
            this.lblActiveSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveSymbol.Location = new System.Drawing.Point(256, 3);
            this.lblActiveSymbol.Name = "lblActiveSymbol";
            this.lblActiveSymbol.Size = new System.Drawing.Size(47, 13);
            this.lblActiveSymbol.TabIndex = 1;
            this.lblActiveSymbol.Text = "_Symbol";
            this.lblActiveSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveText
            // 
            this.lblActiveText.AutoSize = true;
            this.lblActiveText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveText.Location = new System.Drawing.Point(140, 3);
            this.lblActiveText.Name = "lblActiveText";
            this.lblActiveText.Size = new System.Drawing.Size(34, 13);
            this.lblActiveText.TabIndex = 0;
            this.lblActiveText.Text = "_Text";
            this.lblActiveText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActiveText
            // 
            this.txtActiveText.LimitMax = 255D;
            this.txtActiveText.Location = new System.Drawing.Point(143, 23);
            this.txtActiveText.Name = "txtActiveText";
            this.txtActiveText.Size = new System.Drawing.Size(80, 20);
            this.txtActiveText.TabIndex = 5;
            this.txtActiveText.Text = "txtActiveText";
            // 
            // lblActiveForeColor
            // 
            this.lblActiveForeColor.AutoSize = true;
            this.lblActiveForeColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveForeColor.Location = new System.Drawing.Point(537, 3);
            this.lblActiveForeColor.Name = "lblActiveForeColor";
            this.lblActiveForeColor.Size = new System.Drawing.Size(95, 13);
            this.lblActiveForeColor.TabIndex = 3;
            this.lblActiveForeColor.Text = "_Vordergrundfarbe";
            this.lblActiveForeColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveBackColor
            // 
            this.lblActiveBackColor.AutoSize = true;
            this.lblActiveBackColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblActiveBackColor.Location = new System.Drawing.Point(370, 3);
            this.lblActiveBackColor.Name = "lblActiveBackColor";
            this.lblActiveBackColor.Size = new System.Drawing.Size(86, 13);
            this.lblActiveBackColor.TabIndex = 2;
            this.lblActiveBackColor.Text = "_Hintergrudfarbe";
            this.lblActiveBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colActiveAckForeColor
            // 
            this.colActiveAckForeColor.Location = new System.Drawing.Point(540, 88);
            this.colActiveAckForeColor.Name = "colActiveAckForeColor";
            this.colActiveAckForeColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveAckForeColor.TabIndex = 21;
            this.colActiveAckForeColor.Value = System.Drawing.Color.Black;
            // 
            // colActiveAckBackColor
            // 
            this.colActiveAckBackColor.Location = new System.Drawing.Point(373, 88);
            this.colActiveAckBackColor.Name = "colActiveAckBackColor";
            this.colActiveAckBackColor.Size = new System.Drawing.Size(130, 23);
            this.colActiveAckBackColor.TabIndex = 20;
            this.colActiveAckBackColor.Value = System.Drawing.Color.Yellow;
            // 
            // txtActiveAckText
            // 
            this.txtActiveAckText.LimitMax = 255D;
            this.txtActiveAckText.Location = new System.Drawing.Point(143, 89);
            this.txtActiveAckText.Name = "txtActiveAckText";
            this.txtActiveAckText.Size = new System.Drawing.Size(80, 20);
            this.txtActiveAckText.TabIndex = 17;
            this.txtActiveAckText.Text = "txtActiveAckText";
            // 
            // colInActiveForeColor
            // 
            this.colInActiveForeColor.Location = new System.Drawing.Point(540, 54);
            this.colInActiveForeColor.Name = "colInActiveForeColor";
            this.colInActiveForeColor.Size = new System.Drawing.Size(130, 23);
            this.colInActiveForeColor.TabIndex = 15;
            this.colInActiveForeColor.Value = System.Drawing.Color.Black;
            // 
            // colInActiveBackColor
            // 
            this.colInActiveBackColor.Location = new System.Drawing.Point(373, 55);
            this.colInActiveBackColor.Name = "colInActiveBackColor";
            this.colInActiveBackColor.Size = new System.Drawing.Size(130, 23);
            this.colInActiveBackColor.TabIndex = 14;
            this.colInActiveBackColor.Value = System.Drawing.Color.Lime;
            // 
            // txtInActiveText
            // 
            this.txtInActiveText.LimitMax = 255D;
            this.txtInActiveText.Location = new System.Drawing.Point(143, 56);
            this.txtInActiveText.Name = "txtInActiveText";
            this.txtInActiveText.Size = new System.Drawing.Size(80, 20);
            this.txtInActiveText.TabIndex = 11;
            this.txtInActiveText.Text = "txtInActiveText";
            // 
            // colAckInActiveForeColor
            // 
            this.colAckInActiveForeColor.Location = new System.Drawing.Point(540, 121);
            this.colAckInActiveForeColor.Name = "colAckInActiveForeColor";
            this.colAckInActiveForeColor.Size = new System.Drawing.Size(130, 23);
            this.colAckInActiveForeColor.TabIndex = 27;
            this.colAckInActiveForeColor.Value = System.Drawing.Color.Black;
            // 
            // colAckInActiveBackColor
            // 
            this.colAckInActiveBackColor.Location = new System.Drawing.Point(373, 121);
            this.colAckInActiveBackColor.Name = "colAckInActiveBackColor";
            this.colAckInActiveBackColor.Size = new System.Drawing.Size(130, 23);
            this.colAckInActiveBackColor.TabIndex = 26;
            this.colAckInActiveBackColor.Value = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            // 
            // txtAckInActiveText
            // 
            this.txtAckInActiveText.LimitMax = 255D;
            this.txtAckInActiveText.Location = new System.Drawing.Point(143, 123);
            this.txtAckInActiveText.Name = "txtAckInActiveText";
            this.txtAckInActiveText.Size = new System.Drawing.Size(80, 20);
            this.txtAckInActiveText.TabIndex = 23;
            this.txtAckInActiveText.Text = "txtAckInActiveText";
            // 
            // sepAckInActive
            // 
            this.sepAckInActive.Location = new System.Drawing.Point(5, 126);
            this.sepAckInActive.Name = "sepAckInActive";
            this.sepAckInActive.Size = new System.Drawing.Size(638, 13);
            this.sepAckInActive.TabIndex = 22;
            this.sepAckInActive.Text = "_AcknowledgeInActive";
            // 
            // sepActiveAck
            // 
            this.sepActiveAck.Location = new System.Drawing.Point(5, 92);
            this.sepActiveAck.Name = "sepActiveAck";
            this.sepActiveAck.Size = new System.Drawing.Size(638, 13);
            this.sepActiveAck.TabIndex = 16;
            this.sepActiveAck.Text = "_ActiveAcknowledge";
            // 
            // sepInActive
            // 
            this.sepInActive.Location = new System.Drawing.Point(5, 58);
            this.sepInActive.Name = "sepInActive";
            this.sepInActive.Size = new System.Drawing.Size(638, 13);
            this.sepInActive.TabIndex = 10;
            this.sepInActive.Text = "_InActive";
            // 
            // sepActive
            // 
            this.sepActive.Location = new System.Drawing.Point(5, 25);
            this.sepActive.Name = "sepActive";
            this.sepActive.Size = new System.Drawing.Size(638, 13);
            this.sepActive.TabIndex = 4;
            this.sepActive.Text = "_Active";
            // 
            // colClearedForeColor
            // 
            this.colClearedForeColor.Location = new System.Drawing.Point(540, 155);
            this.colClearedForeColor.Name = "colClearedForeColor";
            this.colClearedForeColor.Size = new System.Drawing.Size(130, 23);
            this.colClearedForeColor.TabIndex = 33;
            this.colClearedForeColor.Value = System.Drawing.Color.Black;
            // 
            // colClearedBackColor
            // 
            this.colClearedBackColor.Location = new System.Drawing.Point(373, 155);
            this.colClearedBackColor.Name = "colClearedBackColor";
            this.colClearedBackColor.Size = new System.Drawing.Size(130, 23);
            this.colClearedBackColor.TabIndex = 32;
            this.colClearedBackColor.Value = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            // 
            // txtClearedText
            // 
            this.txtClearedText.LimitMax = 255D;
            this.txtClearedText.Location = new System.Drawing.Point(143, 157);
            this.txtClearedText.Name = "txtClearedText";
            this.txtClearedText.Size = new System.Drawing.Size(80, 20);
            this.txtClearedText.TabIndex = 29;
            this.txtClearedText.Text = "txtClearedText";
            // 
            // sepCleared
            // 
            this.sepCleared.Location = new System.Drawing.Point(5, 159);
            this.sepCleared.Name = "sepCleared";
            this.sepCleared.Size = new System.Drawing.Size(638, 13);
            this.sepCleared.TabIndex = 28;
            this.sepCleared.Text = "_Cleared";
            // 
            // btnClearedDeleteSymbol
            // 
            this.btnClearedDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_Cleared;
            this.btnClearedDeleteSymbol.Location = new System.Drawing.Point(309, 156);
            this.btnClearedDeleteSymbol.Name = "btnClearedDeleteSymbol";
            this.btnClearedDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnClearedDeleteSymbol.TabIndex = 31;
            this.btnClearedDeleteSymbol.Tag = "NO";
            // 
            // btnClearedSymbol
            // 
            this.btnClearedSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnClearedSymbol.Image")));
            this.btnClearedSymbol.Location = new System.Drawing.Point(283, 155);
            this.btnClearedSymbol.Name = "btnClearedSymbol";
            this.btnClearedSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnClearedSymbol.TabIndex = 30;
            this.btnClearedSymbol.Tag = "NO";
            // 
            // picClearedSymbol
            // 
            this.picClearedSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picClearedSymbol.Location = new System.Drawing.Point(259, 156);
            this.picClearedSymbol.Name = "picClearedSymbol";
            this.picClearedSymbol.Size = new System.Drawing.Size(20, 19);
            this.picClearedSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picClearedSymbol.TabIndex = 127;
            this.picClearedSymbol.TabStop = false;
            // 
            // btnAckInActiveSymbol
            // 
            this.btnAckInActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnAckInActiveSymbol.Image")));
            this.btnAckInActiveSymbol.Location = new System.Drawing.Point(283, 121);
            this.btnAckInActiveSymbol.Name = "btnAckInActiveSymbol";
            this.btnAckInActiveSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnAckInActiveSymbol.TabIndex = 24;
            this.btnAckInActiveSymbol.Tag = "NO";
            // 
            // btnAckInActiveDeleteSymbol
            // 
            this.btnAckInActiveDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_AckInActive;
            this.btnAckInActiveDeleteSymbol.Location = new System.Drawing.Point(309, 122);
            this.btnAckInActiveDeleteSymbol.Name = "btnAckInActiveDeleteSymbol";
            this.btnAckInActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnAckInActiveDeleteSymbol.TabIndex = 25;
            this.btnAckInActiveDeleteSymbol.Tag = "NO";
            // 
            // picAckInActiveSymbol
            // 
            this.picAckInActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAckInActiveSymbol.Location = new System.Drawing.Point(259, 122);
            this.picAckInActiveSymbol.Name = "picAckInActiveSymbol";
            this.picAckInActiveSymbol.Size = new System.Drawing.Size(20, 19);
            this.picAckInActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAckInActiveSymbol.TabIndex = 116;
            this.picAckInActiveSymbol.TabStop = false;
            // 
            // btnInActiveSymbol
            // 
            this.btnInActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnInActiveSymbol.Image")));
            this.btnInActiveSymbol.Location = new System.Drawing.Point(283, 55);
            this.btnInActiveSymbol.Name = "btnInActiveSymbol";
            this.btnInActiveSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnInActiveSymbol.TabIndex = 12;
            this.btnInActiveSymbol.Tag = "NO";
            // 
            // btnInActiveDeleteSymbol
            // 
            this.btnInActiveDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_InActive;
            this.btnInActiveDeleteSymbol.Location = new System.Drawing.Point(309, 56);
            this.btnInActiveDeleteSymbol.Name = "btnInActiveDeleteSymbol";
            this.btnInActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnInActiveDeleteSymbol.TabIndex = 13;
            this.btnInActiveDeleteSymbol.Tag = "NO";
            // 
            // picInActiveSymbol
            // 
            this.picInActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picInActiveSymbol.Location = new System.Drawing.Point(259, 56);
            this.picInActiveSymbol.Name = "picInActiveSymbol";
            this.picInActiveSymbol.Size = new System.Drawing.Size(20, 19);
            this.picInActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picInActiveSymbol.TabIndex = 106;
            this.picInActiveSymbol.TabStop = false;
            // 
            // btnActiveAckSymbol
            // 
            this.btnActiveAckSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveAckSymbol.Image")));
            this.btnActiveAckSymbol.Location = new System.Drawing.Point(283, 89);
            this.btnActiveAckSymbol.Name = "btnActiveAckSymbol";
            this.btnActiveAckSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnActiveAckSymbol.TabIndex = 18;
            this.btnActiveAckSymbol.Tag = "NO";
            // 
            // btnActiveAckDeleteSymbol
            // 
            this.btnActiveAckDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_ActiveAck;
            this.btnActiveAckDeleteSymbol.Location = new System.Drawing.Point(309, 89);
            this.btnActiveAckDeleteSymbol.Name = "btnActiveAckDeleteSymbol";
            this.btnActiveAckDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnActiveAckDeleteSymbol.TabIndex = 19;
            this.btnActiveAckDeleteSymbol.Tag = "NO";
            // 
            // picActiveAckSymbol
            // 
            this.picActiveAckSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picActiveAckSymbol.Location = new System.Drawing.Point(259, 90);
            this.picActiveAckSymbol.Name = "picActiveAckSymbol";
            this.picActiveAckSymbol.Size = new System.Drawing.Size(20, 19);
            this.picActiveAckSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picActiveAckSymbol.TabIndex = 96;
            this.picActiveAckSymbol.TabStop = false;
            // 
            // btnActiveSymbol
            // 
            this.btnActiveSymbol.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveSymbol.Image")));
            this.btnActiveSymbol.Location = new System.Drawing.Point(283, 21);
            this.btnActiveSymbol.Name = "btnActiveSymbol";
            this.btnActiveSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnActiveSymbol.TabIndex = 6;
            this.btnActiveSymbol.Tag = "NO";
            // 
            // btnActiveDeleteSymbol
            // 
            this.btnActiveDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Alarm_Active;
            this.btnActiveDeleteSymbol.Location = new System.Drawing.Point(309, 21);
            this.btnActiveDeleteSymbol.Name = "btnActiveDeleteSymbol";
            this.btnActiveDeleteSymbol.Size = new System.Drawing.Size(25, 21);
            this.btnActiveDeleteSymbol.TabIndex = 7;
            this.btnActiveDeleteSymbol.Tag = "NO";
            // 
            // picActiveSymbol
            // 
            this.picActiveSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picActiveSymbol.Location = new System.Drawing.Point(259, 22);
            this.picActiveSymbol.Name = "picActiveSymbol";
            this.picActiveSymbol.Size = new System.Drawing.Size(20, 19);
            this.picActiveSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picActiveSymbol.TabIndex = 90;
            this.picActiveSymbol.TabStop = false;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.colClearedForeColor);
            this.Controls.Add(this.colClearedBackColor);
            this.Controls.Add(this.btnClearedSymbol);
            this.Controls.Add(this.btnClearedDeleteSymbol);
            this.Controls.Add(this.picClearedSymbol);
            this.Controls.Add(this.txtClearedText);
            this.Controls.Add(this.colAckInActiveForeColor);
            this.Controls.Add(this.colAckInActiveBackColor);
            this.Controls.Add(this.btnAckInActiveSymbol);
            this.Controls.Add(this.btnAckInActiveDeleteSymbol);
            this.Controls.Add(this.picAckInActiveSymbol);
            this.Controls.Add(this.txtAckInActiveText);
            this.Controls.Add(this.colInActiveForeColor);
            this.Controls.Add(this.colInActiveBackColor);
            this.Controls.Add(this.btnInActiveSymbol);
            this.Controls.Add(this.btnInActiveDeleteSymbol);
            this.Controls.Add(this.picInActiveSymbol);
            this.Controls.Add(this.txtInActiveText);
            this.Controls.Add(this.colActiveAckForeColor);
            this.Controls.Add(this.colActiveAckBackColor);
            this.Controls.Add(this.btnActiveAckSymbol);
            this.Controls.Add(this.btnActiveAckDeleteSymbol);
            this.Controls.Add(this.picActiveAckSymbol);
            this.Controls.Add(this.txtActiveAckText);
            this.Controls.Add(this.colActiveForeColor);
            this.Controls.Add(this.colActiveBackColor);
            this.Controls.Add(this.btnActiveSymbol);
            this.Controls.Add(this.btnActiveDeleteSymbol);
            this.Controls.Add(this.picActiveSymbol);
            this.Controls.Add(this.txtActiveText);
            this.Controls.Add(this.lblActiveForeColor);
            this.Controls.Add(this.sepCleared);
            this.Controls.Add(this.lblActiveSymbol);
            this.Controls.Add(this.lblActiveBackColor);
            this.Controls.Add(this.sepAckInActive);
            this.Controls.Add(this.sepActiveAck);
            this.Controls.Add(this.lblActiveText);
            this.Controls.Add(this.sepInActive);
            this.Controls.Add(this.sepActive);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(676, 185);
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveAckText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInActiveText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAckInActiveText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtClearedText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClearedSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAckInActiveSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInActiveSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picActiveAckSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picActiveSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
