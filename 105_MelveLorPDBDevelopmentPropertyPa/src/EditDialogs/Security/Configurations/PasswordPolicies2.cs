/*
 * Shows five password rule flags of a security system configuration node as check boxes. Setting
 * DataSource unhooks the change handler, copies each flag into its box, then hooks one shared
 * handler on all five boxes. That handler writes whichever box changed straight back to the node.
 * Leaving the page calls SaveData, which asks the node to apply the changes.
 */
using System;
using System.Windows.Forms;
using SC=System.ComponentModel;
using SD=System.Drawing;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
/// <summary>
/// Zusätzliche Passwortbedingungen.
/// </summary>
public class PasswordPolicies2 : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Constructors and Destructors

		/// <summary>
		/// Node being edited; it is null until DataSource gets a SecuritySystemConfigurationNode,
		/// and the check-box handler is hooked only while it is set.
		/// </summary>
		private SecuritySystemConfigurationNode _config=null;
		private System.Windows.Forms.CheckBox chkUserNameUnequalPassword;
		private System.Windows.Forms.CheckBox chkMustContainUpperandLowerCase;
		private System.Windows.Forms.CheckBox chkPwMCSpecial;
		private System.Windows.Forms.CheckBox chkPwdMCDigits;
		private System.Windows.Forms.CheckBox chkPwdMCLetters;
		private SC.IContainer components = null;
		
		/// <summary>
		/// Dialog zum Bestimmen der zusätzlichen, vom System geprüften Passwortbedingungen.
		/// </summary>
		public PasswordPolicies2()
		{
			InitializeComponent();

			CreateEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		#endregion

		/// <summary>
		/// Only three of the five boxes can be disabled here; any other name, including ones for
		/// the user-name and upper/lower-case boxes, is ignored.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch(control)
				{
					case "PwdMCLetters":
						chkPwdMCLetters.Enabled = false;
						break;
					case "PwdMCDigits":
						chkPwdMCDigits.Enabled = false;
						break;
					case "PwMCSpecial":
						chkPwMCSpecial.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// The parameter lists names to hide, using the same three names as SetControlsDisabled.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch(control)
				{
					case "PwdMCLetters":
						chkPwdMCLetters.Visible = false;
						break;
					case "PwdMCDigits":
						chkPwdMCDigits.Visible = false;
						break;
					case "PwMCSpecial":
						chkPwMCSpecial.Visible = false;
						break;
				}
			}
		}
		#region IPropertyDialog Members

		/// <summary>
		/// Text der Hauptgruppe für das Dialogfenster als String
		/// </summary>
		public string Caption
		{
			get { return GetMyText("grpExtended"); }
		}

		/// <summary>
		/// Übergabe eines Objektes der Klasse SystemConfigurationNode
		/// </summary>
		public object DataSource
		{
			set
			{
				_config = value as SecuritySystemConfigurationNode;
				// Unhooking before the boxes are set keeps the load from writing the node's own
				// values back into it; a null or non-matching value leaves the handler off.
				DeleteGridRefreshEvents();

				if (_config != null)
				{
					InitMe();

					chkPwdMCLetters.Checked = _config.PasswordMustContainLetters;
					chkPwdMCDigits.Checked = _config.PasswordMustContainDigits;
					chkPwMCSpecial.Checked = _config.PasswordMustContainSpecialCharacters;
					chkMustContainUpperandLowerCase.Checked = _config.PasswordMustContainUpperandLowerCase;
					chkUserNameUnequalPassword.Checked = _config.PasswordUserNameUnequal;


					// The handler is hooked only after all five boxes hold the node's values, so
					// later CheckedChanged events come from the user.
					CreateGridRefreshEvents();
				}
			}

		}

		/// <summary>
		/// Änderungen in das Datenobjekt SystemConfigurationNode schreiben
		/// </summary>
		public void SaveData()
		{
			if (_config != null)
			{
				_config.ApplyChanges();
			}
		}

		#endregion

		#region Properties
		#endregion

		#region Methods

		private void InitMe()
		{
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		/// <summary>
		/// Beim Verlassen der Dialogbox werden die Änderungen gespeichert.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(System.EventArgs e)
		{

			// The handler changes the node's properties immediately, but ApplyChanges runs only
			// when focus leaves this page.
			SaveData();

			base.OnLeave (e);
		}

		private void CreateGridRefreshEvents()
		{
			// One handler serves all five boxes and tells them apart by reference.
			chkPwdMCDigits.CheckedChanged +=new EventHandler(CheckBoxChanged);
			chkPwdMCLetters.CheckedChanged +=new EventHandler(CheckBoxChanged);
			chkPwMCSpecial.CheckedChanged +=new EventHandler(CheckBoxChanged);
			chkMustContainUpperandLowerCase.CheckedChanged +=new EventHandler(CheckBoxChanged);
			chkUserNameUnequalPassword.CheckedChanged +=new EventHandler(CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			// Removing a handler that is not subscribed does nothing, which lets DataSource call
			// this on every load.
			chkPwdMCDigits.CheckedChanged -=new EventHandler(CheckBoxChanged);
			chkPwdMCLetters.CheckedChanged -=new EventHandler(CheckBoxChanged);
			chkPwMCSpecial.CheckedChanged -=new EventHandler(CheckBoxChanged);
			chkMustContainUpperandLowerCase.CheckedChanged -=new EventHandler(CheckBoxChanged);
			chkUserNameUnequalPassword.CheckedChanged -=new EventHandler(CheckBoxChanged);
		}


		private void CheckBoxChanged(object sender , EventArgs e)
		{
			// For example, ticking chkPwdMCDigits sets PasswordMustContainDigits to true on the
			// node, while a sender that is not one of the five boxes changes nothing.
			CheckBox chk = sender as CheckBox;

			if(chk != null) 
			{
				if(chk == chkPwdMCDigits)
				{
					_config.PasswordMustContainDigits = chk.Checked;
				}
				else if(chk == chkPwdMCLetters)
				{
					_config.PasswordMustContainLetters = chk.Checked;
				}
				else if(chk == chkPwMCSpecial)
				{
					_config.PasswordMustContainSpecialCharacters = chk.Checked;
				}
				else if(chk == chkMustContainUpperandLowerCase)
				{
					_config.PasswordMustContainUpperandLowerCase = chk.Checked;
				}
				else if(chk == chkUserNameUnequalPassword)
				{
					_config.PasswordUserNameUnequal = chk.Checked;
				}

			}
		}
		#endregion

		#region Disposable Support
		
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Code generated by Forms Designer
		/// <summary>
		/// Stacks the five boxes in one column 23 pixels apart, with tab order running top to
		/// bottom from letters to the user-name rule.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkUserNameUnequalPassword = new System.Windows.Forms.CheckBox();
			this.chkMustContainUpperandLowerCase = new System.Windows.Forms.CheckBox();
			this.chkPwMCSpecial = new System.Windows.Forms.CheckBox();
			this.chkPwdMCDigits = new System.Windows.Forms.CheckBox();
			this.chkPwdMCLetters = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkUserNameUnequalPassword
			// 
			this.chkUserNameUnequalPassword.AutoSize = true;
			this.chkUserNameUnequalPassword.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkUserNameUnequalPassword.Location = new System.Drawing.Point(18, 93);
			this.chkUserNameUnequalPassword.Name = "chkUserNameUnequalPassword";
			this.chkUserNameUnequalPassword.Size = new System.Drawing.Size(168, 17);
			this.chkUserNameUnequalPassword.TabIndex = 4;
			this.chkUserNameUnequalPassword.Text = "_UserNameUnequalPassword";
			this.chkUserNameUnequalPassword.UseVisualStyleBackColor = true;
			// 
			// chkMustContainUpperandLowerCase
			// 
			this.chkMustContainUpperandLowerCase.AutoSize = true;
			this.chkMustContainUpperandLowerCase.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkMustContainUpperandLowerCase.Location = new System.Drawing.Point(18, 70);
			this.chkMustContainUpperandLowerCase.Name = "chkMustContainUpperandLowerCase";
			this.chkMustContainUpperandLowerCase.Size = new System.Drawing.Size(191, 17);
			this.chkMustContainUpperandLowerCase.TabIndex = 3;
			this.chkMustContainUpperandLowerCase.Text = "_MustContainUpperandLowerCase";
			this.chkMustContainUpperandLowerCase.UseVisualStyleBackColor = true;
			// 
			// chkPwMCSpecial
			// 
			this.chkPwMCSpecial.AutoSize = true;
			this.chkPwMCSpecial.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkPwMCSpecial.Location = new System.Drawing.Point(18, 47);
			this.chkPwMCSpecial.Name = "chkPwMCSpecial";
			this.chkPwMCSpecial.Size = new System.Drawing.Size(219, 17);
			this.chkPwMCSpecial.TabIndex = 2;
			this.chkPwMCSpecial.Text = "_Passwort muß Sonderzeichen enthalten";
			this.chkPwMCSpecial.UseVisualStyleBackColor = true;
			// 
			// chkPwdMCDigits
			// 
			this.chkPwdMCDigits.AutoSize = true;
			this.chkPwdMCDigits.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkPwdMCDigits.Location = new System.Drawing.Point(18, 24);
			this.chkPwdMCDigits.Name = "chkPwdMCDigits";
			this.chkPwdMCDigits.Size = new System.Drawing.Size(181, 17);
			this.chkPwdMCDigits.TabIndex = 1;
			this.chkPwdMCDigits.Text = "_Passwort muß Zahlen enthalten";
			this.chkPwdMCDigits.UseVisualStyleBackColor = true;
			// 
			// chkPwdMCLetters
			// 
			this.chkPwdMCLetters.AutoSize = true;
			this.chkPwdMCLetters.ForeColor = System.Drawing.SystemColors.WindowText;
			this.chkPwdMCLetters.Location = new System.Drawing.Point(18, 1);
			this.chkPwdMCLetters.Name = "chkPwdMCLetters";
			this.chkPwdMCLetters.Size = new System.Drawing.Size(205, 17);
			this.chkPwdMCLetters.TabIndex = 0;
			this.chkPwdMCLetters.Text = "_Passwort muß Buchstaben enthalten";
			this.chkPwdMCLetters.UseVisualStyleBackColor = true;
			// 
			// PasswordPolicies2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkUserNameUnequalPassword);
			this.Controls.Add(this.chkMustContainUpperandLowerCase);
			this.Controls.Add(this.chkPwMCSpecial);
			this.Controls.Add(this.chkPwdMCDigits);
			this.Controls.Add(this.chkPwdMCLetters);
			this.Name = "PasswordPolicies2";
			this.Size = new System.Drawing.Size(500, 113);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
