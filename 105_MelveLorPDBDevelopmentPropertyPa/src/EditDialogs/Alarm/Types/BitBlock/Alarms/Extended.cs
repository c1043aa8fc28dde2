/*
 * Edits one bit-block alarm row in a WinForms user control. Assigning DataSource copies the row's
 * state item, acknowledge item, their bit numbers and two parameters into edit controls, then
 * hooks ValueChanged handlers that write each edit back into the row. Browse buttons hold their
 * target edit control in Tag and fill it from an item or text selection dialog. Leaving the
 * control calls SaveData, which tells the row to apply its changes. Callers can disable or hide
 * single fields by name.
 */
using C1.Win.C1FlexGrid;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.PropertyPages;
using MelveLor.Development.Selection.Dialogs;

using VWProvider = MelveLor.PDB.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms
{
	/// <summary>
	/// Editor für Statusalarm
	/// </summary>
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Row being edited, set by DataSource; it stays null when the assigned value is not a
		/// BitBlockAlarmDataRowObject.
		/// </summary>
		private VWProvider.PropertyPages.PropertyObjects.BitBlockAlarmDataRowObject _alarm;

		private System.ComponentModel.IContainer components = null;
		private EditControl txtStateItem;
		private EditControl txtAcknowledgeItem;
		private EditControl txtParameter1;
		private EditControl txtStateItemBitNr;
		private Label lblAcknowledgeItem;
		private EditControl txtParameter2;
		private EditControl txtAcknowledgeItemBitNr;
		private Label lblParameter2;
		private System.Windows.Forms.Button btnAcknowledgeItem;
		private System.Windows.Forms.Button btnStateItem;
		private System.Windows.Forms.Button btnParameter1;
		private System.Windows.Forms.Label lblStateBitNr;
		private System.Windows.Forms.Label lblAcknowledgeBitNr;
		private System.Windows.Forms.Label lblParameter1;
		private System.Windows.Forms.Label lblStateItem;

		public Extended()
		{
			// Controls must exist before the handlers are attached and before InitTagProperties
			// replaces the designer's "NO" Tag on each button with the edit control it fills.
			this.InitializeComponent();

			this.CreateEvents();
			this.InitTagProperties();
		}

		/// <summary>
		/// Called from Dispose after the designer components are released; handlers are unhooked
		/// only on an explicit dispose, not from a finalizer.
		/// </summary>
		void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				this.DeleteEvents();
			}
		}

		#region events
		private void CreateEvents()
		{
			btnAcknowledgeItem.Click += new System.EventHandler(SelectIntegerItem);
			btnStateItem.Click += new System.EventHandler(SelectIntegerItem);

			btnParameter1.Click += new System.EventHandler(SelectParameter1);
		}

		private void DeleteEvents()
		{
			btnAcknowledgeItem.Click -= new System.EventHandler(SelectIntegerItem);
			btnStateItem.Click -= new System.EventHandler(SelectIntegerItem);

			btnParameter1.Click -= new System.EventHandler(SelectParameter1);

			// Also removes the ValueChanged handlers that DataSource attaches, so no write-back to
			// the row can happen after disposal.
			DeleteGridRefreshEvents();
		}
		#endregion events

		#region public methods
		/// <summary>
		/// Names must match exactly; unknown names fall through to default and are ignored. Only
		/// the edit controls are affected, while their labels and browse buttons keep their state.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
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
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Takes the same field names as SetControlsDisabled but hides the edit control instead of
		/// disabling it.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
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
					default:
						break;
				}
			}
		}

		#endregion public methods

		#region IPropertyDialog ============================================================
		public string Caption
		{
			get
			{
				// Caption is the localized text stored under the key "grpExtended", looked up
				// through the base class.
				return this.GetMyText("grpExtended");
			}
		}
		#region interface properties
		public object DataSource
		{
			set
			{
				// The as-cast gives null for any other type, which leaves the controls untouched
				// and the write-back handlers off.
				_alarm = value as VWProvider.PropertyPages.PropertyObjects.BitBlockAlarmDataRowObject;
				// Handlers come off before the controls are filled and go back on only afterwards,
				// so ValueChanged raised while loading is not written into the row.
				DeleteGridRefreshEvents();

				if (_alarm != null)
				{
					InitMe();

					// Item names and Parameter1 go through CGlobal.GetStringValue, while the bit
					// numbers and Parameter2 are assigned as they are.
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
		#endregion interface properties

		#region interface methods
		public void SaveData()
		{
			// TextBoxChanged has already copied every edit into the row; this only commits them,
			// and does nothing when no row is set.
			if (_alarm != null)
			{
				_alarm.ApplyChanges();
			}
		}

		#endregion interface methods

		#endregion IPropertyDialog

		#region Buttons
		private void InitTagProperties()
		{
			// Both selection handlers read their target from the sender's Tag, which lets
			// SelectIntegerItem serve two buttons.
			btnAcknowledgeItem.Tag = txtAcknowledgeItem;
			btnParameter1.Tag = txtParameter1;
			btnStateItem.Tag = txtStateItem;
		}

		private void InitMe()
		{
		}

		#endregion Buttons

		#region private methods
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		private void SelectParameter1(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			if ((btn != null) & (btn.Tag != null))
			{
				EditControl textBox = (EditControl)btn.Tag;
				// Opens the text picker on the current value, limited to user parameter texts.
				CommonDialogs.TextInfo textInfo = CommonDialogs.SelectText(_alarm.Project.Communicator , (string)textBox.Value, DialogTextTypes.UserParams, false);
				// A cancelled dialog or an empty name leaves the field unchanged.
				if ((textInfo != null) && (textInfo.TextName != null) && (textInfo.TextName.Length > 0))
				{
					// A text without a group is stored by name alone; with group "G" and name "N"
					// the field becomes "@G.N".
					if (textInfo.TextGroup == "")
					{
						textBox.Value = textInfo.TextName;
					}
					else
					{
						textBox.Value = "@" + textInfo.TextGroup + "." + textInfo.TextName;
					}
				}
			}
		}

		private void SelectIntegerItem(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			if ((btn != null) & (btn.Tag != null))
			{
				EditControl textBox = (EditControl)btn.Tag;

				// Limits the picker to items matching the Bit complex filter, the Byte, short or
				// Unsigned data-type flags, and variable or function-value definitions, starting
				// from the item already in the field.
				ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
				settings.ItemComplexFilter = ItemComplexFilter.Bit;
				settings.ItemDataTypeFilter = ItemDataTypeFilter.Byte | ItemDataTypeFilter.shortType | ItemDataTypeFilter.Unsigned;
				settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.Variable | ItemDefinitionTypeFilter.HardFunctionValue | ItemDefinitionTypeFilter.SoftFunctionValue;
				settings.Item = (string)textBox.Value;

				ItemSelectionDialogSettings rs = CommonDialogs.SelectItem(_alarm.Project.Communicator, settings);
				// A null result means nothing was chosen, so the field keeps its text.
				if (rs != null)
				{
					textBox.Value = rs.Item;
				}
			}
		}

		#endregion private methods

		protected override void OnLeave(EventArgs e)
		{
			// Commits before the base class raises Leave, so anything handling Leave sees the
			// saved row.
			this.SaveData();
			base.OnLeave(e);
		}

		#region event handling (interface functions)
		/// <summary>
		/// One handler serves all six fields and tells them apart by sender.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			txtParameter1.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			txtAcknowledgeItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtStateItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			txtAcknowledgeItemBitNr.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtStateItemBitNr.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			txtParameter2.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			txtParameter1.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			txtAcknowledgeItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtStateItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			txtAcknowledgeItemBitNr.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtStateItemBitNr.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			txtParameter2.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}
		#endregion event handling (interface functions)

		#region Tools

		/// <summary>
		/// Maps the sender back to its row property by reference. Text fields are cast to string,
		/// while numeric fields pass through CGlobal.GetNumericValue with a fallback of 0. The
		/// designer caps the bit numbers at 31 and Parameter2 at Int32.MaxValue.
		/// </summary>
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			EditControl et = sender as EditControl;
			if (et != null)
			{
				if(et == txtParameter1)
					_alarm.Parameter1 = (string)et.Value;
				else if(et == txtAcknowledgeItem)
					_alarm.VarAck = (string)et.Value;
				else if(et == txtStateItem)
					_alarm.VarState = (string)et.Value;
				else if(et == txtParameter2)
					_alarm.Parameter2 = CGlobal.GetNumericValue(et.Value, 0);
				else if(et == txtAcknowledgeItemBitNr)
					_alarm.VarAckBitno = CGlobal.GetNumericValue(et.Value, 0);
				else if(et == txtStateItemBitNr)
					_alarm.VarStateBitNo = CGlobal.GetNumericValue(et.Value, 0);
			}
		}
		#endregion Tools


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released first, then DisposeObjects unhooks the event
			// handlers, and the base class disposes last.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			this.DisposeObjects(disposing);

			base.Dispose( disposing );
		}
		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		void InitializeComponent()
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
			this.txtParameter1.LimitMax = 255D;
			this.txtParameter1.Location = new System.Drawing.Point(111, 0);
			this.txtParameter1.Name = "txtParameter1";
			this.txtParameter1.Size = new System.Drawing.Size(338, 20);
			this.txtParameter1.TabIndex = 1;
			this.txtParameter1.Text = "txtParameter1";
			// 
			// txtStateItem
			// 
			this.txtStateItem.LimitMax = 255D;
			this.txtStateItem.Location = new System.Drawing.Point(111, 52);
			this.txtStateItem.Name = "txtStateItem";
			this.txtStateItem.Size = new System.Drawing.Size(338, 20);
			this.txtStateItem.TabIndex = 6;
			this.txtStateItem.Text = "txtStateItem";
			// 
			// txtAcknowledgeItem
			// 
			this.txtAcknowledgeItem.LimitMax = 255D;
			this.txtAcknowledgeItem.Location = new System.Drawing.Point(111, 98);
			this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
			this.txtAcknowledgeItem.Size = new System.Drawing.Size(338, 20);
			this.txtAcknowledgeItem.TabIndex = 11;
			this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
			// 
			// txtParameter2
			// 
			this.txtParameter2.DataType = MelveLor.Development.EditControl.DataTypes.tinyUnsigned;
			this.txtParameter2.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckLimits;
			this.txtParameter2.LimitMax = 2147483647D;
			this.txtParameter2.Location = new System.Drawing.Point(111, 26);
			this.txtParameter2.Name = "txtParameter2";
			this.txtParameter2.Size = new System.Drawing.Size(91, 20);
			this.txtParameter2.TabIndex = 4;
			this.txtParameter2.Text = "txtParameter2";
			// 
			// txtAcknowledgeItemBitNr
			// 
			this.txtAcknowledgeItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.tinyUnsigned;
			this.txtAcknowledgeItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckLimits;
			this.txtAcknowledgeItemBitNr.LimitMax = 31D;
			this.txtAcknowledgeItemBitNr.Location = new System.Drawing.Point(424, 118);
			this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
			this.txtAcknowledgeItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtAcknowledgeItemBitNr.TabIndex = 14;
			this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
			// 
			// txtStateItemBitNr
			// 
			this.txtStateItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.tinyUnsigned;
			this.txtStateItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckLimits;
			this.txtStateItemBitNr.LimitMax = 31D;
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
		#endregion Component Designer generated code
	}
}
