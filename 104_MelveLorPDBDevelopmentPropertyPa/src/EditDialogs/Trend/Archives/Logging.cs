/*
 * Property page for the logging settings of an archive node: sample mode, scan time, and three
 * item references (start/stop, trigger and reset). Assigning DataSource fills the sample-mode list
 * from the node's configuration and copies the node's values into the controls. It then applies
 * restrictions and only afterwards attaches the change handlers, so loading the controls does not
 * write back into the node. From then on each edit goes straight into the node, with item entries
 * checked by Global.IsInputAllowed and reverted when refused. SaveData, also run when focus leaves
 * the page, calls ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;
using MelveLor.Development;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Archives
{
    public class Logging : PropertyDialogBase, IPropertyDialog
    {
        #region Private Member
        /// <summary>
        /// Set only by DataSource through an as-cast, so assigning any object that is not an
        /// ArchiveNode leaves this null and loads nothing.
        /// </summary>
        private ArchiveNode    _archiveNode;
        private IContainer components;
        private EditControl             numScanTime;
        private EditControl             txtTriggerItem;
        private EditControl             txtResetItem;
        private EditControl             txtStartStopItem;
        private Button  btnResetItem;
        private Label   lblResetItem;
        private Button  btnStartStopItem;
        private Label   lblStartStopItem;
        private Label   lblScanTimeUnit;
        private Label   lblScanTime;
        private ComboBox    cboSampleMode;
        private Label   lblSampleMode;
        private Button  btnTriggerItem;
        private Label   lblTriggerItem;

        #endregion Private Member

        #region CTOR

        public Logging()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which sets each browse button's Tag to the string
            // "NO"; this replaces those strings with the matching edit controls that
            // SelectIntegerItem casts to.
            InitTagProperties();
            CreateEvents();
        }
        #endregion CTOR

        #region public Methode
        /// <summary>
        /// Names are matched exactly and unknown names are ignored. Only the edit controls and
        /// combo are disabled; browse buttons and labels keep their state.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string item in disableControls)
            {
                switch (item)
                {
                    case "ScanTime":
                        numScanTime.Enabled = false;
                        break;
                    case "StartStopItem":
                        txtStartStopItem.Enabled = false;
                        break;
                    case "TriggerItem":
                        txtTriggerItem.Enabled = false;
                        break;
                    case "ResetItem":
                        txtResetItem.Enabled = false;
                        break;
                    case "SampleMode":
                        cboSampleMode.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Same name keys as SetControlsDisabled; only the input controls are hidden, so their
        /// labels and browse buttons stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string item in InvisibleControls)
            {
                switch (item)
                {
                    case "ScanTime":
                        numScanTime.Visible = false;
                        break;
                    case "StartStopItem":
                        txtStartStopItem.Visible = false;
                        break;
                    case "TriggerItem":
                        txtTriggerItem.Visible = false;
                        break;
                    case "ResetItem":
                        txtResetItem.Visible = false;
                        break;
                    case "SampleMode":
                        cboSampleMode.Visible = false;
                        break;
                }
            }
        }

        #endregion public Methode

        #region Standardmethoden

        /// <summary>
        /// Detaches all handlers, including the grid-refresh set, but only when disposing is true.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                DeleteEvents();
            }
        }

        #endregion Standardmethoden

        #region Events

        private void CreateEvents()
        {
            // One shared handler serves all three browse buttons; it finds its target control
            // through the button's Tag.
            btnResetItem.Click += SelectIntegerItem;
            btnStartStopItem.Click += SelectIntegerItem;
            btnTriggerItem.Click += SelectIntegerItem;
            cboSampleMode.SelectedIndexChanged += new EventHandler(cboSampleMode_SelectedIndexChanged);
        }

        private void DeleteEvents()
        {
            btnResetItem.Click -= SelectIntegerItem;
            btnStartStopItem.Click -= SelectIntegerItem;
            btnTriggerItem.Click -= SelectIntegerItem;
            // Removing with a new delegate instance works because delegates compare equal when
            // target and method match.
            cboSampleMode.SelectedIndexChanged -= new EventHandler(cboSampleMode_SelectedIndexChanged);

            DeleteGridRefreshEvents();
        }

        #endregion Events

        #region Properties

        public  string       Caption
        {
            get { return GetMyText("grpLogging"); }
        }

        public  object       DataSource
        {
            set
            {
                _archiveNode = value as ArchiveNode;
                // Detaching first keeps the value assignments below from firing TextBoxChanged or
                // ComboBoxChanged into the node, and stops handlers stacking up when DataSource is
                // assigned again.
                DeleteGridRefreshEvents();
                if (_archiveNode != null)
                {
                    // The combo must be filled before SelectedIndex is set from the node's value.
                    InitMe();
                    cboSampleMode.SelectedIndex = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboSampleMode, (Int32)_archiveNode.SampleMode);
                    numScanTime.Value = _archiveNode.ScanTime;
                    txtStartStopItem.Value = CGlobal.GetStringValue(_archiveNode.StartStop);
                    txtTriggerItem.Value = CGlobal.GetStringValue(_archiveNode.Trigger);
                    txtResetItem.Value = CGlobal.GetStringValue(_archiveNode.Reset);

                    // Called directly because the SelectedIndexChanged handler attached in the
                    // constructor only fires when the index actually changes. A result of -1 means
                    // no list entry matched, and the enable state is then left alone.
                    if (cboSampleMode.SelectedIndex > -1) ControlSampleMode((SampleModes)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboSampleMode));

                    // Runs after ControlSampleMode, so any restriction state it puts on the same
                    // controls is applied last.
                    RestrictionSetParameter();
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            // Edits are already written to the node's properties by the change handlers; this only
            // commits them, and does nothing while no node is loaded.
            if (_archiveNode != null) _archiveNode.ApplyChanges();
        }

        #endregion Properties

        #region Methods
        private void InitTagProperties()
        {
            btnResetItem.Tag = txtResetItem;
            btnStartStopItem.Tag = txtStartStopItem;
            btnTriggerItem.Tag = txtTriggerItem;
        }

        private void InitMe()
        {
            FillSampleModes();
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void FillSampleModes()
        {
            // The selectable modes come from the enumeration values of the node configuration's
            // "SampleMode" entry, not from the SampleModes enum itself.
            MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(cboSampleMode, _archiveNode.Configuration["SampleMode"].EnumerationValues.ToArray());
        }

        /// <summary>
        /// Everything starts disabled, so any mode other than Time or BitChange leaves trigger and
        /// scan time off. Time enables only the scan time; BitChange enables only the trigger item
        /// and its browse button.
        /// </summary>
        private void ControlSampleMode(SampleModes selectedindex)
        {
            txtTriggerItem.Enabled = false;
            btnTriggerItem.Enabled = false;
            numScanTime.Enabled = false;
            switch (selectedindex)
            {
                case SampleModes.Time:
                    txtTriggerItem.Enabled = false;
                    btnTriggerItem.Enabled = false;
                    numScanTime.Enabled = true;
                    break;
                case SampleModes.BitChange:
                    txtTriggerItem.Enabled = true;
                    btnTriggerItem.Enabled = true;
                    numScanTime.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Builds a selection filter from the project type, the node's system and node type and the
        /// button's clipboard name, and pre-fills it with the field's current text. A null result
        /// from the dialog leaves the field unchanged.
        /// </summary>
        private void SelectIntegerItem(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl txtItem = (EditControl)btn.Tag;
                ItemSelectionDialogSettings filter = ItemSelectionDialogFilter.GetFilter(_archiveNode.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Provider, _archiveNode.SystemType, _archiveNode.NodeType, false, GetClipboardName(btn));
                filter.Item = (string)txtItem.Value;
                var settings = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(_archiveNode.Project.Communicator, filter);

                if (settings != null) txtItem.Value = settings.Item;
            }
        }

        /// <summary>
        /// Returns "" for any other button. The names match the keys RestrictionSetParameter uses
        /// for the same fields.
        /// </summary>
        private string GetClipboardName(Button btn)
        {
            string clipboardname = "";

            if (btn == btnResetItem) clipboardname = "ItemReset";
            else if (btn == btnStartStopItem) clipboardname = "ItemStartStop";
            else if (btn == btnTriggerItem) clipboardname = "ItemTrigger";

            return clipboardname;
        }

        private void cboSampleMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSampleMode.SelectedIndex > -1) ControlSampleMode((SampleModes)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboSampleMode));
        }

        /// <summary>
        /// Commits pending node changes whenever focus leaves the page.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            // This handler writes the sample mode into the node. It is separate from the
            // constructor's handler, which only switches the enabled state.
            cboSampleMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            txtResetItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtStartStopItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtTriggerItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numScanTime.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtResetItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
            txtStartStopItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
            txtTriggerItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            cboSampleMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            txtResetItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtStartStopItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtTriggerItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numScanTime.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtResetItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
            txtStartStopItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
            txtTriggerItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
        }

        /// <summary>
        /// Each item field is checked with IsInputAllowed against the node's table under that
        /// field's clipboard name. Accepted text is stored on the node; refused text is replaced by
        /// the event's previous value.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl txtTemp = sender as EditControl;
            if (txtTemp != null)
            {
                if (txtTemp == txtResetItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Archive.Reset.ClipboardName,
                        _archiveNode.Table, txtTemp.Value, true))
                        _archiveNode.Reset = (string)txtTemp.Value;
                    else
                        txtTemp.Value = (string)e.PreviousValue;
                }
                else if (txtTemp == txtStartStopItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Archive.StartStop.ClipboardName,
                        _archiveNode.Table, txtTemp.Value, true))
                        _archiveNode.StartStop = (string)txtTemp.Value;
                    else
                        txtTemp.Value = (string)e.PreviousValue;
                }
                else if (txtTemp == txtTriggerItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Archive.Trigger.ClipboardName,
                        _archiveNode.Table, txtTemp.Value, true))
                        _archiveNode.Trigger = (string)txtTemp.Value;
                    else
                        txtTemp.Value = (string)e.PreviousValue;
                }
                else if (txtTemp == numScanTime)
                {
                    // Scan time is stored without the IsInputAllowed check; the control itself is
                    // a Long field whose only limit is an upper bound of Int32.MaxValue.
                    _archiveNode.ScanTime = CGlobal.GetNumericValue(txtTemp.Value, 0);
                }
            }
        }

        /// <summary>
        /// Writes whichever mode value the selected entry carries straight onto the node.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cboTemp = sender as ComboBox;
            if (cboTemp != null && cboTemp == cboSampleMode)
            {
                _archiveNode.SampleMode = (SampleModes)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboTemp);
            }
        }

        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Passes the key event and the current node to Global.GoToVariable for the item text
            // fields.
            Global.GoToVariable(sender, e, _archiveNode);
        }

        /// <summary>
        /// No restrictions are applied when no RestrictionHelper exists for the project's
        /// communicator. Each item field is grouped with its browse button so both follow the same
        /// rule.
        /// </summary>
        private void RestrictionSetParameter()
        {
            RestrictionHelper restrict = RestrictionHelper.GetRestrictionHelper(_archiveNode.Project.Communicator);

            if (restrict != null)
            {
                SetRestrictionControls(restrict, new System.Windows.Forms.Control[] { cboSampleMode }, "SampleMode");
                SetRestrictionControls(restrict, new System.Windows.Forms.Control[] { txtTriggerItem, btnTriggerItem }, "ItemTrigger");
                SetRestrictionControls(restrict, new System.Windows.Forms.Control[] { numScanTime }, "ScanTime");
                SetRestrictionControls(restrict, new System.Windows.Forms.Control[] { txtResetItem, btnResetItem }, "ItemReset");
                SetRestrictionControls(restrict, new System.Windows.Forms.Control[] { txtStartStopItem, btnStartStopItem }, "ItemStartStop");
            }
        }

        private void SetRestrictionControls(RestrictionHelper restrictionHelper, System.Windows.Forms.Control[] controls, string clipboardName)
        {
            Global.SetControlsRestrictions(restrictionHelper?.GetGroupParameter(SystemTypes.Trend, NodeTypes.Archive, clipboardName), controls, _archiveNode);
        }

        #endregion Methods
        #region Vom Designer generierter Code

        /// <summary>
        /// Disposes only the designer's components container before the base class; the event
        /// handlers are detached in DisposeObjects.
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
        /// The browse button Tags set here to "NO" are overwritten by InitTagProperties right after
        /// this method returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnResetItem = new System.Windows.Forms.Button();
            this.txtResetItem = new MelveLor.Development.EditControl.EditControl();
            this.lblResetItem = new System.Windows.Forms.Label();
            this.btnStartStopItem = new System.Windows.Forms.Button();
            this.txtStartStopItem = new MelveLor.Development.EditControl.EditControl();
            this.lblStartStopItem = new System.Windows.Forms.Label();
            this.lblScanTimeUnit = new System.Windows.Forms.Label();
            this.lblScanTime = new System.Windows.Forms.Label();
            this.cboSampleMode = new System.Windows.Forms.ComboBox();
            this.lblSampleMode = new System.Windows.Forms.Label();
            this.btnTriggerItem = new System.Windows.Forms.Button();
            this.lblTriggerItem = new System.Windows.Forms.Label();
            this.numScanTime = new MelveLor.Development.EditControl.EditControl();
            this.txtTriggerItem = new MelveLor.Development.EditControl.EditControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtResetItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStartStopItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScanTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnResetItem
            // 
            this.btnResetItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnResetItem.Location = new System.Drawing.Point(622, 109);
            this.btnResetItem.Name = "btnResetItem";
            this.btnResetItem.Size = new System.Drawing.Size(22, 21);
            this.btnResetItem.TabIndex = 13;
            this.btnResetItem.Tag = "NO";
            // 
            // txtResetItem
            // 
            this.txtResetItem.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtResetItem.LimitMax = 255D;
            this.txtResetItem.Location = new System.Drawing.Point(143, 109);
            this.txtResetItem.Name = "txtResetItem";
            this.txtResetItem.Size = new System.Drawing.Size(473, 20);
            this.txtResetItem.TabIndex = 12;
            this.txtResetItem.Text = "txtResetItem";
            // 
            // lblResetItem
            // 
            this.lblResetItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblResetItem.Location = new System.Drawing.Point(1, 111);
            this.lblResetItem.Name = "lblResetItem";
            this.lblResetItem.Size = new System.Drawing.Size(140, 16);
            this.lblResetItem.TabIndex = 11;
            this.lblResetItem.Text = "_&Löschvariable";
            this.lblResetItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnStartStopItem
            // 
            this.btnStartStopItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnStartStopItem.Location = new System.Drawing.Point(622, 82);
            this.btnStartStopItem.Name = "btnStartStopItem";
            this.btnStartStopItem.Size = new System.Drawing.Size(22, 21);
            this.btnStartStopItem.TabIndex = 10;
            this.btnStartStopItem.Tag = "NO";
            // 
            // txtStartStopItem
            // 
            this.txtStartStopItem.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtStartStopItem.LimitMax = 255D;
            this.txtStartStopItem.Location = new System.Drawing.Point(143, 82);
            this.txtStartStopItem.Name = "txtStartStopItem";
            this.txtStartStopItem.Size = new System.Drawing.Size(473, 20);
            this.txtStartStopItem.TabIndex = 9;
            this.txtStartStopItem.Tag = "";
            this.txtStartStopItem.Text = "txtStartStopItem";
            // 
            // lblStartStopItem
            // 
            this.lblStartStopItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStartStopItem.Location = new System.Drawing.Point(1, 84);
            this.lblStartStopItem.Name = "lblStartStopItem";
            this.lblStartStopItem.Size = new System.Drawing.Size(140, 16);
            this.lblStartStopItem.TabIndex = 8;
            this.lblStartStopItem.Text = "_Start-/St&opvariable";
            this.lblStartStopItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblScanTimeUnit
            // 
            this.lblScanTimeUnit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScanTimeUnit.Location = new System.Drawing.Point(252, 57);
            this.lblScanTimeUnit.Name = "lblScanTimeUnit";
            this.lblScanTimeUnit.Size = new System.Drawing.Size(32, 16);
            this.lblScanTimeUnit.TabIndex = 7;
            this.lblScanTimeUnit.Text = "_[ms]";
            this.lblScanTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblScanTime
            // 
            this.lblScanTime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScanTime.Location = new System.Drawing.Point(1, 57);
            this.lblScanTime.Name = "lblScanTime";
            this.lblScanTime.Size = new System.Drawing.Size(140, 16);
            this.lblScanTime.TabIndex = 5;
            this.lblScanTime.Text = "_Abtastzeit";
            this.lblScanTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSampleMode
            // 
            this.cboSampleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSampleMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboSampleMode.FormattingEnabled = true;
            this.cboSampleMode.Location = new System.Drawing.Point(143, 0);
            this.cboSampleMode.Name = "cboSampleMode";
            this.cboSampleMode.Size = new System.Drawing.Size(473, 21);
            this.cboSampleMode.TabIndex = 1;
            // 
            // lblSampleMode
            // 
            this.lblSampleMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSampleMode.Location = new System.Drawing.Point(1, 2);
            this.lblSampleMode.Name = "lblSampleMode";
            this.lblSampleMode.Size = new System.Drawing.Size(140, 16);
            this.lblSampleMode.TabIndex = 0;
            this.lblSampleMode.Text = "_Abtastungsart";
            this.lblSampleMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTriggerItem
            // 
            this.btnTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnTriggerItem.Location = new System.Drawing.Point(622, 28);
            this.btnTriggerItem.Name = "btnTriggerItem";
            this.btnTriggerItem.Size = new System.Drawing.Size(22, 21);
            this.btnTriggerItem.TabIndex = 4;
            this.btnTriggerItem.Tag = "NO";
            // 
            // lblTriggerItem
            // 
            this.lblTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTriggerItem.Location = new System.Drawing.Point(1, 29);
            this.lblTriggerItem.Name = "lblTriggerItem";
            this.lblTriggerItem.Size = new System.Drawing.Size(140, 16);
            this.lblTriggerItem.TabIndex = 2;
            this.lblTriggerItem.Text = "_Triggervariable";
            this.lblTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numScanTime
            // 
            this.numScanTime.DataType = MelveLor.Development.EditControl.DataTypes.Long;
            this.numScanTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Up;
            this.numScanTime.LimitMax = 2147483647D;
            this.numScanTime.Location = new System.Drawing.Point(143, 55);
            this.numScanTime.Name = "numScanTime";
            this.numScanTime.Size = new System.Drawing.Size(108, 20);
            this.numScanTime.TabIndex = 6;
            this.numScanTime.Text = "numScanTime";
            // 
            // txtTriggerItem
            // 
            this.txtTriggerItem.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTriggerItem.LimitMax = 255D;
            this.txtTriggerItem.Location = new System.Drawing.Point(143, 28);
            this.txtTriggerItem.Name = "txtTriggerItem";
            this.txtTriggerItem.Size = new System.Drawing.Size(473, 20);
            this.txtTriggerItem.TabIndex = 3;
            this.txtTriggerItem.Tag = "";
            this.txtTriggerItem.Text = "txtTriggerItem";
            // 
            // Logging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtTriggerItem);
            this.Controls.Add(this.numScanTime);
            this.Controls.Add(this.btnResetItem);
            this.Controls.Add(this.txtResetItem);
            this.Controls.Add(this.lblResetItem);
            this.Controls.Add(this.btnStartStopItem);
            this.Controls.Add(this.txtStartStopItem);
            this.Controls.Add(this.lblStartStopItem);
            this.Controls.Add(this.lblScanTimeUnit);
            this.Controls.Add(this.lblScanTime);
            this.Controls.Add(this.cboSampleMode);
            this.Controls.Add(this.lblSampleMode);
            this.Controls.Add(this.btnTriggerItem);
            this.Controls.Add(this.lblTriggerItem);
            this.Name = "Logging";
            this.Size = new System.Drawing.Size(647, 132);
            ((System.ComponentModel.ISupportInitialize)(this.txtResetItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStartStopItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScanTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
