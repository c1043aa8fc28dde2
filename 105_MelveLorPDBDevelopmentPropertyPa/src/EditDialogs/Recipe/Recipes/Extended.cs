/*
 * A property page panel that edits one RecipeNode. It covers the node's load, save, read and write
 * triggers, its description variable, its scheduled factor variable and its standard (norm)
 * factor. Setting DataSource copies the node's values into the edit controls and then subscribes
 * TextBoxChanged, so each later edit is written straight back into the node. SaveData, which
 * OnLeave also calls, then commits those edits with ApplyChanges. Each browse button carries its
 * target edit control in Tag, so one selection handler serves several buttons.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes
{
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		#region private data
		/// <summary>
		/// Assigned only by the DataSource setter. The browse handlers and TextBoxChanged read it,
		/// so a RecipeNode must be assigned before they run.
		/// </summary>
		private RecipeNode _recipeNode;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnFactorSetItem;
		private System.Windows.Forms.Label lblRecipevalues;
		private System.Windows.Forms.RadioButton rdbAbsolute;
		private System.Windows.Forms.Label lblDescriptionItem;
		private System.Windows.Forms.RadioButton rdbRelativ;
		private System.Windows.Forms.Button btnDescriptionItem;
		private EditControl txtFactorSetItem;
		private System.Windows.Forms.Label lblFactorSetItem;
		private EditControl txtDescriptionItem;
		private EditControl txtNormFaktor;
		private System.Windows.Forms.Label lblWriteTriggerItem;
		private System.Windows.Forms.Button btnWriteTriggerItem;
		private System.Windows.Forms.Label lblNormFaktor;
		private EditControl txtWriteTriggerItem;
		private System.Windows.Forms.Label lblReadTriggerItem;
		private System.Windows.Forms.Button btnReadTriggerItem;
		private EditControl txtReadTriggerItem;
		private System.Windows.Forms.Label lblSaveTriggerItem;
		private System.Windows.Forms.Button btnSaveTriggerItem;
		private EditControl txtSaveTriggerItem;
		private System.Windows.Forms.Label lblLoadTriggerItem;
		private System.Windows.Forms.Button btnLoadTriggerItem;
		private EditControl txtLoadTriggerItem;
		#endregion

		
		#region constructor
		/// <summary>
		/// InitializeComponent must run first, because CreateEvents and InitTagProperties use the
		/// controls it creates.
		/// </summary>
		public Extended()
		{
			//
			// Erforderlich für die Windows.Forms-Klassenausstellung
			//
			InitializeComponent();
			
			CreateEvents();
			InitTagProperties();
		}
		#endregion

		
		#region private methods
		/// <summary>
		/// The description button opens the selection dialog through SelectItem, while the other
		/// five browse buttons use SelectIntegerItem. Both radio buttons call
		/// EnableNormFactorControls, so one click, which unchecks one radio and checks the other,
		/// runs it twice.
		/// </summary>
		private void CreateEvents()
		{
			this.btnDescriptionItem.Click += new System.EventHandler(this.SelectItem);
			this.btnLoadTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.btnReadTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.btnSaveTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.btnWriteTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.btnFactorSetItem.Click += new System.EventHandler(this.SelectIntegerItem);
			this.rdbAbsolute.CheckedChanged += new System.EventHandler(this.rdbAbsolute_CheckedChanged);
			this.rdbRelativ.CheckedChanged += new System.EventHandler(this.rdbRelativ_CheckedChanged);
		}

		/// <summary>
		/// Removes the same handlers CreateEvents added. Removal with a new delegate works because
		/// delegates compare equal by target and method. The grid refresh handlers are dropped as
		/// well.
		/// </summary>
		private void DeleteEvents()
		{
			this.btnDescriptionItem.Click -= new System.EventHandler(this.SelectItem);
			this.btnLoadTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnReadTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnSaveTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnWriteTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnFactorSetItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.rdbAbsolute.CheckedChanged -= new System.EventHandler(this.rdbAbsolute_CheckedChanged);
			this.rdbRelativ.CheckedChanged -= new System.EventHandler(this.rdbRelativ_CheckedChanged);
			
			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Unhooks every handler when disposing is true and does nothing when it is false.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if ( !disposing )
				return;

			DeleteEvents();
		}

		/// <summary>
		/// Names must match exactly, including case, and unknown names are ignored.
		/// EnableNormFactorControls sets txtNormFaktor, txtFactorSetItem and btnFactorSetItem back
		/// to enabled whenever Relativ is checked. Disabling these controls before DataSource is
		/// set, or before a radio change, is therefore undone.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach ( string item in disableControls )
			{
				switch ( item )
				{
					case "DescriptionItem" :
						this.txtDescriptionItem.Enabled = false;
						this.btnDescriptionItem.Enabled = false;
						break;
					case "SaveTriggerItem" :
						this.txtSaveTriggerItem.Enabled = false;
						this.btnSaveTriggerItem.Enabled = false;
						break;
					case "LoadTriggerItem" :
						this.txtLoadTriggerItem.Enabled = false;
						this.btnLoadTriggerItem.Enabled = false;
						break;
					case "ReadTriggerItem" :
						this.txtReadTriggerItem.Enabled = false;
						this.btnReadTriggerItem.Enabled = false;
						break;
					case "WriteTriggerItem" :
						this.txtWriteTriggerItem.Enabled = false;
						this.btnWriteTriggerItem.Enabled = false;
						break;
					case "NormFaktor" :
						this.txtNormFaktor.Enabled = false;
						break;
					case "Absolute" :
						this.rdbAbsolute.Enabled = false;
						break;
					case "Relativ" :
						this.rdbRelativ.Enabled = false;
						break;
					case "FactorSetItem" :
						this.txtFactorSetItem.Enabled = false;
						this.btnFactorSetItem.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same names as SetControlsDisabled, but only the edit control and its button are
		/// hidden; the matching label stays visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach ( string item in InvisibleControls )
			{
				switch ( item )
				{
					case "DescriptionItem" :
						this.txtDescriptionItem.Visible = false;
						this.btnDescriptionItem.Visible = false;
						break;
					case "SaveTriggerItem" :
						this.txtSaveTriggerItem.Visible = false;
						this.btnSaveTriggerItem.Visible = false;
						break;
					case "LoadTriggerItem" :
						this.txtLoadTriggerItem.Visible = false;
						this.btnLoadTriggerItem.Visible = false;
						break;
					case "ReadTriggerItem" :
						this.txtReadTriggerItem.Visible = false;
						this.btnReadTriggerItem.Visible = false;
						break;
					case "WriteTriggerItem" :
						this.txtWriteTriggerItem.Visible = false;
						this.btnWriteTriggerItem.Visible = false;
						break;
					case "NormFaktor" :
						this.txtNormFaktor.Visible = false;
						break;
					case "Absolute" :
						this.rdbAbsolute.Visible = false;
						break;
					case "Relativ" :
						this.rdbRelativ.Visible = false;
						break;
					case "FactorSetItem" :
						this.txtFactorSetItem.Visible = false;
						this.btnFactorSetItem.Visible = false;
						break;
				}
			}
		}
		#endregion
		
		
		#region IPropertyDialog Member
		// Daten
		public string Caption
		{
			get
			{
				// Reads the text stored under "grpExtended" through the base class's GetText.
				return GetMyText("grpExtended");
			}
		}

		public object DataSource
		{
			set
			{
				// A value that is not a RecipeNode yields null, and the controls then keep their
				// old contents. The grid handlers are removed first, so filling the controls does
				// not write values back into the node, and setting DataSource again does not add
				// duplicate subscriptions.
				_recipeNode = value as RecipeNode;
				DeleteGridRefreshEvents();
				
				if ( _recipeNode != null )
				{
					this.txtDescriptionItem.Value = CGlobal.GetStringValue(_recipeNode.DescriptionVariable);
					this.txtSaveTriggerItem.Value = CGlobal.GetStringValue(_recipeNode.SaveTrigger);
					this.txtLoadTriggerItem.Value = CGlobal.GetStringValue(_recipeNode.LoadTrigger);
					this.txtReadTriggerItem.Value = CGlobal.GetStringValue(_recipeNode.ReadTrigger);
					this.txtWriteTriggerItem.Value = CGlobal.GetStringValue(_recipeNode.WriteTrigger);
					this.txtFactorSetItem.Value = CGlobal.GetStringValue(_recipeNode.ScheduledFactorVariable);
					this.txtNormFaktor.Value = _recipeNode.StandardFactor;
					
					// A nonzero StandardFactor selects Relativ. For example, 2.5 checks Relativ
					// and unchecks Absolute, while 0 checks Absolute. Changing Checked here raises
					// CheckedChanged, which already calls EnableNormFactorControls.
					this.rdbRelativ.Checked = _recipeNode.StandardFactor != 0;
					this.rdbAbsolute.Checked = !this.rdbRelativ.Checked;
					// Called explicitly because CheckedChanged does not fire when a radio's state
					// does not change.
					EnableNormFactorControls();
					// Subscribed last, so only the user's edits from here on reach the node.
					CreateGridRefreshEvents();
				}
			}
		}

		// Methoden
		public void SaveData()
		{
			// Does nothing when no node is assigned. The field values were already written into
			// the node by TextBoxChanged; ApplyChanges is what commits them.
			if ( _recipeNode != null )
				_recipeNode.ApplyChanges();
		}
		#endregion

		
		#region private methods
		private void InitMe()
		{
		}

		/// <summary>
		/// Replaces the "NO" Tag that InitializeComponent sets on every browse button with the edit
		/// control that button fills. SelectItem and SelectIntegerItem read this Tag.
		/// </summary>
		private void InitTagProperties()
		{
			this.btnDescriptionItem.Tag = this.txtDescriptionItem;
			this.btnLoadTriggerItem.Tag = this.txtLoadTriggerItem;
			this.btnReadTriggerItem.Tag = this.txtReadTriggerItem;
			this.btnSaveTriggerItem.Tag = this.txtSaveTriggerItem;
			this.btnWriteTriggerItem.Tag = this.txtWriteTriggerItem;
			this.btnFactorSetItem.Tag = this.txtFactorSetItem;
		}
		
		private string GetMyText(string name)
		{
			return GetText(name);
		}
		
		/// <summary>
		/// Relativ enables the norm factor and factor variable controls. It also turns a norm
		/// factor of 0 into 1. Absolute disables them and forces the norm factor to "0". Once the
		/// grid handlers are attached, these Value changes go through TextBoxChanged into
		/// StandardFactor. So switching to Absolute stores 0, and switching to Relativ from 0
		/// stores 1.
		/// </summary>
		private void EnableNormFactorControls()
		{
			if ( this.rdbRelativ.Checked )
			{
				this.txtNormFaktor.Enabled = true;
				this.btnFactorSetItem.Enabled = true;
				this.txtFactorSetItem.Enabled = true;

				// The check compares the value's string form, so a numeric 0 converts to "0" and
				// matches.
				if ( Convert.ToString(this.txtNormFaktor.Value) == "0" )
					this.txtNormFaktor.Value = "1";
			}
			else
			{
				this.txtNormFaktor.Enabled = false;
				this.btnFactorSetItem.Enabled = false;
				this.txtFactorSetItem.Enabled = false;
				this.txtNormFaktor.Value = "0";
			}
		}
		
		/// <summary>
		/// Preselects the edit control's current value and limits the choice to the
		/// DefaultUserFilter data types and definition levels L1 to L5. If the dialog returns null,
		/// the field is left as it was. Otherwise the new item is assigned, and ValueChanged
		/// carries it into the node.
		/// </summary>
		private void SelectIntegerItem(object sender, System.EventArgs e)
		{
			Button thisButton;
			thisButton = (Button)sender;
			if ( thisButton != null & thisButton.Tag != null )
			{
				EditControl editControl;
				editControl = (EditControl)thisButton.Tag;
				ItemSelectionDialogSettings itemSettings;
				itemSettings = new ItemSelectionDialogSettings();
				itemSettings.ItemComplexFilter = ItemComplexFilter.All;
				itemSettings.ItemDataTypeFilter = ItemDataTypeFilter.DefaultUserFilter;
				itemSettings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.L1 | ItemDefinitionTypeFilter.L2 | ItemDefinitionTypeFilter.L3 | ItemDefinitionTypeFilter.L4 | ItemDefinitionTypeFilter.L5;
				itemSettings.Item = (string)editControl.Value;
				ItemSelectionDialogSettings returnsetting;
				returnsetting = CommonDialogs.SelectItem(_recipeNode.Project.Communicator,itemSettings);
				if ( returnsetting != null )
				{
					editControl.Value = returnsetting.Item;
				}
			}
		}
		
		/// <summary>
		/// Same flow as SelectIntegerItem, except that ItemDataTypeFilter.AllFilter allows items of
		/// every data type.
		/// </summary>
		private void SelectItem(object sender, System.EventArgs e)
		{
			Button thisButton;
			thisButton = (Button)sender;
			if ( thisButton != null & thisButton.Tag != null )
			{
				EditControl editControl;
				editControl = (EditControl)thisButton.Tag;
				ItemSelectionDialogSettings itemSettings;
				itemSettings = new ItemSelectionDialogSettings();
				itemSettings.ItemComplexFilter = ItemComplexFilter.All;
				itemSettings.ItemDataTypeFilter = ItemDataTypeFilter.AllFilter;
				itemSettings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.L1 | ItemDefinitionTypeFilter.L2 | ItemDefinitionTypeFilter.L3 | ItemDefinitionTypeFilter.L4 | ItemDefinitionTypeFilter.L5;
				itemSettings.Item = (string)editControl.Value;
				ItemSelectionDialogSettings returnsetting;
				returnsetting = CommonDialogs.SelectItem(_recipeNode.Project.Communicator, itemSettings);
				if ( returnsetting != null )
				{
					editControl.Value = returnsetting.Item;
				}
			}
		}
		
		private void rdbRelativ_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableNormFactorControls();
		}
		
		private void rdbAbsolute_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableNormFactorControls();
		}
		
		/// <summary>
		/// SaveData runs before base.OnLeave, so the node's changes are applied before any Leave
		/// subscribers are notified.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			
			base.OnLeave (e);
		}

		/// <summary>
		/// Routes every edit control's ValueChanged to TextBoxChanged. The radios are also hooked
		/// to RadioButtonChanged, whose body is empty; the mode change reaches the node through the
		/// norm factor value that EnableNormFactorControls sets.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtDescriptionItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFactorSetItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtLoadTriggerItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtReadTriggerItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSaveTriggerItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtWriteTriggerItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtNormFaktor.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

			this.rdbAbsolute.CheckedChanged += new System.EventHandler(this.RadioButtonChanged);
			this.rdbRelativ.CheckedChanged += new System.EventHandler(this.RadioButtonChanged);
		}

		/// <summary>
		/// Removing a handler that was never added has no effect, so this can run before
		/// CreateGridRefreshEvents has been called.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			this.txtDescriptionItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFactorSetItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtLoadTriggerItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtReadTriggerItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSaveTriggerItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtWriteTriggerItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtNormFaktor.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

			this.rdbAbsolute.CheckedChanged -= new System.EventHandler(this.RadioButtonChanged);
			this.rdbRelativ.CheckedChanged -= new System.EventHandler(this.RadioButtonChanged);
		}

		private void RadioButtonChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Identifies the field by comparing the sender's reference with each edit control. Senders
		/// that are not an EditControl are ignored. The text fields cast Value to string. The norm
		/// factor is passed through CGlobal.GetNumericValue with 0 as the second argument.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl editRespons;
			editRespons = sender as EditControl;
			
			if ( editRespons != null )
			{
				if ( editRespons == this.txtDescriptionItem )
					_recipeNode.DescriptionVariable = (string)editRespons.Value;
				else if ( editRespons == this.txtFactorSetItem )
					_recipeNode.ScheduledFactorVariable = (string)editRespons.Value;
				else if ( editRespons == this.txtLoadTriggerItem )
					_recipeNode.LoadTrigger = (string)editRespons.Value;
				else if ( editRespons == this.txtReadTriggerItem )
					_recipeNode.ReadTrigger = (string)editRespons.Value;
				else if ( editRespons == this.txtSaveTriggerItem )
					_recipeNode.SaveTrigger = (string)editRespons.Value;
				else if ( editRespons == this.txtWriteTriggerItem )
					_recipeNode.WriteTrigger = (string)editRespons.Value;
				else if ( editRespons == this.txtNormFaktor )
					_recipeNode.StandardFactor = CGlobal.GetNumericValue(editRespons.Value, 0);
			}
		}
		#endregion
		#region Dispose, Component Designer generated code

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only when disposing is true. base.Dispose then
			// disposes the child controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Designer layout. The "NO" Tags set here are overwritten by InitTagProperties.
		/// txtNormFaktor is a real-number field limited to ±1E+31, with the limit checked only on
		/// keypress. The item fields have a LimitMax of 255.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnFactorSetItem = new System.Windows.Forms.Button();
			this.lblRecipevalues = new System.Windows.Forms.Label();
			this.rdbAbsolute = new System.Windows.Forms.RadioButton();
			this.lblDescriptionItem = new System.Windows.Forms.Label();
			this.rdbRelativ = new System.Windows.Forms.RadioButton();
			this.btnDescriptionItem = new System.Windows.Forms.Button();
			this.txtFactorSetItem = new MelveLor.Development.EditControl.EditControl();
			this.lblFactorSetItem = new System.Windows.Forms.Label();
			this.txtDescriptionItem = new MelveLor.Development.EditControl.EditControl();
			this.txtNormFaktor = new MelveLor.Development.EditControl.EditControl();
			this.lblWriteTriggerItem = new System.Windows.Forms.Label();
			this.btnWriteTriggerItem = new System.Windows.Forms.Button();
			this.lblNormFaktor = new System.Windows.Forms.Label();
			this.txtWriteTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblReadTriggerItem = new System.Windows.Forms.Label();
			this.btnReadTriggerItem = new System.Windows.Forms.Button();
			this.txtReadTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblSaveTriggerItem = new System.Windows.Forms.Label();
			this.btnSaveTriggerItem = new System.Windows.Forms.Button();
			this.txtSaveTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblLoadTriggerItem = new System.Windows.Forms.Label();
			this.btnLoadTriggerItem = new System.Windows.Forms.Button();
			this.txtLoadTriggerItem = new MelveLor.Development.EditControl.EditControl();
			((System.ComponentModel.ISupportInitialize)(this.txtFactorSetItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescriptionItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNormFaktor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtWriteTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtReadTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSaveTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLoadTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btnFactorSetItem
			// 
			this.btnFactorSetItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnFactorSetItem.Location = new System.Drawing.Point(520, 162);
			this.btnFactorSetItem.Name = "btnFactorSetItem";
			this.btnFactorSetItem.Size = new System.Drawing.Size(22, 21);
			this.btnFactorSetItem.TabIndex = 22;
			this.btnFactorSetItem.Tag = "NO";
			// 
			// lblRecipevalues
			// 
			this.lblRecipevalues.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRecipevalues.Location = new System.Drawing.Point(1, 125);
			this.lblRecipevalues.Name = "lblRecipevalues";
			this.lblRecipevalues.Size = new System.Drawing.Size(120, 16);
			this.lblRecipevalues.TabIndex = 15;
			this.lblRecipevalues.Text = "_Rezeptwerte";
			this.lblRecipevalues.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rdbAbsolute
			// 
			this.rdbAbsolute.AutoSize = true;
			this.rdbAbsolute.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rdbAbsolute.Location = new System.Drawing.Point(122, 125);
			this.rdbAbsolute.Name = "rdbAbsolute";
			this.rdbAbsolute.Size = new System.Drawing.Size(72, 17);
			this.rdbAbsolute.TabIndex = 16;
			this.rdbAbsolute.TabStop = true;
			this.rdbAbsolute.Text = "_Absolute";
			this.rdbAbsolute.UseVisualStyleBackColor = true;
			// 
			// lblDescriptionItem
			// 
			this.lblDescriptionItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescriptionItem.Location = new System.Drawing.Point(1, 97);
			this.lblDescriptionItem.Name = "lblDescriptionItem";
			this.lblDescriptionItem.Size = new System.Drawing.Size(120, 16);
			this.lblDescriptionItem.TabIndex = 12;
			this.lblDescriptionItem.Text = "_Beschreibungsvariable";
			this.lblDescriptionItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rdbRelativ
			// 
			this.rdbRelativ.AutoSize = true;
			this.rdbRelativ.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rdbRelativ.Location = new System.Drawing.Point(122, 143);
			this.rdbRelativ.Name = "rdbRelativ";
			this.rdbRelativ.Size = new System.Drawing.Size(64, 17);
			this.rdbRelativ.TabIndex = 17;
			this.rdbRelativ.TabStop = true;
			this.rdbRelativ.Text = "_Relativ";
			this.rdbRelativ.UseVisualStyleBackColor = true;
			// 
			// btnDescriptionItem
			// 
			this.btnDescriptionItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnDescriptionItem.Location = new System.Drawing.Point(520, 95);
			this.btnDescriptionItem.Name = "btnDescriptionItem";
			this.btnDescriptionItem.Size = new System.Drawing.Size(22, 22);
			this.btnDescriptionItem.TabIndex = 14;
			this.btnDescriptionItem.Tag = "NO";
			// 
			// txtFactorSetItem
			// 
			this.txtFactorSetItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFactorSetItem.LimitMax = 255;
			this.txtFactorSetItem.Location = new System.Drawing.Point(122, 163);
			this.txtFactorSetItem.Name = "txtFactorSetItem";
			this.txtFactorSetItem.Size = new System.Drawing.Size(395, 20);
			this.txtFactorSetItem.TabIndex = 21;
			// 
			// lblFactorSetItem
			// 
			this.lblFactorSetItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFactorSetItem.Location = new System.Drawing.Point(1, 164);
			this.lblFactorSetItem.Name = "lblFactorSetItem";
			this.lblFactorSetItem.Size = new System.Drawing.Size(120, 16);
			this.lblFactorSetItem.TabIndex = 20;
			this.lblFactorSetItem.Text = "_Sollfaktorvariable";
			this.lblFactorSetItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDescriptionItem
			// 
			this.txtDescriptionItem.LimitMax = 255;
			this.txtDescriptionItem.Location = new System.Drawing.Point(122, 96);
			this.txtDescriptionItem.Name = "txtDescriptionItem";
			this.txtDescriptionItem.Size = new System.Drawing.Size(395, 20);
			this.txtDescriptionItem.TabIndex = 13;
			// 
			// txtNormFaktor
			// 
			this.txtNormFaktor.DataType = MelveLor.Development.EditControl.DataTypes.dt_real;
			this.txtNormFaktor.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.lcm_OnlyKeypress;
			this.txtNormFaktor.LimitMax = 1E+31;
			this.txtNormFaktor.LimitMin = -1E+31;
			this.txtNormFaktor.Location = new System.Drawing.Point(453, 138);
			this.txtNormFaktor.Name = "txtNormFaktor";
			this.txtNormFaktor.Size = new System.Drawing.Size(64, 20);
			this.txtNormFaktor.TabIndex = 19;
			this.txtNormFaktor.Text = "txtNormFaktor";
			// 
			// lblWriteTriggerItem
			// 
			this.lblWriteTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblWriteTriggerItem.Location = new System.Drawing.Point(1, 72);
			this.lblWriteTriggerItem.Name = "lblWriteTriggerItem";
			this.lblWriteTriggerItem.Size = new System.Drawing.Size(120, 16);
			this.lblWriteTriggerItem.TabIndex = 9;
			this.lblWriteTriggerItem.Text = "_Schreibtrigger";
			this.lblWriteTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnWriteTriggerItem
			// 
			this.btnWriteTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnWriteTriggerItem.Location = new System.Drawing.Point(520, 71);
			this.btnWriteTriggerItem.Name = "btnWriteTriggerItem";
			this.btnWriteTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnWriteTriggerItem.TabIndex = 11;
			this.btnWriteTriggerItem.Tag = "NO";
			// 
			// lblNormFaktor
			// 
			this.lblNormFaktor.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNormFaktor.Location = new System.Drawing.Point(352, 140);
			this.lblNormFaktor.Name = "lblNormFaktor";
			this.lblNormFaktor.Size = new System.Drawing.Size(100, 16);
			this.lblNormFaktor.TabIndex = 18;
			this.lblNormFaktor.Text = "_Normfaktor";
			this.lblNormFaktor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtWriteTriggerItem
			// 
			this.txtWriteTriggerItem.LimitMax = 255;
			this.txtWriteTriggerItem.Location = new System.Drawing.Point(122, 72);
			this.txtWriteTriggerItem.Name = "txtWriteTriggerItem";
			this.txtWriteTriggerItem.Size = new System.Drawing.Size(395, 20);
			this.txtWriteTriggerItem.TabIndex = 10;
			// 
			// lblReadTriggerItem
			// 
			this.lblReadTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblReadTriggerItem.Location = new System.Drawing.Point(1, 49);
			this.lblReadTriggerItem.Name = "lblReadTriggerItem";
			this.lblReadTriggerItem.Size = new System.Drawing.Size(120, 16);
			this.lblReadTriggerItem.TabIndex = 6;
			this.lblReadTriggerItem.Text = "_Lesetrigger";
			this.lblReadTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnReadTriggerItem
			// 
			this.btnReadTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnReadTriggerItem.Location = new System.Drawing.Point(520, 47);
			this.btnReadTriggerItem.Name = "btnReadTriggerItem";
			this.btnReadTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnReadTriggerItem.TabIndex = 8;
			this.btnReadTriggerItem.Tag = "NO";
			// 
			// txtReadTriggerItem
			// 
			this.txtReadTriggerItem.LimitMax = 255;
			this.txtReadTriggerItem.Location = new System.Drawing.Point(122, 48);
			this.txtReadTriggerItem.Name = "txtReadTriggerItem";
			this.txtReadTriggerItem.Size = new System.Drawing.Size(395, 20);
			this.txtReadTriggerItem.TabIndex = 7;
			// 
			// lblSaveTriggerItem
			// 
			this.lblSaveTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSaveTriggerItem.Location = new System.Drawing.Point(1, 26);
			this.lblSaveTriggerItem.Name = "lblSaveTriggerItem";
			this.lblSaveTriggerItem.Size = new System.Drawing.Size(120, 16);
			this.lblSaveTriggerItem.TabIndex = 3;
			this.lblSaveTriggerItem.Text = "_Speichertrigger";
			this.lblSaveTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSaveTriggerItem
			// 
			this.btnSaveTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnSaveTriggerItem.Location = new System.Drawing.Point(520, 23);
			this.btnSaveTriggerItem.Name = "btnSaveTriggerItem";
			this.btnSaveTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnSaveTriggerItem.TabIndex = 5;
			this.btnSaveTriggerItem.Tag = "NO";
			// 
			// txtSaveTriggerItem
			// 
			this.txtSaveTriggerItem.LimitMax = 255;
			this.txtSaveTriggerItem.Location = new System.Drawing.Point(122, 24);
			this.txtSaveTriggerItem.Name = "txtSaveTriggerItem";
			this.txtSaveTriggerItem.Size = new System.Drawing.Size(395, 20);
			this.txtSaveTriggerItem.TabIndex = 4;
			// 
			// lblLoadTriggerItem
			// 
			this.lblLoadTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLoadTriggerItem.Location = new System.Drawing.Point(1, 2);
			this.lblLoadTriggerItem.Name = "lblLoadTriggerItem";
			this.lblLoadTriggerItem.Size = new System.Drawing.Size(120, 16);
			this.lblLoadTriggerItem.TabIndex = 0;
			this.lblLoadTriggerItem.Text = "_Ladetrigger";
			this.lblLoadTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnLoadTriggerItem
			// 
			this.btnLoadTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnLoadTriggerItem.Location = new System.Drawing.Point(520, -1);
			this.btnLoadTriggerItem.Name = "btnLoadTriggerItem";
			this.btnLoadTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnLoadTriggerItem.TabIndex = 2;
			this.btnLoadTriggerItem.Tag = "NO";
			// 
			// txtLoadTriggerItem
			// 
			this.txtLoadTriggerItem.LimitMax = 255;
			this.txtLoadTriggerItem.Location = new System.Drawing.Point(122, 0);
			this.txtLoadTriggerItem.Name = "txtLoadTriggerItem";
			this.txtLoadTriggerItem.Size = new System.Drawing.Size(395, 20);
			this.txtLoadTriggerItem.TabIndex = 1;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnFactorSetItem);
			this.Controls.Add(this.lblRecipevalues);
			this.Controls.Add(this.rdbAbsolute);
			this.Controls.Add(this.lblDescriptionItem);
			this.Controls.Add(this.rdbRelativ);
			this.Controls.Add(this.btnDescriptionItem);
			this.Controls.Add(this.txtFactorSetItem);
			this.Controls.Add(this.lblFactorSetItem);
			this.Controls.Add(this.txtDescriptionItem);
			this.Controls.Add(this.txtNormFaktor);
			this.Controls.Add(this.lblWriteTriggerItem);
			this.Controls.Add(this.btnWriteTriggerItem);
			this.Controls.Add(this.lblNormFaktor);
			this.Controls.Add(this.txtWriteTriggerItem);
			this.Controls.Add(this.lblReadTriggerItem);
			this.Controls.Add(this.btnReadTriggerItem);
			this.Controls.Add(this.txtReadTriggerItem);
			this.Controls.Add(this.lblSaveTriggerItem);
			this.Controls.Add(this.btnSaveTriggerItem);
			this.Controls.Add(this.txtSaveTriggerItem);
			this.Controls.Add(this.lblLoadTriggerItem);
			this.Controls.Add(this.btnLoadTriggerItem);
			this.Controls.Add(this.txtLoadTriggerItem);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(543, 185);
			((System.ComponentModel.ISupportInitialize)(this.txtFactorSetItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescriptionItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNormFaktor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtWriteTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtReadTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSaveTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLoadTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
