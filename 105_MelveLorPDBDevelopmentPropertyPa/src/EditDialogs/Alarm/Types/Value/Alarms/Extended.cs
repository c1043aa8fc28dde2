/*
 * A property-page control that edits the extended fields of a value alarm row: a state item and an
 * acknowledge item, each with a bit number, plus two parameters. Assigning DataSource copies the
 * row's values into the edit controls and then attaches ValueChanged handlers, so later edits are
 * written straight back to the row by TextBoxChanged. SaveData, which also runs when focus leaves
 * the control, calls ApplyChanges on the row. Each of the three browse buttons carries its target
 * edit control in Tag and opens a selection dialog through the row's project communicator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms
{
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		#region "Private Variables"
		/// <summary>
		/// Row being edited. Because DataSource uses an as-cast, this stays null when any other
		/// type is assigned, and then no ValueChanged handlers are attached.
		/// </summary>
		private ValueAlarmDataRowObject _alarm = null;
		#endregion

		#region "ShutDown Area"

		private System.ComponentModel.IContainer components;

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
		/// InitializeComponent must run first so that the buttons and edit controls exist before
		/// CreateEvents and InitTagProperties touch them.
		/// </summary>
		public Extended()
		{
			//
			// Windows Form-Designer Unterstützung
			//
			InitializeComponent();

			// Events
			CreateEvents();

			// Initialisierung
			this.InitTagProperties();
		}

		/// <summary>
		/// Handlers are detached only when disposing is true, which is the call made from an
		/// explicit Dispose.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// remove events
				DeleteEvents();
			}
		}

		/// <summary>
		/// Both item buttons share SelectIntegerItem, which finds its target edit control through
		/// the sender's Tag.
		/// </summary>
		private void CreateEvents()
		{
			this.btnAcknowledgeItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.btnStateItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.btnParameter1.Click += new System.EventHandler(this.SelectParameter1);
		}
		private void DeleteEvents()
		{
			// Removing through a new delegate instance works because delegates compare equal by
			// target and method.
			this.btnAcknowledgeItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnStateItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnParameter1.Click -= new System.EventHandler(this.SelectParameter1);
			// Also detaches the ValueChanged handlers. Removing a handler that was never attached
			// does nothing.
			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Names are matched exactly and case-sensitively, and unknown names are ignored. Only the
		/// edit controls are disabled, so their labels and browse buttons stay enabled.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			string curControl;

			foreach (String scurControl in disableControls) {
				curControl = scurControl;
				switch (curControl) {
					case "StateItem":
						this.txtStateItem.Enabled = false;
						break;
					case "StateItemBitNr":
						this.txtStateItemBitNr.Enabled = false;
						break;
					case "AcknowledgeItem":
						this.txtAcknowledgeItem.Enabled = false;
						break;
					case "AcknowledgeItemBitNr":
						this.txtAcknowledgeItemBitNr.Enabled = false;
						break;
					case "Parameter2":
						this.txtParameter2.Enabled = false;
						break;
					case "Parameter1":
						this.txtParameter1.Enabled = false;
						break;
				}
			}

		}
		/// <summary>
		/// Works like SetControlsDisabled but hides the matching edit controls. Their labels and
		/// buttons stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			string curControl;

			foreach (String scurControl in disableControls) {
				curControl = scurControl;
				switch (curControl) {
					case "StateItem":
						this.txtStateItem.Visible = false;
						break;
					case "StateItemBitNr":
						this.txtStateItemBitNr.Visible = false;
						break;
					case "AcknowledgeItem":
						this.txtAcknowledgeItem.Visible = false;
						break;
					case "AcknowledgeItemBitNr":
						this.txtAcknowledgeItemBitNr.Visible = false;
						break;
					case "Parameter2":
						this.txtParameter2.Visible = false;
						break;
					case "Parameter1":
						this.txtParameter1.Visible = false;
						break;
				}
			}
		}

		#endregion "ShutDown Area"

		#region IPropertyDialog Members

		public string Caption {
			get { return GetMyText("grpExtended"); }
		}

		public object DataSource {
			set {
				_alarm = value as ValueAlarmDataRowObject;
				// Detaching first stops a repeated assignment from subscribing TextBoxChanged
				// twice. It also keeps any ValueChanged raised by the assignments below from being
				// written back to the row.
				DeleteGridRefreshEvents();
	
				if (_alarm != null) {
					InitMe();

					// Item names and Parameter1 pass through CGlobal.GetStringValue, while the bit
					// numbers and Parameter2 are assigned unchanged.
					txtStateItem.Value = CGlobal.GetStringValue(_alarm.VarState);
					txtStateItemBitNr.Value = _alarm.VarStateBitNo;
					txtAcknowledgeItem.Value = CGlobal.GetStringValue(_alarm.VarAck);
					txtAcknowledgeItemBitNr.Value = _alarm.VarAckBitno;
					txtParameter1.Value = CGlobal.GetStringValue(_alarm.Parameter1);
					txtParameter2.Value = _alarm.Parameter2;

					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData() 
		{
			// Does nothing when no row has been assigned.
			if (_alarm != null) {
				_alarm.ApplyChanges();
			}
		}
		#endregion IPropertyDialog Members

		#region "Init"

		private void InitTagProperties()
		{
			// Each button's designer Tag of "NO" is replaced with the edit control it fills, which
			// the click handlers read back.
			this.btnAcknowledgeItem.Tag = this.txtAcknowledgeItem;
			this.btnParameter1.Tag = this.txtParameter1;
			this.btnStateItem.Tag = this.txtStateItem;
		}

		private void InitMe()
		{
		}

		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		#endregion "Init"

		#region "GUI"

		#endregion "GUI"

		#region "Events"

		private void SelectParameter1(object sender, EventArgs e)
		{
			Button button = sender as Button;

			if (button != null && button.Tag != null) {
				// get control
				EditControl edit = button.Tag as EditControl;

				// execute dialog
				CommonDialogs.TextInfo retVal = CommonDialogs.SelectText(_alarm.Project.Communicator, ((string)edit.Value), DialogTextTypes.Alarm, false);

				// process returned values
				if (retVal != null && retVal.TextName != null && retVal.TextName.Length > 0) {
					// For example, group "G" with name "N" gives "@G.N", and an empty group gives
					// just "N".
					if (retVal.TextGroup == "") {
						edit.Value = retVal.TextName;
					} else {
						edit.Value = "@" + retVal.TextGroup + "." + retVal.TextName;
					}
				}
			}	
		}

		private void SelectIntegerItem(object sender, EventArgs e)
		{
			Button button = sender as Button;

			if (button != null && button.Tag != null) {
				// get control
				EditControl edit = button.Tag as EditControl;

				// setup dialog settings
				ItemSelectionDialogSettings dialogSettings = new ItemSelectionDialogSettings();

				// The dialog lists variables only, filtered to IO variable data types and all
				// definition types, with the field's current text preselected.
				dialogSettings.ItemComplexFilter = ItemComplexFilter.VarOnly;
				dialogSettings.ItemDataTypeFilter = ItemDataTypeFilter.IoVars;
				dialogSettings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.All;
				dialogSettings.Item = ((string)edit.Value);

				// execute dialog
				ItemSelectionDialogSettings retVal = CommonDialogs.SelectItem(_alarm.Project.Communicator, dialogSettings);

				// process returned values
				if (retVal != null) {
					edit.Value = retVal.Item;
				}
			}
		}

		/// <summary>
		/// Saving runs every time focus leaves the control, before the base class raises Leave.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			txtParameter1.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtAcknowledgeItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtStateItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtAcknowledgeItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtStateItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtParameter2.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}
		private void DeleteGridRefreshEvents()
		{
			txtParameter1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtAcknowledgeItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtStateItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtAcknowledgeItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtStateItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtParameter2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}

		/// <summary>
		/// Routes each change to the matching row field by reference comparison with the sender.
		/// The numeric fields are converted by CGlobal.GetNumericValue with a fallback argument of
		/// 0. These writes change the row only, and ApplyChanges is called later from SaveData.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl edit = sender as EditControl;

			if (edit != null) {
				if (edit == txtParameter1) {
					_alarm.Parameter1 = ((string)edit.Value);
				}
				else if (edit == txtAcknowledgeItem) {
					_alarm.VarAck = ((string)edit.Value);
				}
				else if (edit == txtStateItem) {
					_alarm.VarState = ((string)edit.Value);
				}
				else if (edit == txtParameter2) {
					_alarm.Parameter2 = CGlobal.GetNumericValue(edit.Value, 0);
				}
				else if (edit == txtAcknowledgeItemBitNr) {
					_alarm.VarAckBitno = CGlobal.GetNumericValue(edit.Value, 0);
				}
				else if (edit == txtStateItemBitNr) {
					_alarm.VarStateBitNo = CGlobal.GetNumericValue(edit.Value, 0);
				}
			}
		}
		#endregion "Events"

		#region Designer-code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// Runs after the designer components are disposed and before the base class disposes
			// itself.
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}
		/// <summary>
		/// The three text fields are limited to 255. Parameter2 is an Int field range-checked up to
		/// int.MaxValue, and both bit-number fields are Int fields range-checked up to 31.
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
			this.txtParameter1.Location = new System.Drawing.Point(111, 0);
			this.txtParameter1.Name = "txtParameter1";
			this.txtParameter1.Size = new System.Drawing.Size(338, 20);
			this.txtParameter1.TabIndex = 1;
			this.txtParameter1.Text = "txtParameter1";
			// 
			// txtStateItem
			// 
			this.txtStateItem.LimitMax = 255;
			this.txtStateItem.Location = new System.Drawing.Point(111, 52);
			this.txtStateItem.Name = "txtStateItem";
			this.txtStateItem.Size = new System.Drawing.Size(338, 20);
			this.txtStateItem.TabIndex = 6;
			this.txtStateItem.Text = "txtStateItem";
			// 
			// txtAcknowledgeItem
			// 
			this.txtAcknowledgeItem.LimitMax = 255;
			this.txtAcknowledgeItem.Location = new System.Drawing.Point(111, 98);
			this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
			this.txtAcknowledgeItem.Size = new System.Drawing.Size(338, 20);
			this.txtAcknowledgeItem.TabIndex = 11;
			this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
			// 
			// txtParameter2
			// 
			this.txtParameter2.DataType = MelveLor.Development.EditControl.DataTypes.Int;
			this.txtParameter2.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.txtParameter2.LimitMax = 2147483647;
			this.txtParameter2.Location = new System.Drawing.Point(111, 26);
			this.txtParameter2.Name = "txtParameter2";
			this.txtParameter2.Size = new System.Drawing.Size(91, 20);
			this.txtParameter2.TabIndex = 4;
			this.txtParameter2.Text = "txtParameter2";
			// 
			// txtAcknowledgeItemBitNr
			// 
			this.txtAcknowledgeItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Int;
			this.txtAcknowledgeItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.txtAcknowledgeItemBitNr.LimitMax = 31;
			this.txtAcknowledgeItemBitNr.Location = new System.Drawing.Point(424, 118);
			this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
			this.txtAcknowledgeItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtAcknowledgeItemBitNr.TabIndex = 14;
			this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
			// 
			// txtStateItemBitNr
			// 
			this.txtStateItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Int;
			this.txtStateItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.txtStateItemBitNr.LimitMax = 31;
			this.txtStateItemBitNr.Location = new System.Drawing.Point(424, 72);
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
			this.lblAcknowledgeItem.Size = new System.Drawing.Size(109, 16);
			this.lblAcknowledgeItem.TabIndex = 10;
			this.lblAcknowledgeItem.Text = "_Quittirungsvariable";
			this.lblAcknowledgeItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblParameter2
			// 
			this.lblParameter2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblParameter2.Location = new System.Drawing.Point(1, 27);
			this.lblParameter2.Name = "lblParameter2";
			this.lblParameter2.Size = new System.Drawing.Size(109, 16);
			this.lblParameter2.TabIndex = 3;
			this.lblParameter2.Text = "_Parameter2";
			this.lblParameter2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnAcknowledgeItem
			// 
			this.btnAcknowledgeItem.Image = ((System.Drawing.Image)(resources.GetObject("btnAcknowledgeItem.Image")));
			this.btnAcknowledgeItem.Location = new System.Drawing.Point(452, 98);
			this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
			this.btnAcknowledgeItem.Size = new System.Drawing.Size(22, 21);
			this.btnAcknowledgeItem.TabIndex = 12;
			this.btnAcknowledgeItem.Tag = "NO";
			// 
			// btnStateItem
			// 
			this.btnStateItem.Image = ((System.Drawing.Image)(resources.GetObject("btnStateItem.Image")));
			this.btnStateItem.Location = new System.Drawing.Point(452, 52);
			this.btnStateItem.Name = "btnStateItem";
			this.btnStateItem.Size = new System.Drawing.Size(22, 21);
			this.btnStateItem.TabIndex = 7;
			this.btnStateItem.Tag = "NO";
			// 
			// btnParameter1
			// 
			this.btnParameter1.Image = ((System.Drawing.Image)(resources.GetObject("btnParameter1.Image")));
			this.btnParameter1.Location = new System.Drawing.Point(452, 0);
			this.btnParameter1.Name = "btnParameter1";
			this.btnParameter1.Size = new System.Drawing.Size(22, 21);
			this.btnParameter1.TabIndex = 2;
			this.btnParameter1.Tag = "NO";
			// 
			// lblStateBitNr
			// 
			this.lblStateBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateBitNr.Location = new System.Drawing.Point(343, 75);
			this.lblStateBitNr.Name = "lblStateBitNr";
			this.lblStateBitNr.Size = new System.Drawing.Size(80, 13);
			this.lblStateBitNr.TabIndex = 8;
			this.lblStateBitNr.Text = "_BitNr";
			this.lblStateBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAcknowledgeBitNr
			// 
			this.lblAcknowledgeBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAcknowledgeBitNr.Location = new System.Drawing.Point(343, 122);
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
			this.lblParameter1.Size = new System.Drawing.Size(109, 16);
			this.lblParameter1.TabIndex = 0;
			this.lblParameter1.Text = "_Parameter1";
			this.lblParameter1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStateItem
			// 
			this.lblStateItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateItem.Location = new System.Drawing.Point(1, 53);
			this.lblStateItem.Name = "lblStateItem";
			this.lblStateItem.Size = new System.Drawing.Size(109, 16);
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
			this.Size = new System.Drawing.Size(475, 139);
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

		#endregion
	}
}
