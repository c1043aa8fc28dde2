/*
 * A WinForms control that edits one DataAccessUnitLD: a switch ID picked from an enumeration combo
 * box, a decimal-point shift, a unit text and the four two-point values x1, x2, y1 and y2.
 * Assigning DataSource fills the combo box, copies the unit's values into the controls and only
 * then attaches the change handlers. From then on each handler writes every edit straight into the
 * unit, and SaveData, also run when focus leaves the control, calls ApplyChanges. The button
 * beside the unit text fills that field from a text selection dialog, and callers can disable or
 * hide fields by key name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
	public class UnitLanguage : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// Set only through DataSource. It becomes null when the assigned object is not a
		/// DataAccessUnitLD; the controls then keep their old values and no change handlers stay
		/// attached.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitLD _unit;

		public string Caption { get { return this.GetMyText("grpStandard"); } }
		public object DataSource
		{
			set
			{
				_unit = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitLD;
				// Handlers are detached before loading so that filling the controls does not write
				// back into the unit. Detaching first also keeps repeated DataSource assignments
				// from subscribing the handlers twice.
				this.DeleteGridRefreshEvents();
				if (_unit != null)
				{
					// This must run before the SelectedIndex lookup below, because that lookup
					// needs the enumeration items already in the combo box.
					this.InitMe();
					// The two-argument overload serves here as an index lookup for the stored
					// SwitchID. ComboBoxChanged uses the one-argument overload to read the
					// selected value back.
					this.cboSwitchValue.SelectedIndex = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboSwitchValue, _unit.SwitchID);
					this.numDecPoint.Value = _unit.DecPointDisp;
					this.txtUnitText.Value = MelveLor.Development.CGlobal.GetStringValue(_unit.PhysicalUnitText);
					this.txtx1.Value = MelveLor.Development.CGlobal.GetStringValue(_unit.x1);
					this.txtx2.Value = MelveLor.Development.CGlobal.GetStringValue(_unit.x2);
					this.txty1.Value = MelveLor.Development.CGlobal.GetStringValue(_unit.y1);
					this.txty2.Value = MelveLor.Development.CGlobal.GetStringValue(_unit.y2);
					this.CreateGridRefreshEvents();
				}
			}
		}
		public void SaveData()
		{
			if (_unit != null)
			{
				// Nothing is read from the controls here. The change handlers have already written
				// each edit into the unit, and this only commits them.
				_unit.ApplyChanges();
			}
		}
		private IContainer components;
		private EditControl txtUnitText;
		private Label lblDecPoint;
		private EditControl txty2;
		private Label lblUnitText;
		private EditControl txty1;
		private Label lblx1;
		private Label lblSwitchValue;
		private EditControl txtx1;
		private EditControl txtx2;
		private Label lblx2;
		private Label lbly2;
		private Label lbly1;
		private Button btnUnitText;
		private ComboBox cboSwitchValue;
		private EditControl numDecPoint;
		private MelveLor.Development.Seperator sepTwoPointView;

		public UnitLanguage()
		{
			this.InitializeComponent();
			this.CreateEvents();
			// This runs after InitializeComponent because it replaces the designer's Tag value
			// "NO" with the edit control that btnUnitText_Click reads.
			this.InitTagProperties();
		}

		private void CreateEvents()
		{
			this.btnUnitText.Click += new EventHandler(this.btnUnitText_Click);
		}

		private void DeleteEvents()
		{
			this.btnUnitText.Click -= new EventHandler(this.btnUnitText_Click);
			this.DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				this.DeleteEvents();
			}
		}

		/// <summary>
		/// Keys are matched case-sensitively and unknown keys are ignored. It only ever disables
		/// controls and never re-enables them; the labels and btnUnitText are left untouched.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "SwitchValue":
						this.cboSwitchValue.Enabled = false;
						break;
					case "DecPoint":
						this.numDecPoint.Enabled = false;
						break;
					case "UnitText":
						this.txtUnitText.Enabled = false;
						break;
					case "X1":
						this.txtx1.Enabled = false;
						break;
					case "X2":
						this.txtx2.Enabled = false;
						break;
					case "Y1":
						this.txty1.Enabled = false;
						break;
					case "Y2":
						this.txty2.Enabled = false;
						break;
				}
			}

		}
		/// <summary>
		/// Works like SetControlsDisabled but hides the input controls, while their labels, the
		/// separator and btnUnitText stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "SwitchValue":
						this.cboSwitchValue.Visible = false;
						break;
					case "DecPoint":
						this.numDecPoint.Visible = false;
						break;
					case "UnitText":
						this.txtUnitText.Visible = false;
						break;
					case "X1":
						this.txtx1.Visible = false;
						break;
					case "X2":
						this.txtx2.Visible = false;
						break;
					case "Y1":
						this.txty1.Visible = false;
						break;
					case "Y2":
						this.txty2.Visible = false;
						break;
				}
			}

		}
		private void InitTagProperties()
		{
			this.btnUnitText.Tag = this.txtUnitText;
		}

		private void InitMe()
		{
			this.FillLangauges();
		}

		private string GetMyText(string name)
		{
			return this.GetText(name);
		}


		private void FillLangauges()
		{
			// The combo box is filled only while it is empty. The SwitchID enumeration is
			// therefore loaded from the first assigned unit's configuration and kept when later
			// units are assigned.
			if (this.cboSwitchValue != null && this.cboSwitchValue.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(this.cboSwitchValue, _unit.Configuration["SwitchID"].EnumerationValues.ToArray());
			}
		}

		private void btnUnitText_Click(object sender, System.EventArgs e)
		{
			Button button = (Button)sender;
			if (button != null && button.Tag != null)
			{
				MelveLor.Development.EditControl.EditControl edit = (MelveLor.Development.EditControl.EditControl)button.Tag;
				// The field's current text is passed to the dialog. A cancelled dialog or an empty
				// TextName leaves the field unchanged.
				CommonDialogs.TextInfo info = CommonDialogs.SelectText(_unit.Project.Communicator, edit.Text, MelveLor.Development.DialogTextTypes.MultiLanguageText, false);
				if ((info != null) && (info.TextName != null) && (info.TextName.Length > 0))
				{
					if (info.TextGroup == "")
					{
					  edit.Value = info.TextName;
					}
					else
					{
						// For example, group "Units" and name "Meter" give "@Units.Meter". An
						// empty group stores only the name.
						edit.Value = "@" + info.TextGroup + "." + info.TextName;
					}
				}
			}
		}

		protected override void OnLeave(System.EventArgs e)
		{
			// Edits are committed whenever the control loses focus, so a host does not have to
			// call SaveData itself.
			this.SaveData();
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			this.cboSwitchValue.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			this.txtUnitText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.numDecPoint.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
			this.txtx1.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
			this.txtx2.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
			this.txty1.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
			this.txty2.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
		}
		
		private void DeleteGridRefreshEvents()
		{
			
			this.cboSwitchValue.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			this.txtUnitText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.numDecPoint.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtx1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtx2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txty1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txty2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}
		/// <summary>
		/// The handler routes on sender identity. Text fields cast Value directly to String, and
		/// the decimal-point field is converted by GetNumericValue with 0 as the fallback.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl editcontrol = sender as EditControl;
			if (editcontrol != null)
			{
				if (editcontrol == txtUnitText)
				{
					_unit.PhysicalUnitText = (String) editcontrol.Value;
				}
				else if (editcontrol == txtx1)
				{
					_unit.x1 = (String) editcontrol.Value;
				}
				else if (editcontrol == txtx2)
				{
					_unit.x2 = (String) editcontrol.Value;
				}
				else if (editcontrol == txty1)
				{
					_unit.y1 = (String) editcontrol.Value;
				}
				else if (editcontrol == txty2)
				{
					_unit.y2 = (String) editcontrol.Value;
				}
				else if (editcontrol == numDecPoint)
				{
					_unit.DecPointDisp = MelveLor.Development.CGlobal.GetNumericValue(editcontrol.Value, 0); 
				}
			}
		}
		
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox cboBox = sender as ComboBox;
			
			if ( (cboBox != null) && (cboBox == this.cboSwitchValue))
			{
				// The previous ID is kept so the selection can be restored if the unit rejects the
				// new one.
				int storedSwitchID = _unit.SwitchID;
				try
				{
					_unit.SwitchID = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboBox);
				}
				catch (ConstraintException)
				{
					// When storedSwitchID is -1 or less, no message appears and the combo box
					// keeps the rejected selection. Setting SelectedIndex below raises
					// SelectedIndexChanged again, which writes the stored ID back to the unit.
					if (storedSwitchID > -1) 
					{
						MelveLor.Development.ComboBoxItemInt32 item = cboBox.Items[cboBox.SelectedIndex] as MelveLor.Development.ComboBoxItemInt32;
						if (item != null) 
						{
							MessageBox.Show(GTH.MessageDefinitionExists(item.DisplayText), GTH.MessageDefinitionExistsCaption);
						}
					  cboBox.SelectedIndex = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboBox, storedSwitchID);
					}
				}
			}

		}

		/// <summary>
		/// This is a linear search that returns the DisplayText of the first item whose
		/// DisplayValue equals lcid, or "" if none matches. The direct cast throws if any item is
		/// not a ComboBoxItemInt32.
		/// </summary>
		private string GetLanguageName(ComboBox combobox, int lcid)
		{
			string result = "";
			for (int index = 0; index < combobox.Items.Count; index++)
			{
				MelveLor.Development.ComboBoxItemInt32 item = (MelveLor.Development.ComboBoxItemInt32) combobox.Items[index];
				if (item.DisplayValue == lcid)
				{
					result = item.DisplayText;
					break;
				}
			}
			return result;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Handlers are detached only on explicit disposal, and this happens before the base
			// class disposes the child controls.
			this.DisposeObjects(disposing);
			base.Dispose(disposing);
		}



		#region Vom Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtx1 = new MelveLor.Development.EditControl.EditControl();
			this.lbly2 = new System.Windows.Forms.Label();
			this.lblx1 = new System.Windows.Forms.Label();
			this.lbly1 = new System.Windows.Forms.Label();
			this.txty2 = new MelveLor.Development.EditControl.EditControl();
			this.txtx2 = new MelveLor.Development.EditControl.EditControl();
			this.lblx2 = new System.Windows.Forms.Label();
			this.txty1 = new MelveLor.Development.EditControl.EditControl();
			this.numDecPoint = new MelveLor.Development.EditControl.EditControl();
			this.cboSwitchValue = new System.Windows.Forms.ComboBox();
			this.btnUnitText = new System.Windows.Forms.Button();
			this.txtUnitText = new MelveLor.Development.EditControl.EditControl();
			this.lblDecPoint = new System.Windows.Forms.Label();
			this.lblUnitText = new System.Windows.Forms.Label();
			this.lblSwitchValue = new System.Windows.Forms.Label();
			this.sepTwoPointView = new MelveLor.Development.Seperator();
			((System.ComponentModel.ISupportInitialize)(this.txtx1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txty2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtx2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txty1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDecPoint)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtUnitText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtx1
			// 
			this.txtx1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtx1.LimitMax = 255D;
			this.txtx1.Location = new System.Drawing.Point(125, 101);
			this.txtx1.Name = "txtx1";
			this.txtx1.Size = new System.Drawing.Size(126, 20);
			this.txtx1.TabIndex = 9;
			this.txtx1.Text = "txtx1";
			// 
			// lbly2
			// 
			this.lbly2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbly2.Location = new System.Drawing.Point(276, 130);
			this.lbly2.Name = "lbly2";
			this.lbly2.Size = new System.Drawing.Size(41, 16);
			this.lbly2.TabIndex = 14;
			this.lbly2.Text = "_y2";
			this.lbly2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblx1
			// 
			this.lblx1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblx1.Location = new System.Drawing.Point(1, 102);
			this.lblx1.Name = "lblx1";
			this.lblx1.Size = new System.Drawing.Size(123, 16);
			this.lblx1.TabIndex = 8;
			this.lblx1.Text = "_x1";
			this.lblx1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbly1
			// 
			this.lbly1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbly1.Location = new System.Drawing.Point(1, 129);
			this.lbly1.Name = "lbly1";
			this.lbly1.Size = new System.Drawing.Size(123, 16);
			this.lbly1.TabIndex = 12;
			this.lbly1.Text = "_y1";
			this.lbly1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txty2
			// 
			this.txty2.LimitMax = 255D;
			this.txty2.Location = new System.Drawing.Point(319, 128);
			this.txty2.Name = "txty2";
			this.txty2.Size = new System.Drawing.Size(126, 20);
			this.txty2.TabIndex = 15;
			this.txty2.Text = "txty2";
			// 
			// txtx2
			// 
			this.txtx2.LimitMax = 255D;
			this.txtx2.Location = new System.Drawing.Point(319, 101);
			this.txtx2.Name = "txtx2";
			this.txtx2.Size = new System.Drawing.Size(126, 20);
			this.txtx2.TabIndex = 11;
			this.txtx2.Text = "txtx2";
			// 
			// lblx2
			// 
			this.lblx2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblx2.Location = new System.Drawing.Point(276, 104);
			this.lblx2.Name = "lblx2";
			this.lblx2.Size = new System.Drawing.Size(41, 16);
			this.lblx2.TabIndex = 10;
			this.lblx2.Text = "_x2";
			this.lblx2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txty1
			// 
			this.txty1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txty1.LimitMax = 255D;
			this.txty1.Location = new System.Drawing.Point(125, 127);
			this.txty1.Name = "txty1";
			this.txty1.Size = new System.Drawing.Size(126, 20);
			this.txty1.TabIndex = 13;
			this.txty1.Text = "txty1";
			// 
			// numDecPoint
			// 
			this.numDecPoint.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numDecPoint.LimitMax = 2147483647D;
			this.numDecPoint.Location = new System.Drawing.Point(125, 26);
			this.numDecPoint.Name = "numDecPoint";
			this.numDecPoint.Size = new System.Drawing.Size(125, 20);
			this.numDecPoint.TabIndex = 3;
			this.numDecPoint.Text = "numDecPoint";
			// 
			// cboSwitchValue
			// 
			this.cboSwitchValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSwitchValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboSwitchValue.FormattingEnabled = true;
			this.cboSwitchValue.Location = new System.Drawing.Point(125, 0);
			this.cboSwitchValue.Name = "cboSwitchValue";
			this.cboSwitchValue.Size = new System.Drawing.Size(345, 21);
			this.cboSwitchValue.TabIndex = 1;
			// 
			// btnUnitText
			// 
			this.btnUnitText.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnUnitText.Location = new System.Drawing.Point(448, 50);
			this.btnUnitText.Name = "btnUnitText";
			this.btnUnitText.Size = new System.Drawing.Size(22, 21);
			this.btnUnitText.TabIndex = 6;
			this.btnUnitText.Tag = "NO";
			// 
			// txtUnitText
			// 
			this.txtUnitText.LimitMax = 255D;
			this.txtUnitText.Location = new System.Drawing.Point(125, 51);
			this.txtUnitText.Name = "txtUnitText";
			this.txtUnitText.Size = new System.Drawing.Size(320, 20);
			this.txtUnitText.TabIndex = 5;
			this.txtUnitText.Text = "txtUnitText";
			// 
			// lblDecPoint
			// 
			this.lblDecPoint.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDecPoint.Location = new System.Drawing.Point(1, 26);
			this.lblDecPoint.Name = "lblDecPoint";
			this.lblDecPoint.Size = new System.Drawing.Size(123, 16);
			this.lblDecPoint.TabIndex = 2;
			this.lblDecPoint.Text = "_Kommaverschiebung";
			this.lblDecPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUnitText
			// 
			this.lblUnitText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUnitText.Location = new System.Drawing.Point(1, 52);
			this.lblUnitText.Name = "lblUnitText";
			this.lblUnitText.Size = new System.Drawing.Size(123, 16);
			this.lblUnitText.TabIndex = 4;
			this.lblUnitText.Text = "_Einheitentext";
			this.lblUnitText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSwitchValue
			// 
			this.lblSwitchValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSwitchValue.Location = new System.Drawing.Point(1, 1);
			this.lblSwitchValue.Name = "lblSwitchValue";
			this.lblSwitchValue.Size = new System.Drawing.Size(123, 16);
			this.lblSwitchValue.TabIndex = 0;
			this.lblSwitchValue.Text = "_Umschaltkennung";
			this.lblSwitchValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sepTwoPointView
			// 
			this.sepTwoPointView.Text = "_Zwei- Punkte- Darstellung";
			this.sepTwoPointView.Location = new System.Drawing.Point(3, 83);
			this.sepTwoPointView.Name = "sepTwoPointView";
			this.sepTwoPointView.Size = new System.Drawing.Size(478, 13);
			this.sepTwoPointView.TabIndex = 7;
			// 
			// UnitLanguage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txty2);
			this.Controls.Add(this.txtx1);
			this.Controls.Add(this.txty1);
			this.Controls.Add(this.numDecPoint);
			this.Controls.Add(this.lbly2);
			this.Controls.Add(this.cboSwitchValue);
			this.Controls.Add(this.lblx1);
			this.Controls.Add(this.sepTwoPointView);
			this.Controls.Add(this.lbly1);
			this.Controls.Add(this.btnUnitText);
			this.Controls.Add(this.txtx2);
			this.Controls.Add(this.lblx2);
			this.Controls.Add(this.txtUnitText);
			this.Controls.Add(this.lblDecPoint);
			this.Controls.Add(this.lblSwitchValue);
			this.Controls.Add(this.lblUnitText);
			this.Name = "UnitLanguage";
			this.Size = new System.Drawing.Size(483, 149);
			((System.ComponentModel.ISupportInitialize)(this.txtx1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txty2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtx2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txty1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDecPoint)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtUnitText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Vom Designer generierter Code
	}

}
