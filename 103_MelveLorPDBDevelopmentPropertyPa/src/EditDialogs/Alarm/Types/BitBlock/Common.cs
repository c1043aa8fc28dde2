/*
 * Shows and edits the general settings of a bit-block alarm type node: its name, comment, default
 * assignment and three mode selections. Assigning DataSource binds a node. It fills the mode combo
 * boxes from the node's configuration enumerations, copies the node's values into the controls and
 * only then hooks the change handlers. From then on each edit is checked and written straight into
 * the node, or reverted to the previous value when refused. SaveData, which also runs when focus
 * leaves the control, calls ApplyChanges on the node, and the handlers are unhooked again on
 * rebinding and on disposal.
 */
using System;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.Alarm;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System.Data;
using System.Linq;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock
{
    /// <summary>
    /// Caption, DataSource and SaveData are the public members through which a host drives this
    /// page.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {

        #region Declarations

        /// <summary>
        /// Null until DataSource receives a BitBlockAlarmTypeNode; the fill methods, the change
        /// handlers and the button handler all read it.
        /// </summary>
        private BitBlockAlarmTypeNode _alarmNode;
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.ComboBox cboPrioMode;
        private System.Windows.Forms.Label lblPrioMode;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.ComboBox cboTxtMode;
        private System.Windows.Forms.Label lblTxtMode;
        private System.Windows.Forms.ComboBox cboAlarmClassMode;
        private System.Windows.Forms.Label lblAlarmClassMode;
        private MelveLor.Development.EditControl.EditControl txtDefaultValue;
        private System.Windows.Forms.Label lblDefaultValue;
        private System.Windows.Forms.Button btnDefaultValue;

        #endregion

        public Common()
            : base()
        {

            // The controls must exist before anything else runs. CreateEvents and
            // InitTagProperties have empty bodies, so no change handler is attached until
            // DataSource receives a node.
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
        }

        #region DisposeObjects

        /// <summary>
        /// Called from Dispose; handlers are unhooked only on the managed disposing pass.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion

        #region Events

        private void CreateEvents()
        {
        }

        /// <summary>
        /// Unhooking handlers that were never attached does nothing in .NET, so this is harmless
        /// for a page that never received a node.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        #endregion

        #region TagProperties

        /// <summary>
        /// Only the keys "Name" and "Comment" have an effect; other strings are ignored, and a
        /// repeated key just sets Enabled to false again.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (var control in disableControls)
            {
                switch (control)
                {
                    case "Name":
                        txtName.Enabled = false;
                        break;

                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the same keys as SetControlsDisabled but hides the fields instead of disabling
        /// them.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (var control in disableControls)
            {
                switch (control)
                {
                    case "Name":
                        txtName.Visible = false;
                        break;

                    case "Comment":
                        txtComment.Visible = false;
                        break;
                }
            }
        }
        private void InitTagProperties()
        {
        }

        #endregion

        #region InitMe

        /// <summary>
        /// Must run before the setter looks up item indexes, because an empty combo box would
        /// return -1 for every value.
        /// </summary>
        private void InitMe()
        {

            FillTextMode();
            FillPrioritätsMode();
            FillAlarmClassMode();
        }

        #region GetMyText

        /// <summary>
        /// Resolves the text key through the inherited GetText.
        /// </summary>
        private string GetMyText(string name)
        {
            var sText = GetText(name);
            return sText;
        }

        #endregion


        #region FillComboBoxes

        private void FillPrioritätsMode()
        {

            // Items are filled only once. If the first node fills three items, every later bind
            // sees Count 3 and keeps them, even when a different node is bound.
            if (this.cboPrioMode.Items.Count == 0)
            {
                // The enumeration values under the "PriorityMode" configuration key become the
                // items whose values are matched against the node's PrioritätsMode.
                ComboBoxItemInt32.FillComboBoxEnums(this.cboPrioMode, _alarmNode.Configuration["PriorityMode"].EnumerationValues.ToArray());
            }
        }

        private void FillTextMode()
        {

            if (this.cboTxtMode.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboTxtMode, _alarmNode.Configuration["TextMode"].EnumerationValues.ToArray());
            }
        }

        private void FillAlarmClassMode()
        {

            if (this.cboAlarmClassMode.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboAlarmClassMode, _alarmNode.Configuration["AlarmClassMode"].EnumerationValues.ToArray());
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Taken from the text key "grpStandard".
        /// </summary>
        public String Caption
        {
            get
            {
                return GetMyText("grpStandard");
            }
        }

        #region IPropertyDialog-Schnittstelle

        public object DataSource
        {
            set
            {
                // If the value is not a BitBlockAlarmTypeNode, _alarmNode becomes null and the
                // controls keep whatever they last showed. Every handler below reads _alarmNode
                // without a check, so they must stay unhooked in that case. They are also
                // unhooked while the controls are refilled, so that writing the node's values
                // into them does not fire TextBoxChanged or ComboBoxChanged and write the same
                // values straight back into the node. They are hooked again only at the end of
                // the if block below, once a node is set.
                DeleteGridRefreshEvents();
                _alarmNode = value as BitBlockAlarmTypeNode;
                if (null != _alarmNode)
                {
                    InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(_alarmNode.Name);
                    this.txtComment.Value = CGlobal.GetStringValue(_alarmNode.Comment);
                    this.txtDefaultValue.Value = CGlobal.GetStringValue(_alarmNode.DefaultValue);

                    // This overload returns the index of the item carrying the node's value. When
                    // no item matches, it returns -1 and the selection left over from the previous
                    // node stays unchanged.
                    var index = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboPrioMode, _alarmNode.PrioritätsMode);
                    if (index > -1)
                        this.cboPrioMode.SelectedIndex = index;

                    index = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboTxtMode, _alarmNode.TextMode);
                    if (index > -1)
                        this.cboTxtMode.SelectedIndex = index;

                    index = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboAlarmClassMode, _alarmNode.AlarmClassMode);
                    if (index > -1)
                        this.cboAlarmClassMode.SelectedIndex = index;

                    // Set again on every bind, so the combo's enabled state always follows the
                    // current node.
                    this.cboAlarmClassMode.Enabled = _alarmNode.IsAlarmClassModeAllowed;

                    // Colours the default-value field from the node's current assignment.
                    // TextBoxChanged repeats this after each edit of the field.
                    Global.SetBackColorAssignmentDefaultValue(_alarmNode.Project.Communicator, _alarmNode, txtDefaultValue, _alarmNode.Name, AssignmentTypes.NONE, _alarmNode.DefaultValue);

                    // Hooked last, after all control values match the node.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Does nothing when no node is bound; otherwise it commits whatever the handlers have
        /// already written into the node.
        /// </summary>
        public void SaveData()
        {
            if (null != _alarmNode)
            {
                _alarmNode.ApplyChanges();
            }
        }

        /// <summary>
        /// Saves each time focus leaves the page, before the base class raises Leave.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// DataSource always calls DeleteGridRefreshEvents before this, so each handler is attached
        /// once. Calling this twice in a row would run each handler twice per change.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.cboPrioMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboTxtMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboAlarmClassMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            this.txtDefaultValue.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Removal matches by target and method, so the freshly created delegates still remove the
        /// ones added earlier.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.cboPrioMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboTxtMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboAlarmClassMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            this.txtDefaultValue.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Handle ValueChanged-Event of the EditControls
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            // Senders that are not EditControls are ignored.
            MelveLor.Development.EditControl.EditControl tb = sender as MelveLor.Development.EditControl.EditControl;
            if (tb != null)
            {
                if (tb == this.txtName)
                {

                    // Writing Name can raise a System.Data ConstraintException. It is caught, a
                    // message naming the entered value is shown, and the field is reset to its
                    // previous value.
                    try
                    {
                        // The check gets the column's clipboard name, the node's table and the new
                        // value. When it refuses, the node keeps its old name and the field is
                        // reset.
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmType.Name.ClipboardName, _alarmNode.Table, tb.Value, true))
                        {
                            _alarmNode.Name = (string)tb.Value;
                        }
                        else
                        {
                            tb.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)this.txtName.Value), GTH.MessageDefinitionExistsCaption);
                        tb.Value = (string)e.PreviousValue;
                    }
                }
                else if (tb == this.txtComment)
                {
                    // The comment follows the same check-or-revert rule as the name, but without
                    // the constraint handling.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmType.Comment.ClipboardName, _alarmNode.Table, tb.Value, true))
                    {
                        _alarmNode.Comment = (string)tb.Value;
                    }
                    else
                    {
                        tb.Value = (string)e.PreviousValue;
                    }
                }
                else if (tb == this.txtDefaultValue)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmType.DefaultValue.ClipboardName, _alarmNode.Table, tb.Value, true))
                    {
                        _alarmNode.DefaultValue = (string)tb.Value;
                    }
                    else
                    {
                        tb.Value = (string)e.PreviousValue;
                    }

                    // Runs whether the edit was accepted or reverted. After a revert, the node's
                    // unchanged DefaultValue decides the colour.
                    Global.SetBackColorAssignmentDefaultValue(_alarmNode.Project.Communicator, _alarmNode, tb, _alarmNode.Name, AssignmentTypes.NONE, _alarmNode.DefaultValue);
                }
            }
        }

        /// <summary>
        /// Handle SelectedIndexChanged-Event of the ComboBox-Controls
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            // The single-argument overload returns the selected item's value, not its index, and
            // it is cast to int before being stored.
            System.Windows.Forms.ComboBox cbo = sender as System.Windows.Forms.ComboBox;
            if (cbo != null)
            {
                // Each combo writes its own node property at once; nothing is buffered until
                // SaveData.
                if (cbo == this.cboPrioMode)
                {
                    _alarmNode.PrioritätsMode = (int)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cbo);
                }
                else if (cbo == this.cboTxtMode)
                {
                    _alarmNode.TextMode = (int)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cbo);
                }
                else if (cbo == this.cboAlarmClassMode)
                {
                    _alarmNode.AlarmClassMode = (int)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cbo);
                }
            }
        }

        #region Button Click Events

        /// <summary>
        /// Opens the assignment selector with the node's project communicator, name and current
        /// default value. Only when the selector returns true is the chosen name put into the text
        /// field; the node itself is not written here.
        /// </summary>
        private void btnDefaultValue_Click(object sender, EventArgs e)
        {
            // The using block disposes the selector whether or not a choice was made.
            using (FSelectAssignment dlgSelector = new FSelectAssignment())
            {
                if (dlgSelector.ShowDialog(_alarmNode.Project.Communicator, _alarmNode.Name, _alarmNode.DefaultValue, AssignmentTypes.NONE))
                {
                    this.txtDefaultValue.Value = dlgSelector.SelectedAssignmentName;
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Disposes designer components, then unhooks the change handlers, then lets the base class
        /// finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout: a 108-pixel label column and a 416-pixel field column starting at x
        /// 112. The default-value field is 391 wide, ending at 503, which leaves room for the
        /// 22-pixel button at x 506. The button's Click handler is attached here and stays for the
        /// control's lifetime, unlike the change handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboPrioMode = new System.Windows.Forms.ComboBox();
            this.lblPrioMode = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.cboTxtMode = new System.Windows.Forms.ComboBox();
            this.lblTxtMode = new System.Windows.Forms.Label();
            this.cboAlarmClassMode = new System.Windows.Forms.ComboBox();
            this.lblAlarmClassMode = new System.Windows.Forms.Label();
            this.txtDefaultValue = new MelveLor.Development.EditControl.EditControl();
            this.lblDefaultValue = new System.Windows.Forms.Label();
            this.btnDefaultValue = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(112, 129);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(416, 20);
            this.txtComment.TabIndex = 12;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(2, 130);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(108, 16);
            this.lblComment.TabIndex = 11;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboPrioMode
            // 
            this.cboPrioMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboPrioMode.FormattingEnabled = true;
            this.cboPrioMode.Location = new System.Drawing.Point(112, 78);
            this.cboPrioMode.Name = "cboPrioMode";
            this.cboPrioMode.Size = new System.Drawing.Size(416, 21);
            this.cboPrioMode.TabIndex = 7;
            // 
            // lblPrioMode
            // 
            this.lblPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPrioMode.Location = new System.Drawing.Point(2, 79);
            this.lblPrioMode.Name = "lblPrioMode";
            this.lblPrioMode.Size = new System.Drawing.Size(108, 16);
            this.lblPrioMode.TabIndex = 6;
            this.lblPrioMode.Text = "_PrioritätsMode";
            this.lblPrioMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(112, 1);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(416, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(2, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(108, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboTxtMode
            // 
            this.cboTxtMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboTxtMode.FormattingEnabled = true;
            this.cboTxtMode.Location = new System.Drawing.Point(112, 52);
            this.cboTxtMode.Name = "cboTxtMode";
            this.cboTxtMode.Size = new System.Drawing.Size(416, 21);
            this.cboTxtMode.TabIndex = 5;
            // 
            // lblTxtMode
            // 
            this.lblTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTxtMode.Location = new System.Drawing.Point(2, 53);
            this.lblTxtMode.Name = "lblTxtMode";
            this.lblTxtMode.Size = new System.Drawing.Size(108, 16);
            this.lblTxtMode.TabIndex = 4;
            this.lblTxtMode.Text = "_TextMode";
            this.lblTxtMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboAlarmClassMode
            // 
            this.cboAlarmClassMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAlarmClassMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAlarmClassMode.FormattingEnabled = true;
            this.cboAlarmClassMode.Location = new System.Drawing.Point(112, 26);
            this.cboAlarmClassMode.Name = "cboAlarmClassMode";
            this.cboAlarmClassMode.Size = new System.Drawing.Size(416, 21);
            this.cboAlarmClassMode.TabIndex = 3;
            // 
            // lblAlarmClassMode
            // 
            this.lblAlarmClassMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAlarmClassMode.Location = new System.Drawing.Point(2, 27);
            this.lblAlarmClassMode.Name = "lblAlarmClassMode";
            this.lblAlarmClassMode.Size = new System.Drawing.Size(108, 16);
            this.lblAlarmClassMode.TabIndex = 2;
            this.lblAlarmClassMode.Text = "_AlarmklassenmodusMode";
            this.lblAlarmClassMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDefaultValue
            // 
            this.txtDefaultValue.LimitMax = 255D;
            this.txtDefaultValue.Location = new System.Drawing.Point(112, 104);
            this.txtDefaultValue.MaxLength = 50;
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Size = new System.Drawing.Size(391, 20);
            this.txtDefaultValue.TabIndex = 9;
            this.txtDefaultValue.Text = "txtDefaultValue";
            // 
            // lblDefaultValue
            // 
            this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultValue.Location = new System.Drawing.Point(2, 105);
            this.lblDefaultValue.Name = "lblDefaultValue";
            this.lblDefaultValue.Size = new System.Drawing.Size(108, 16);
            this.lblDefaultValue.TabIndex = 8;
            this.lblDefaultValue.Text = "_Standardzuordnung";
            this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDefaultValue
            // 
            this.btnDefaultValue.Image = ((System.Drawing.Image)(resources.GetObject("btnDefaultValue.Image")));
            this.btnDefaultValue.Location = new System.Drawing.Point(506, 104);
            this.btnDefaultValue.Name = "btnDefaultValue";
            this.btnDefaultValue.Size = new System.Drawing.Size(22, 21);
            this.btnDefaultValue.TabIndex = 10;
            this.btnDefaultValue.Tag = "NO";
            this.btnDefaultValue.Click += new System.EventHandler(this.btnDefaultValue_Click);
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDefaultValue);
            this.Controls.Add(this.txtDefaultValue);
            this.Controls.Add(this.lblDefaultValue);
            this.Controls.Add(this.cboAlarmClassMode);
            this.Controls.Add(this.lblAlarmClassMode);
            this.Controls.Add(this.cboTxtMode);
            this.Controls.Add(this.lblTxtMode);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.cboPrioMode);
            this.Controls.Add(this.lblPrioMode);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(528, 154);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
