/*
 * Edits the state variable, acknowledge variable, their bit numbers and two parameters of a
 * bit-block alarm row in a WinForms user control. Setting DataSource detaches the change handlers,
 * copies the row's values into the edit controls, and then reattaches the handlers. From then on,
 * each edit is checked and written straight back to the row, and a rejected text entry is reset to
 * its previous value. The browse buttons keep their target edit control in Tag and open selection
 * dialogs whose result goes back into that control. Leaving the control calls SaveData, which
 * commits the row, and Dispose detaches every handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms
{
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Row being edited; it stays null until DataSource receives a BitBlockAlarmDataRowObject.
        /// TextBoxChanged writes into it and SaveData commits it.
        /// </summary>
        private BitBlockAlarmDataRowObject _alarm;

        #region Initialization

        public Extended()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            // Register Event Handler
            CreateEvents();
            // Must run after InitializeComponent, because the designer sets each button's Tag to
            // "NO" and the click handlers cast Tag to EditControl.
            InitTagProperties();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Detaches the button click handlers and also the value and key handlers attached
                // by CreateGridRefreshEvents.
                DeleteEvents();					// Detach Event Handler
            }
        }


        #endregion

        #region Events

        private void CreateEvents()
        {
            btnAcknowledgeItem.Click += SelectIntegerItem;
            btnStateItem.Click += SelectIntegerItem;
            btnParameter1.Click += SelectParameter1;
        }

        private void DeleteEvents()
        {
            btnAcknowledgeItem.Click -= SelectIntegerItem;
            btnStateItem.Click -= SelectIntegerItem;
            btnParameter1.Click -= SelectParameter1;

            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Names must match exactly and unknown names are ignored, so repeating a name is harmless.
        /// Only the edit controls are disabled; their labels and browse buttons stay enabled.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "StateItem":
                        txtStateItem.Enabled = false;
                        break;
                    case "StateItemBitNr":
                        txtStateItemBitNr.Enabled = false;
                        break;
                    case "AcknowledgeItem":
                        txtAcknowledgeItem.Enabled = false;
                        break;
                    case "AcknowledgeItemBitNr":
                        txtAcknowledgeItemBitNr.Enabled = false;
                        break;
                    case "Parameter2":
                        txtParameter2.Enabled = false;
                        break;
                    case "Parameter1":
                        txtParameter1.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Works like SetControlsDisabled but hides the edit controls instead; the matching labels
        /// and buttons stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "StateItem":
                        txtStateItem.Visible = false;
                        break;
                    case "StateItemBitNr":
                        txtStateItemBitNr.Visible = false;
                        break;
                    case "AcknowledgeItem":
                        txtAcknowledgeItem.Visible = false;
                        break;
                    case "AcknowledgeItemBitNr":
                        txtAcknowledgeItemBitNr.Visible = false;
                        break;
                    case "Parameter2":
                        txtParameter2.Visible = false;
                        break;
                    case "Parameter1":
                        txtParameter1.Visible = false;
                        break;
                }
            }
        }
        #endregion

        #region IPropertyDialog Members

        /// <summary>
        /// Localized caption from the base class text lookup, using the key "grpExtended".
        /// </summary>
        public string Caption
        { get { return GetMyText("grpExtended"); } }

        /// <summary>
        /// Übergibt die Datenquelle
        /// </summary>
        public object DataSource
        {
            set
            {
                // The "as" cast turns any other type into null. In that case the controls keep
                // their old values and the handlers stay detached.
                _alarm = value as BitBlockAlarmDataRowObject;
                // Handlers are removed before the controls are filled, so loading values neither
                // runs validation nor writes back into the row. Removing first also stops a
                // repeated assignment from attaching the handlers twice.
                DeleteGridRefreshEvents();

                if (_alarm != null)
                {
                    InitMe();
                    txtStateItem.Value = CGlobal.GetStringValue(_alarm.VarState);
                    txtStateItemBitNr.Value = _alarm.VarStateBitNo;
                    txtAcknowledgeItem.Value = CGlobal.GetStringValue(_alarm.VarAck);
                    txtAcknowledgeItemBitNr.Value = _alarm.VarAckBitno;
                    txtParameter1.Value = CGlobal.GetStringValue(_alarm.Parameter1);

                    // Parameter2 is assigned as is, without string conversion, because its control
                    // is typed Integer.
                    txtParameter2.Value = _alarm.Parameter2;

                    // Attached only after every control holds the row's values, so only later user
                    // edits reach TextBoxChanged.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Daten speichern (soll von aussen aufgerufen werden, wenn der Dialog geschlossen wird)
        /// </summary>
        public void SaveData()
        {
            // Commits what TextBoxChanged has written into the row. With no row loaded nothing
            // happens.
            if (_alarm != null) _alarm.ApplyChanges();
        }
        #endregion

        #region Private Methods

        private void InitTagProperties()
        {
            btnAcknowledgeItem.Tag = txtAcknowledgeItem;
            btnParameter1.Tag = txtParameter1;
            btnStateItem.Tag = txtStateItem;
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private void SelectParameter1(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            if (btn != null & btn.Tag != null)
            {
                EditControl text = (EditControl)btn.Tag;
                CommonDialogs.TextInfo ti;
                // Opens the text selection dialog preselected with the current text of the
                // control, limited to text variables.
                ti = CommonDialogs.SelectText(_alarm.Project.Communicator, (string)text.Value, DialogTextTypes.TextVar, false);
                if (ti != null)
                {
                    // A cancelled dialog or an empty text name leaves the control unchanged.
                    if (ti.TextName != null && ti.TextName.Length > 0)
                    {
                        if (ti.TextGroup == "")
                        {
                            text.Value = ti.TextName;
                        }
                        else
                        {
                            // A grouped text is stored as a reference; for example, group "G" and
                            // name "N" give "@G.N". A text without a group is stored as its bare
                            // name.
                            text.Value = "@" + ti.TextGroup + "." + ti.TextName;
                        }
                    }
                }
            }
        }

        private void SelectIntegerItem(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null & btn.Tag != null)
            {
                EditControl text = (EditControl)btn.Tag;

                // Builds the item filter from the project type, the PDB provider, the row's system
                // and node type, and the clipboard name tied to the clicked button.
                ItemSelectionDialogSettings filter = ItemSelectionDialogFilter.GetFilter(_alarm.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, _alarm.SystemType, _alarm.NodeType, true, this.GetClipboardName(btn));
                filter.Item = (string)text.Value;

                ItemSelectionDialogSettings dl = CommonDialogs.SelectItem(_alarm.Project.Communicator, filter);
                if (dl != null)
                {
                    // A null result means no selection, so the current item stays. Otherwise the
                    // chosen item replaces the value and goes through the normal ValueChanged
                    // path.
                    text.Value = dl.Item;
                }
            }
        }


        #region Auswertung für ClipboardName
        /// <summary>
        /// gibt zum aktuellen Button-Control den entsprechenden ClipboardName zurück
        /// </summary>
        private string GetClipboardName(Button btn)
        {
            // Any button other than the state or acknowledge button, btnParameter1 included, gets
            // the empty name.
            string strClipbardName = "";
            if (btn == this.btnStateItem) { strClipbardName = "ItemState"; }
            else if (btn == this.btnAcknowledgeItem) { strClipbardName = "ItemAcknowledge"; }
            return strClipbardName;
        }
        #endregion

        protected override void OnLeave(System.EventArgs e)
        {
            // Saves before the base handler runs, so the row is committed whenever focus leaves
            // the control.
            this.SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region DataGrid handling (Eigenschaften über Textbox ändern

        private void CreateGridRefreshEvents()
        {
            this.txtParameter1.ValueChanged += TextBoxChanged;
            this.txtAcknowledgeItem.ValueChanged += TextBoxChanged;
            this.txtStateItem.ValueChanged += TextBoxChanged;
            this.txtAcknowledgeItemBitNr.ValueChanged += TextBoxChanged;
            this.txtStateItemBitNr.ValueChanged += TextBoxChanged;
            this.txtParameter2.ValueChanged += TextBoxChanged;

            this.txtAcknowledgeItem.KeyUp += TxtItem_KeyUp;
            this.txtStateItem.KeyUp += TxtItem_KeyUp;
            this.txtParameter1.KeyUp += TxtParameter1_KeyUp;
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtParameter1.ValueChanged -= TextBoxChanged;
            this.txtAcknowledgeItem.ValueChanged -= TextBoxChanged;
            this.txtStateItem.ValueChanged -= TextBoxChanged;
            this.txtAcknowledgeItemBitNr.ValueChanged -= TextBoxChanged;
            this.txtStateItemBitNr.ValueChanged -= TextBoxChanged;
            this.txtParameter2.ValueChanged -= TextBoxChanged;

            this.txtAcknowledgeItem.KeyUp -= TxtItem_KeyUp;
            this.txtStateItem.KeyUp -= TxtItem_KeyUp;
            this.txtParameter1.KeyUp -= TxtParameter1_KeyUp;
        }

        /// <summary>
        /// The three text fields are checked through Global.IsInputAllowed, using their clipboard
        /// name, the row's table and the new value. If accepted, the value is written to the row;
        /// if rejected, the control is reset to e.PreviousValue. The three numeric fields are
        /// converted with 0 passed as the default and written without a check.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;

            if (editControl == null) { return; }

            if (editControl == txtParameter1)
            {
                if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.Parameter1.ClipboardName, _alarm.Table, editControl.Value, true))
                { _alarm.Parameter1 = (string)editControl.Value; }
                else
                { editControl.Value = (string)e.PreviousValue; }
            }
            else if (editControl == txtAcknowledgeItem)
            {
                if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.VarAck.ClipboardName, _alarm.Table, editControl.Value, true))
                { _alarm.VarAck = (string)editControl.Value; }
                else
                { editControl.Value = (string)e.PreviousValue; }
            }
            else if (editControl == txtStateItem)
            {
                if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.VarState.ClipboardName, _alarm.Table, editControl.Value, true))
                { _alarm.VarState = (string)editControl.Value; }
                else
                { editControl.Value = (string)e.PreviousValue; }
            }
            else if (editControl == txtParameter2)
            { _alarm.Parameter2 = CGlobal.GetNumericValue(editControl.Value, 0); }
            else if (editControl == txtAcknowledgeItemBitNr)
            { _alarm.VarAckBitno = CGlobal.GetNumericValue(editControl.Value, 0); }
            else if (editControl == txtStateItemBitNr)
            { _alarm.VarStateBitNo = CGlobal.GetNumericValue(editControl.Value, 0); }
        }

        /// <summary>
        /// Hands the key event for the state or acknowledge field, together with the row, to
        /// Global.GoToVariable, which decides what the key does.
        /// </summary>
        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToVariable(sender, e, _alarm);
        }

        private void TxtParameter1_KeyUp(object sender, KeyEventArgs e)
        {
            // Reads the text from txtParameter1 directly rather than from sender, since only that
            // control is wired to this handler.
            Global.GoToText(e, _alarm, (string)txtParameter1.Value);
        }

        #endregion

        #region Component Designer generated code

        private IContainer components = null;
        private EditControl txtStateItem;
        private EditControl txtAcknowledgeItem;
        private EditControl txtParameter1;
        private EditControl txtStateItemBitNr;
        private EditControl txtParameter2;
        private EditControl txtAcknowledgeItemBitNr;
        private Label lblAcknowledgeItem;
        private Label lblParameter2;
        private Button btnAcknowledgeItem;
        private Button btnStateItem;
        private Button btnParameter1;
        private Label lblStateBitNr;
        private Label lblAcknowledgeBitNr;
        private Label lblParameter1;
        private Label lblStateItem;

        /// <summary>
        /// Disposes the designer components first, then detaches all handlers through
        /// DisposeObjects, and only then disposes the base control.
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
        /// Designer layout: the text fields are limited to 255, the bit number fields to 0–31 with
        /// a min/max check, and Parameter2 to Integer up to int.MaxValue. Each button's Tag "NO" is
        /// replaced later by InitTagProperties.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Extended));
            this.txtParameter1 = new EditControl();
            this.txtStateItem = new EditControl();
            this.txtAcknowledgeItem = new EditControl();
            this.txtParameter2 = new EditControl();
            this.txtAcknowledgeItemBitNr = new EditControl();
            this.txtStateItemBitNr = new EditControl();
            this.lblAcknowledgeItem = new Label();
            this.lblParameter2 = new Label();
            this.btnAcknowledgeItem = new Button();
            this.btnStateItem = new Button();
            this.btnParameter1 = new Button();
            this.lblStateBitNr = new Label();
            this.lblAcknowledgeBitNr = new Label();
            this.lblParameter1 = new Label();
            this.lblStateItem = new Label();
            ((ISupportInitialize)(this.txtParameter1)).BeginInit();
            ((ISupportInitialize)(this.txtStateItem)).BeginInit();
            ((ISupportInitialize)(this.txtAcknowledgeItem)).BeginInit();
            ((ISupportInitialize)(this.txtParameter2)).BeginInit();
            ((ISupportInitialize)(this.txtAcknowledgeItemBitNr)).BeginInit();
            ((ISupportInitialize)(this.txtStateItemBitNr)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtParameter1
            // 
            this.txtParameter1.LimitMax = 255D;
            this.txtParameter1.Location = new Point(145, 0);
            this.txtParameter1.Name = "txtParameter1";
            this.txtParameter1.Size = new Size(357, 20);
            this.txtParameter1.TabIndex = 1;
            this.txtParameter1.Text = "txtParameter1";
            // 
            // txtStateItem
            // 
            this.txtStateItem.LimitMax = 255D;
            this.txtStateItem.Location = new Point(145, 52);
            this.txtStateItem.Name = "txtStateItem";
            this.txtStateItem.Size = new Size(356, 20);
            this.txtStateItem.TabIndex = 6;
            this.txtStateItem.Text = "txtStateItem";
            // 
            // txtAcknowledgeItem
            // 
            this.txtAcknowledgeItem.LimitMax = 255D;
            this.txtAcknowledgeItem.Location = new Point(145, 98);
            this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
            this.txtAcknowledgeItem.Size = new Size(356, 20);
            this.txtAcknowledgeItem.TabIndex = 11;
            this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
            // 
            // txtParameter2
            // 
            this.txtParameter2.DataType = DataTypes.Integer;
            this.txtParameter2.LimitCheck = LimitCheckMode.MinMax;
            this.txtParameter2.LimitMax = 2147483647D;
            this.txtParameter2.Location = new Point(145, 26);
            this.txtParameter2.Name = "txtParameter2";
            this.txtParameter2.Size = new Size(91, 20);
            this.txtParameter2.TabIndex = 4;
            this.txtParameter2.Text = "txtParameter2";
            // 
            // txtAcknowledgeItemBitNr
            // 
            this.txtAcknowledgeItemBitNr.DataType = DataTypes.Integer;
            this.txtAcknowledgeItemBitNr.LimitCheck = LimitCheckMode.MinMax;
            this.txtAcknowledgeItemBitNr.LimitMax = 31D;
            this.txtAcknowledgeItemBitNr.Location = new Point(477, 118);
            this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
            this.txtAcknowledgeItemBitNr.Size = new Size(25, 20);
            this.txtAcknowledgeItemBitNr.TabIndex = 14;
            this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
            // 
            // txtStateItemBitNr
            // 
            this.txtStateItemBitNr.DataType = DataTypes.Integer;
            this.txtStateItemBitNr.LimitCheck = LimitCheckMode.MinMax;
            this.txtStateItemBitNr.LimitMax = 31D;
            this.txtStateItemBitNr.Location = new Point(477, 72);
            this.txtStateItemBitNr.Name = "txtStateItemBitNr";
            this.txtStateItemBitNr.Size = new Size(25, 20);
            this.txtStateItemBitNr.TabIndex = 9;
            this.txtStateItemBitNr.Text = "txtStateItemBitNr";
            // 
            // lblAcknowledgeItem
            // 
            this.lblAcknowledgeItem.ForeColor = SystemColors.ControlText;
            this.lblAcknowledgeItem.Location = new Point(1, 99);
            this.lblAcknowledgeItem.Name = "lblAcknowledgeItem";
            this.lblAcknowledgeItem.Size = new Size(142, 16);
            this.lblAcknowledgeItem.TabIndex = 10;
            this.lblAcknowledgeItem.Text = "_Acknowledgement variable";
            this.lblAcknowledgeItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblParameter2
            // 
            this.lblParameter2.ForeColor = SystemColors.ControlText;
            this.lblParameter2.Location = new Point(1, 27);
            this.lblParameter2.Name = "lblParameter2";
            this.lblParameter2.Size = new Size(142, 16);
            this.lblParameter2.TabIndex = 3;
            this.lblParameter2.Text = "_Parameter2";
            this.lblParameter2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnAcknowledgeItem
            // 
            this.btnAcknowledgeItem.Image = ((Image)(resources.GetObject("btnAcknowledgeItem.Image")));
            this.btnAcknowledgeItem.Location = new Point(505, 98);
            this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
            this.btnAcknowledgeItem.Size = new Size(22, 21);
            this.btnAcknowledgeItem.TabIndex = 12;
            this.btnAcknowledgeItem.Tag = "NO";
            // 
            // btnStateItem
            // 
            this.btnStateItem.Image = ((Image)(resources.GetObject("btnStateItem.Image")));
            this.btnStateItem.Location = new Point(505, 52);
            this.btnStateItem.Name = "btnStateItem";
            this.btnStateItem.Size = new Size(22, 21);
            this.btnStateItem.TabIndex = 7;
            this.btnStateItem.Tag = "NO";
            // 
            // btnParameter1
            // 
            this.btnParameter1.Image = ((Image)(resources.GetObject("btnParameter1.Image")));
            this.btnParameter1.Location = new Point(505, 0);
            this.btnParameter1.Name = "btnParameter1";
            this.btnParameter1.Size = new Size(22, 21);
            this.btnParameter1.TabIndex = 2;
            this.btnParameter1.Tag = "NO";
            // 
            // lblStateBitNr
            // 
            this.lblStateBitNr.ForeColor = SystemColors.ControlText;
            this.lblStateBitNr.Location = new Point(396, 75);
            this.lblStateBitNr.Name = "lblStateBitNr";
            this.lblStateBitNr.Size = new Size(80, 13);
            this.lblStateBitNr.TabIndex = 8;
            this.lblStateBitNr.Text = "_BitNr";
            this.lblStateBitNr.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblAcknowledgeBitNr
            // 
            this.lblAcknowledgeBitNr.ForeColor = SystemColors.ControlText;
            this.lblAcknowledgeBitNr.Location = new Point(396, 122);
            this.lblAcknowledgeBitNr.Name = "lblAcknowledgeBitNr";
            this.lblAcknowledgeBitNr.Size = new Size(80, 13);
            this.lblAcknowledgeBitNr.TabIndex = 13;
            this.lblAcknowledgeBitNr.Text = "_BitNr";
            this.lblAcknowledgeBitNr.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblParameter1
            // 
            this.lblParameter1.ForeColor = SystemColors.ControlText;
            this.lblParameter1.Location = new Point(1, 2);
            this.lblParameter1.Name = "lblParameter1";
            this.lblParameter1.Size = new Size(142, 16);
            this.lblParameter1.TabIndex = 0;
            this.lblParameter1.Text = "_Parameter1";
            this.lblParameter1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblStateItem
            // 
            this.lblStateItem.ForeColor = SystemColors.ControlText;
            this.lblStateItem.Location = new Point(1, 53);
            this.lblStateItem.Name = "lblStateItem";
            this.lblStateItem.Size = new Size(142, 16);
            this.lblStateItem.TabIndex = 5;
            this.lblStateItem.Text = "_Statusvariable";
            this.lblStateItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtParameter2);
            this.Controls.Add(this.txtParameter1);
            this.Controls.Add(this.txtAcknowledgeItemBitNr);
            this.Controls.Add(this.lblAcknowledgeItem);
            this.Controls.Add(this.lblParameter2);
            this.Controls.Add(this.btnAcknowledgeItem);
            this.Controls.Add(this.txtStateItemBitNr);
            this.Controls.Add(this.btnStateItem);
            this.Controls.Add(this.btnParameter1);
            this.Controls.Add(this.txtStateItem);
            this.Controls.Add(this.lblStateBitNr);
            this.Controls.Add(this.txtAcknowledgeItem);
            this.Controls.Add(this.lblAcknowledgeBitNr);
            this.Controls.Add(this.lblParameter1);
            this.Controls.Add(this.lblStateItem);
            this.Name = "Extended";
            this.Size = new Size(528, 139);
            ((ISupportInitialize)(this.txtParameter1)).EndInit();
            ((ISupportInitialize)(this.txtStateItem)).EndInit();
            ((ISupportInitialize)(this.txtAcknowledgeItem)).EndInit();
            ((ISupportInitialize)(this.txtParameter2)).EndInit();
            ((ISupportInitialize)(this.txtAcknowledgeItemBitNr)).EndInit();
            ((ISupportInitialize)(this.txtStateItemBitNr)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
