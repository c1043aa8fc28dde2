/*
 * Edits one bit-block alarm row in a user control that sits inside a property dialog. Setting
 * DataSource copies the row's values into the controls. Change handlers then write each edit
 * straight back into the row object, and SaveData, also run when focus leaves the control, commits
 * the edits with ApplyChanges. The write-back handlers are detached while the controls are filled
 * and reattached afterwards, so loading never echoes values back into the row. The button beside
 * the text field opens a localized-text picker, and callers can disable or hide single fields by
 * name.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms {
    using System;
    using System.Data;
    using System.Windows.Forms;
    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.Development.Selection.Dialogs;
    using PropertyPages.PropertyObjects;

    /// <summary>
    ///  Dialog für einen Bit Alarm bearbeiten.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog {
        #region Members

        /// <summary>
        ///  bearbeiteter Alarm.
        /// </summary>
        private BitBlockAlarmDataRowObject _alarm;

        #endregion Members

        #region Constructor

        /// <summary>
        ///  Konstruktor.
        /// </summary>
        public Common() {
            // Diese Anweisung ist für den Windows Form-Designer erforderlich.
            this.InitializeComponent();
            // The button's Click handler is attached once here for the life of the control, unlike
            // the write-back handlers, which are tied to DataSource.
            this.CreateEvents();
            // Must run after InitializeComponent, because the designer sets btnText.Tag to a
            // string that SelectText could not cast to EditControl.
            this.InitTagProperties();
        }

        #endregion Constructor

        #region Destructor

        /// <summary>
        ///  Meldet beim Freigeben alle Event-Methoden der Controls ab.
        /// </summary>
        private void DisposeObjects(bool disposing) {
            // Handlers are detached only on an explicit Dispose, not when the finalizer runs.
            if (disposing) {
                this.DeleteEvents();
            }
        }

        #endregion Destructor

        #region Events

        // ------------------------------------------------------------------
        // Events

        /// <summary>
        ///  legt alle Lese-Event-Methoden für die einzelnen Controls an.
        /// </summary>
        private void CreateEvents() {
            this.btnText.Click += new EventHandler(this.SelectText);
        }

        /// <summary>
        ///  löscht alle Lese-Event-Methoden für die einzelnen Controls.
        /// </summary>
        private void DeleteEvents() {
            this.btnText.Click -= new EventHandler(this.SelectText);

            // Also removes the write-back handlers, so a disposed control no longer writes into
            // the row it last showed.
            this.DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Names not matched by a case are ignored. The text field and the low-active checkbox
        /// cannot be disabled this way, so passing "LowActive" changes nothing.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls) {
            foreach (string disableControl in disableControls) {
                switch (disableControl) {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                    case "Priority":
                        this.txtPriority.Enabled = false;
                        break;
                    case "EventItemBitNr":
                        this.txtBitNr.Enabled = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Enabled = false;
                        break;
                    case "AlarmClass":
                        this.cboAlarmClass.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the same field names as SetControlsDisabled and hides the matching control
        /// instead. The label next to a hidden field stays visible.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls) {
            foreach (string disableControl in disableControls) {
                switch (disableControl) {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                    case "Priority":
                        this.txtPriority.Visible = false;
                        break;
                    case "EventItemBitNr":
                        this.txtBitNr.Visible = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Visible = false;
                        break;
                    case "AlarmClass":
                        this.cboAlarmClass.Visible = false;
                        break;
                }
            }
        }

        #endregion Events

        #region Properties

        // ------------------------------------------------------------------
        // Properties

        /// <summary>
        ///  Gibt den Titel des Dialogs zurück.
        /// </summary>
        public string Caption {
            // The caption comes from the text resource keyed "grpStandard" through the base
            // class's GetText lookup.
            get { return this.GetMyText("grpStandard"); }
        }

        /// <summary>
        ///  die zugeordneten Daten setzen.
        /// </summary>
        public object DataSource {
            set {
                // Any value that is not a BitBlockAlarmDataRowObject, including null, leaves
                // _alarm null. The controls then keep whatever they showed before, with no
                // write-back handlers attached.
                this._alarm = value as BitBlockAlarmDataRowObject;
                // Detaching first keeps the control fill below from firing TextBoxChanged and the
                // other handlers into the new row. It also stops repeated assignments from
                // stacking duplicate subscriptions, because removing a handler that was never
                // added does nothing.
                this.DeleteGridRefreshEvents();

                if (this._alarm != null) {
                    // Must run before the class is looked up, so the combo box already holds its
                    // items when its index is searched.
                    this.InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(this._alarm.Name);

                    // The class id is matched as a string against the combo items. For ClassID 3,
                    // the item whose value is "3" is selected. On -1 the previous selection stays
                    // as it was.
                    int index = ComboBoxItemString.GetComboBoxValue(this.cboAlarmClass, this._alarm.ClassID.ToString());
                    if (index > -1) {
                        this.cboAlarmClass.SelectedIndex = index;
                    }
                    this.txtText.Value = CGlobal.GetStringValue(this._alarm.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(this._alarm.ParamNames);

                    this.txtBitNr.Value = this._alarm.BitNo;
                    this.txtPriority.Value = this._alarm.Priority;
                    this.txtComment.Value = CGlobal.GetStringValue(this._alarm.Comment);

                    this.chkEnabled.Checked = this._alarm.Enabled;
                    this.chkLowActive.Checked = this._alarm.LowActive;

                    // Attached only after every control holds the row's values, so later edits by
                    // the user write through to the row.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        #endregion Properties

        #region Save data

        /// <summary>
        ///  Speichert alle in Dieses Dialog vorgenommenen Änderungen.
        /// </summary>
        public void SaveData() {
            if (this._alarm != null) {
                // Commits the edits that the handlers have already written into the row object.
                // With no row loaded there is nothing to commit.
                this._alarm.ApplyChanges();
            }
        }

        #endregion

        #region Helper

        private void InitTagProperties() {
            // Pairs the button with the field it edits, so SelectText finds its target through the
            // sender's Tag instead of a fixed field.
            this.btnText.Tag = this.txtText;
        }


        /// <summary>
        ///  Controls für die Bearbeitung vorbereiten.
        /// </summary>
        private void InitMe() {
            this.FillAlarmClasses();
        }

        private string GetMyText(string name) {
            return GetText(name);
        }

        /// <summary>
        ///  Meldeklasse abfüllen.
        /// </summary>
        private void FillAlarmClasses() {
            // The list is filled only while empty. The classes from the first row's "Cls"
            // configuration therefore remain for every row shown later.
            if (this.cboAlarmClass.Items.Count == 0) {
                ComboBoxItemString.FillComboBoxEnums(this.cboAlarmClass, this._alarm.Configuration["Cls"].EnumerationValues.ToArray());
            }
        }

        #endregion Helper

        #region Button-Click-Events

        // ------------------------------------------------------------------
        // Button-Click-Events

        private void btnType_Click(object sender, EventArgs e) {
            MessageBox.Show("Type des Alarms auswählen.");
        }

        private void SelectText(object sender, EventArgs e) {
            Button btn = (Button)sender;

            // The Tag is the EditControl set in InitTagProperties.
            if (btn != null & btn.Tag != null) {
                EditControl txt = (EditControl)btn.Tag;
                string paramNames = txt.ParamNames;

                // The picker starts from the field's current text and parameter names and uses the
                // loaded row's project communicator.
                CommonDialogs.LocalizedTextInfo selectedText = CommonDialogs.SelectLocalizedText(this._alarm.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)txt.Value, paramNames), txt.Font);

                // A null result leaves the field unchanged. Otherwise setting Value and ParamNames
                // raises the field's change events, which store both values in the row while the
                // write-back handlers are attached.
                if (selectedText != null) {
                    txt.Value = selectedText.Text;
                    txt.ParamNames = selectedText.Paramnames;
                }
            }
        }

        private void SelectIntegerItem(object sender, EventArgs e) {
            Button btn = (Button)sender;

            if (btn != null & btn.Tag != null) {
                EditControl txt = (EditControl)btn.Tag;

                // Limits the item picker to simple integer items of the filtered definition types,
                // with the field's current text as the starting selection.
                ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
                settings.ItemComplexFilter = ItemComplexFilter.OnlySimpleItems;
                settings.ItemDataTypeFilter = ItemDataTypeFilter.IntegerItems;
                settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.FEPPLCTAGAND;
                settings.Item = (string)txt.Value;

                ItemSelectionDialogSettings selection = CommonDialogs.SelectItem(this._alarm.Project.Communicator, settings);

                // Only a non-null selection replaces the field's value.
                if (selection != null) {
                    txt.Value = selection.Item;
                }
            }
        }

        #endregion Button-Click-Events

        #region Control changed

        protected override void OnLeave(EventArgs e) {
            // Commits pending row changes whenever focus leaves the control, before the base Leave
            // processing runs.
            this.SaveData();

            base.OnLeave(e);
        }

        /// <summary>
        ///  legt alle Lese-Event-Methoden für die einzelnen Controls an.
        /// </summary>
        private void CreateGridRefreshEvents() {
            // Properties
            this.chkEnabled.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            // Both checkboxes share one handler, which tells them apart by comparing the sender.
            this.chkLowActive.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.cboAlarmClass.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            // Parameter names have their own event, because the picker can change them without
            // changing the text.
            this.txtText.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriority.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBitNr.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        ///  löscht alle Lese-Event-Methoden für die einzelnen Controls.
        /// </summary>
        private void DeleteGridRefreshEvents() {
            // Properties
            this.chkEnabled.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkLowActive.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.cboAlarmClass.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged -= new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriority.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBitNr.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        ///  der neue Wert wird der Datenquelle direkt zugeordnet.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)/* handles
            this.txtName.ValueChanged,
            this.txtText.ValueChanged,
            this.txtComment.ValueChanged,
            this.txtPriority.ValueChanged,
            this.txtBitNr.ValueChanged
            */
        {
            EditControl txt = sender as EditControl;

            if (txt != null) {
                if (txt == this.txtName) {
                    try {
                        // A new name is written only if Global.IsInputAllowed accepts it for the
                        // row's table. Otherwise the field is set back to the value it had before
                        // the edit.
                        if (Global.IsInputAllowed("Name", this._alarm.Table, txt.Value, true)) {
                            this._alarm.Name = (string)txt.Value;
                        }
                        else {
                            txt.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException) {
                        MessageBox.Show(this.GTH.MessageDefinitionExists((string)txt.Value), this.GTH.MessageDefinitionExistsCaption);
                        txt.Value = (string)e.PreviousValue;
                    }
                }
                else if (txt == this.txtText) {
                    this._alarm.LocalizedText = (string)txt.Value;
                }
                else if (txt == this.txtComment) {
                    this._alarm.Comment = (string)txt.Value;
                }
                else if (txt == this.txtBitNr) {
                    // A value that cannot be read as a number becomes 0. In the designer the field
                    // is capped at 31 by LimitMax and at two characters.
                    this._alarm.BitNo = CGlobal.GetNumericValue(txt.Value, 0);
                }
                else if (txt == this.txtPriority) {
                    // Converted with the same rule as BitNo, so unreadable input becomes priority
                    // 0. In the designer the field allows values up to 0x7FFFFFFF.
                    this._alarm.Priority = CGlobal.GetNumericValue(txt.Value, 0);
                }
            }
        }

        /// <summary>
        ///  der neue Wert wird der Datenquelle direkt zugeordnet.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e) {
            EditControl txt = sender as EditControl;

            if (txt != null) {
                if (txt == this.txtText) {
                    // Only the text field has parameter names, so edits from any other sender are
                    // ignored.
                    this._alarm.ParamNames = txt.ParamNames;
                }
            }
        }


        /// <summary>
        ///  der neue Wert wird der Datenquelle direkt zugeordnet.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e) /* handles
            this.chkEnabled.CheckedChanged,
            this.chkLowActive.CheckedChanged
            */
        {
            CheckBox chk = sender as CheckBox;

            if (chk != null) {
                if (chk == this.chkEnabled) {
                    // Each checkbox maps directly to one boolean column of the row.
                    this._alarm.Enabled = chk.Checked;
                }
                else if (chk == this.chkLowActive) {
                    this._alarm.LowActive = chk.Checked;
                }
            }
        }

        /// <summary>
        ///  der neue Wert wird der Datenquelle direkt zugeordnet.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)/* handles
            this.cboAlarmClass.SelectedIndexChanged
            */
        {
            ComboBox cbo = sender as ComboBox;

            if (cbo != null && cbo == this.cboAlarmClass) {
                // Stores the value of the newly selected class item as the row's class id, the
                // reverse of the lookup in DataSource.
                this._alarm.ClassID = ComboBoxItemString.GetComboBoxValue(cbo);
            }
        }
        #endregion Control changed

        #region Component Designer generated code
        /// <summary>
        /// The container is never assigned in InitializeComponent, so Dispose has to check it for
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.EditControl.EditControl txtPriority;
        private MelveLor.Development.EditControl.EditControl txtBitNr;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Label lblComment;
        private ComboBox cboAlarmClass;
        private Label lblAlarmClass;
        private Label lblBitNr;
        private CheckBox chkEnabled;
        private Button btnText;
        private Label lblPriority;
        private HelpProvider helpProvider1;
        private CheckBox chkLowActive;

        /// <summary>
        ///  Gibt die verwendeten Ressourcen frei.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Components are released first. After that the event handlers are detached, and the
            // base class is disposed last.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Creates and lays out the controls. The BeginInit and EndInit pairs bracket the property
        /// assignments on the edit controls and on the form itself. btnText.Tag receives a string
        /// here that InitTagProperties replaces afterwards.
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
            this.txtPriority.DataType = MelveLor.Development.EditControl.DataTypes.typInteger;
            this.txtPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.txtPriority.LimitMax = 0x7FFFFFFF;
            this.txtPriority.Location = new System.Drawing.Point(105, 95);
            this.txtPriority.MaxLength = 0;
            this.txtPriority.Name = "txtPriority";
            this.txtPriority.Size = new System.Drawing.Size(176, 20);
            this.txtPriority.TabIndex = 12;
            this.txtPriority.Text = "txtPriority";
            // 
            // txtBitNr
            // 
            this.txtBitNr.DataType = MelveLor.Development.EditControl.DataTypes.typInteger;
            this.txtBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.txtBitNr.LimitMax = 31;
            this.txtBitNr.Location = new System.Drawing.Point(105, 26);
            this.txtBitNr.MaxLength = 2;
            this.txtBitNr.Name = "txtBitNr";
            this.txtBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtBitNr.TabIndex = 7;
            this.txtBitNr.Text = "txtBitNr";
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255;
            this.txtComment.Location = new System.Drawing.Point(105, 146);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(397, 20);
            this.txtComment.TabIndex = 16;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.LimitMax = 255;
            this.txtText.Location = new System.Drawing.Point(105, 69);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(397, 20);
            this.txtText.TabIndex = 9;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255;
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
    }
}
