/*
 * Edits the extended settings of a value alarm: two parameters, a state variable and an
 * acknowledgement variable, each variable with a bit number. The DataSource setter keeps the
 * ValueAlarmDataRowObject, detaches the change handlers, copies the row's values into the edit
 * controls, and then reattaches the handlers. After that, every edit goes through TextBoxChanged,
 * which writes the new value into the row or, for a rejected variable or text name, puts the old
 * value back. The select buttons open selection dialogs and find their target control through the
 * Tag that InitTagProperties sets. Leaving the control calls SaveData, which calls ApplyChanges on
 * the row.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms
{
    /// <summary>
    /// Lets the user select extended options of the alarm.
    /// 
    ///                     |----------- Extended -----------------------
    ///                     | 
    ///                     |  Parameter 1: ..........................
    ///                     | 
    ///                     |  Parameter 2:  ..........
    ///                     | 
    ///                     |  State variable: ........................
    /// 
    ///                     | _Bit number:  . . 
    /// 
    ///                     |  Acknowledgement variable: ..............
    /// 
    ///                     | _Bit number:  . .
    ///                     |----------------------------------------
    /// 
    /// </summary>
	public partial class Extended : PropertyDialogBase, IPropertyDialog
	{

        #region Variables

        // reference to the data object
        private ValueAlarmDataRowObject _alarm = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
		public Extended()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// create events
			CreateEvents();
            // This must run after InitializeComponent, because the designer code sets each select
            // button's Tag to a string. The select handlers cast Tag to EditControl, so a string
            // left there would make that cast throw.
            InitTagProperties();
		}
        #endregion

        #region Dispose

        /// <summary>
        /// Dispose calls this after it has disposed components, and handlers are removed only when
        /// disposing is true.
        /// </summary>
        void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // This also removes the ValueChanged and KeyUp handlers that the DataSource setter
                // attaches.
                DeleteEvents();
            }
        }
        #endregion

        #region Events

        void CreateEvents()
        {
            // button events
            btnAcknowledgeItem.Click += new System.EventHandler(this.SelectIntegerItem);
            // Both variable buttons share SelectIntegerItem, which tells them apart by sender
            // through GetClipboardName.
            btnStateItem.Click += new System.EventHandler(this.SelectIntegerItem);
            btnParameter1.Click += new System.EventHandler(this.SelectParameter1);

            }

            void DeleteEvents()
            {
                // button events
                btnAcknowledgeItem.Click -= new System.EventHandler(this.SelectIntegerItem);
                btnStateItem.Click -= new System.EventHandler(this.SelectIntegerItem);
                btnParameter1.Click -= new System.EventHandler(this.SelectParameter1);
                // The grid refresh handlers are removed here as well, so a disposed dialog keeps
                // no handler on the edit controls.
                DeleteGridRefreshEvents();
            }

#endregion

		#region Controls Helper Functions

		/// <summary>
		/// Allows to explicit disable the selected controls.
		/// A choosen control can be one of the controls in the choose list.
		/// You can choose different controls within one call.
		/// 
		/// For example:
		/// 
		/// SetControlsDisabled(new string[]{"StateItem","Parameter1"})
		/// 
		/// disables both controls.
		/// </summary>
		/// <param name="disableControls"></param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names that match no case are ignored, so {"StateItem","Foo"} disables only
			// txtStateItem. Only the edit controls change, and their labels and select buttons
			// stay enabled. A null array throws in the foreach.
			foreach (string controlStr in disableControls)
			{
				switch (controlStr)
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
		/// This takes the same names as SetControlsDisabled but hides the edit control instead. Its
		/// label and select button stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string controlStr in disableControls)
			{
				switch (controlStr)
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

		public string Caption
		{
			get
			{
                // The caption comes from the text resource under the key "grpExtended".
                return GetMyText("grpExtended");
			}
		}

		public object DataSource
        {
			set
			{
				// scan object
				_alarm = value as ValueAlarmDataRowObject;
				// Handlers are detached first, so the six assignments below cannot reach
				// TextBoxChanged and write back into the row. If value is not a
				// ValueAlarmDataRowObject, _alarm becomes null, the handlers stay detached and the
				// controls keep their old values.
				this.DeleteGridRefreshEvents();
				if (_alarm != null)
				{
					// init dialog
					InitMe();

                    txtStateItem.Value = CGlobal.GetStringValue(_alarm.VarState);
                    txtStateItemBitNr.Value = _alarm.VarStateBitNo;
                    txtAcknowledgeItem.Value = CGlobal.GetStringValue(_alarm.VarAck);
                    txtAcknowledgeItemBitNr.Value = _alarm.VarAckBitno;
                    txtParameter1.Value = CGlobal.GetStringValue(_alarm.Parameter1);
                    txtParameter2.Value = _alarm.Parameter2;

                    // Handlers are reattached only after all six controls hold the row's values.
                    this.CreateGridRefreshEvents();
                }
            }
		}

            public void SaveData()
            {
                // With no row loaded, for example after a null DataSource, there is nothing to
                // apply.
                if (_alarm != null)
                {
                    // apply
                    _alarm.ApplyChanges();
                }
            }

            #endregion

            /// <summary>
            /// Assigns the edit controls to their select buttons.
            /// </summary>
            void InitTagProperties()
            {
                btnAcknowledgeItem.Tag = txtAcknowledgeItem;
                btnParameter1.Tag = txtParameter1;
                btnStateItem.Tag = txtStateItem;
            }

            #region Init

            /// <summary>
            /// Init the dialog.
            /// </summary>
            void InitMe()
            {
            }

            string GetMyText(string name)
            {
                return base.GetText(name);
            }
            #endregion

            #region SelectButtons

            void SelectParameter1(object sender, EventArgs e)
            {
                Button btn = (Button)sender;
                if (btn != null & btn.Tag != null)
                {
                    MelveLor.Development.EditControl.EditControl ctl = (MelveLor.Development.EditControl.EditControl)btn.Tag;
                    // This opens the local text selection, preselecting the text name currently in
                    // the control.
                    CommonDialogs.TextInfo text = CommonDialogs.SelectText(_alarm.Project.Communicator, (string)ctl.Value, DialogTextTypes.Local, false);
                    // A cancelled selection, or one with an empty name, leaves the control
                    // unchanged.
                    if (text != null && text.TextName != null && text.TextName.Length > 0)
                    {

                        // With group "G" and name "N", the control gets "@G.N", and with an empty
                        // group it gets just "N". A null group is not equal to "" and takes the
                        // else branch, giving "@.N".
                        if (text.TextGroup == "")
                        {
                            ctl.Value = text.TextName;
                        }
                        else
                        {
                            ctl.Value = "@" + text.TextGroup + "." + text.TextName;
                        }
                    }
                }
            }

            void SelectIntegerItem(object sender, EventArgs e)
            {

                Button btn = (Button)sender;
                if (btn != null & btn.Tag != null)
                {
                    MelveLor.Development.EditControl.EditControl ctl = (MelveLor.Development.EditControl.EditControl)btn.Tag;
                    // The filter combines the project type, the process provider, the alarm's
                    // system and node types, and the clipboard name of the pressed button.
                    ItemSelectionDialogSettings type = ItemSelectionDialogFilter.GetFilter(_alarm.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Process, _alarm.SystemType, _alarm.NodeType, true, GetClipboardName(btn));
                    // This preselects the item currently typed into the control.
                    type.Item = (string)ctl.Value;
                    ItemSelectionDialogSettings item = CommonDialogs.SelectItem(_alarm.Project.Communicator, type);
                    if (item != null)
                    {
                        // Only a non-null result replaces the control's value, so cancelling keeps
                        // the old item.
                        ctl.Value = item.Item;
                    }
                }
            }


            private string GetClipboardName(Button btn)
            {
                string ret = "";

                // Any other button, such as btnParameter1, gets an empty name, though only the two
                // variable buttons are wired to SelectIntegerItem.
                if (btn == btnStateItem)
                {
                    ret = "ItemState";
                }
                else if (btn == btnAcknowledgeItem)
                {
                    ret = "ItemAcknowledge";
                }
                return ret;
            }
        #endregion

        #region Leave
        /// <summary>
        /// Changes are committed whenever focus leaves the control, before the base handling runs.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region USER_EVENTS

        private void CreateGridRefreshEvents()
        {
            txtParameter1.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtAcknowledgeItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtStateItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtAcknowledgeItemBitNr.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtStateItemBitNr.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtParameter2.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

            txtAcknowledgeItem.KeyUp += new KeyEventHandler(this.TxtItem_KeyUp);
            txtStateItem.KeyUp += new KeyEventHandler(this.TxtItem_KeyUp);
            txtParameter1.KeyUp += new KeyEventHandler(this.TxtParameter1_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {

            // textbox events
            txtParameter1.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtAcknowledgeItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtStateItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtAcknowledgeItemBitNr.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtStateItemBitNr.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            txtParameter2.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

            txtAcknowledgeItem.KeyUp -= new KeyEventHandler(this.TxtItem_KeyUp);
            txtStateItem.KeyUp -= new KeyEventHandler(this.TxtItem_KeyUp);
            txtParameter1.KeyUp -= new KeyEventHandler(this.TxtParameter1_KeyUp);
        }
        /// <summary>
        /// Writes a changed edit control value into the data object.
        /// </summary>
        private void TextBoxChanged(Object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl ctl = sender as MelveLor.Development.EditControl.EditControl;
            if (ctl == null)
            {
                return;
            }

            // The three text fields are checked with Global.IsInputAllowed against their field's
            // clipboard name and the row's table. Accepted text is written to the row, and
            // rejected text is replaced by e.PreviousValue, so the row keeps its old value.
            if (ctl == txtParameter1)
            {
                if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.Parameter1.ClipboardName, _alarm.Table, ctl.Value, true))
                {
                    _alarm.Parameter1 = (string)ctl.Value;
                }
                else
                {
                    ctl.Value = (string)e.PreviousValue;
                }
            }
            else if (ctl == txtAcknowledgeItem)
            {
                if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.VarAck.ClipboardName, _alarm.Table, ctl.Value, true))
                {
                    _alarm.VarAck = (string)ctl.Value;
                }
                else
                {
                    ctl.Value = (string)e.PreviousValue;
                }
            }
            else if (ctl == txtStateItem)
            {
                if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.VarState.ClipboardName, _alarm.Table, ctl.Value, true))
                {
                    _alarm.VarState = (string)ctl.Value;
                }
                else
                {
                    ctl.Value = (string)e.PreviousValue;
                }
            }
            else if (ctl == txtParameter2)
            {
                // The numeric fields skip the IsInputAllowed check and are converted with
                // CGlobal.GetNumericValue. Their range comes from the controls' designer settings,
                // such as LimitMax 31 for both bit numbers.
                _alarm.Parameter2 = CGlobal.GetNumericValue(ctl.Value, 0);
            }
            else if (ctl == txtAcknowledgeItemBitNr)
            {
                _alarm.VarAckBitno = CGlobal.GetNumericValue(ctl.Value, 0);
            }
            else if (ctl == txtStateItemBitNr)
            {
                _alarm.VarStateBitNo = CGlobal.GetNumericValue(ctl.Value, 0);
            }
        }

        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp on either variable field passes the sender, the key and the row to
            // Global.GoToVariable.
            Global.GoToVariable(sender, e, _alarm);
        }

        private void TxtParameter1_KeyUp(object sender, KeyEventArgs e)
        {
            // Only txtParameter1 is wired here, so the text name is read from it directly rather
            // than from the sender.
            Global.GoToText(e, _alarm, (string)txtParameter1.Value);
        }

        #endregion
        /// <summary>
        /// Designer components are disposed first, then this form's handlers are removed, then the
        /// base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Labels sit at x=1, edit controls at x=145 and select buttons at x=505, with the bit
        /// number fields at x=477 under their variable fields. The bit number fields are integer
        /// controls with LimitMax 31, and Parameter2 has LimitMax 2147483647. Each button Tag "NO"
        /// set here is later replaced by InitTagProperties, and the BeginInit/EndInit pairs wrap
        /// the property setup of every edit control and of the form.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Extended));
			this.txtParameter1 = new MelveLor.Development.EditControl.EditControl();
			this.txtStateItem = new MelveLor.Development.EditControl.EditControl();
			this.txtAcknowledgeItem = new MelveLor.Development.EditControl.EditControl();
			this.txtParameter2 = new MelveLor.Development.EditControl.EditControl();
			this.txtAcknowledgeItemBitNr = new MelveLor.Development.EditControl.EditControl();
			this.txtStateItemBitNr = new MelveLor.Development.EditControl.EditControl();
			this.lblAcknowledgeItem = new System.Windows.Forms.Label();
			this.lblParameter2 = new System.Windows.Forms.Label();
			this.btnAcknowledgeItem = new System.Windows.Forms.Button();
			this.btnStateItem = new System.Windows.Forms.Button();
			this.btnParameter1 = new System.Windows.Forms.Button();
			this.lblStateBitNr = new System.Windows.Forms.Label();
			this.lblAcknowledgeBitNr = new System.Windows.Forms.Label();
			this.lblParameter1 = new System.Windows.Forms.Label();
			this.lblStateItem = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtParameter1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtParameter2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtParameter1
			// 
			this.txtParameter1.LimitMax = 255;
			this.txtParameter1.Location = new System.Drawing.Point(145, 0);
			this.txtParameter1.Name = "txtParameter1";
			this.txtParameter1.Size = new System.Drawing.Size(357, 20);
			this.txtParameter1.TabIndex = 1;
			this.txtParameter1.Text = "txtParameter1";
			// 
			// txtStateItem
			// 
			this.txtStateItem.LimitMax = 255;
			this.txtStateItem.Location = new System.Drawing.Point(145, 52);
			this.txtStateItem.Name = "txtStateItem";
			this.txtStateItem.Size = new System.Drawing.Size(356, 20);
			this.txtStateItem.TabIndex = 6;
			this.txtStateItem.Text = "txtStateItem";
			// 
			// txtAcknowledgeItem
			// 
			this.txtAcknowledgeItem.LimitMax = 255;
			this.txtAcknowledgeItem.Location = new System.Drawing.Point(145, 98);
			this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
			this.txtAcknowledgeItem.Size = new System.Drawing.Size(356, 20);
			this.txtAcknowledgeItem.TabIndex = 11;
			this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
			// 
			// txtParameter2
			// 
			this.txtParameter2.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.txtParameter2.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
			this.txtParameter2.LimitMax = 2147483647;
			this.txtParameter2.Location = new System.Drawing.Point(145, 26);
			this.txtParameter2.Name = "txtParameter2";
			this.txtParameter2.Size = new System.Drawing.Size(91, 20);
			this.txtParameter2.TabIndex = 4;
			this.txtParameter2.Text = "txtParameter2";
			// 
			// txtAcknowledgeItemBitNr
			// 
			this.txtAcknowledgeItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.txtAcknowledgeItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
			this.txtAcknowledgeItemBitNr.LimitMax = 31;
			this.txtAcknowledgeItemBitNr.Location = new System.Drawing.Point(477, 118);
			this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
			this.txtAcknowledgeItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtAcknowledgeItemBitNr.TabIndex = 14;
			this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
			// 
			// txtStateItemBitNr
			// 
			this.txtStateItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.txtStateItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
			this.txtStateItemBitNr.LimitMax = 31;
			this.txtStateItemBitNr.Location = new System.Drawing.Point(477, 72);
			this.txtStateItemBitNr.Name = "txtStateItemBitNr";
			this.txtStateItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtStateItemBitNr.TabIndex = 9;
			this.txtStateItemBitNr.Text = "txtStateItemBitNr";
			// 
			// lblAcknowledgeItem
			// 
			this.lblAcknowledgeItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAcknowledgeItem.Location = new System.Drawing.Point(1, 99);
			this.lblAcknowledgeItem.Name = "lblAcknowledgeItem";
			this.lblAcknowledgeItem.Size = new System.Drawing.Size(142, 16);
			this.lblAcknowledgeItem.TabIndex = 10;
			this.lblAcknowledgeItem.Text = "_Acknowledgement variable";
			this.lblAcknowledgeItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblParameter2
			// 
			this.lblParameter2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblParameter2.Location = new System.Drawing.Point(1, 27);
			this.lblParameter2.Name = "lblParameter2";
			this.lblParameter2.Size = new System.Drawing.Size(142, 16);
			this.lblParameter2.TabIndex = 3;
			this.lblParameter2.Text = "_Parameter2";
			this.lblParameter2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnAcknowledgeItem
			// 
			this.btnAcknowledgeItem.Image = ((System.Drawing.Image)(resources.GetObject("btnAcknowledgeItem.Image")));
			this.btnAcknowledgeItem.Location = new System.Drawing.Point(505, 98);
			this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
			this.btnAcknowledgeItem.Size = new System.Drawing.Size(22, 21);
			this.btnAcknowledgeItem.TabIndex = 12;
			this.btnAcknowledgeItem.Tag = "NO";
			// 
			// btnStateItem
			// 
			this.btnStateItem.Image = ((System.Drawing.Image)(resources.GetObject("btnStateItem.Image")));
			this.btnStateItem.Location = new System.Drawing.Point(505, 52);
			this.btnStateItem.Name = "btnStateItem";
			this.btnStateItem.Size = new System.Drawing.Size(22, 21);
			this.btnStateItem.TabIndex = 7;
			this.btnStateItem.Tag = "NO";
			// 
			// btnParameter1
			// 
			this.btnParameter1.Image = ((System.Drawing.Image)(resources.GetObject("btnParameter1.Image")));
			this.btnParameter1.Location = new System.Drawing.Point(505, 0);
			this.btnParameter1.Name = "btnParameter1";
			this.btnParameter1.Size = new System.Drawing.Size(22, 21);
			this.btnParameter1.TabIndex = 2;
			this.btnParameter1.Tag = "NO";
			// 
			// lblStateBitNr
			// 
			this.lblStateBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateBitNr.Location = new System.Drawing.Point(396, 75);
			this.lblStateBitNr.Name = "lblStateBitNr";
			this.lblStateBitNr.Size = new System.Drawing.Size(80, 13);
			this.lblStateBitNr.TabIndex = 8;
			this.lblStateBitNr.Text = "_BitNr";
			this.lblStateBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAcknowledgeBitNr
			// 
			this.lblAcknowledgeBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAcknowledgeBitNr.Location = new System.Drawing.Point(396, 122);
			this.lblAcknowledgeBitNr.Name = "lblAcknowledgeBitNr";
			this.lblAcknowledgeBitNr.Size = new System.Drawing.Size(80, 13);
			this.lblAcknowledgeBitNr.TabIndex = 13;
			this.lblAcknowledgeBitNr.Text = "_BitNr";
			this.lblAcknowledgeBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblParameter1
			// 
			this.lblParameter1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblParameter1.Location = new System.Drawing.Point(1, 2);
			this.lblParameter1.Name = "lblParameter1";
			this.lblParameter1.Size = new System.Drawing.Size(142, 16);
			this.lblParameter1.TabIndex = 0;
			this.lblParameter1.Text = "_Parameter1";
			this.lblParameter1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStateItem
			// 
			this.lblStateItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateItem.Location = new System.Drawing.Point(1, 53);
			this.lblStateItem.Name = "lblStateItem";
			this.lblStateItem.Size = new System.Drawing.Size(142, 16);
			this.lblStateItem.TabIndex = 5;
			this.lblStateItem.Text = "_Statusvariable";
			this.lblStateItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
			this.Size = new System.Drawing.Size(528, 139);
			((System.ComponentModel.ISupportInitialize)(this.txtParameter1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtParameter2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
    }
}
