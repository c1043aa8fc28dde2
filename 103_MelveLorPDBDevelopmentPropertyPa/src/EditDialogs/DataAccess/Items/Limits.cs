/*
 * Edits the maximum and minimum limits of a data-access item as a property page. Assigning
 * DataSource binds a DataAccessItemRowObject and fills four edit controls. It then uses the
 * project's UI type to decide whether the dynamic (variable-based) limit panels are usable, and
 * only after that attaches the ValueChanged and KeyUp handlers. Each later edit is written
 * straight into the bound item by TextBoxChanged; variable names are written only after
 * Global.IsInputAllowed accepts them. SaveData, which also runs when focus leaves the control,
 * calls ApplyChanges on the item. The browse buttons carry their target edit control in Tag, which
 * SelectNumericItem uses to put the chosen item back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
	/// <summary>
	/// Summary of Limits.
	/// UserControl yes
	/// ControlName TextBox
	/// ControlGroup yes
	///  GroupCaptionID grpLimits
	/// </summary>
	public class Limits : PropertyDialogBase, IPropertyDialog
	{
		#region Vars

		/// <summary>
		/// The bound row; every handler attached by CreateGridRefreshEvents writes into it, so
		/// those handlers exist only while it is non-null.
		/// </summary>
		private DataAccessItemRowObject _item;
		
		#endregion     // Vars
		


		#region ctor/dtor

		/// <summary>
		/// ctor
		/// </summary>
		//  -----------------------------------------------------------------------------------
		public Limits()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because the designer sets both button Tags to the
			// string "NO". Reversing the order would leave a string Tag, and the cast in
			// SelectNumericItem would fail.
			InitTagProperties();
			CreateEvents();
			// The four tooltip texts are looked up once here and reused on every DataSource
			// assignment.
			toolTipTextMaxValItemServer = GetMyText("toolTipTextMaxValItemServer");
			toolTipTextMinValItemServer = GetMyText("toolTipTextMinValItemServer");
			toolTipTextMaxValItemWinForms = GetMyText("toolTipTextMaxValItemWinForms");
			toolTipTextMinValItemWinForms = GetMyText("toolTipTextMinValItemWinForms");
		}
		//  -----------------------------------------------------------------------------------
		private void CreateEvents()
		{
		}
		//  -----------------------------------------------------------------------------------
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		//  -----------------------------------------------------------------------------------
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();

			}			
		}
		#endregion     // ctor/dtor
		
		
		#region IPropertyDialog

		//  -----------------------------------------------------------------------------------
		public string Caption
		{
			// Same text key as the GroupCaptionID in the class summary.
			get { return this.GetMyText("grpLimits"); }
		}
		//  -----------------------------------------------------------------------------------
		public object DataSource
		{
			set
			{
				// Any other object type leaves the controls unchanged and the handlers detached,
				// and _item becomes null.
				_item = value as DataAccessItemRowObject;
				// Detaching first means repeated assignments don't stack handlers, and the control
				// writes below don't write back into the item while it loads.
				DeleteGridRefreshEvents();
				if (_item != null)
				{
					this.InitMe();
         
					txtMaxValItem.Value = _item.MaxValItem;
					txtMinValItem.Value = _item.MinValItem;
					txtMaximum.Value = _item.MaxVal;
					txtMinimal.Value = _item.MinVal;

					panLimitMaxDynamic.Enabled = true;
					panLimitMinDynamic.Enabled = true;
					picLimitMaxDynamic.Visible = false;
					picLimitMinDynamic.Visible = false;
					
					toolTip1.SetToolTip(this.picLimitMaxDynamic, null);
					toolTip1.SetToolTip(this.picLimitMinDynamic, null);

					// Only non-WIN32 interfaces load the dynamic choice. For WIN32, both dynamic
					// panels stay disabled and the info icons show the WinForms hint.
					if (_item.Project.ProjectInfo.UIType != UITypes.WIN32)
                    {
                        // Only server projects show the info icons with the server hints; other
                        // non-WIN32 types keep the icons hidden with no tooltip.
                        if (((IProjectInfo)_item.Project.ProjectInfo).ProjectType == ProjectTypes.NETServerProject)
                        {
                            toolTip1.SetToolTip(this.picLimitMaxDynamic, this.toolTipTextMaxValItemServer);
                            toolTip1.SetToolTip(this.picLimitMinDynamic, this.toolTipTextMinValItemServer);
                            picLimitMaxDynamic.Visible = true;
                            picLimitMinDynamic.Visible = true;
                        }
                        // Setting Checked fires chkLimitMaxDynamic_CheckedChanged when the state
                        // changes. The text box was filled above, so a non-empty name never opens
                        // the selector here.
                        if (!string.IsNullOrEmpty(_item.MaxValItem) && _item.MaxValItem.Length > 0)
                        {
                            chkLimitMaxDynamic.Checked = true;
                        }
                        else
                        {
                            chkLimitMaxDynamic.Checked = false;
                        }
                        // Called even when Checked did not change, so the enabled states always
                        // match the loaded value.
                        SetMaxStates();

                        if (!string.IsNullOrEmpty(_item.MinValItem) && _item.MinValItem.Length > 0)
                        {
                            chkLimitMinDynamic.Checked = true;
                        }
                        else
                        {
                            chkLimitMinDynamic.Checked = false;
                        }
                        SetMinStates();
                    }
                    else
                    {
                        toolTip1.SetToolTip(this.picLimitMaxDynamic, this.toolTipTextMaxValItemWinForms);
                        toolTip1.SetToolTip(this.picLimitMinDynamic, this.toolTipTextMinValItemWinForms);
                        this.picLimitMaxDynamic.Visible = true;
                        this.picLimitMinDynamic.Visible = true;
						// WIN32 gets no dynamic limits: both panels are disabled and the
						// checkboxes keep whatever state they had.
						panLimitMaxDynamic.Enabled = false;
                        panLimitMinDynamic.Enabled = false;
                    }
					
					// Attached only inside the null check, so TextBoxChanged never sees a null
					// _item.
					CreateGridRefreshEvents();
				}
			}
		}
		

	
		//  -----------------------------------------------------------------------------------
		public void SaveData()
		{
			if (_item != null)
			{
				// Only the edits already pushed into _item by TextBoxChanged are applied; the
				// controls are not read again here.
				_item.ApplyChanges();
			}		
		}
		#endregion   // IPropertyDialog


		#region My public	


		//  -----------------------------------------------------------------------------------
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names are matched exactly; unknown names are ignored and only the two fixed-value
			// fields are affected. The array must not be null.
			foreach (string item in disableControls)
			{
				switch (item)
				{
					case "Maximum":
						txtMaximum.Enabled = false;
						break;

					case "Minimal":
						txtMinimal.Enabled = false;
						break;
				}
			}
		}
		//  -----------------------------------------------------------------------------------
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Same name rules as SetControlsDisabled, but hides instead of disabling.
			foreach (string item in InvisibleControls)
			{
				switch (item)
				{
					case "Maximum":
						txtMaximum.Visible = false;
						break;

					case "Minimal":
						txtMinimal.Visible = false;
						break;
				}
			}
		}



		#endregion  // My public
		
		#region My private

		//  -----------------------------------------------------------------------------------
		private string GetMyText(string name)
		{
			return this.GetText(name);
		}
		//  -----------------------------------------------------------------------------------
		private void InitTagProperties()
		{
			// The Tag links each browse button to the field it fills.
			this.btnMaxValItem.Tag = this.txtMaxValItem;
			this.btnMinValItem.Tag = this.txtMinValItem;
		}
		//  -----------------------------------------------------------------------------------
		private void InitMe()
		{
		}

		private void chkLimitMinDynamic_CheckedChanged(object sender, EventArgs e)
		{
			this.SetMinStates();
			// Ticking Dynamic while the variable field is empty opens the selector at once. A null
			// Value opens nothing.
			if (this.chkLimitMinDynamic.Checked && (this.txtMinValItem.Value != null) && (string.IsNullOrEmpty(this.txtMinValItem.Value.ToString())))
			{
				this.SelectNumericItem(this.btnMinValItem, EventArgs.Empty);
			}
		}

		private void chkLimitMaxDynamic_CheckedChanged(object sender, EventArgs e)
		{
			this.SetMaxStates();
			if (this.chkLimitMaxDynamic.Checked && (this.txtMaxValItem.Value != null) && (string.IsNullOrEmpty(this.txtMaxValItem.Value.ToString())))
			{
				this.SelectNumericItem(this.btnMaxValItem, EventArgs.Empty);
			}
		}

		private void btnMaxValItem_Click(object sender, EventArgs e)
		{
			this.SelectNumericItem(sender, e);
		}

		private void btnMinValItem_Click(object sender, EventArgs e)
		{
			this.SelectNumericItem(sender, e);
		}

		/// <summary>
		/// Saving on leave commits edits even if the host never calls SaveData itself.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave(e);
		}
		private void CreateGridRefreshEvents()
		{
			// Handlers are added only here and removed in DeleteGridRefreshEvents, so the two
			// lists must stay in step.
			this.txtMaximum.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMinimal.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMaxValItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMinValItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

			// KeyUp is wired only on the two variable-name fields, not on the numeric ones.
			this.txtMaxValItem.KeyUp += new KeyEventHandler(this.TxtItem_KeyUp);
			this.txtMinValItem.KeyUp += new KeyEventHandler(this.TxtItem_KeyUp);
        }

        private void DeleteGridRefreshEvents()
		{
			this.txtMaximum.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMinimal.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMaxValItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMinValItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

			this.txtMaxValItem.KeyUp -= new KeyEventHandler(this.TxtItem_KeyUp);
			this.txtMinValItem.KeyUp -= new KeyEventHandler(this.TxtItem_KeyUp);
		}

		/// <summary>
		/// Routes by sender. Numeric fields are written through CGlobal.GetNumericValue with 0 as
		/// the second argument, while variable fields must pass Global.IsInputAllowed against the
		/// item's table.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl ec=null;
			if (sender is EditControl)
				ec = (EditControl)sender;

			if (ec != null)
			{
				if (ec == this.txtMaximum)
				{
					_item.MaxVal=CGlobal.GetNumericValue(ec.Value,0);
				}
				else if (ec == this.txtMinimal)
				{
					_item.MinVal=CGlobal.GetNumericValue(ec.Value,0);
				}
				else if (ec == this.txtMaxValItem)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.MaxValItem.ClipboardName, _item.Table, ec.Value, true))
					{
						_item.MaxValItem=(string)ec.Value;
					}
					else
					{
						// A rejected name is replaced with the value from before the edit, so
						// _item keeps its last accepted name.
						ec.Value=(string)e.PreviousValue;
					}
				}
				else if (ec == this.txtMinValItem)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.MinValItem.ClipboardName, _item.Table, ec.Value, true))
					{
						_item.MinValItem=(string)ec.Value;
					}
					else
					{
						ec.Value=(string)e.PreviousValue;
					}
				}
			}
		}

		private void TxtItem_KeyUp(object sender, KeyEventArgs e)
		{
			// Hands the key, sender and bound item to Global.GoToVariable.
			Global.GoToVariable(sender, e, this._item);
		}

		/// <summary>
		/// The checkbox drives the button, field and label together. Unticking clears the variable
		/// name; with handlers attached, that clear goes through TextBoxChanged into the item.
		/// </summary>
		private void SetMaxStates()
		{
			this.btnMaxValItem.Enabled = this.chkLimitMaxDynamic.Checked;
			this.txtMaxValItem.Enabled = this.chkLimitMaxDynamic.Checked;
			this.lblMaxValItem.Enabled = this.chkLimitMaxDynamic.Checked;
			if (!this.chkLimitMaxDynamic.Checked)
			{
				this.txtMaxValItem.Value = "";
			}
		}

		private void SetMinStates()
		{
			this.btnMinValItem.Enabled = this.chkLimitMinDynamic.Checked;
			this.txtMinValItem.Enabled = this.chkLimitMinDynamic.Checked;
			this.lblMinValItem.Enabled = this.chkLimitMinDynamic.Checked;
			if (!this.chkLimitMinDynamic.Checked)
			{
				this.txtMinValItem.Value = "";
			}
		}

		/// <summary>
		/// Used both by the buttons and by the checkbox handlers, which pass the button as sender.
		/// </summary>
		private void SelectNumericItem(object sender, EventArgs e)
		{
			Button button = (Button) sender;
			if ((button != null) && (button.Tag != null))
			{
				EditControl control = (EditControl) button.Tag;
				// Settings configured for the button's name win; when none are found, the shared
				// max/min settings are used.
				ItemSelectionDialogSettings itemSelectionDialogSettings = Global.GetSelectionDialogSettings(_item.Configuration, this.GetClipboardName(button)) ?? Global.GetMaxMinItemSelectionDialogSettings();
				// Seeds the dialog with the name currently in the field.
				itemSelectionDialogSettings.Item = (string) control.Value;
				ItemSelectionDialogSettings dialogSettings = CommonDialogs.SelectItem(this._item.Project.Communicator, itemSelectionDialogSettings);
				// A null result leaves the field unchanged; otherwise the chosen name is set on
				// the field and follows the same path as a typed edit.
				if (dialogSettings != null)
				{
					control.Value = dialogSettings.Item;
				}				 
			}
		}

		/// <summary>
		/// Returns an empty string for any button other than the two browse buttons.
		/// </summary>
		private string GetClipboardName(Button btn)
		{
			string str = "";
			if (btn == this.btnMaxValItem)
			{
				str = "MaxValueItem";
			}
			else if (btn == this.btnMinValItem)
			{
				str = "MinValueItem";
			}
			return str;
		}
		#endregion   // My private
		
		#region Designer generated fields	
		private System.Windows.Forms.Label lblMaximum;
		private EditControl txtMinimal;
		private Seperator sepMaxValItem;
		private Seperator sepMinValItem;
		private EditControl txtMinValItem;
		private Button btnMinValItem;
		private Label lblMinValItem;
		private CheckBox chkLimitMinDynamic;
		private ToolTip toolTip1;
		private CheckBox chkLimitMaxDynamic;
		private Label lblMinimum;
		private EditControl txtMaximum;
		private Button btnMaxValItem;
		private EditControl txtMaxValItem;
		private Label lblMaxValItem;
		private Panel panLimitMaxDynamic;
		private Panel panLimitMinDynamic;
		private PictureBox picLimitMaxDynamic;
		private PictureBox picLimitMinDynamic;
		/// <summary>
		/// Filled in the constructor; the Server pair is shown for server projects, the WinForms
		/// pair for WIN32.
		/// </summary>
		private string toolTipTextMaxValItemServer;
		private string toolTipTextMinValItemServer;
		private string toolTipTextMaxValItemWinForms;
		private string toolTipTextMinValItemWinForms;

		#endregion   // Designer generated fields
		#region Designer generated code
		//  -----------------------------------------------------------------------------------
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for object/user control allocation - 
		/// do not change with code editor! 
		/// </summary>
		//  -----------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Limits));
			this.lblMaximum = new System.Windows.Forms.Label();
			this.txtMinimal = new MelveLor.Development.EditControl.EditControl();
			this.sepMaxValItem = new MelveLor.Development.Seperator();
			this.sepMinValItem = new MelveLor.Development.Seperator();
			this.txtMinValItem = new MelveLor.Development.EditControl.EditControl();
			this.btnMinValItem = new System.Windows.Forms.Button();
			this.lblMinValItem = new System.Windows.Forms.Label();
			this.chkLimitMinDynamic = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.chkLimitMaxDynamic = new System.Windows.Forms.CheckBox();
			this.lblMinimum = new System.Windows.Forms.Label();
			this.txtMaximum = new MelveLor.Development.EditControl.EditControl();
			this.btnMaxValItem = new System.Windows.Forms.Button();
			this.txtMaxValItem = new MelveLor.Development.EditControl.EditControl();
			this.lblMaxValItem = new System.Windows.Forms.Label();
			this.panLimitMaxDynamic = new System.Windows.Forms.Panel();
			this.panLimitMinDynamic = new System.Windows.Forms.Panel();
			this.picLimitMaxDynamic = new System.Windows.Forms.PictureBox();
			this.picLimitMinDynamic = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMinValItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMaxValItem)).BeginInit();
			this.panLimitMaxDynamic.SuspendLayout();
			this.panLimitMinDynamic.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picLimitMaxDynamic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picLimitMinDynamic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMaximum
			// 
			this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaximum.Location = new System.Drawing.Point(89, 130);
			this.lblMaximum.Name = "lblMaximum";
			this.lblMaximum.Size = new System.Drawing.Size(97, 13);
			this.lblMaximum.TabIndex = 5;
			this.lblMaximum.Text = "Defualtwert";
			this.lblMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtMinimal
			// 
			this.txtMinimal.DataType = MelveLor.Development.EditControl.DataTypes.R4;
			this.txtMinimal.Format = MelveLor.Development.EditControl.Format.Free;
			this.txtMinimal.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckAlways;
			this.txtMinimal.LimitMax = 1.7976931348623157E+308D;
			this.txtMinimal.LimitMin = -1.7976931348623157E+308D;
			this.txtMinimal.Location = new System.Drawing.Point(188, 127);
			this.txtMinimal.Name = "txtMinimal";
			this.txtMinimal.Size = new System.Drawing.Size(111, 20);
			this.txtMinimal.TabIndex = 6;
			this.txtMinimal.Text = "txtMinimal";
			// 
			// sepMaxValItem
			// 
			this.sepMaxValItem.Location = new System.Drawing.Point(-1, 8);
			this.sepMaxValItem.Name = "sepMaxValItem";
			this.sepMaxValItem.Size = new System.Drawing.Size(608, 13);
			this.sepMaxValItem.TabIndex = 0;
			this.sepMaxValItem.Text = "Maximalwerteinstellungen";
			// 
			// sepMinValItem
			// 
			this.sepMinValItem.Location = new System.Drawing.Point(-1, 114);
			this.sepMinValItem.Name = "sepMinValItem";
			this.sepMinValItem.Size = new System.Drawing.Size(605, 13);
			this.sepMinValItem.TabIndex = 4;
			this.sepMinValItem.Text = "Minimalwerteinstellungen";
			// 
			// txtMinValItem
			// 
			this.txtMinValItem.LimitMax = 255D;
			this.txtMinValItem.Location = new System.Drawing.Point(188, 20);
			this.txtMinValItem.Name = "txtMinValItem";
			this.txtMinValItem.Size = new System.Drawing.Size(388, 20);
			this.txtMinValItem.TabIndex = 2;
			this.txtMinValItem.Text = "txtMinValItem";
			// 
			// btnMinValItem
			// 
			this.btnMinValItem.Image = ((System.Drawing.Image)(resources.GetObject("btnMinValItem.Image")));
			this.btnMinValItem.Location = new System.Drawing.Point(579, 19);
			this.btnMinValItem.Name = "btnMinValItem";
			this.btnMinValItem.Size = new System.Drawing.Size(22, 21);
			this.btnMinValItem.TabIndex = 3;
			this.btnMinValItem.Tag = "NO";
			this.btnMinValItem.Click += new System.EventHandler(this.btnMinValItem_Click);
			// 
			// lblMinValItem
			// 
			this.lblMinValItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinValItem.Location = new System.Drawing.Point(89, 23);
			this.lblMinValItem.Name = "lblMinValItem";
			this.lblMinValItem.Size = new System.Drawing.Size(97, 13);
			this.lblMinValItem.TabIndex = 1;
			this.lblMinValItem.Text = "Variable";
			this.lblMinValItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkLimitMinDynamic
			// 
			this.chkLimitMinDynamic.AutoSize = true;
			this.chkLimitMinDynamic.Location = new System.Drawing.Point(188, 3);
			this.chkLimitMinDynamic.Name = "chkLimitMinDynamic";
			this.chkLimitMinDynamic.Size = new System.Drawing.Size(78, 17);
			this.chkLimitMinDynamic.TabIndex = 0;
			this.chkLimitMinDynamic.Text = "Dynamisch";
			this.chkLimitMinDynamic.UseVisualStyleBackColor = true;
			this.chkLimitMinDynamic.CheckedChanged += new System.EventHandler(this.chkLimitMinDynamic_CheckedChanged);
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 50;
			this.toolTip1.ReshowDelay = 100;
			// 
			// chkLimitMaxDynamic
			// 
			this.chkLimitMaxDynamic.AutoSize = true;
			this.chkLimitMaxDynamic.Location = new System.Drawing.Point(188, 3);
			this.chkLimitMaxDynamic.Name = "chkLimitMaxDynamic";
			this.chkLimitMaxDynamic.Size = new System.Drawing.Size(78, 17);
			this.chkLimitMaxDynamic.TabIndex = 0;
			this.chkLimitMaxDynamic.Text = "Dynamisch";
			this.chkLimitMaxDynamic.UseVisualStyleBackColor = true;
			this.chkLimitMaxDynamic.CheckedChanged += new System.EventHandler(this.chkLimitMaxDynamic_CheckedChanged);
			// 
			// lblMinimum
			// 
			this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinimum.Location = new System.Drawing.Point(89, 24);
			this.lblMinimum.Name = "lblMinimum";
			this.lblMinimum.Size = new System.Drawing.Size(97, 13);
			this.lblMinimum.TabIndex = 1;
			this.lblMinimum.Text = "Defaultwert";
			this.lblMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtMaximum
			// 
			this.txtMaximum.DataType = MelveLor.Development.EditControl.DataTypes.R4;
			this.txtMaximum.Format = MelveLor.Development.EditControl.Format.Free;
			this.txtMaximum.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckAlways;
			this.txtMaximum.LimitMax = 1.7976931348623157E+308D;
			this.txtMaximum.LimitMin = -1.7976931348623157E+308D;
			this.txtMaximum.Location = new System.Drawing.Point(188, 21);
			this.txtMaximum.Name = "txtMaximum";
			this.txtMaximum.Size = new System.Drawing.Size(111, 20);
			this.txtMaximum.TabIndex = 2;
			this.txtMaximum.Text = "txtMaximum";
			// 
			// btnMaxValItem
			// 
			this.btnMaxValItem.Image = ((System.Drawing.Image)(resources.GetObject("btnMaxValItem.Image")));
			this.btnMaxValItem.Location = new System.Drawing.Point(579, 20);
			this.btnMaxValItem.Name = "btnMaxValItem";
			this.btnMaxValItem.Size = new System.Drawing.Size(22, 21);
			this.btnMaxValItem.TabIndex = 3;
			this.btnMaxValItem.Tag = "NO";
			this.btnMaxValItem.Click += new System.EventHandler(this.btnMaxValItem_Click);
			// 
			// txtMaxValItem
			// 
			this.txtMaxValItem.LimitMax = 255D;
			this.txtMaxValItem.Location = new System.Drawing.Point(188, 21);
			this.txtMaxValItem.Name = "txtMaxValItem";
			this.txtMaxValItem.Size = new System.Drawing.Size(388, 20);
			this.txtMaxValItem.TabIndex = 2;
			this.txtMaxValItem.Text = "txtMaxValItem";
			// 
			// lblMaxValItem
			// 
			this.lblMaxValItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaxValItem.Location = new System.Drawing.Point(89, 24);
			this.lblMaxValItem.Name = "lblMaxValItem";
			this.lblMaxValItem.Size = new System.Drawing.Size(97, 13);
			this.lblMaxValItem.TabIndex = 1;
			this.lblMaxValItem.Text = "Variable";
			this.lblMaxValItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panLimitMaxDynamic
			// 
			this.panLimitMaxDynamic.Controls.Add(this.btnMaxValItem);
			this.panLimitMaxDynamic.Controls.Add(this.lblMaxValItem);
			this.panLimitMaxDynamic.Controls.Add(this.txtMaxValItem);
			this.panLimitMaxDynamic.Controls.Add(this.chkLimitMaxDynamic);
			this.panLimitMaxDynamic.Location = new System.Drawing.Point(0, 51);
			this.panLimitMaxDynamic.Name = "panLimitMaxDynamic";
			this.panLimitMaxDynamic.Size = new System.Drawing.Size(607, 43);
			this.panLimitMaxDynamic.TabIndex = 3;
			// 
			// panLimitMinDynamic
			// 
			this.panLimitMinDynamic.Controls.Add(this.btnMinValItem);
			this.panLimitMinDynamic.Controls.Add(this.lblMinValItem);
			this.panLimitMinDynamic.Controls.Add(this.txtMinValItem);
			this.panLimitMinDynamic.Controls.Add(this.chkLimitMinDynamic);
			this.panLimitMinDynamic.Location = new System.Drawing.Point(0, 159);
			this.panLimitMinDynamic.Name = "panLimitMinDynamic";
			this.panLimitMinDynamic.Size = new System.Drawing.Size(607, 43);
			this.panLimitMinDynamic.TabIndex = 7;
			// 
			// picLimitMaxDynamic
			// 
			this.picLimitMaxDynamic.Image = ((System.Drawing.Image)(resources.GetObject("picLimitMaxDynamic.Image")));
			this.picLimitMaxDynamic.Location = new System.Drawing.Point(266, 56);
			this.picLimitMaxDynamic.Name = "picLimitMaxDynamic";
			this.picLimitMaxDynamic.Size = new System.Drawing.Size(16, 16);
			this.picLimitMaxDynamic.TabIndex = 9;
			this.picLimitMaxDynamic.TabStop = false;
			// 
			// picLimitMinDynamic
			// 
			this.picLimitMinDynamic.Image = ((System.Drawing.Image)(resources.GetObject("picLimitMinDynamic.Image")));
			this.picLimitMinDynamic.Location = new System.Drawing.Point(266, 163);
			this.picLimitMinDynamic.Name = "picLimitMinDynamic";
			this.picLimitMinDynamic.Size = new System.Drawing.Size(16, 16);
			this.picLimitMinDynamic.TabIndex = 10;
			this.picLimitMinDynamic.TabStop = false;
			// 
			// Limits
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.picLimitMinDynamic);
			this.Controls.Add(this.picLimitMaxDynamic);
			this.Controls.Add(this.panLimitMinDynamic);
			this.Controls.Add(this.panLimitMaxDynamic);
			this.Controls.Add(this.sepMinValItem);
			this.Controls.Add(this.sepMaxValItem);
			this.Controls.Add(this.lblMaximum);
			this.Controls.Add(this.txtMaximum);
			this.Controls.Add(this.txtMinimal);
			this.Controls.Add(this.lblMinimum);
			this.Name = "Limits";
			this.Size = new System.Drawing.Size(610, 204);
			((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMinValItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMaxValItem)).EndInit();
			this.panLimitMaxDynamic.ResumeLayout(false);
			this.panLimitMaxDynamic.PerformLayout();
			this.panLimitMinDynamic.ResumeLayout(false);
			this.panLimitMinDynamic.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picLimitMaxDynamic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picLimitMinDynamic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		//  -----------------------------------------------------------------------------------
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the container that owns toolTip1.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion   // Designer generated code
  }
}
