/*
 * A property page that edits the logging settings of an ArchiveNode: sample mode, scan time, and
 * start/stop, trigger and reset items. Setting DataSource copies the node's values into the
 * controls while the write-back handlers are detached, then attaches them, so each later edit is
 * written straight to the node. SaveData, also called when the page loses focus, commits those
 * edits with ApplyChanges. The chosen sample mode decides which inputs are enabled and which unit
 * the scan time shows. Restriction parameters from the project's communicator can then disable the
 * scan time and set its limits.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Archives
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MelveLor.Development;
    using MelveLor.Development.Helper;
    using MelveLor.Development.Restriction;
    using MelveLor.Development.EditControl;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;




    public class Logging : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        
        #region "Variables"
        
        /// <summary>
        /// Node being edited; null until DataSource receives an ArchiveNode. Every grid refresh
        /// handler and the restriction lookup dereference it.
        /// </summary>
        private ArchiveNode _archiveNode;
        
        #endregion



        #region "\tConstructor/Init/Dispose"

        public Logging()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which sets each button's Tag to "NO"; this
            // replaces that value with the button's edit control.
            InitTagProperties();
            CreateEvents();
        }



        /// <summary>
        /// Names that match no case are ignored. ControlSampleMode later sets numScanTime and the
        /// trigger controls' Enabled again, so this only holds for those controls until a sample
        /// mode is applied.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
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



        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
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



        /// <summary>
        /// Runs only for managed disposal, detaching both the permanent handlers and the grid
        /// refresh handlers.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                DeleteEvents();
            }
        }



        private void CreateEvents()
        {
            // All three find buttons share one handler; it can tell them apart through the Tag set
            // in InitTagProperties.
            btnResetItem.Click += SelectIntegerItem;
            btnStartStopItem.Click += SelectIntegerItem;
            btnTriggerItem.Click += SelectIntegerItem;
            // Attached for the control's whole lifetime, unlike the write-back handlers, so a mode
            // change also updates enabled controls while a node is loading.
            cboSampleMode.SelectedIndexChanged += cboSampleMode_SelectedIndexChanged;


        }



        private void DeleteEvents()
        {
            btnResetItem.Click -= SelectIntegerItem;
            btnStartStopItem.Click -= SelectIntegerItem;
            btnTriggerItem.Click -= SelectIntegerItem;
            cboSampleMode.SelectedIndexChanged -= cboSampleMode_SelectedIndexChanged;
            DeleteGridRefreshEvents();


        }



        public string Caption
        {
            get
            {
                // Localised through the base class GetText, using the group key as the lookup
                // name.
                return GetMyText("grpLogging");
            }
        }



        public object DataSource
        {
            set
            {
                // A value that is not an ArchiveNode sets the field to null and leaves the
                // write-back handlers detached, so the page does nothing with it.
                _archiveNode = value as ArchiveNode;
                // Detached first so that filling the controls below does not write the same values
                // back to the node.
                DeleteGridRefreshEvents();
                if (_archiveNode != null)           
                {
                    // The combo must be filled before its index is looked up; GetComboBoxValue
                    // finds the entry for the node's mode.
                    InitMe();
                    cboSampleMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSampleMode, (int)_archiveNode.SampleMode);
                    numScanTime.Value = _archiveNode.ScanTime;
                    txtStartStopItem.Value = CGlobal.GetStringValue(_archiveNode.StartStop);
                    txtTriggerItem.Value = CGlobal.GetStringValue(_archiveNode.Trigger);
                    txtResetItem.Value = CGlobal.GetStringValue(_archiveNode.Reset);
                    // Applied explicitly as well, because assigning an unchanged SelectedIndex
                    // raises no change event and the enabled state would stay stale.
                    if (cboSampleMode.SelectedIndex > -1)
                    {
                        ControlSampleMode((SampleModes)ComboBoxItemInt32.GetComboBoxValue(cboSampleMode));
                    }
                    // Reapplied last, after the mode has set numScanTime.Enabled.
                    RestrictionSetParameter();
                    CreateGridRefreshEvents();
                }
            }
        }



        public void SaveData()
        {
            if (_archiveNode != null)
            {
                // No effect when no node is loaded.
                _archiveNode.ApplyChanges();
            }
        }



        private void InitTagProperties()
        {
            // Tag links each find button to the edit control it fills.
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
            // Filled only once; a later node keeps the list built from the first node's
            // "SampleMode" configuration values.
            if (cboSampleMode.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboSampleMode, _archiveNode.Configuration["SampleMode"].EnumerationValues.ToArray());
            }
        }



        private void ControlSampleMode(SampleModes selectedindex)
        {
            // Scan time is editable only for the cyclic modes, with a unit label that depends on
            // the mode. The trigger is editable only for OnCondition. Any other mode leaves the
            // controls unchanged before the restriction runs.
            switch (selectedindex)
            {
                case SampleModes.CycleController:
                    EnableTrigger(false);
                    EnableScanTime(true, GetMyText("lblScanTimeUnitProcessCycles"));
                    break;
                case SampleModes.RealTime:
                    EnableTrigger(false);
                    EnableScanTime(true, GetMyText("lblScanTimeUnitMiliSecond"));
                    break;
                case SampleModes.OnCondition:
                    EnableTrigger(true);
                    EnableScanTime(false, "");
                    break;
                case SampleModes.OnChange:
                case SampleModes.OnDemand:
                case SampleModes.Event:
                case SampleModes.External:
                    EnableTrigger(false);
                    EnableScanTime(false, "");
                    break;
            }
            // Run after EnableScanTime because that can re-enable numScanTime. For example,
            // RealTime sets it enabled, then a restriction with Enabled false turns it off again.
            RestrictionSetParameter();
        }



        private void EnableTrigger(bool enable)
        {
            txtTriggerItem.Enabled = enable;
            btnTriggerItem.Enabled = enable;
            if (enable == false)
            {
                // Clears the trigger when it does not apply. Once the grid refresh handlers are
                // attached, a ValueChanged from this reset reaches TextBoxChanged.
                txtTriggerItem.Value = "";
            }
        }



        private void EnableScanTime(bool enable, string unittext)
        {
            numScanTime.Enabled = enable;
            // An empty string hides the unit for modes without a scan time.
            lblScanTimeUnit.Text = unittext;
        }

        #endregion






        #region "\tEvents"

        private void SelectNumericItem(object sender, EventArgs e)
        {

        }



        private void SelectIntegerItem(object sender, EventArgs e)
        {

        }



        private void cboSampleMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSampleMode.SelectedIndex > -1)
            {
                ControlSampleMode((SampleModes)ComboBoxItemInt32.GetComboBoxValue(cboSampleMode));
            }
        }



        protected override void OnLeave(EventArgs e)
        {
            // Commits edits whenever focus leaves the page, before base processing.
            SaveData();
            base.OnLeave(e);
        }

        #endregion



        #region "\tGrid Refresh"
        /// <summary>
        /// Wires every edit control to the node. Call only after _archiveNode is set, because the
        /// handlers dereference it without a check.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            cboSampleMode.SelectedIndexChanged += ComboBoxChanged;
            txtResetItem.ValueChanged += TextBoxChanged;
            txtStartStopItem.ValueChanged += TextBoxChanged;
            txtTriggerItem.ValueChanged += TextBoxChanged;
            numScanTime.ValueChanged += TextBoxChanged;

        }



        private void DeleteGridRefreshEvents()
        {
            cboSampleMode.SelectedIndexChanged -= ComboBoxChanged;
            txtResetItem.ValueChanged -= TextBoxChanged;
            txtStartStopItem.ValueChanged -= TextBoxChanged;
            txtTriggerItem.ValueChanged -= TextBoxChanged;
            numScanTime.ValueChanged -= TextBoxChanged;
        }



        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // Matched by reference, so only these four controls write to the node; any other
            // sender is ignored.
            EditControl textBox = sender as EditControl;
            if (textBox != null)
            {
                if (textBox == txtResetItem)
                {
                    _archiveNode.Reset = (string)textBox.Value;
                    return;
                }
                if (textBox == txtStartStopItem)
                {
                    _archiveNode.StartStop = (string)textBox.Value;
                    return;
                }
                if (textBox == txtTriggerItem)
                {
                    _archiveNode.Trigger = (string)textBox.Value;
                    return;
                }
                if (textBox == numScanTime)
                {
                    // Falls back to 0 when the value is not numeric.
                    _archiveNode.ScanTime = CGlobal.GetNumericValue(textBox.Value, 0);
                    return;
                }
            }
        }



        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null && comboBox == cboSampleMode)
            {
                // Stores the enum value of the selected entry, not its position in the list.
                _archiveNode.SampleMode = (SampleModes)ComboBoxItemInt32.GetComboBoxValue(comboBox);
            }
        }
        #endregion



        #region "\tRestriction Handler"
        private void RestrictionSetParameter()
        {
            // When no helper exists for the communicator, scan time keeps the designer defaults.
            RestrictionHelper restrictionHelper = RestrictionHelper.GetRestrictionHelper(_archiveNode.Project.Communicator);
            if (restrictionHelper != null)
            {
                Parameter parameterSource = restrictionHelper.GetGroupParameter(SystemTypes.PCControl, NodeTypes.ArchiveNode, "ScanTime");
                if (parameterSource != null)
                {
                    // Only ever narrows: a box the sample mode disabled stays disabled even if the
                    // parameter allows it.
                    if (numScanTime.Enabled == true)
                    {
                        numScanTime.Enabled = parameterSource.Enabled;
                    }
                    if (parameterSource.MaxValue.HasValue == true)
                    {
                        // Restriction limits are cast to Int32 to replace the designer's range of
                        // 0 to Int32.MaxValue.
                        numScanTime.LimitMax = (Int32)parameterSource.MaxValue.Value;
                    }
                    if (parameterSource.MinValue.HasValue == true)
                    {
                        numScanTime.LimitMin = (Int32)parameterSource.MinValue.Value;
                    }
                }
            }
        }



        private void RestrictionComboBoxValues(Parameter parameter, ComboBox comboBox)
        {
            if (parameter != null)
            {
                // A disabled parameter with a fixed value forces that entry; it is matched by
                // display text, and only cboSampleMode writes it to the node.
                if (parameter.Enabled == false && parameter.FixedValue != null)
                {
                    foreach (Object item in comboBox.Items)
                    {
                        ComboBoxItemInt32 cboEntry = item as ComboBoxItemInt32;
                        if (cboEntry.DisplayText == parameter.FixedValue)
                        {
                            if (comboBox == cboSampleMode)
                            {
                                _archiveNode.SampleMode = (SampleModes)cboEntry.DisplayValue;
                            }
                            break;
                        }
                    }
                }

                // Hidden entries are collected first so that the Items collection is not changed
                // while it is being enumerated.
                System.Collections.Generic.List<ComboBoxItemInt32> hideItems = new System.Collections.Generic.List<ComboBoxItemInt32>();
                foreach (Object item in comboBox.Items)
                {
                    ComboBoxItemInt32 cboEntry = item as ComboBoxItemInt32;
                    if (cboEntry != null)
                    {
                        if (parameter.IsHiddenEnumerationValue(cboEntry.DisplayText) == true)
                        {
                            hideItems.Add(cboEntry);
                        }
                    }
                }
                foreach (ComboBoxItemInt32 item in hideItems)
                {
                    comboBox.Items.Remove(item);
                }
                // The combo's enabled state follows the parameter, whatever it was before.
                comboBox.Enabled = parameter.Enabled;
            }
        }

        #endregion



        #region "\tDesigner"

        private IContainer components;
        /// <summary>
        /// Int32 field limited to a range; RestrictionSetParameter may narrow that range.
        /// </summary>
        private EditControl numScanTime;
        private EditControl txtTriggerItem;
        private EditControl txtResetItem;
        private EditControl txtStartStopItem;
        private Button btnResetItem;
        private Label lblResetItem;
        private Button btnStartStopItem;
        private Label lblStartStopItem;
        private Label lblScanTimeUnit;
        private Label lblScanTime;
        private ComboBox cboSampleMode;
        private Label lblSampleMode;
        private Button btnTriggerItem;
        private Label lblTriggerItem;



        /// <summary>
        /// Releases designer components; handler removal is in DisposeObjects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        private void InitializeComponent()
        {
            btnResetItem = new Button();
            txtResetItem = new EditControl();
            lblResetItem = new Label();
            btnStartStopItem = new Button();
            txtStartStopItem = new EditControl();
            lblStartStopItem = new Label();
            lblScanTimeUnit = new Label();
            lblScanTime = new Label();
            cboSampleMode = new ComboBox();
            lblSampleMode = new Label();
            btnTriggerItem = new Button();
            lblTriggerItem = new Label();
            numScanTime = new EditControl();
            txtTriggerItem = new EditControl();
            ((ISupportInitialize)txtResetItem).BeginInit();
            ((ISupportInitialize)txtStartStopItem).BeginInit();
            ((ISupportInitialize)numScanTime).BeginInit();
            ((ISupportInitialize)txtTriggerItem).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // btnResetItem
            // 
            btnResetItem.Image = Gifs.Find;
            btnResetItem.Location = new Point(489, 105);
            btnResetItem.Name = "btnResetItem";
            btnResetItem.Size = new Size(22, 21);
            btnResetItem.TabIndex = 13;
            btnResetItem.Tag = "NO";
            // 
            // txtResetItem
            // 
            txtResetItem.ForeColor = SystemColors.WindowText;
            txtResetItem.LimitMax = 255d;
            txtResetItem.Location = new Point(106, 105);
            txtResetItem.Name = "txtResetItem";
            txtResetItem.Size = new Size(380, 20);
            txtResetItem.TabIndex = 12;
            txtResetItem.Text = "txtResetItem";
            // 
            // lblResetItem
            // 
            lblResetItem.ForeColor = SystemColors.ControlText;
            lblResetItem.Location = new Point(1, 106);
            lblResetItem.Name = "lblResetItem";
            lblResetItem.Size = new Size(104, 16);
            lblResetItem.TabIndex = 11;
            lblResetItem.Text = "_&Löschvariable";
            lblResetItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnStartStopItem
            // 
            btnStartStopItem.Image = Gifs.Find;
            btnStartStopItem.Location = new Point(489, 79);
            btnStartStopItem.Name = "btnStartStopItem";
            btnStartStopItem.Size = new Size(22, 21);
            btnStartStopItem.TabIndex = 10;
            btnStartStopItem.Tag = "NO";
            // 
            // txtStartStopItem
            // 
            txtStartStopItem.ForeColor = SystemColors.WindowText;
            txtStartStopItem.LimitMax = 255d;
            txtStartStopItem.Location = new Point(106, 79);
            txtStartStopItem.Name = "txtStartStopItem";
            txtStartStopItem.Size = new Size(380, 20);
            txtStartStopItem.TabIndex = 9;
            txtStartStopItem.Tag = "";
            txtStartStopItem.Text = "txtStartStopItem";
            // 
            // lblStartStopItem
            // 
            lblStartStopItem.ForeColor = SystemColors.ControlText;
            lblStartStopItem.Location = new Point(1, 79);
            lblStartStopItem.Name = "lblStartStopItem";
            lblStartStopItem.Size = new Size(104, 16);
            lblStartStopItem.TabIndex = 8;
            lblStartStopItem.Text = "_Start-/St&opvariable";
            lblStartStopItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblScanTimeUnit
            // 
            lblScanTimeUnit.AutoSize = true;
            lblScanTimeUnit.ForeColor = SystemColors.ControlText;
            lblScanTimeUnit.Location = new Point(215, 57);
            lblScanTimeUnit.Name = "lblScanTimeUnit";
            lblScanTimeUnit.Size = new Size(32, 13);
            lblScanTimeUnit.TabIndex = 7;
            lblScanTimeUnit.Text = "_[ms]";
            lblScanTimeUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblScanTime
            // 
            lblScanTime.ForeColor = SystemColors.ControlText;
            lblScanTime.Location = new Point(1, 54);
            lblScanTime.Name = "lblScanTime";
            lblScanTime.Size = new Size(104, 16);
            lblScanTime.TabIndex = 5;
            lblScanTime.Text = "_Abtastzeit";
            lblScanTime.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboSampleMode
            // 
            cboSampleMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cboSampleMode.ForeColor = SystemColors.ControlText;
            cboSampleMode.FormattingEnabled = true;
            cboSampleMode.Location = new Point(106, 0);
            cboSampleMode.Name = "cboSampleMode";
            cboSampleMode.Size = new Size(380, 21);
            cboSampleMode.TabIndex = 1;
            // 
            // lblSampleMode
            // 
            lblSampleMode.ForeColor = SystemColors.ControlText;
            lblSampleMode.Location = new Point(1, 2);
            lblSampleMode.Name = "lblSampleMode";
            lblSampleMode.Size = new Size(104, 16);
            lblSampleMode.TabIndex = 0;
            lblSampleMode.Text = "_Abtastungsart";
            lblSampleMode.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnTriggerItem
            // 
            btnTriggerItem.Image = Gifs.Find;
            btnTriggerItem.Location = new Point(489, 27);
            btnTriggerItem.Name = "btnTriggerItem";
            btnTriggerItem.Size = new Size(22, 21);
            btnTriggerItem.TabIndex = 4;
            btnTriggerItem.Tag = "NO";
            // 
            // lblTriggerItem
            // 
            lblTriggerItem.ForeColor = SystemColors.ControlText;
            lblTriggerItem.Location = new Point(1, 27);
            lblTriggerItem.Name = "lblTriggerItem";
            lblTriggerItem.Size = new Size(104, 16);
            lblTriggerItem.TabIndex = 2;
            lblTriggerItem.Text = "_Triggervariable";
            lblTriggerItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numScanTime
            // 
            numScanTime.DataType = DataTypes.Int32;
            numScanTime.LimitCheck = LimitCheckMode.Limit;
            numScanTime.LimitMax = 2147483647d;
            numScanTime.Location = new Point(106, 53);
            numScanTime.Name = "numScanTime";
            numScanTime.Size = new Size(108, 20);
            numScanTime.TabIndex = 6;
            numScanTime.Text = "numScanTime";
            // 
            // txtTriggerItem
            // 
            txtTriggerItem.ForeColor = SystemColors.WindowText;
            txtTriggerItem.LimitMax = 255d;
            txtTriggerItem.Location = new Point(106, 27);
            txtTriggerItem.Name = "txtTriggerItem";
            txtTriggerItem.Size = new Size(380, 20);
            txtTriggerItem.TabIndex = 3;
            txtTriggerItem.Tag = "";
            txtTriggerItem.Text = "txtTriggerItem";
            // 
            // Logging
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(txtTriggerItem);
            Controls.Add(numScanTime);
            Controls.Add(btnResetItem);
            Controls.Add(txtResetItem);
            Controls.Add(lblResetItem);
            Controls.Add(btnStartStopItem);
            Controls.Add(txtStartStopItem);
            Controls.Add(lblStartStopItem);
            Controls.Add(lblScanTimeUnit);
            Controls.Add(lblScanTime);
            Controls.Add(cboSampleMode);
            Controls.Add(lblSampleMode);
            Controls.Add(btnTriggerItem);
            Controls.Add(lblTriggerItem);
            Name = "Logging";
            Size = new Size(512, 127);
            ((ISupportInitialize)txtResetItem).EndInit();
            ((ISupportInitialize)txtStartStopItem).EndInit();
            ((ISupportInitialize)numScanTime).EndInit();
            ((ISupportInitialize)txtTriggerItem).EndInit();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
