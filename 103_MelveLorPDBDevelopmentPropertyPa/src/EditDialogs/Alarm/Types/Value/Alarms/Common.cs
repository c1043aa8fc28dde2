/*
 * Edits one value alarm row object in a panel of edit controls. Setting DataSource fills every
 * control from the row and then hooks change handlers that write each edit straight back to that
 * row. Name, text and comment input is first checked by Global.IsInputAllowed, and rejected input
 * is reset to the previous value. SaveData applies the row's changes, and OnLeave calls it
 * whenever focus leaves the panel. The text button reaches its edit control through its Tag.
 * Disposing unhooks the button and the change handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms
{

	/// <summary>
	/// Summary for Common.
	///	Zuständig für Alarm
	/// </summary>
	public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{

		#region Windows Form Designer generated fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.HelpProvider helpProvider1;

		#endregion

		#region fields 

		/// <summary>
		/// The row being edited. It is null until DataSource gets a ValueAlarmDataRowObject, and
		/// the change handlers are hooked only while it is non-null.
		/// </summary>
		private ValueAlarmDataRowObject _alarm = null;

		#endregion

		#region Constructor Destructor

		public Common()
		{
			// This must run first, because CreateEvents and InitTagProperties use btnText and
			// txtText, which are created here.
			InitializeComponent();

			CreateEvents();
			InitTagProperties();
		}

		/// <summary>
		/// Runs from Dispose after the designer components are released. It unhooks handlers only
		/// when disposing is true and does nothing on the finalizer path.
		/// </summary>
		private void DisposeObjects( bool disposing)
		{
			if ( disposing ) 
			{
				DeleteEvents();
			}
		}

		#endregion

		#region Init

		private void CreateEvents()
		{
			this.btnText.Click += new EventHandler(SelectText);
		}

		private void DeleteEvents()
		{
			// Removal with a new delegate works because delegates compare equal when their target
			// and method match.
			this.btnText.Click -= new EventHandler(SelectText);
			this.DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Each name is matched case-sensitively against fixed keys, and unknown names are skipped.
		/// For example, { "EventItemBitNr", "Foo" } disables only numValue. The text field and its
		/// button have no key, so they stay enabled.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string controlName in disableControls)
			{
				switch(controlName)
				{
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
						this.numValue.Enabled = false;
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
		/// Uses the same keys as SetControlsDisabled, but hides the matching controls instead of
		/// disabling them.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach(string controlName in disableControls)
			{
				switch(controlName)
				{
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
						this.numValue.Visible = false;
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
		#endregion

		#region Properties

		public string Caption
		{
			get
			{
				// Reads the localized string stored under the key "grpStandard" through the base
				// class's GetText.
				return GetMyText("grpStandard");
			}
		}

		public object DataSource
		{
			set
			{
				// Any other object type becomes null here, which leaves the row unbound and the
				// controls unchanged.
				_alarm = value as ValueAlarmDataRowObject;
				// Unhooking first keeps the control fills below from writing back into the row. It
				// also stops a second DataSource assignment from subscribing every handler twice.
				DeleteGridRefreshEvents();

				if(_alarm != null)
				{
					// The class list must be filled before a matching index can be selected.
					this.InitMe();

					this.txtName.Value = CGlobal.GetStringValue(_alarm.Name);
					// A result of -1 means no item matches ClassID, so the previous selection is
					// kept.
					int selIndex = ComboBoxItemObject.GetComboBoxValue(this.cboAlarmClass, _alarm.ClassID);
					if(selIndex > -1)
					{
						this.cboAlarmClass.SelectedIndex = selIndex;
					}
					this.txtText.Value = CGlobal.GetStringValue(_alarm.LocalizedText);
					this.txtText.ParamNames = CGlobal.GetStringValue(_alarm.ParamNames);
					this.numValue.Value = _alarm.Value;
					this.txtPriority.Value = _alarm.Priority;
					this.txtComment.Value = CGlobal.GetStringValue(_alarm.Comment);
					this.chkEnabled.Checked = _alarm.Enabled;

					// Hooked only after all values are loaded, so that only later user edits reach
					// the row.
					CreateGridRefreshEvents();
				}
			}
		}

		#endregion

		#region Functions

		public void SaveData()
		{
			// Does nothing when no row is bound.
			if (_alarm != null)
			{
				_alarm.ApplyChanges();
			}
		}

		private void InitTagProperties()
		{
			// This replaces the designer's Tag "NO" with the edit control that SelectText reads
			// back.
			this.btnText.Tag = this.txtText;
		}

		private void InitMe()
		{
			this.FillAlarmClasses();
		}

		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		private void FillAlarmClasses()
		{
			// The list is filled only while empty, so later rows reuse the classes taken from the
			// first bound row's configuration.
			if (this.cboAlarmClass.Items.Count == 0)
			{
				ComboBoxItemObject.FillComboBoxEnums(this.cboAlarmClass, _alarm.Configuration["ClassID"].EnumerationValues.ToArray());
			}
		}
		#endregion

		#region commands

		private void btnType_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("Type des Alarms auswählen.");
		}

		private void SelectText(object sender, System.EventArgs e)
		{
			Button button = sender as Button;
			if(button != null && button.Tag != null)
			{
				EditControl edit = button.Tag as EditControl;
				string paramName = edit.ParamNames;
				// Opens the text picker with the current text, parameter names and font. A null
				// result leaves the edit control untouched.
				CommonDialogs.LocalizedTextInfo textInfo = CommonDialogs.SelectLocalizedText(_alarm.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)edit.Value, paramName), edit.Font);
				if(textInfo != null)
				{
					edit.Value = textInfo.Text;
					edit.ParamNames = textInfo.Paramnames;
				}
			}
		}

		private void SelectIntegerItem(object sender, System.EventArgs e)
		{
			Button button = sender as Button;
			if(button != null && button.Tag != null)
			{
				EditControl edit = button.Tag as EditControl;
				CommonDialogs.ItemInfo itemInfo = new CommonDialogs.ItemInfo(edit.Text);
				ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
				settings.ItemComplexFilter = ItemComplexFilter.All;
				settings.ItemDataTypeFilter = ItemDataTypeFilter.Analog;
				// The flags are OR-combined, so item definitions of any of these four kinds are
				// offered, always limited to analog data types.
				settings.ItemDefinitionTypeFilter = (ItemDefinitionTypeFilter.TagTypeDefinition |
					ItemDefinitionTypeFilter.TagDefinition|
					ItemDefinitionTypeFilter.AlarmTypeDefinition|
					ItemDefinitionTypeFilter.AlarmDefinition);
				settings.Item = (string)edit.Value;
				ItemSelectionDialogSettings newItemInfo = CommonDialogs.SelectItem(_alarm.Project.Communicator, settings);
				if(newItemInfo != null)
				{
					edit.Value = newItemInfo.Item;
				}
			}
		}
		#endregion

		#region base function

		protected override void OnLeave(System.EventArgs e)
		{
			// Changes are applied before the base class raises Leave.
			SaveData();
			base.OnLeave (e);
		}

		#endregion

		#region events refresh gridview
		private void CreateGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged += new System.EventHandler(CheckBoxChanged);
			this.cboAlarmClass.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);
			this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ParamNamesChanged += new System.EventHandler(ParamNamesChanged);
			this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.txtPriority.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.numValue.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.cboAlarmClass.KeyUp += this.CboAlarmClass_KeyUp;
			this.txtText.KeyUp += this.TxtText_KeyUp;
		}

		private void DeleteGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
			this.cboAlarmClass.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);
			this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ParamNamesChanged -= new System.EventHandler(ParamNamesChanged);
			this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtPriority.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.numValue.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.cboAlarmClass.KeyUp -= this.CboAlarmClass_KeyUp;
			this.txtText.KeyUp -= this.TxtText_KeyUp;
		}

		/// <summary>
		/// Handlers are told apart by comparing the sender with the fields. Name, text and comment
		/// go through IsInputAllowed against the row's table with their own clipboard name, and a
		/// rejected value is replaced by e.PreviousValue.
		/// </summary>
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
      EditControl textBox = sender as EditControl;

			if( textBox != null )
			{
				if (textBox == this.txtName)
				{
					try
					{
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.Name.ClipboardName,
							_alarm.Table, (string)textBox.Value, true))
						{
							_alarm.Name = (string)textBox.Value;
						}
						else
						{
							textBox.Value = (string)e.PreviousValue;
						}
					}
					catch(System.Data.ConstraintException )
					{
						MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
						textBox.Value = (string)e.PreviousValue;
					}
				}
				else if (textBox == this.txtText)
				{
					if (Global.IsInputAllowed(Global.GetTextClipBoardName(_alarm.Project.Communicator),
						_alarm.Table, (string)textBox.Value, true))
					{
						_alarm.LocalizedText = (string)textBox.Value;
					}
					else
					{
						textBox.Value = (string)e.PreviousValue;
					}
				}
				else if (textBox == this.txtComment)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmTypeValue.Comment.ClipboardName,
						_alarm.Table, (string)textBox.Value, true))
					{
						_alarm.Comment = (string)textBox.Value;
					}
					else
					{
						textBox.Value = (string)e.PreviousValue;
					}
				}
				else if (textBox == this.numValue)
				{
					// Value and priority skip the IsInputAllowed check. CGlobal.GetNumericValue is
					// passed 0 as the default.
					_alarm.Value = CGlobal.GetNumericValue(textBox.Value, 0);
				}
				else if (textBox == this.txtPriority)
				{
					_alarm.Priority = CGlobal.GetNumericValue(textBox.Value, 0);
				}
			}

		}

		private void ParamNamesChanged(object sender, EventArgs e)
		{
			EditControl textBox = sender as EditControl;

			if (textBox != null && textBox == this.txtText)
			{
				// Parameter names are stored separately from the text value. They change here or
				// when the text picker sets them.
				this._alarm.ParamNames = textBox.ParamNames;
			}
		}

		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;

			if( checkBox != null )
			{
				if( checkBox == this.chkEnabled )
				{
					// The row's Enabled flag follows the checkbox directly.
					_alarm.Enabled =  checkBox.Checked;
				}
			}
		}

		private void ComboBoxChanged(object sender, System.EventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;

			if( comboBox != null )
			{
				if( comboBox == this.cboAlarmClass )
				{
					// The stored class is the value of the selected combo item, not its index.
					_alarm.ClassID = ComboBoxItemObject.GetComboBoxValue(comboBox);
				}
			}
		}

		private void TxtText_KeyUp(object sender, KeyEventArgs e)
		{
			// Passes the key event and the row's name, text and parameter names on, so
			// Global.GoToText can decide from the key whether to act.
			Global.GoToText(e, _alarm, _alarm.Name, _alarm.LocalizedText, _alarm.ParamNames);
		}


		private void CboAlarmClass_KeyUp(object sender, KeyEventArgs e)
		{
			// Nothing happens while no class is selected.
			ComboBoxItemObject comboItem = this.cboAlarmClass.SelectedItem as ComboBoxItemObject;
			if (comboItem != null)
			{
				// The class's display text is passed as the definition to jump to, with an empty
				// string for the preceding argument.
				Global.GoToDefinition(e, _alarm, SystemTypes.AlarmTypeDefinition, NodeTypes.Alarms, string.Empty, comboItem.DisplayText);
			}
		}
		#endregion

		#region Designer generated

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// This runs after the components are released and before the base dispose. When
			// disposing is true, it unhooks the button and change handlers.
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
			this.txtPriority = new MelveLor.Development.EditControl.EditControl();
			this.numValue = new MelveLor.Development.EditControl.EditControl();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.txtText = new MelveLor.Development.EditControl.EditControl();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.cboAlarmClass = new System.Windows.Forms.ComboBox();
			this.lblAlarmClass = new System.Windows.Forms.Label();
			this.lblValue = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.btnText = new System.Windows.Forms.Button();
			this.lblPriority = new System.Windows.Forms.Label();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.txtPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtPriority
			// 
			this.txtPriority.DataType = MelveLor.Development.EditControl.DataTypes.Dword;
			this.txtPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.NoCheck;
			this.txtPriority.LimitMax = 2147483647D;
			this.txtPriority.Location = new System.Drawing.Point(105, 72);
			this.txtPriority.MaxLength = 0;
			this.txtPriority.Name = "txtPriority";
			this.txtPriority.Size = new System.Drawing.Size(176, 20);
			this.txtPriority.TabIndex = 12;
			this.txtPriority.Text = "txtPriority";
			// 
			// numValue
			// 
			this.numValue.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numValue.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.NoCheck;
			this.numValue.LimitMax = 2147483647D;
			this.numValue.LimitMin = -2147483648D;
			this.numValue.Location = new System.Drawing.Point(105, 24);
			this.numValue.Name = "numValue";
			this.numValue.Size = new System.Drawing.Size(176, 20);
			this.numValue.TabIndex = 7;
			this.numValue.Text = "numValue";
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(105, 121);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(397, 20);
			this.txtComment.TabIndex = 16;
			this.txtComment.Text = "txtComment";
			// 
			// txtText
			// 
			this.txtText.LimitMax = 255D;
			this.txtText.Location = new System.Drawing.Point(105, 48);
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
			this.lblText.Location = new System.Drawing.Point(1, 49);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(103, 16);
			this.lblText.TabIndex = 8;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 122);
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
			this.cboAlarmClass.Location = new System.Drawing.Point(105, 96);
			this.cboAlarmClass.Name = "cboAlarmClass";
			this.cboAlarmClass.Size = new System.Drawing.Size(176, 21);
			this.cboAlarmClass.TabIndex = 14;
			// 
			// lblAlarmClass
			// 
			this.lblAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAlarmClass.Location = new System.Drawing.Point(1, 97);
			this.lblAlarmClass.Name = "lblAlarmClass";
			this.lblAlarmClass.Size = new System.Drawing.Size(103, 16);
			this.lblAlarmClass.TabIndex = 13;
			this.lblAlarmClass.Text = "_Meldeklasse";
			this.lblAlarmClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblValue
			// 
			this.lblValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblValue.Location = new System.Drawing.Point(1, 27);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(103, 13);
			this.lblValue.TabIndex = 6;
			this.lblValue.Text = "_Value";
			this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(105, 145);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkEnabled.TabIndex = 17;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// btnText
			// 
			this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
			this.btnText.Location = new System.Drawing.Point(505, 48);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(22, 21);
			this.btnText.TabIndex = 10;
			this.btnText.Tag = "NO";
			// 
			// lblPriority
			// 
			this.lblPriority.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPriority.Location = new System.Drawing.Point(1, 73);
			this.lblPriority.Name = "lblPriority";
			this.lblPriority.Size = new System.Drawing.Size(103, 17);
			this.lblPriority.TabIndex = 11;
			this.lblPriority.Text = "_Priorität";
			this.lblPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtPriority);
			this.Controls.Add(this.numValue);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.cboAlarmClass);
			this.Controls.Add(this.lblAlarmClass);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.btnText);
			this.Controls.Add(this.lblPriority);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(528, 160);
			((System.ComponentModel.ISupportInitialize)(this.txtPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

    /// <summary>
    /// These are designer control fields. The methods above depend on btnText, txtText and the five
    /// edit controls.
    /// </summary>
    private EditControl txtPriority;
    private EditControl numValue;
    private EditControl txtText;
    private EditControl txtComment;
    private EditControl txtName;
    private Label lblName;
    private Label lblText;
    private Label lblComment;
    private ComboBox cboAlarmClass;
    private Label lblAlarmClass;
    private Label lblValue;
    private CheckBox chkEnabled;
    private Button btnText;
    private Label lblPriority;
	}
}
