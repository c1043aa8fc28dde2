/*
 * Edits the admin system and the domain user-check setting of a SecuritySystemConfigurationNode.
 * Setting DataSource detaches the change handlers, fills both combo boxes, copies the node's
 * values onto the radio buttons and combos, and then reattaches the handlers. After that, each
 * radio or combo change writes straight into the node and refreshes which combos are enabled.
 * SaveData, which also runs when focus leaves the control, calls ApplyChanges on the node.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using MelveLor.Development;
	using MelveLor.Development.EditControl;
	using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Container for all components.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Containing the config object of the dialog.
		/// </summary>
		private SecuritySystemConfigurationNode _config;
		/// <summary>
		/// Label for the computer name.
		/// </summary>
		private System.Windows.Forms.Label lblComputerName;
		/// <summary>
		/// Edit control for the computer name.
		/// </summary>
		private EditControl txtComputerName;

		private enum RaldeRenUsermanagement : int
		{
			Local = 0,
			Client = 1,
			Server = 2,
		}

		/// <summary>
		/// FillWindowsUserManagement uses each member's position as its item value, so the values
		/// must stay 0, 1, … in declaration order.
		/// </summary>
		private enum WindowsUsermanagement : int
		{
			Local = 0,
			Domain = 1,
		}

		private System.Windows.Forms.RadioButton rdbWindowsUserManagement;
		private System.Windows.Forms.ComboBox cboWindowsOptions;
		private System.Windows.Forms.RadioButton rdbRaldeRenUserManagement;
		private System.Windows.Forms.Label lblCheckDomain;
		private System.Windows.Forms.ComboBox cboCheckDomain;
		private System.Windows.Forms.ComboBox cboRaldeRenOptions;
		private MelveLor.Development.Seperator sepRaldeRen;
		private MelveLor.Development.Seperator sepWindows;



		/// <summary> 
		/// Constructor
		/// </summary>
		public Extended()
		{
			InitializeComponent();

			// CreateEvents attaches nothing; the change handlers are attached only by the
			// DataSource setter, after the controls hold the node's values.
			CreateEvents();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

			base.Dispose(disposing);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		#region Create/Destroy Events

		/// <summary>
		/// Initializes this instance.
		/// </summary>

		private void CreateEvents()
		{
		}
		#endregion		

		#region Delete Events

		/// <summary>
		/// Deletes the events.
		/// </summary>
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}


		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string disableControl in disableControls)
			{
				switch (disableControl)
				{
					case "Domain":
						{
							break;
						}
					case "Local":
						{
							break;
						}
					case "CheckDomain":
						{
							break;
						}
				}
			}
		}

		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string disableControl in disableControls)
			{
				switch (disableControl)
				{
					case "Domain":
						{
							break;
						}
					case "Local":
						{
							break;
						}
					case "CheckDomain":
						{
							break;
						}
				}
			}
		}

		#endregion		

		#region Interface IPropertyHandler


		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption
		{
			get
			{
				// The caption comes from the base class text lookup under the key "grpExtended".
				return GetMyText("grpExtended");
			}
		}

		/// <summary>
		/// Sets the data source for the property control.
		/// </summary>
		public object DataSource
		{
			set
			{
				// A value that is not a SecuritySystemConfigurationNode gives null; then the
				// handlers stay detached, the controls keep their old contents and SaveData does
				// nothing.
				_config = value as SecuritySystemConfigurationNode;
				// Detaching first keeps the selection changes made while loading from writing back
				// into the node. It also stops handlers from being attached twice when DataSource
				// is set again.
				DeleteGridRefreshEvents();
				if (_config != null)
				{
					InitMe();
					// Local checks the RaldeRen radio. The three Windows-based systems check the
					// Windows radio. DomainAndWindowsLocal leaves the combo on Local, the item
					// FillWindowsUserManagement selected. Any other value leaves both radios as
					// they were.
					switch (_config.System)
					{
						case AdminSystem.Local:
							rdbRaldeRenUserManagement.Checked = true;
							break;
						case AdminSystem.DomainUserAdminstration:
						case AdminSystem.WindowsLocal:
						case AdminSystem.DomainAndWindowsLocal:
							rdbWindowsUserManagement.Checked = true;
							if (_config.System == AdminSystem.WindowsLocal)
								cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, (int)WindowsUsermanagement.Local);
							else if (_config.System == AdminSystem.DomainUserAdminstration)
								cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, (int)WindowsUsermanagement.Domain);
							break;
					}
					cboCheckDomain.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboCheckDomain, (int)_config.DomainUserAdminstrationCheckUser);
					ControlEnabledState();

					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Applies the changes of the config object.
		/// </summary>
		public void SaveData()
		{
			if (_config != null)
			{
				_config.ApplyChanges();
			}
		}

		#endregion		

		#region Init/Fill Controls

		/// <summary>
		/// Inits the me.
		/// </summary>
		private void InitMe()
		{
			FillDomain();
			FillWindowsUserManagement();
		}

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The text.</returns>
		private string GetMyText(string name)
		{
			return GetText(name);
		}

		/// <summary>
		/// Fills the domain.
		/// </summary>
		private void FillDomain()
		{
			// Needs a non-null _config; InitMe is only reached inside the setter's null check.
			ComboBoxItemInt32.FillComboBoxEnums(cboCheckDomain, _config.Configuration["DCUseAllGroups"].EnumerationValues.ToArray());
		}
		private void FillWindowsUserManagement()
		{
			string[] names = Enum.GetNames(typeof(WindowsUsermanagement));
			MelveLor.PDB.Collections.EnumerationValue[] enumVal = new MelveLor.PDB.Collections.EnumerationValue[names.Length];
			// Example: Local at position 0 gets value 0 and the text stored under key
			// "WindowsUsermanagement.0".
			for (int i = 0; i < names.Length; i++)
				enumVal[i] = new MelveLor.PDB.Collections.EnumerationValue(i, GetText("WindowsUsermanagement." + i.ToString()));

			ComboBoxItemInt32.FillComboBoxEnums(cboWindowsOptions, enumVal);
			cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, (int)WindowsUsermanagement.Local);
		}

		/// <summary>
		/// RaldeRen checked disables both combos. Windows with the Local option enables only
		/// cboWindowsOptions. Windows with Domain enables both. If neither radio is checked, the
		/// else branch applies.
		/// </summary>
		private void ControlEnabledState()
		{
			if (rdbRaldeRenUserManagement.Checked)
			{
				cboCheckDomain.Enabled = false;
				cboWindowsOptions.Enabled = false;
			}
			else
			{
				cboCheckDomain.Enabled = true;
				cboWindowsOptions.Enabled = true;
				if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == (int)WindowsUsermanagement.Local)
					cboCheckDomain.Enabled = false;
			}
		}
		#endregion		

		#region General Events

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page applies any pending node changes before focus moves elsewhere.
			SaveData();

			base.OnLeave(e);
		}
		#endregion		

		#region Refresh Events

		/// <summary>
		/// Creates the grid refresh events.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			rdbRaldeRenUserManagement.CheckedChanged += new EventHandler(RadioButtonChanged);
			rdbWindowsUserManagement.CheckedChanged += new EventHandler(RadioButtonChanged);
			cboCheckDomain.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			cboWindowsOptions.SelectedIndexChanged += new EventHandler(ComboBoxChanged);

		}
		/// <summary>
		/// Deletes the grid refresh events.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			// Removal matches by target and method, so a new delegate removes the attached one.
			// Removing a handler that was never attached has no effect.
			rdbRaldeRenUserManagement.CheckedChanged -= new EventHandler(RadioButtonChanged);
			rdbWindowsUserManagement.CheckedChanged -= new EventHandler(RadioButtonChanged);
			cboCheckDomain.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			cboWindowsOptions.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);

		}

		#endregion		
			
		/// <summary>
		/// Switching radios raises CheckedChanged on both buttons, so this runs twice with the same
		/// outcome.
		/// </summary>
		private void RadioButtonChanged(object sender, EventArgs e)
		{
			if (rdbRaldeRenUserManagement.Checked)
			{
				SetDomainValue();
			}
			else if (rdbWindowsUserManagement.Checked)
			{
				SetSystemValue();
			}
			ControlEnabledState();
		}

		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox combo = sender as ComboBox;
			if (combo != null)
			{
				if (combo == cboCheckDomain)
				{
					// The selected item's integer value is cast to the enum and written to the
					// node; ApplyChanges is not called until SaveData.
					_config.DomainUserAdminstrationCheckUser = (DomainUserAdminstrationCheckUsers)ComboBoxItemInt32.GetComboBoxValue(combo);
				}
				else if (combo == cboWindowsOptions)
				{
					SetSystemValue();
				}
				ControlEnabledState();
			}
		}
		private void SetDomainValue()
		{
			_config.System = AdminSystem.Local;
		}
		/// <summary>
		/// Only WindowsLocal or DomainUserAdminstration is written here. A node loaded as
		/// DomainAndWindowsLocal therefore becomes WindowsLocal once the Windows radio or combo
		/// changes. Example: the Domain item, value 1, gives DomainUserAdminstration. Any other
		/// value leaves System unchanged.
		/// </summary>
		private void SetSystemValue()
		{
			if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == (int)WindowsUsermanagement.Local)
				_config.System = AdminSystem.WindowsLocal;
			else if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == (int)WindowsUsermanagement.Domain)
				_config.System = AdminSystem.DomainUserAdminstration;
		}

		#region Designer-Code

		/// <summary>
		/// Both radio buttons are direct children of this control, so WinForms treats them as one
		/// group, and checking one unchecks the other.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblComputerName = new System.Windows.Forms.Label();
			this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
			this.rdbWindowsUserManagement = new System.Windows.Forms.RadioButton();
			this.cboWindowsOptions = new System.Windows.Forms.ComboBox();
			this.rdbRaldeRenUserManagement = new System.Windows.Forms.RadioButton();
			this.lblCheckDomain = new System.Windows.Forms.Label();
			this.cboCheckDomain = new System.Windows.Forms.ComboBox();
			this.cboRaldeRenOptions = new System.Windows.Forms.ComboBox();
			this.sepRaldeRen = new MelveLor.Development.Seperator();
			this.sepWindows = new MelveLor.Development.Seperator();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblComputerName
			// 
			this.lblComputerName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblComputerName.Location = new System.Drawing.Point(70, 55);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new System.Drawing.Size(353, 13);
			this.lblComputerName.TabIndex = 6;
			this.lblComputerName.Text = "_Computername";
			this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// txtComputerName
			this.txtComputerName.LimitMax = 255D;
			this.txtComputerName.Location = new System.Drawing.Point(73, 71);
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new System.Drawing.Size(350, 20);
			this.txtComputerName.TabIndex = 7;
			this.txtComputerName.Text = "txtComputerName";
			// 
			// rdbWindowsUserManagement
			// 
			this.rdbWindowsUserManagement.AutoSize = true;
			this.rdbWindowsUserManagement.ForeColor = System.Drawing.SystemColors.WindowText;
			this.rdbWindowsUserManagement.Location = new System.Drawing.Point(14, 112);
			this.rdbWindowsUserManagement.Name = "rdbWindowsUserManagement";
			this.rdbWindowsUserManagement.Size = new System.Drawing.Size(224, 17);
			this.rdbWindowsUserManagement.TabIndex = 12;
			this.rdbWindowsUserManagement.TabStop = true;
			this.rdbWindowsUserManagement.Text = "_Verwaltung der Benutzer durch Windows";
			this.rdbWindowsUserManagement.UseVisualStyleBackColor = true;
			// 
			// cboWindowsOptions
			// 
			this.cboWindowsOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboWindowsOptions.FormattingEnabled = true;
			this.cboWindowsOptions.Location = new System.Drawing.Point(71, 132);
			this.cboWindowsOptions.Name = "cboWindowsOptions";
			this.cboWindowsOptions.Size = new System.Drawing.Size(352, 21);
			this.cboWindowsOptions.TabIndex = 11;
			// 
			// rdbRaldeRenUserManagement
			// 
			this.rdbRaldeRenUserManagement.AutoSize = true;
			this.rdbRaldeRenUserManagement.ForeColor = System.Drawing.SystemColors.WindowText;
			this.rdbRaldeRenUserManagement.Location = new System.Drawing.Point(14, 5);
			this.rdbRaldeRenUserManagement.Name = "rdbRaldeRenUserManagement";
			this.rdbRaldeRenUserManagement.Size = new System.Drawing.Size(215, 17);
			this.rdbRaldeRenUserManagement.TabIndex = 10;
			this.rdbRaldeRenUserManagement.TabStop = true;
			this.rdbRaldeRenUserManagement.Text = "_Verwaltung der Benutzer durch RaldeRen";
			this.rdbRaldeRenUserManagement.UseVisualStyleBackColor = true;
			// 
			// lblCheckDomain
			// 
			this.lblCheckDomain.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblCheckDomain.Location = new System.Drawing.Point(68, 163);
			this.lblCheckDomain.Name = "lblCheckDomain";
			this.lblCheckDomain.Size = new System.Drawing.Size(355, 13);
			this.lblCheckDomain.TabIndex = 8;
			this.lblCheckDomain.Text = "_Benutzerfreigabe prüfen in:";
			this.lblCheckDomain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboCheckDomain
			// 
			this.cboCheckDomain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCheckDomain.FormattingEnabled = true;
			this.cboCheckDomain.Location = new System.Drawing.Point(71, 179);
			this.cboCheckDomain.Name = "cboCheckDomain";
			this.cboCheckDomain.Size = new System.Drawing.Size(352, 21);
			this.cboCheckDomain.TabIndex = 9;
			// 
			// cboRaldeRenOptions
			// 
			this.cboRaldeRenOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRaldeRenOptions.FormattingEnabled = true;
			this.cboRaldeRenOptions.Location = new System.Drawing.Point(71, 25);
			this.cboRaldeRenOptions.Name = "cboRaldeRenOptions";
			this.cboRaldeRenOptions.Size = new System.Drawing.Size(352, 21);
			this.cboRaldeRenOptions.TabIndex = 13;
			// 
			// sepRaldeRen
			// 
			this.sepRaldeRen.Location = new System.Drawing.Point(148, 8);
			this.sepRaldeRen.Name = "sepRaldeRen";
			this.sepRaldeRen.Size = new System.Drawing.Size(286, 13);
			this.sepRaldeRen.TabIndex = 14;
			// 
			// sepWindows
			// 
			this.sepWindows.Location = new System.Drawing.Point(148, 115);
			this.sepWindows.Name = "sepWindows";
			this.sepWindows.Size = new System.Drawing.Size(286, 13);
			this.sepWindows.TabIndex = 15;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rdbWindowsUserManagement);
			this.Controls.Add(this.rdbRaldeRenUserManagement);
			this.Controls.Add(this.sepWindows);
			this.Controls.Add(this.sepRaldeRen);
			this.Controls.Add(this.cboRaldeRenOptions);
			this.Controls.Add(this.cboWindowsOptions);
			this.Controls.Add(this.lblCheckDomain);
			this.Controls.Add(this.cboCheckDomain);
			this.Controls.Add(this.lblComputerName);
			this.Controls.Add(this.txtComputerName);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(443, 207);
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
