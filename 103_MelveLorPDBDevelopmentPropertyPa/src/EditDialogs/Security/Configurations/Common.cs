/*
 * Edits the common settings of a security system configuration node in a property page:
 * authorization mode, minimum password length, password aging by days and by entries, required
 * character classes, and storing full user names. Setting DataSource loads the node's values into
 * the controls while the change handlers are detached, then attaches them again. From then on,
 * each edit a user makes is written straight into the node. Leaving the page calls SaveData, which
 * asks the node to apply those changes. The host can disable or hide single fields by passing key
 * strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
	/// <summary>
	/// Common settings of the security system configuration.
	/// </summary>
	public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary> 
		/// configuration being edited 
		/// </summary> 
		private PropertyObjects.SecuritySystemConfigurationNode	_config = null;
		/// <summary>
		/// The three edit controls are set up as Int32 fields with a lower limit check and an upper
		/// limit of int.MaxValue. Their values map one to one onto the node's numeric properties.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numMinPwdLength;
		private MelveLor.Development.EditControl.EditControl numPwdAgingEntries;
		private MelveLor.Development.EditControl.EditControl numPwdAgingDays;
		private System.Windows.Forms.Label lblPwdAgingEntriesUnit;
		private System.Windows.Forms.Label lblPwdAgingDaysUnit;
		private System.Windows.Forms.Label lblPwdAgingEntries;
		private System.Windows.Forms.Label lblPwdAgingDays;
		private System.Windows.Forms.Label lblMinPwdLength;
		private System.Windows.Forms.Label lblAuthorizationMode;
		/// <summary>
		/// Its key string in SetControlsDisabled and SetControlsInvisible is "PwMCSpecial", spelled
		/// as in this field name.
		/// </summary>
		private System.Windows.Forms.CheckBox chkPwMCSpecial;
		private System.Windows.Forms.CheckBox chkPwdMCDigits;
		private System.Windows.Forms.CheckBox chkPwdMCLetters;
		private System.Windows.Forms.ComboBox cboAuthorizationMode;	
		private System.Windows.Forms.CheckBox chkStoreFullUserNames;
		/// <summary>
		/// InitializeComponent never assigns this field, so the null check in Dispose is what keeps
		/// that call from failing.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	
		#region init
		#region init object

		/// <summary>
		/// Constructor initialization
		/// </summary>
		public Common()
		{
			//
			// Required designer support
			//
			this.InitializeComponent();

			// Has no effect at present because CreateEvents is empty. Handlers are attached only
			// later, by the DataSource setter.
			this.CreateEvents();
		}
		/// <summary>
		/// Desytroyer
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			// Handlers are removed only on an explicit dispose, not on the finalizer path.
			if(disposing)
			{
				this.DeleteEvents();
			}
		}
		/// <summary>
		/// Creator for all needed objects and events
		/// </summary>
		private void CreateEvents()
		{
		}
		/// <summary>
		/// Delete all needed objects and events
		/// </summary>
		private void DeleteEvents()
		{
			// Removing a delegate that was never added does nothing, so this is harmless even if
			// no node was ever loaded.
			this.DeleteGridRefreshEvents();
		}
		/// <summary>
		/// Each key disables the matching value control; its label stays enabled. Matching is
		/// case-sensitive, and unknown keys are skipped. The authorization combo box and the
		/// full-user-name check box have no key here. A null array throws in the foreach.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string item in disableControls)
			{
				switch(item)
				{
					case "MinPwdLength":
						this.numMinPwdLength.Enabled = false;
						break;
					case "PwdAgingDays":
						this.numPwdAgingDays.Enabled = false;
						break;
					case "PwdAgingEntries":
						this.numPwdAgingEntries.Enabled = false;
						break;
					case "PwdMCLetters":
						this.chkPwdMCLetters.Enabled = false;
						break;
					case "PwdMCDigits":
						this.chkPwdMCDigits.Enabled = false;
						break;
					case "PwMCSpecial":
						this.chkPwMCSpecial.Enabled = false;
						break;
				}
			}
		}
		/// <summary>
		/// Uses the same keys and rules as SetControlsDisabled but hides the controls instead. The
		/// labels and unit labels stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach(string item in disableControls)
			{
				switch(item)
				{
					case "MinPwdLength":
						this.numMinPwdLength.Visible = false;
						break;
					case "PwdAgingDays":
						this.numPwdAgingDays.Visible = false;
						break;
					case "PwdAgingEntries":
						this.numPwdAgingEntries.Visible = false;
						break;
					case "PwdMCLetters":
						this.chkPwdMCLetters.Visible = false;
						break;
					case "PwdMCDigits":
						this.chkPwdMCDigits.Visible = false;
						break;
					case "PwMCSpecial":
						this.chkPwMCSpecial.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region IPropertyDialog Members

		/// <summary>
		/// return dialog caption
		/// </summary>
		public string Caption
		{
			get 
			{
				// The caption is the base class's text for the key "grpStandard".
				return this.GetMyText("grpStandard");
			}
		}

		/// <summary>
		/// for property access 
		/// </summary>
		public object DataSource
		{
			set 
			{
				// If the value is not a SecuritySystemConfigurationNode, the cast gives null.
				// Nothing is loaded, and the controls keep their previous values.
				this._config = value as PropertyObjects.SecuritySystemConfigurationNode;
				// Handlers are detached first. Without this, the assignments below would write
				// back into the node, and a second load would attach every handler twice.
				this.DeleteGridRefreshEvents();
				if (this._config != null)
				{
					// The combo box must be filled before SelectedIndex is set below; otherwise no
					// valid index exists.
					this.InitMe();
								
					this.numMinPwdLength.Value		= this._config.MinimumPasswordLength;
					this.numPwdAgingDays.Value		= this._config.PasswordAgingDays;
					this.numPwdAgingEntries.Value	= this._config.PasswordAgingEntries;

					this.chkPwdMCLetters.Checked	= this._config.PasswordMustContainLetters;
					this.chkPwdMCDigits.Checked		= this._config.PasswordMustContainDigits;
					this.chkPwMCSpecial.Checked		= this._config.PasswordMustContainSpecialCharacters;
					// The two-argument overload's result is used as an index. It locates the combo
					// item whose value equals the node's current mode.
					this.cboAuthorizationMode.SelectedIndex = (int) ComboBoxItemInt32.GetComboBoxValue(this.cboAuthorizationMode,(int) this._config.AuthorizationMode);
					this.chkStoreFullUserNames.Checked = this._config.StoreFullUserNames;

					// Handlers are attached only while _config is non-null. That is why the
					// handlers below use _config without a null check.
					this.CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// save data from display to data memory
		/// </summary>
		public void SaveData()
		{
			// When no node is loaded, nothing is saved.
			if(this._config != null)
				this._config.ApplyChanges(); 
		}		
		#endregion
		#region local helper functions
		/// <summary>
		/// init me here 
		/// </summary>
		private void InitMe()
		{
			this.FillSystems();
		}
		/// <summary>
		/// Returns a text string from the resource file
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private string GetMyText(string name)
		{
			return  this.GetText(name);
		}
		/// <summary>
		/// fill systems
		/// </summary>
		private void FillSystems()
		{
			// Fills the combo box from the enumeration values that the node's "AuthorizationMode"
			// configuration entry exposes. This requires _config to be set, which InitMe's only
			// caller makes sure of.
			ComboBoxItemInt32.FillComboBoxEnums(	this.cboAuthorizationMode, this._config.Configuration["AuthorizationMode"].EnumerationValues.ToArray() );
		}
		#endregion
		#endregion

		#region eventhandling
		protected override void OnLeave(System.EventArgs e)
		{
			// The node applies its changes before the base leave logic runs.
			this.SaveData();
			base.OnLeave (e);
		}
		#region grid refresh events
		/// <summary>
		/// create grid events
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.chkPwdMCDigits.CheckedChanged			+= new System.EventHandler(this.CheckBoxChanged);
			this.chkPwdMCLetters.CheckedChanged			+= new System.EventHandler(this.CheckBoxChanged);
			this.chkPwMCSpecial.CheckedChanged			+= new System.EventHandler(this.CheckBoxChanged);
			this.chkStoreFullUserNames.CheckedChanged	+= new System.EventHandler(this.CheckBoxChanged);
	
			this.cboAuthorizationMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);	

			this.numMinPwdLength.ValueChanged    += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numPwdAgingDays.ValueChanged    += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numPwdAgingEntries.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
		}
		/// <summary>
		/// delete grid events
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			this.chkPwdMCDigits.CheckedChanged			-= new System.EventHandler(this.CheckBoxChanged);
			this.chkPwdMCLetters.CheckedChanged			-= new System.EventHandler(this.CheckBoxChanged);
			this.chkPwMCSpecial.CheckedChanged			-= new System.EventHandler(this.CheckBoxChanged);
			this.chkStoreFullUserNames.CheckedChanged	-= new System.EventHandler(this.CheckBoxChanged);
			
			this.cboAuthorizationMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
	
			this.numMinPwdLength.ValueChanged    -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numPwdAgingDays.ValueChanged    -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numPwdAgingEntries.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
		}
		/// <summary>
		/// Each of the three edit controls shares this handler. The sender picks which node
		/// property receives the converted value.
		/// </summary>
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl txt = sender as MelveLor.Development.EditControl.EditControl;
			if (txt != null)
			{
				if (txt == this.numMinPwdLength)
					this._config.MinimumPasswordLength			= CGlobal.GetNumericValue(txt.Value, 0);
				else if (txt == this.numPwdAgingDays)
					this._config.PasswordAgingDays				= CGlobal.GetNumericValue(txt.Value, 0);
				else if (txt == this.numPwdAgingEntries)
					this._config.PasswordAgingEntries			= CGlobal.GetNumericValue(txt.Value, 0);
			}
		}
		/// <summary>
		/// The four check boxes map directly to their node flags. A sender that matches none of
		/// them changes nothing.
		/// </summary>
		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.CheckBox txt = sender as System.Windows.Forms.CheckBox;
			if (txt != null)
			{
				if (txt == this.chkPwdMCDigits)
					this._config.PasswordMustContainDigits		= txt.Checked;
				else if (txt == this.chkPwdMCLetters)
					this._config.PasswordMustContainLetters		= txt.Checked;
				else if (txt == this.chkPwMCSpecial)
					this._config.PasswordMustContainSpecialCharacters = txt.Checked;
				else if (txt == this.chkStoreFullUserNames)
					this._config.StoreFullUserNames				= txt.Checked;
			}
		}
		private void ComboBoxChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ComboBox txt = sender as System.Windows.Forms.ComboBox;
			if (txt != null)
			{
				if (txt == this.cboAuthorizationMode)
					this._config.AuthorizationMode	= (AuthorizationModes) ComboBoxItemInt32.GetComboBoxValue(txt);
			}
		}
		#endregion 
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class is always disposed, whatever the value of the disposing flag.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.numMinPwdLength = new MelveLor.Development.EditControl.EditControl();
			this.numPwdAgingEntries = new MelveLor.Development.EditControl.EditControl();
			this.numPwdAgingDays = new MelveLor.Development.EditControl.EditControl();
			this.lblPwdAgingEntriesUnit = new System.Windows.Forms.Label();
			this.lblPwdAgingDaysUnit = new System.Windows.Forms.Label();
			this.lblPwdAgingEntries = new System.Windows.Forms.Label();
			this.lblPwdAgingDays = new System.Windows.Forms.Label();
			this.lblMinPwdLength = new System.Windows.Forms.Label();
			this.lblAuthorizationMode = new System.Windows.Forms.Label();
			this.chkPwMCSpecial = new System.Windows.Forms.CheckBox();
			this.chkPwdMCDigits = new System.Windows.Forms.CheckBox();
			this.chkPwdMCLetters = new System.Windows.Forms.CheckBox();
			this.cboAuthorizationMode = new System.Windows.Forms.ComboBox();
			this.chkStoreFullUserNames = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numMinPwdLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPwdAgingEntries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPwdAgingDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// numMinPwdLength
			// 
			this.numMinPwdLength.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMinPwdLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Low;
			this.numMinPwdLength.LimitMax = 2147483647D;
			this.numMinPwdLength.Location = new System.Drawing.Point(182, 26);
			this.numMinPwdLength.Name = "numMinPwdLength";
			this.numMinPwdLength.Size = new System.Drawing.Size(48, 20);
			this.numMinPwdLength.TabIndex = 3;
			this.numMinPwdLength.Text = "numMinPwdLength";
			// 
			// numPwdAgingEntries
			// 
			this.numPwdAgingEntries.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numPwdAgingEntries.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Low;
			this.numPwdAgingEntries.LimitMax = 2147483647D;
			this.numPwdAgingEntries.Location = new System.Drawing.Point(182, 76);
			this.numPwdAgingEntries.Name = "numPwdAgingEntries";
			this.numPwdAgingEntries.Size = new System.Drawing.Size(48, 20);
			this.numPwdAgingEntries.TabIndex = 8;
			this.numPwdAgingEntries.Text = "numPwdAgingEntries";
			// 
			// numPwdAgingDays
			// 
			this.numPwdAgingDays.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numPwdAgingDays.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Low;
			this.numPwdAgingDays.LimitMax = 2147483647D;
			this.numPwdAgingDays.Location = new System.Drawing.Point(182, 51);
			this.numPwdAgingDays.Name = "numPwdAgingDays";
			this.numPwdAgingDays.Size = new System.Drawing.Size(48, 20);
			this.numPwdAgingDays.TabIndex = 5;
			this.numPwdAgingDays.Text = "numPwdAgingDays";
			// 
			// lblPwdAgingEntriesUnit
			// 
			this.lblPwdAgingEntriesUnit.AutoSize = true;
			this.lblPwdAgingEntriesUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblPwdAgingEntriesUnit.Location = new System.Drawing.Point(232, 80);
			this.lblPwdAgingEntriesUnit.Name = "lblPwdAgingEntriesUnit";
			this.lblPwdAgingEntriesUnit.Size = new System.Drawing.Size(101, 13);
			this.lblPwdAgingEntriesUnit.TabIndex = 9;
			this.lblPwdAgingEntriesUnit.Text = "_Passwortwechseln";
			// 
			// lblPwdAgingDaysUnit
			// 
			this.lblPwdAgingDaysUnit.AutoSize = true;
			this.lblPwdAgingDaysUnit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblPwdAgingDaysUnit.Location = new System.Drawing.Point(232, 55);
			this.lblPwdAgingDaysUnit.Name = "lblPwdAgingDaysUnit";
			this.lblPwdAgingDaysUnit.Size = new System.Drawing.Size(44, 13);
			this.lblPwdAgingDaysUnit.TabIndex = 6;
			this.lblPwdAgingDaysUnit.Text = "_Tagen";
			// 
			// lblPwdAgingEntries
			// 
			this.lblPwdAgingEntries.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblPwdAgingEntries.Location = new System.Drawing.Point(1, 77);
			this.lblPwdAgingEntries.Name = "lblPwdAgingEntries";
			this.lblPwdAgingEntries.Size = new System.Drawing.Size(180, 16);
			this.lblPwdAgingEntries.TabIndex = 7;
			this.lblPwdAgingEntries.Text = "_Passwort wieder verwendbar nach";
			this.lblPwdAgingEntries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPwdAgingDays
			// 
			this.lblPwdAgingDays.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblPwdAgingDays.Location = new System.Drawing.Point(1, 52);
			this.lblPwdAgingDays.Name = "lblPwdAgingDays";
			this.lblPwdAgingDays.Size = new System.Drawing.Size(180, 16);
			this.lblPwdAgingDays.TabIndex = 4;
			this.lblPwdAgingDays.Text = "_Passwort wieder verwendbar nach";
			this.lblPwdAgingDays.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMinPwdLength
			// 
			this.lblMinPwdLength.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblMinPwdLength.Location = new System.Drawing.Point(1, 26);
			this.lblMinPwdLength.Name = "lblMinPwdLength";
			this.lblMinPwdLength.Size = new System.Drawing.Size(180, 16);
			this.lblMinPwdLength.TabIndex = 2;
			this.lblMinPwdLength.Text = "_Minimale Passwortlänge";
			this.lblMinPwdLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAuthorizationMode
			// 
			this.lblAuthorizationMode.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblAuthorizationMode.Location = new System.Drawing.Point(1, 2);
			this.lblAuthorizationMode.Name = "lblAuthorizationMode";
			this.lblAuthorizationMode.Size = new System.Drawing.Size(180, 16);
			this.lblAuthorizationMode.TabIndex = 0;
			this.lblAuthorizationMode.Text = "_System";
			this.lblAuthorizationMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkPwMCSpecial
			// 
			this.chkPwMCSpecial.AutoSize = true;
			this.chkPwMCSpecial.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkPwMCSpecial.Location = new System.Drawing.Point(182, 148);
			this.chkPwMCSpecial.Name = "chkPwMCSpecial";
			this.chkPwMCSpecial.Size = new System.Drawing.Size(219, 17);
			this.chkPwMCSpecial.TabIndex = 12;
			this.chkPwMCSpecial.Text = "_Passwort muß Sonderzeichen enthalten";
			this.chkPwMCSpecial.UseVisualStyleBackColor = true;
			// 
			// chkPwdMCDigits
			// 
			this.chkPwdMCDigits.AutoSize = true;
			this.chkPwdMCDigits.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkPwdMCDigits.Location = new System.Drawing.Point(182, 125);
			this.chkPwdMCDigits.Name = "chkPwdMCDigits";
			this.chkPwdMCDigits.Size = new System.Drawing.Size(181, 17);
			this.chkPwdMCDigits.TabIndex = 11;
			this.chkPwdMCDigits.Text = "_Passwort muß Zahlen enthalten";
			this.chkPwdMCDigits.UseVisualStyleBackColor = true;
			// 
			// chkPwdMCLetters
			// 
			this.chkPwdMCLetters.AutoSize = true;
			this.chkPwdMCLetters.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkPwdMCLetters.Location = new System.Drawing.Point(182, 102);
			this.chkPwdMCLetters.Name = "chkPwdMCLetters";
			this.chkPwdMCLetters.Size = new System.Drawing.Size(205, 17);
			this.chkPwdMCLetters.TabIndex = 10;
			this.chkPwdMCLetters.Text = "_Passwort muß Buchstaben enthalten";
			this.chkPwdMCLetters.UseVisualStyleBackColor = true;
			// 
			// cboAuthorizationMode
			// 
			this.cboAuthorizationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAuthorizationMode.FormattingEnabled = true;
			this.cboAuthorizationMode.Location = new System.Drawing.Point(182, 0);
			this.cboAuthorizationMode.Name = "cboAuthorizationMode";
			this.cboAuthorizationMode.Size = new System.Drawing.Size(246, 21);
			this.cboAuthorizationMode.TabIndex = 1;
			// 
			// chkStoreFullUserNames
			// 
			this.chkStoreFullUserNames.AutoSize = true;
			this.chkStoreFullUserNames.Location = new System.Drawing.Point(182, 170);
			this.chkStoreFullUserNames.Name = "chkStoreFullUserNames";
			this.chkStoreFullUserNames.Size = new System.Drawing.Size(219, 17);
			this.chkStoreFullUserNames.TabIndex = 13;
			this.chkStoreFullUserNames.Text = "_\'voller Name\' in Laufzeitdaten speichern";
			this.chkStoreFullUserNames.UseVisualStyleBackColor = true;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkStoreFullUserNames);
			this.Controls.Add(this.numMinPwdLength);
			this.Controls.Add(this.numPwdAgingEntries);
			this.Controls.Add(this.numPwdAgingDays);
			this.Controls.Add(this.lblPwdAgingEntriesUnit);
			this.Controls.Add(this.lblPwdAgingDaysUnit);
			this.Controls.Add(this.lblPwdAgingEntries);
			this.Controls.Add(this.lblPwdAgingDays);
			this.Controls.Add(this.lblMinPwdLength);
			this.Controls.Add(this.lblAuthorizationMode);
			this.Controls.Add(this.chkPwMCSpecial);
			this.Controls.Add(this.chkPwdMCDigits);
			this.Controls.Add(this.chkPwdMCLetters);
			this.Controls.Add(this.cboAuthorizationMode);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(430, 189);
			((System.ComponentModel.ISupportInitialize)(this.numMinPwdLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPwdAgingEntries)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPwdAgingDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
