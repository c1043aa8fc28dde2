/*
 * Shows the common fields of a bit-block alarm row object on a WinForms property page and writes
 * user edits back into that row. Assigning DataSource stores the row and detaches the change
 * handlers. It then fills the alarm-class list, copies the row's values into the controls and
 * reattaches the handlers. From then on each edit goes straight into the row: name, text and
 * comment are first checked with Global.IsInputAllowed and revert to their previous value when
 * rejected. SaveData, also run whenever focus leaves the page, calls ApplyChanges on the row.
 * Callers can disable or hide individual fields by key with SetControlsDisabled and
 * SetControlsInvisible.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms
{
    #region class Common

    /// <summary>
    /// PropertyPage for the common properties of a bit block alarm.
    /// This class implements the IPropertyDialog interface.
    /// <seealso cref="MelveLor.Development.IPropertyDialog"/>
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        #region private objects

        /// <summary>
        /// private object object of type IDataRowObject
        /// </summary>
        BitBlockAlarmDataRowObject _alarm = null;

        /// <summary>
        /// Priority input. The designer sets it to Int32 with a max-only limit check at 2147483647,
        /// so no minimum is enforced here; TextBoxChanged copies it into _alarm.Priority.
        /// </summary>
        private EditControl txtPriority;
        /// <summary>
        /// Bit number input. The designer sets it to Int32 with a maximum of 31 and at most two
        /// characters; TextBoxChanged copies it into _alarm.BitNo.
        /// </summary>
        private EditControl txtBitNr;
        /// <summary>
        /// Connection to the TextBox txtText
        /// </summary>
        private EditControl txtText;
        /// <summary>
        /// Comment input, checked with Global.IsInputAllowed before it is written to
        /// _alarm.Comment.
        /// </summary>
        private EditControl txtComment;
        /// <summary>
        /// Name input. A value rejected by Global.IsInputAllowed, or one that raises a
        /// ConstraintException on the row, is put back to its previous value.
        /// </summary>
        private EditControl txtName;
        /// <summary>
        /// Connection to the Label lblName
        /// </summary>
        private Label lblName;
        /// <summary>
        /// Connection to the Label lblText
        /// </summary>
        private Label lblText;
        /// <summary>
        /// Connection to the Label lblComment
        /// </summary>
        private Label lblComment;
        /// <summary>
        /// Connection to the ComboBox cboAlarmClass
        /// </summary>
        private ComboBox cboAlarmClass;
        /// <summary>
        /// Connection to the Label lblAlarmClass
        /// </summary>
        private Label lblAlarmClass;
        /// <summary>
        /// Connection to the Label lblBitNr
        /// </summary>
        private Label lblBitNr;
        /// <summary>
        /// Connection to the CheckBox chkEnabled
        /// </summary>
        private CheckBox chkEnabled;
        /// <summary>
        /// Connection to the Button btnText
        /// </summary>
        private Button btnText;
        /// <summary>
        /// Connection to the Label lblPriority
        /// </summary>
        private Label lblPriority;
        /// <summary>
        /// Connection to the HelpProvider
        /// </summary>
        private HelpProvider helpProvider1;
        /// <summary>
        /// Bound to _alarm.LowActive, both when the data source is loaded and through
        /// CheckBoxChanged.
        /// </summary>
        private CheckBox chkLowActive;
        /// <summary>
        /// Connection to the ContainerControl of the Designer
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion private objects

        #region constructors
        /// <summary>
        /// Initializes a new instance of the this Class
        /// </summary>
        public Common()
        {
            // InitializeComponent has to run first, because CreateEvents and InitTagProperties
            // both use the controls it creates.
            InitializeComponent();
            CreateEvents();
            // Replaces the designer's Tag on btnText with txtText, so SelectText can find the
            // control it edits.
            InitTagProperties();
        }

        /// <summary>
        /// Called from Dispose after the designer components are released; handlers are detached
        /// only on an explicit dispose.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// Create the events of the class
        /// </summary>
        private void CreateEvents()
        {
            // Only the text-selection button is wired here; the field change handlers are attached
            // each time a data source is loaded.
            btnText.Click += new System.EventHandler(this.SelectText);
        }
        /// <summary>
        /// Delete the events of the class
        /// </summary>
        private void DeleteEvents()
        {
            btnText.Click -= new System.EventHandler(this.SelectText);
            // In C#, removing a handler that was never added has no effect, so this also works
            // when no alarm was ever loaded.
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Keys are matched exactly and unknown keys are ignored. For example, {"Name","Priority"}
        /// disables txtName and txtPriority. Text and LowActive have no key here.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "Name":
                        txtName.Enabled = false;
                        break;
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "Priority":
                        txtPriority.Enabled = false;
                        break;
                    case "EventItemBitNr":
                        txtBitNr.Enabled = false;
                        break;
                    case "Enabled":
                        chkEnabled.Enabled = false;
                        break;
                    case "AlarmClass":
                        cboAlarmClass.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled, but hides only the input control; its label
        /// stays visible.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "Name":
                        txtName.Visible = false;
                        break;
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "Priority":
                        txtPriority.Visible = false;
                        break;
                    case "EventItemBitNr":
                        txtBitNr.Visible = false;
                        break;
                    case "Enabled":
                        chkEnabled.Visible = false;
                        break;
                    case "AlarmClass":
                        cboAlarmClass.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion constructors

        #region Implementation IPropertyDialog Interface

        /// <summary>
        /// Implement the Interface PropertyDialogBase.Caption
        /// <remarks>
        /// Interface-Doc: Überschrift die in der Group Box zu sehen ist
        /// </remarks>
        /// </summary>
        public string Caption
        {
            get
            {
                // The caption comes from the text resource key "grpStandard" via GetMyText.
                return (GetMyText("grpStandard"));
            }
        }

        /// <summary>
        /// Implement the Interface WriteOnlyPropertyDialogBase.DataSource
        /// <remarks>
        /// Interface-Doc: Ziehordner des Properties Controls
        /// </remarks>
        /// </summary>
        public object DataSource
        {
            set
            {
                // Any value that is not a BitBlockAlarmDataRowObject, null included, gives a null
                // _alarm. The controls then keep whatever they showed before, with no change
                // handlers attached.
                _alarm = value as BitBlockAlarmDataRowObject;
                // Handlers are detached while the controls are filled, so loading an alarm
                // does not write its own values back into the row; they are attached again
                // only at the end, and only for an alarm.
                DeleteGridRefreshEvents();
                if (_alarm != null)
                {
                    // Must come before the combo selection below, because it supplies the combo's
                    // items.
                    InitMe();
                    txtName.Value = CGlobal.GetStringValue(_alarm.Name);
                    // A result of -1 means the ClassID is not among the items, and the current
                    // selection is left as it is.
                    int pos = ComboBoxItemObject.GetComboBoxValue(cboAlarmClass, _alarm.ClassID);
                    if (pos > -1)
                        cboAlarmClass.SelectedIndex = pos;
                    txtText.Value = CGlobal.GetStringValue(_alarm.LocalizedText);
                    // Param names are set after the text so they belong to the new text.
                    txtText.ParamNames = CGlobal.GetStringValue(_alarm.ParamNames);
                    txtBitNr.Value = _alarm.BitNo;
                    txtPriority.Value = _alarm.Priority;
                    txtComment.Value = CGlobal.GetStringValue(_alarm.Comment);
                    chkEnabled.Checked = _alarm.Enabled;
                    chkLowActive.Checked = _alarm.LowActive;
                    // Attached only after every control holds the alarm's values, so loading does
                    // not count as an edit.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Implement the Interface PropertyDialogBase.SaveData
        /// <remarks>
        /// Interface-Doc: Funktion zum Sicherheit der Daten
        /// </remarks>
        /// </summary>
        public void SaveData()
        {
            // Does nothing when no alarm is loaded. The handlers have already written edits into
            // the row, so this only calls ApplyChanges on it.
            if (_alarm != null)
                _alarm.ApplyChanges();
        }
        #endregion Implementation IPropertyDialog Interface

        #region private procedures

        /// <summary>
        /// Init main properties like visible and enabled
        /// </summary>
        private void InitTagProperties()
        {
            this.btnText.Tag = this.txtText;
        }
        /// <summary>
        /// Init other needed properties
        /// </summary>
        private void InitMe()
        {
            // Needs a non-null _alarm, because the item list is read from the alarm's
            // configuration.
            FillAlarmClasses();
        }
        /// <summary>
        /// Helper call function to avoid direct call
        /// </summary>
        /// <param name="name">Key for Text</param>
        /// <returns>Text found</returns>
        private String GetMyText(String name)
        {
            return (base.GetText(name));
        }
        /// <summary>
        /// Helper call function to fill the ComboBox
        /// </summary>
        private void FillAlarmClasses()
        {
            // Items are added only while the combo is empty, so the class list read from the first
            // alarm loaded stays for every later alarm.
            if (this.cboAlarmClass.Items.Count == 0)
                ComboBoxItemObject.FillComboBoxEnums(this.cboAlarmClass, _alarm.Configuration["ClassID"].EnumerationValues.ToArray());
        }

        private void btnType_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Type des Alarms auswählen.");
        }
        private void SelectText(object sender, EventArgs e)
        {
            // This is a hard cast, so any sender that is not a Button throws before the null
            // check.
            Button button = (Button)sender;
            if (button != null && button.Tag != null)
            {
                EditControl editControl = (EditControl)button.Tag;
                var paramNames = editControl.ParamNames;
                // Opens the localized-text dialog with the current text, its parameter names and
                // the control's font. A null result means nothing was chosen, and the control is
                // left unchanged.
                var lt = CommonDialogs.SelectLocalizedText(_alarm.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)editControl.Value, paramNames), editControl.Font);
                if (lt != null)
                {
                    // While the change handlers are attached, these assignments reach the row
                    // through TextBoxChanged and ParamNamesChanged, just like typed input.
                    editControl.Value = lt.Text;
                    editControl.ParamNames = lt.Paramnames;
                }
            }
        }
        private void SelectIntegerItem(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (button != null && button.Tag != null)
            {
                EditControl editControl = (EditControl)button.Tag;
                ItemSelectionDialogSettings setting = new ItemSelectionDialogSettings();
                setting.ItemComplexFilter = ItemComplexFilter.NoComplexItem;
                setting.ItemDataTypeFilter = ItemDataTypeFilter.Int | ItemDataTypeFilter.UInt | ItemDataTypeFilter.SInt | ItemDataTypeFilter.USInt | ItemDataTypeFilter.LongBit;
                setting.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.BITBLOCK | ItemDefinitionTypeFilter.Connected | ItemDefinitionTypeFilter.MemoryOnly | ItemDefinitionTypeFilter.TagItems;

                setting.Item = (string)editControl.Value;
                ItemSelectionDialogSettings i = CommonDialogs.SelectItem(_alarm.Project.Communicator, setting);
                if (i != null) editControl.Value = i.Item;
            }
        }

        /// <summary>
        /// Overridden Implementation of UserControl.OnLeave
        /// </summary>
        /// <param name="e">EventArgs of the Leave-Event</param>
        protected override void OnLeave(EventArgs e)
        {
            // Applies pending row changes every time focus leaves the page, so no separate save
            // step is needed after editing.
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// C# lets a handler be added more than once. The DataSource setter always calls
        /// DeleteGridRefreshEvents before this, which keeps each handler attached at most once.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkLowActive.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.cboAlarmClass.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged += new System.EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriority.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBitNr.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

            // Key-up events are passed on to the navigation helpers and do not change the row.
            cboAlarmClass.KeyUp += new KeyEventHandler(this.CboAlarmClass_KeyUp);
            txtText.KeyUp += new KeyEventHandler(this.TxtText_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkLowActive.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.cboAlarmClass.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged -= new System.EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriority.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBitNr.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            cboAlarmClass.KeyUp -= new KeyEventHandler(this.CboAlarmClass_KeyUp);
            txtText.KeyUp -= new KeyEventHandler(this.TxtText_KeyUp);
        }

        /// <summary>
        /// Finds the field by comparing the sender with each edit control. Name, text and comment
        /// are validated and restored from e.PreviousValue when rejected; bit number and priority
        /// are converted and written without further checks.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl textBox = sender as EditControl;
            if (textBox != null)
            {
                if (textBox == txtName)
                {
                    try
                    {
                        // A ConstraintException from assigning Name, for example when another
                        // alarm in the table already has that name, shows a message and restores
                        // the previous name.
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.Name.ClipboardName, _alarm.Table, textBox.Value, true)) _alarm.Name = (string)textBox.Value;
                        else textBox.Value = (string)e.PreviousValue;
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
                        textBox.Value = (string)e.PreviousValue;
                    }
                }
                else if (textBox == txtText)
                {
                    // The clipboard name used for validating the text depends on the project's
                    // communicator.
                    if (Global.IsInputAllowed(Global.GetTextClipBoardName(_alarm.Project.Communicator), _alarm.Table, textBox.Value, true)) _alarm.LocalizedText = (string)textBox.Value;
                    else textBox.Value = (string)e.PreviousValue;
                }
                else if (textBox == txtComment)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.Comment.ClipboardName, _alarm.Table, textBox.Value, true)) _alarm.Comment = (string)textBox.Value;
                    else textBox.Value = (string)e.PreviousValue;
                }
                else if (textBox == txtBitNr)
                {
                    // Range limits for the bit number and priority come only from the edit
                    // controls' designer settings; the second argument passed to GetNumericValue
                    // is 0.
                    _alarm.BitNo = CGlobal.GetNumericValue(textBox.Value, 0);
                }
                else if (textBox == txtPriority)
                {
                    _alarm.Priority = CGlobal.GetNumericValue(textBox.Value, 0);
                }
            }
        }

        private void ParamNamesChanged(object sender, EventArgs e)
        {
            EditControl textBox = sender as EditControl;
            // Only txtText carries parameter names; they are stored in the row separately from the
            // text itself.
            if (textBox != null && textBox == txtText) _alarm.ParamNames = textBox.ParamNames;
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // Both check boxes share this handler, and the sender decides which row property
                // receives the checked state.
                if (checkBox == chkEnabled) _alarm.Enabled = checkBox.Checked;
                else if (checkBox == chkLowActive) _alarm.LowActive = checkBox.Checked;
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Reads the class ID from the selected combo item, the reverse of the lookup done when
            // the data source is loaded.
            if (comboBox != null && comboBox == cboAlarmClass) _alarm.ClassID = ComboBoxItemObject.GetComboBoxValue(comboBox);
        }

        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key-up is passed on together with the alarm's name, text and parameter names;
            // Global.GoToText decides from the key event what, if anything, to do.
            Global.GoToText(e, _alarm, _alarm.Name, _alarm.LocalizedText, _alarm.ParamNames);
        }

        private void CboAlarmClass_KeyUp(object sender, KeyEventArgs e)
        {
            // Navigation needs a selected class item, and its display text is what is passed on.
            ComboBoxItemObject comboBox = cboAlarmClass.SelectedItem as ComboBoxItemObject;
            if (comboBox != null)
            {
                // Passes the alarm system and event-group node types with the selected class's
                // display text to Global.GoToDefinition.
                Global.GoToDefinition(e, _alarm, SystemTypes.SYSTEM_SD_ALARM, NodeTypes.EVENT_GROUP, string.Empty, comboBox.DisplayText);
            }
        }
        #endregion private procedures

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released first, then DisposeObjects detaches the handlers,
            // and the base class disposes last.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeObjects(disposing);

            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.txtPriority = new MelveLor.Development.EditControl.EditControl();
            this.txtBitNr = new MelveLor.Development.EditControl.EditControl();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboAlarmClass = new System.Windows.Forms.ComboBox();
            this.lblAlarmClass = new System.Windows.Forms.Label();
            this.lblBitNr = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnText = new System.Windows.Forms.Button();
            this.lblPriority = new System.Windows.Forms.Label();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.chkLowActive = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPriority
            // 
            this.txtPriority.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.txtPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MaxOnly;
            this.txtPriority.LimitMax = 2147483647D;
            this.txtPriority.Location = new System.Drawing.Point(105, 95);
            this.txtPriority.MaxLength = 0;
            this.txtPriority.Name = "txtPriority";
            this.txtPriority.Size = new System.Drawing.Size(176, 20);
            this.txtPriority.TabIndex = 12;
            this.txtPriority.Text = "txtPriority";
            // 
            // txtBitNr
            // 
            this.txtBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.txtBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MaxOnly;
            this.txtBitNr.LimitMax = 31D;
            this.txtBitNr.Location = new System.Drawing.Point(105, 26);
            this.txtBitNr.MaxLength = 2;
            this.txtBitNr.Name = "txtBitNr";
            this.txtBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtBitNr.TabIndex = 7;
            this.txtBitNr.Text = "txtBitNr";
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(105, 146);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(397, 20);
            this.txtComment.TabIndex = 16;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(105, 69);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(397, 20);
            this.txtText.TabIndex = 9;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(105, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(397, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(103, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 70);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(103, 16);
            this.lblText.TabIndex = 8;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 147);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(103, 16);
            this.lblComment.TabIndex = 15;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboAlarmClass
            // 
            this.cboAlarmClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAlarmClass.FormattingEnabled = true;
            this.cboAlarmClass.Location = new System.Drawing.Point(105, 120);
            this.cboAlarmClass.Name = "cboAlarmClass";
            this.cboAlarmClass.Size = new System.Drawing.Size(176, 21);
            this.cboAlarmClass.TabIndex = 14;
            // 
            // lblAlarmClass
            // 
            this.lblAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAlarmClass.Location = new System.Drawing.Point(1, 121);
            this.lblAlarmClass.Name = "lblAlarmClass";
            this.lblAlarmClass.Size = new System.Drawing.Size(103, 16);
            this.lblAlarmClass.TabIndex = 13;
            this.lblAlarmClass.Text = "_Meldeklasse";
            this.lblAlarmClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBitNr
            // 
            this.lblBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBitNr.Location = new System.Drawing.Point(1, 29);
            this.lblBitNr.Name = "lblBitNr";
            this.lblBitNr.Size = new System.Drawing.Size(103, 13);
            this.lblBitNr.TabIndex = 6;
            this.lblBitNr.Text = "_BitNr";
            this.lblBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(105, 170);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 17;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnText
            // 
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(505, 69);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 10;
            this.btnText.Tag = "NO";
            // 
            // lblPriority
            // 
            this.lblPriority.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriority.Location = new System.Drawing.Point(1, 96);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(103, 17);
            this.lblPriority.TabIndex = 11;
            this.lblPriority.Text = "_Priorität";
            this.lblPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkLowActive
            // 
            this.chkLowActive.AutoSize = true;
            this.chkLowActive.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkLowActive.Location = new System.Drawing.Point(105, 50);
            this.chkLowActive.Name = "chkLowActive";
            this.chkLowActive.Size = new System.Drawing.Size(70, 17);
            this.chkLowActive.TabIndex = 18;
            this.chkLowActive.Text = "_0-active";
            this.chkLowActive.UseVisualStyleBackColor = true;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkLowActive);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtPriority);
            this.Controls.Add(this.txtBitNr);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.cboAlarmClass);
            this.Controls.Add(this.lblAlarmClass);
            this.Controls.Add(this.lblBitNr);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.lblPriority);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(528, 185);
            ((System.ComponentModel.ISupportInitialize)(this.txtPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code
    }
    #endregion class Common
}
