/*
 * Edits the free-parameter values of one alarm on a property page. Setting DataSource loads the
 * parameter definitions once, from the alarm system configuration page, into the name combo box.
 * It then selects the first entry and shows its stored value. Choosing a parameter fills the
 * read-only type, user ID and comment boxes and shows the one value editor that matches its data
 * type. Edits flow back to the alarm through TextBoxChanged, and the button opens a separate
 * dialog for the value. The value-change handlers are detached around every programmatic write,
 * and leaving the page applies the alarm's changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	public class FreeParameters : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Alarm whose free-parameter values are read and written here; it stays null until
		/// DataSource receives an AlarmDataRowObject.
		/// </summary>
		private AlarmDataRowObject _alarm;

		private IContainer components;

		private Label lblName;

		private ComboBox cboName;

		private Label lblDataType;

		private TextBox txtDataType;

		private TextBox txtUserID;

		private Label lblUserID;

		private TextBox txtComment;

		private Label lblComment;

		private Label lblValue;

		private Button btnValue;

		private EditControl txtValueString;

		private EditControl txtValueInt32;

		private EditControl txtValueDouble;

		private EditControl txtValueByteArray;

		/// <summary>
		/// Page title, looked up by key through GetText.
		/// </summary>
		public string Caption => GetText("grpFreeParameters");

		public object DataSource
		{
			set
			{
				// Any other value sets _alarm to null, and the page is then not loaded.
				_alarm = (value as AlarmDataRowObject);
				if (_alarm != null)
				{
					// The handlers come off first so that loading and selecting below cannot write
					// the displayed values back into the alarm; RefreshValue attaches them again
					// at its end.
					DeleteGridRefreshEvents();
					InitMe();
					if (cboName.Items.Count != 0 && cboName.SelectedItem == null)
					{
						// Selecting index 0 raises SelectedIndexChanged, which fills the detail
						// boxes and shows the matching editor.
						cboName.SelectedIndex = 0;
					}
					// This call covers the case where a selection already existed, because no
					// index change fires then.
					RefreshValue();
				}
			}
		}

		public FreeParameters()
		{
			// The controls must exist before CreateEvents attaches handlers to them.
			InitializeComponent();
			CreateEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// This removes every handler, including the value-change ones.
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
			btnValue.Click += btnValue_Click;
			cboName.SelectedIndexChanged += cboName_SelectedIndexChanged;
			cboName.KeyUp += CboName_KeyUp;
		}

		private void DeleteEvents()
		{
			btnValue.Click -= btnValue_Click;
			cboName.SelectedIndexChanged -= cboName_SelectedIndexChanged;
			cboName.KeyUp -= CboName_KeyUp;
			DeleteGridRefreshEvents();
		}

		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string c in disableControls)
			{
			}
		}

		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string c in disableControls)
			{
			}
		}

		public void SaveData()
		{
			if (_alarm != null)
			{
				// OnLeave also calls this, so values stored through TextBoxChanged are applied
				// when focus leaves the page.
				_alarm.ApplyChanges();
			}
		}

		private void InitMe()
		{
			// The list is filled only once; later DataSource assignments keep the existing items
			// and the current selection.
			if (cboName.Items.Count != 0)
			{
				return;
			}
			txtValueByteArray.Value = "";
			txtValueByteArray.Value = "";
			// The definitions come from the alarm system configuration page, not from the alarm
			// itself. A missing page, parameter table or FreeParameters column leaves the combo
			// box empty.
			IDataPage dataPage = _alarm.Project.Communicator.GetDataPage(SystemTypes.Access, "AlarmSystemConfiguration", EditorTableTypes.Configuration, Guid.Empty);
			if (dataPage == null || dataPage.Parameter == null || !dataPage.Parameter.Columns.Contains("FreeParameters"))
			{
				return;
			}
			// The first row's FreeParameters cell holds a dictionary. Its entries are added in
			// enumeration order, each wrapped so the list shows the parameter's Name.
			Dictionary<string, FreeParameter> dictionary = (Dictionary<string, FreeParameter>)dataPage.Parameter.Rows[0]["FreeParameters"];
			if (dictionary == null || dictionary.Count <= 0)
			{
				return;
			}
			foreach (FreeParameter value in dictionary.Values)
			{
				ComboBoxFreeParameterItem item = new ComboBoxFreeParameterItem(value);
				_ = cboName.Items.Add(item);
			}
		}

		private void cboName_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cboName.SelectedItem == null)
			{
				return;
			}
			ComboBoxFreeParameterItem comboBoxFreeParameterItem = cboName.SelectedItem as ComboBoxFreeParameterItem;
			if (comboBoxFreeParameterItem == null || comboBoxFreeParameterItem.FreeParameter == null)
			{
				return;
			}
			txtDataType.Text = comboBoxFreeParameterItem.FreeParameter.DataType.ToString();
			txtUserID.Text = comboBoxFreeParameterItem.FreeParameter.UserID.ToString();
			txtComment.Text = comboBoxFreeParameterItem.FreeParameter.Comment;
			// The value is loaded before the editor is switched, so the newly shown control
			// already holds the alarm's value.
			RefreshValue();
			if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_INT)
			{
				lblValue.Visible = true;
				txtValueInt32.Visible = true;
				txtValueDouble.Visible = false;
				txtValueString.Visible = false;
				txtValueByteArray.Visible = false;
				btnValue.Visible = true;
				object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
				if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
				{
					txtValueInt32.Value = freeParamaterValue;
				}
				else
				{
					txtValueInt32.Clear();
				}
				return;
			}
			if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_DOUBLE)
			{
				lblValue.Visible = true;
				txtValueInt32.Visible = false;
				txtValueDouble.Visible = true;
				txtValueString.Visible = false;
				txtValueByteArray.Visible = false;
				btnValue.Visible = true;
				return;
			}
			if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_STRING)
			{
				lblValue.Visible = true;
				txtValueInt32.Visible = false;
				txtValueDouble.Visible = false;
				txtValueString.Visible = true;
				txtValueByteArray.Visible = false;
				btnValue.Visible = true;
				return;
			}
			// Files and images share the read-only byte-array control, which shows only a selected
			// or not-selected message.
			if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_FILE)
			{
				lblValue.Visible = true;
				txtValueInt32.Visible = false;
				txtValueDouble.Visible = false;
				txtValueString.Visible = false;
				txtValueByteArray.Visible = true;
				btnValue.Visible = true;
				return;
			}
			// If DataType matches none of the five checked types, visibility stays as the previous
			// selection left it.
			if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_IMAGE)
			{
				lblValue.Visible = true;
				txtValueInt32.Visible = false;
				txtValueDouble.Visible = false;
				txtValueString.Visible = false;
				txtValueByteArray.Visible = true;
				btnValue.Visible = true;
			}
		}

		/// <summary>
		/// Loads the selected parameter's stored value from the alarm into the editor for its data
		/// type. A null or DBNull value clears the editor, or, for a file or image, shows the
		/// not-selected text.
		/// </summary>
		private void RefreshValue()
		{
			if (cboName.SelectedItem == null)
			{
				return;
			}
			ComboBoxFreeParameterItem comboBoxFreeParameterItem = cboName.SelectedItem as ComboBoxFreeParameterItem;
			if (comboBoxFreeParameterItem == null || comboBoxFreeParameterItem.FreeParameter == null)
			{
				return;
			}
			// Detaching here stops the writes below from raising ValueChanged and being stored
			// back into the alarm. The early returns above leave the handler state unchanged.
			DeleteGridRefreshEvents();
			if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_INT)
			{
				object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
				if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
				{
					txtValueInt32.Value = freeParamaterValue;
				}
				else
				{
					txtValueInt32.Clear();
				}
			}
			else if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_DOUBLE)
			{
				object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
				if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
				{
					txtValueDouble.Value = freeParamaterValue;
				}
				else
				{
					txtValueDouble.Clear();
				}
			}
			else if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_STRING)
			{
				object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
				if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
				{
					txtValueString.Value = freeParamaterValue;
				}
				else
				{
					txtValueString.Clear();
				}
			}
			else if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_FILE)
			{
				object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
				if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
				{
					txtValueByteArray.Value = GetText("infoFileSelected");
				}
				else
				{
					txtValueByteArray.Value = GetText("infoNotSelected");
				}
			}
			else if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_IMAGE)
			{
				object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
				if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
				{
					txtValueByteArray.Value = GetText("infoImageSelected");
				}
				else
				{
					txtValueByteArray.Value = GetText("infoNotSelected");
				}
			}
			// The handlers are attached again even when the data type matched no branch.
			CreateGridRefreshEvents();
		}

		/// <summary>
		/// Opens the FFreeParameter dialog for the selected parameter, passing its name, type and
		/// comment, a language ID from the communicator and the alarm's data row. On a true result
		/// the value is read back from the alarm and shown. Any exception is caught and ignored.
		/// </summary>
		private void btnValue_Click(object sender, EventArgs e)
		{
			try
			{
				if (cboName.SelectedItem != null)
				{
					ComboBoxFreeParameterItem comboBoxFreeParameterItem = cboName.SelectedItem as ComboBoxFreeParameterItem;
					if (comboBoxFreeParameterItem != null && comboBoxFreeParameterItem.FreeParameter != null && new FFreeParameter().ShowDialog(cboName.SelectedItem.ToString(), comboBoxFreeParameterItem.FreeParameter.DataType, comboBoxFreeParameterItem.FreeParameter.Comment, _alarm.Project.Communicator.GetDevelopmentLCID(1031, false), _alarm.DataRow))
					{
						object freeParamaterValue = _alarm.GetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name);
						if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_INT)
						{
							// For the three typed editors the value is written while the
							// ValueChanged handlers may be attached, so TextBoxChanged can store
							// it into the alarm again.
							txtValueInt32.Value = freeParamaterValue;
						}
						else if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_DOUBLE)
						{
							txtValueDouble.Value = freeParamaterValue;
						}
						else if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_STRING)
						{
							txtValueString.Value = freeParamaterValue;
						}
						else
						{
							// The byte-array control gets only a message here; the value read from
							// the alarm is then written back explicitly under the parameter's
							// name.
							if (freeParamaterValue != null && freeParamaterValue != DBNull.Value)
							{
								if (comboBoxFreeParameterItem.FreeParameter.DataType == FreeParameterDataTypes.DB_IMAGE)
								{
									txtValueByteArray.Value = GetText("infoImageSelected");
								}
								else
								{
									txtValueByteArray.Value = GetText("infoFileSelected");
								}
							}
							else
							{
								txtValueByteArray.Value = GetText("infoNotSelected");
							}
							_alarm.SetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name, freeParamaterValue);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void CboName_KeyUp(object sender, KeyEventArgs e)
		{
			// The key is passed to Global.GoToDefinition for the free-parameter definition node
			// only when a parameter is selected.
			if (cboName.SelectedItem is ComboBoxFreeParameterItem comboBoxFreeParameterItem && comboBoxFreeParameterItem.FreeParameter != null)
			{
				Global.GoToDefinition(e, _alarm, SystemTypes.Access, NodeTypes.FreeParameterDefinition, string.Empty, string.Empty);
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			// Changes are applied before the base handling of Leave runs.
			SaveData();
			base.OnLeave(e);
		}

		/// <summary>
		/// All four controls route to TextBoxChanged. Removing a handler that is not attached does
		/// nothing, so calling DeleteGridRefreshEvents before each attach keeps any control from
		/// carrying the handler twice.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			txtValueByteArray.ValueChanged += TextBoxChanged;
			txtValueDouble.ValueChanged += TextBoxChanged;
			txtValueInt32.ValueChanged += TextBoxChanged;
			txtValueString.ValueChanged += TextBoxChanged;
		}

		private void DeleteGridRefreshEvents()
		{
			txtValueByteArray.ValueChanged -= TextBoxChanged;
			txtValueDouble.ValueChanged -= TextBoxChanged;
			txtValueInt32.ValueChanged -= TextBoxChanged;
			txtValueString.ValueChanged -= TextBoxChanged;
		}

		/// <summary>
		/// Writes the edited value of the sending control into the alarm under the selected
		/// parameter's name.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl editControl = sender as EditControl;
			if (editControl == null || cboName.SelectedItem == null)
			{
				return;
			}
			ComboBoxFreeParameterItem comboBoxFreeParameterItem = cboName.SelectedItem as ComboBoxFreeParameterItem;
			if (comboBoxFreeParameterItem == null || comboBoxFreeParameterItem.FreeParameter == null)
			{
				return;
			}
			if (editControl == txtValueByteArray)
			{
				// The byte-array control's Value holds only a message text, so its Tag is stored
				// as the parameter value.
				_alarm.SetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name, txtValueByteArray.Tag);
			}
			else if (editControl == txtValueDouble)
			{
				_alarm.SetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name, txtValueDouble.Value);
			}
			else if (editControl == txtValueInt32)
			{
				_alarm.SetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name, txtValueInt32.Value);
			}
			else if (editControl == txtValueString)
			{
				_alarm.SetFreeParamaterValue(comboBoxFreeParameterItem.FreeParameter.Name, txtValueString.Value);
			}
		}

		/// <summary>
		/// Disposes the designer component container when managed resources are being released,
		/// then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The four value editors share one location at (120, 106) and start hidden, as does the
		/// button, so only the editor chosen by the selected parameter's type appears. The Int32
		/// editor's limits span the full Int32 range, and the double editor's span the full double
		/// range.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeParameters));
			lblName = new System.Windows.Forms.Label();
			cboName = new System.Windows.Forms.ComboBox();
			lblDataType = new System.Windows.Forms.Label();
			txtDataType = new System.Windows.Forms.TextBox();
			txtUserID = new System.Windows.Forms.TextBox();
			lblUserID = new System.Windows.Forms.Label();
			txtComment = new System.Windows.Forms.TextBox();
			lblComment = new System.Windows.Forms.Label();
			lblValue = new System.Windows.Forms.Label();
			btnValue = new System.Windows.Forms.Button();
			txtValueString = new EditControl();
			txtValueInt32 = new EditControl();
			txtValueDouble = new EditControl();
			txtValueByteArray = new EditControl();
			((System.ComponentModel.ISupportInitialize)txtValueString).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtValueInt32).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtValueDouble).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtValueByteArray).BeginInit();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			SuspendLayout();
			lblName.Location = new System.Drawing.Point(3, 2);
			lblName.Name = "lblName";
			lblName.Size = new System.Drawing.Size(117, 18);
			lblName.TabIndex = 0;
			lblName.Text = "_Name";
			lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			cboName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboName.FormattingEnabled = true;
			cboName.Location = new System.Drawing.Point(120, 1);
			cboName.Name = "cboName";
			cboName.Size = new System.Drawing.Size(386, 21);
			cboName.TabIndex = 1;
			lblDataType.Location = new System.Drawing.Point(3, 27);
			lblDataType.Name = "lblDataType";
			lblDataType.Size = new System.Drawing.Size(117, 18);
			lblDataType.TabIndex = 2;
			lblDataType.Text = "_Datentype";
			lblDataType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			txtDataType.Location = new System.Drawing.Point(120, 28);
			txtDataType.Name = "txtDataType";
			txtDataType.ReadOnly = true;
			txtDataType.Size = new System.Drawing.Size(386, 20);
			txtDataType.TabIndex = 3;
			txtUserID.Location = new System.Drawing.Point(120, 54);
			txtUserID.Name = "txtUserID";
			txtUserID.ReadOnly = true;
			txtUserID.Size = new System.Drawing.Size(386, 20);
			txtUserID.TabIndex = 5;
			lblUserID.Location = new System.Drawing.Point(3, 54);
			lblUserID.Name = "lblUserID";
			lblUserID.Size = new System.Drawing.Size(117, 18);
			lblUserID.TabIndex = 4;
			lblUserID.Text = "_BenutzerID";
			lblUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			txtComment.Location = new System.Drawing.Point(120, 80);
			txtComment.Name = "txtComment";
			txtComment.ReadOnly = true;
			txtComment.Size = new System.Drawing.Size(386, 20);
			txtComment.TabIndex = 7;
			lblComment.Location = new System.Drawing.Point(3, 80);
			lblComment.Name = "lblComment";
			lblComment.Size = new System.Drawing.Size(117, 18);
			lblComment.TabIndex = 6;
			lblComment.Text = "_Kommentar";
			lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblValue.Location = new System.Drawing.Point(3, 105);
			lblValue.Name = "lblValue";
			lblValue.Size = new System.Drawing.Size(117, 18);
			lblValue.TabIndex = 8;
			lblValue.Text = "_Value";
			lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			btnValue.Image = (System.Drawing.Image)resources.GetObject("btnValue.Image");
			btnValue.Location = new System.Drawing.Point(484, 105);
			btnValue.Name = "btnValue";
			btnValue.Size = new System.Drawing.Size(22, 21);
			btnValue.TabIndex = 10;
			btnValue.Tag = "NO";
			btnValue.Visible = false;
			txtValueString.LimitMax = 0.0;
			txtValueString.Location = new System.Drawing.Point(120, 106);
			txtValueString.Name = "txtValueString";
			txtValueString.Size = new System.Drawing.Size(360, 20);
			txtValueString.TabIndex = 9;
			txtValueString.Text = "txtValueString";
			txtValueString.Visible = false;
			txtValueInt32.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			txtValueInt32.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Within;
			txtValueInt32.LimitMax = 2147483647.0;
			txtValueInt32.LimitMin = -2147483648.0;
			txtValueInt32.Location = new System.Drawing.Point(120, 106);
			txtValueInt32.Name = "txtValueInt32";
			txtValueInt32.Size = new System.Drawing.Size(360, 20);
			txtValueInt32.TabIndex = 11;
			txtValueInt32.Text = "txtValueInt32";
			txtValueInt32.Visible = false;
			txtValueDouble.DataType = MelveLor.Development.EditControl.DataTypes.Double;
			txtValueDouble.Format = MelveLor.Development.EditControl.Format.Numeric;
			txtValueDouble.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Within;
			txtValueDouble.LimitMax = double.MaxValue;
			txtValueDouble.LimitMin = double.MinValue;
			txtValueDouble.Location = new System.Drawing.Point(120, 106);
			txtValueDouble.Name = "txtValueDouble";
			txtValueDouble.Size = new System.Drawing.Size(360, 20);
			txtValueDouble.TabIndex = 12;
			txtValueDouble.Text = "txtValueDouble";
			txtValueDouble.Visible = false;
			txtValueByteArray.LimitMax = 255.0;
			txtValueByteArray.Location = new System.Drawing.Point(120, 106);
			txtValueByteArray.Name = "txtValueByteArray";
			txtValueByteArray.ReadOnly = true;
			txtValueByteArray.Size = new System.Drawing.Size(360, 20);
			txtValueByteArray.TabIndex = 13;
			txtValueByteArray.Text = "txtValueByteArray";
			txtValueByteArray.Visible = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(btnValue);
			base.Controls.Add(txtValueByteArray);
			base.Controls.Add(txtValueDouble);
			base.Controls.Add(txtValueInt32);
			base.Controls.Add(txtValueString);
			base.Controls.Add(lblValue);
			base.Controls.Add(txtComment);
			base.Controls.Add(lblComment);
			base.Controls.Add(txtUserID);
			base.Controls.Add(lblUserID);
			base.Controls.Add(txtDataType);
			base.Controls.Add(lblDataType);
			base.Controls.Add(cboName);
			base.Controls.Add(lblName);
			base.Name = "FreeParameters";
			base.Size = new System.Drawing.Size(508, 128);
			((System.ComponentModel.ISupportInitialize)txtValueString).EndInit();
			((System.ComponentModel.ISupportInitialize)txtValueInt32).EndInit();
			((System.ComponentModel.ISupportInitialize)txtValueDouble).EndInit();
			((System.ComponentModel.ISupportInitialize)txtValueByteArray).EndInit();
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
