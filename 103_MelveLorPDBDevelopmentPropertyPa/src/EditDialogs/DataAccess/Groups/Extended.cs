/*
 * A property page that shows and edits a group node's activation mode, control object, hysteresis
 * and time zone difference. Assigning DataSource stores the group and fills the mode combo once
 * from the group's configuration. It then copies the group's values into the controls and only
 * after that attaches the change handlers. From then on each edit is written straight to the
 * group, and SaveData, also called when the page loses focus, calls ApplyChanges. The button
 * beside the control-object box opens an item selection dialog for the box it is tagged with, and
 * the chosen mode enables or disables that box and button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups
{
	/// <summary>
	/// VisiDev Property Page class: Group extended properties page
	/// </summary>
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		#region Private variable declaration

		// Members
		private PropertyObjects.GroupNode _group = null;

		/// <summary>
		/// Designer component container; Dispose releases it when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Integer entry limited by range check to -14 through 14, shown with the hour unit label;
		/// edits go to the group's TimeZoneDifference.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numTimeBias;
		private MelveLor.Development.EditControl.EditControl txtActivationItem;
		/// <summary>
		/// Single-precision entry with two decimals and a range check; edits go to the group's
		/// Hysteresis.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl txtHysterese;

		private Label lblHystereseUnit;
		private Label lblTimeBiasUnit;
		private ComboBox cboActivationMode;
		private Label lblActivationMode;
		private Label lblActivationItem;
		private Button btnActivationItem;
		private Label lblTimeBias;
		private Label lblHysterese;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Constructor
		/// </summary>
		public Extended()
		{
			// Must run first, because InitTagProperties and CreateEvents use the controls it
			// creates.
			InitializeComponent();

			// Links the search button to its text box; SelectIntegerItem reads the target box from
			// the button's Tag.
			InitTagProperties();

			// Event handler
			CreateEvents();
		}

		private void CreateEvents()
		{
			// Buttons
			btnActivationItem.Click += new EventHandler(this.SelectIntegerItem);

			// Combo boxes
			cboActivationMode.SelectedIndexChanged += new EventHandler(this.cboActivationMode_SelectedIndexChanged);
		}

		/// <summary>
		/// Removes the constructor-time handlers as well as the edit handlers attached by
		/// DataSource.
		/// </summary>
		private void DeleteEvents()
		{
			// Buttons
			btnActivationItem.Click -= new EventHandler(this.SelectIntegerItem);

			// Combo boxes
			cboActivationMode.SelectedIndexChanged -= new EventHandler(this.cboActivationMode_SelectedIndexChanged);

			// Event handler for external dialogs
			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Unhooks events only when disposing is true; a finalizer-style call with false does
		/// nothing here.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Disables current controls
		/// </summary> 
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names outside the four cases are ignored, and an empty array changes nothing; for
			// ActivationItem only the text box is disabled, not its search button.
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "ActivationMode":
						cboActivationMode.Enabled = false;
						break;
					case "ActivationItem":
						txtActivationItem.Enabled = false;
						break;
					case "Hysterese":
						txtHysterese.Enabled = false;
						break;
					case "TimeBias":
						numTimeBias.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Hides current controls
		/// </summary> 
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Only the input controls are hidden; their captions, unit labels and the search
			// button keep their visibility.
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "ActivationMode":
						cboActivationMode.Visible = false;
						break;
					case "ActivationItem":
						txtActivationItem.Visible = false;
						break;
					case "Hysterese":
						txtHysterese.Visible = false;
						break;
					case "TimeBias":
						numTimeBias.Visible = false;
						break;
				}
			}
		}
		#endregion
		
		#region Designer generated code

		/// <summary>
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.numTimeBias = new MelveLor.Development.EditControl.EditControl();
			this.lblHystereseUnit = new System.Windows.Forms.Label();
			this.lblTimeBiasUnit = new System.Windows.Forms.Label();
			this.cboActivationMode = new System.Windows.Forms.ComboBox();
			this.lblActivationMode = new System.Windows.Forms.Label();
			this.lblActivationItem = new System.Windows.Forms.Label();
			this.btnActivationItem = new System.Windows.Forms.Button();
			this.lblTimeBias = new System.Windows.Forms.Label();
			this.txtActivationItem = new MelveLor.Development.EditControl.EditControl();
			this.txtHysterese = new MelveLor.Development.EditControl.EditControl();
			this.lblHysterese = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numTimeBias)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtActivationItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtHysterese)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// numTimeBias
			// 
			this.numTimeBias.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.numTimeBias.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Range;
			this.numTimeBias.LimitMax = 14;
			this.numTimeBias.LimitMin = -14;
			this.numTimeBias.Location = new System.Drawing.Point(115, 73);
			this.numTimeBias.Name = "numTimeBias";
			this.numTimeBias.Size = new System.Drawing.Size(96, 20);
			this.numTimeBias.TabIndex = 9;
			this.numTimeBias.Text = "numTimeBias";
			// 
			// lblHystereseUnit
			// 
			this.lblHystereseUnit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblHystereseUnit.Location = new System.Drawing.Point(217, 52);
			this.lblHystereseUnit.Name = "lblHystereseUnit";
			this.lblHystereseUnit.Size = new System.Drawing.Size(30, 13);
			this.lblHystereseUnit.TabIndex = 7;
			this.lblHystereseUnit.Text = "_%";
			this.lblHystereseUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTimeBiasUnit
			// 
			this.lblTimeBiasUnit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTimeBiasUnit.Location = new System.Drawing.Point(217, 76);
			this.lblTimeBiasUnit.Name = "lblTimeBiasUnit";
			this.lblTimeBiasUnit.Size = new System.Drawing.Size(30, 13);
			this.lblTimeBiasUnit.TabIndex = 10;
			this.lblTimeBiasUnit.Text = "_h";
			this.lblTimeBiasUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboActivationMode
			// 
			this.cboActivationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboActivationMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboActivationMode.FormattingEnabled = true;
			this.cboActivationMode.Location = new System.Drawing.Point(115, 0);
			this.cboActivationMode.Name = "cboActivationMode";
			this.cboActivationMode.Size = new System.Drawing.Size(292, 21);
			this.cboActivationMode.TabIndex = 1;
			// 
			// lblActivationMode
			// 
			this.lblActivationMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblActivationMode.Location = new System.Drawing.Point(1, 1);
			this.lblActivationMode.Name = "lblActivationMode";
			this.lblActivationMode.Size = new System.Drawing.Size(113, 16);
			this.lblActivationMode.TabIndex = 0;
			this.lblActivationMode.Text = "_Aktivierungsmodus";
			this.lblActivationMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblActivationItem
			// 
			this.lblActivationItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblActivationItem.Location = new System.Drawing.Point(1, 26);
			this.lblActivationItem.Name = "lblActivationItem";
			this.lblActivationItem.Size = new System.Drawing.Size(113, 16);
			this.lblActivationItem.TabIndex = 2;
			this.lblActivationItem.Text = "_Steuerobjekt";
			this.lblActivationItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnActivationItem
			// 
			this.btnActivationItem.Image = ((System.Drawing.Image)(Gifs.Find));
			this.btnActivationItem.Location = new System.Drawing.Point(410, 25);
			this.btnActivationItem.Name = "btnActivationItem";
			this.btnActivationItem.Size = new System.Drawing.Size(22, 21);
			this.btnActivationItem.TabIndex = 4;
			this.btnActivationItem.Tag = "NO";
			// 
			// lblTimeBias
			// 
			this.lblTimeBias.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTimeBias.Location = new System.Drawing.Point(1, 74);
			this.lblTimeBias.Name = "lblTimeBias";
			this.lblTimeBias.Size = new System.Drawing.Size(113, 16);
			this.lblTimeBias.TabIndex = 8;
			this.lblTimeBias.Text = "_Zeitzonendifferenz";
			this.lblTimeBias.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtActivationItem
			// 
			this.txtActivationItem.LimitMax = 255;
			this.txtActivationItem.Location = new System.Drawing.Point(115, 25);
			this.txtActivationItem.Name = "txtActivationItem";
			this.txtActivationItem.Size = new System.Drawing.Size(292, 20);
			this.txtActivationItem.TabIndex = 3;
			this.txtActivationItem.Text = "txtActivationItem";
			// 
			// txtHysterese
			// 
			this.txtHysterese.DataType = MelveLor.Development.EditControl.DataTypes.SingleFloat;
			this.txtHysterese.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtHysterese.Format = MelveLor.Development.EditControl.Format.Two_Decimal;
			this.txtHysterese.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Range;
			this.txtHysterese.Location = new System.Drawing.Point(115, 49);
			this.txtHysterese.Name = "txtHysterese";
			this.txtHysterese.Size = new System.Drawing.Size(96, 20);
			this.txtHysterese.TabIndex = 6;
			this.txtHysterese.Text = "txtHysterese";
			// 
			// lblHysterese
			// 
			this.lblHysterese.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblHysterese.Location = new System.Drawing.Point(1, 50);
			this.lblHysterese.Name = "lblHysterese";
			this.lblHysterese.Size = new System.Drawing.Size(113, 16);
			this.lblHysterese.TabIndex = 5;
			this.lblHysterese.Text = "_Hysterese";
			this.lblHysterese.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numTimeBias);
			this.Controls.Add(this.lblHystereseUnit);
			this.Controls.Add(this.lblTimeBiasUnit);
			this.Controls.Add(this.cboActivationMode);
			this.Controls.Add(this.lblActivationMode);
			this.Controls.Add(this.lblActivationItem);
			this.Controls.Add(this.btnActivationItem);
			this.Controls.Add(this.lblTimeBias);
			this.Controls.Add(this.txtActivationItem);
			this.Controls.Add(this.txtHysterese);
			this.Controls.Add(this.lblHysterese);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(432, 95);
			((System.ComponentModel.ISupportInitialize)(this.numTimeBias)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtActivationItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtHysterese)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region IPropertyDialog

		/// <summary>
		/// Caption for this page
		/// </summary>
		public string Caption
		{
			get
			{
				// The caption is looked up by the key grpExtended through GetText.
				return GetMyText("grpExtended");
			}
		}


        /// <summary>
        /// The data that is used by the dialog.<br/>
        /// </summary>
		public object DataSource
		{
			set
			{		
				// A value that is not a GroupNode leaves _group null, so the controls keep their
				// old contents and no edit handlers are reattached.
				_group = value as PropertyObjects.GroupNode;
				// Handlers come off before loading so that filling the controls below does not
				// write the same values back into the group, and so repeated assignments never
				// stack duplicate subscriptions.
				DeleteGridRefreshEvents();
			
				if (_group != null)
				{
					InitMe();

                    // Setting the index fires the constructor-attached handler, which enables or
                    // disables the control-object box and button for the loaded mode.
                    cboActivationMode.SelectedIndex = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboActivationMode, _group.ActiveMode);

                    txtActivationItem.Value	= CGlobal.GetStringValue(_group.ControlObject);
                    txtHysterese.Value		= _group.Hysteresis;
                    numTimeBias.Value		= _group.TimeZoneDifference;

					// Attached only after all four controls hold the group's values, so only later
					// user edits reach the group.
					CreateGridRefreshEvents();					
				}
			}
		}

		/// <summary>
		/// Saves the data
		/// </summary>
		public void SaveData()
		{
			// Does nothing until a GroupNode has been assigned through DataSource.
			if (_group != null)
			{
				_group.ApplyChanges();
			}
		}
		#endregion

		#region Private methods
		private void	InitTagProperties()
		{	
			// Overwrites the designer's placeholder Tag with the text box that SelectIntegerItem
			// will fill.
			this.btnActivationItem.Tag	= this.txtActivationItem;
		}

		private void InitMe()
		{
			FillActivationMode();
		}

		/// <summary>
		/// Gets the text for this page
		/// </summary>
		private string GetMyText(string name)
		{
			return GetText(name);
		}

		private void FillActivationMode()
		{
			// The list is filled only when empty, so the modes come from the first assigned group
			// and later groups reuse them; _group must be set before this runs.
			if (cboActivationMode.Items.Count == 0)
			{
                MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(cboActivationMode, _group.Configuration["ActiveMode"].EnumerationValues.ToArray());
            }
		}

		/// <summary>
		/// Selects a network variable over the dialog
		/// </summary>
		private void SelectIntegerItem(object sender, System.EventArgs e)
		{
			Button b			 = (Button) sender;
			
			if (b != null && b.Tag != null)
			{
				EditControl dest	 = (EditControl) b.Tag;
			
				// The filter combines the project type, the PLC provider, the group's system and
				// node type, and the name from GetClipboardName.
				MelveLor.Development.ItemSelectionDialogSettings settings = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(_group.Project.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.PLC,_group.SystemType, _group.NodeType, false, GetClipboardName(b));
			
				MelveLor.Development.ItemSelectionDialogSettings returnSettings = CommonDialogs.SelectItem(_group.Project.Communicator,settings);

				// A null result leaves the box unchanged; a returned item sets the box, whose
				// ValueChanged then runs the same validation as typed input.
				if (returnSettings != null)
				{
					dest.Value =  returnSettings.Item;
				}
			}
		}

		/// <summary>
		/// Replaces clipboard name with alternative, if available
		/// </summary>
		/// <param name="btn">Button which was pressed</param>

		private string GetClipboardName(Button btn)
		{
			// Buttons other than the activation item button get an empty name.
			string			ret		= "";

			if (btn == btnActivationItem)
			{
				ret = "ActivationItem";
			}

			return ret;
		}
		#endregion

		#region Event handling
		/// <summary>
		/// Event handler for changing the active item
		/// </summary>
		private void cboActivationMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cboActivationMode.SelectedIndex != -1)
			{
				// The item's DisplayValue is treated as the mode number by EnableTriggerControl.
				MelveLor.Development.ComboBoxItemInt32	cboItem	= (MelveLor.Development.ComboBoxItemInt32)  this.cboActivationMode.Items[cboActivationMode.SelectedIndex];
				EnableTriggerControl(cboItem.DisplayValue);
			}
		}

		/// <summary>
		/// Mode 1 enables both the box and the search button, mode 2 enables only the box for typed
		/// input, and any other value, for example 0, disables both.
		/// </summary>
		private void EnableTriggerControl(int value)
		{
            if (value == 1)
            {
                txtActivationItem.Enabled = true;
                
                btnActivationItem.Enabled = true;

            }
            else if (value == 2)
            {
                txtActivationItem.Enabled = true;
                
                btnActivationItem.Enabled = false;
            }
            else
            {
                txtActivationItem.Enabled = false;
                
                btnActivationItem.Enabled = false;
            }
		}

		/// <summary>
		/// OnLeave
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(System.EventArgs e)
		{
			// Leaving the page commits pending changes before the base handling runs.
			SaveData();

			base.OnLeave(e);
		}

		/// <summary>
		/// Create events for refreshing grid
		/// </summary>
		private void CreateGridRefreshEvents()
		{	
			// Combos
			cboActivationMode.SelectedIndexChanged	+= new EventHandler(this.ComboBoxChanged);

			// Textboxes
			txtActivationItem.ValueChanged							+= new ValueChangedEventHandler(this.TextBoxChanged);
			txtHysterese.ValueChanged								+= new ValueChangedEventHandler(this.TextBoxChanged);
			numTimeBias.ValueChanged								+= new ValueChangedEventHandler(this.TextBoxChanged);
			// Key presses in the control-object box are passed with the group to
			// Global.GoToVariable.
			txtActivationItem.KeyUp	+= new KeyEventHandler(this.TxtActivationItem_KeyUp);
		}

		/// <summary>
		/// Deletes events for refreshing grid		
		/// </summary>
		private void DeleteGridRefreshEvents()
		{	
			// Combos
			cboActivationMode.SelectedIndexChanged	-= new EventHandler(this.ComboBoxChanged);
			
			// Textboxes
			txtActivationItem.ValueChanged							-= new ValueChangedEventHandler(this.TextBoxChanged);
			txtHysterese.ValueChanged								-= new ValueChangedEventHandler(this.TextBoxChanged);
			numTimeBias.ValueChanged								-= new ValueChangedEventHandler(this.TextBoxChanged);
            txtActivationItem.KeyUp	-= new KeyEventHandler(this.TxtActivationItem_KeyUp);
        }

		/// <summary>
		/// ValueChanged
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			// Cast
			EditControl	txtBox								= sender as EditControl;

			if (txtBox != null)
			{
				if (txtBox == txtActivationItem)
				{

					// Input is checked against the group's table under the control object's
					// clipboard name; rejected text is replaced by the previous value, which
					// raises ValueChanged again with that value.
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Group.ControlObject.ClipboardName, _group.Table, txtBox.Value, true))
					{
									
						_group.ControlObject = (string)txtBox.Value;
					}
					else
					{
						txtBox.Value = (string)e.PreviousValue;
					}
				}
				else if (txtBox == txtHysterese)
				{
					_group.Hysteresis = CGlobal.GetNumericValue(txtHysterese.Value, 0f);
				}
				else if (txtBox == numTimeBias)
				{
					// The numeric conversion is given 0 as its second argument, matching the
					// integer type of this field.
					_group.TimeZoneDifference = CGlobal.GetNumericValue(txtBox.Value, 0);
				}
			}
		}

        /// <summary>
        /// ComboBoxChanged
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
		{	
			// Cast
			ComboBox	cboBox								= sender as ComboBox;

            if (cboBox != null && cboBox == this.cboActivationMode)
			{
				// Stores the selected mode before deciding how the control object follows it.
				_group.ActiveMode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(cboBox);

                MelveLor.Development.ComboBoxItemInt32 selItem = (MelveLor.Development.ComboBoxItemInt32)cboBox.Items[cboBox.SelectedIndex];
                // Modes 1 and 2 keep the typed control variable on the group. Every other mode
                // writes null to the group's control object, while the text box keeps its text.
                if (selItem.DisplayValue == 1 || selItem.DisplayValue == 2)
                {
                    _group.ControlObject = (string)txtActivationItem.Value;
                }
                else
                {
                    _group.ControlObject = null;
                }
			}
		}

		/// <summary>
		/// TxtActivationItem KeyUp event
		/// </summary>
		private void TxtActivationItem_KeyUp(object sender, KeyEventArgs e)
		{
            // Navigation is left to Global.GoToVariable, which receives the key event and the
            // current group.
            Global.GoToVariable(sender, e, _group);
        }
		#endregion

	}
}
