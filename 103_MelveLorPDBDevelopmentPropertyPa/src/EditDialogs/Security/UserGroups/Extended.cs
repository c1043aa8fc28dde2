/*
 * Shows and edits four extended settings of a UserGroupBaseNode: the permit-delete flag, the
 * auto-log-off time, the number of allowed failed log-ons and the password renewal interval.
 * Assigning DataSource detaches the change handlers, copies the node's values into the editors,
 * then reattaches the handlers, so loading does not write those values back. After that, each edit
 * goes straight into the matching node property through TextBoxChanged or CheckBoxChanged.
 * SaveData, which also runs when focus leaves the page, commits them with ApplyChanges.
 */
using System;
using C1.Win.C1FlexGrid;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
	/// <summary>
	/// Property page for the extended settings of a user group.
	/// </summary>
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Node being edited; null until DataSource receives a UserGroupBaseNode, and SaveData does
		/// nothing while it is null.
		/// </summary>
		private UserGroupBaseNode _userGroup;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// The three numeric editors are set up in InitializeComponent with upper and lower limit
		/// checking and a LimitMax of 2147483647, which equals Int32.MaxValue and matches the
		/// Convert.ToInt32 done in TextBoxChanged.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numInvalidateAfterFailedLogOns;
		private MelveLor.Development.EditControl.EditControl numRenewPassword;
		private MelveLor.Development.EditControl.EditControl numAutoLogOff;
		private System.Windows.Forms.Label lblRenewPasswordUnit;
		private System.Windows.Forms.Label lblAutoLogOffUnit;
		private System.Windows.Forms.Label lblPermitDelete;
		private System.Windows.Forms.CheckBox chkPermitDelete;
		private System.Windows.Forms.Label lblAutoLogOff;
		private System.Windows.Forms.Label lblInvalidateAfterFailedLogOns;
		private System.Windows.Forms.Label lblRenewPassword;

		/// <summary>
		/// InitializeComponent must run first, because CreateEvents and InitTagProperties work on
		/// the controls it creates.
		/// </summary>
		public Extended()
		{
			InitializeComponent();
			CreateEvents();
			InitTagProperties();
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// release all objects
		/// </summary>
		/// <param name="disposing"> true if managed objects should be released</param>
		///-----------------------------------------------------------------------------------------
		private void DisposeObjects(bool disposing)
		{
			// Handlers are detached only on the managed-dispose path.
			if (disposing)
			{
				DeleteEvents();
			}
		}
			
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// create the events for the property editors
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void CreateEvents()
		{
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// delete the events for the property editors
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		/// <summary>
		/// Each recognised name disables its editor; unknown names are skipped. Labels keep their
		/// state, nothing here re-enables a control, and a null array throws when the foreach
		/// starts.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string controlName in disableControls)
			{
				switch (controlName)
				{
					case "PermitDelete":
						chkPermitDelete.Enabled = false;
						break;
					case "AutoLogOff":
						numAutoLogOff.Enabled = false;
						break;
					case "InvalidateAfterFailedLogOns":
						numInvalidateAfterFailedLogOns.Enabled = false;
						break;
					case "RenewPassword":
						numRenewPassword.Enabled = false;
						break;
				}
			}
		}
		/// <summary>
		/// Same name matching as SetControlsDisabled, but hides the editor; its label and unit
		/// label stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "PermitDelete":
						chkPermitDelete.Visible = false;
						break;
					case "AutoLogOff":
						numAutoLogOff.Visible = false;
						break;
					case "InvalidateAfterFailedLogOns":
						numInvalidateAfterFailedLogOns.Visible = false;
						break;
					case "RenewPassword":
						numRenewPassword.Visible = false;
						break;
				}
			}
		}
		public string Caption
		{
			// The caption is the localized text looked up under the key grpExtended.
			get	{return GetMyText("grpExtended"); }		
		}

		public object DataSource
		{
			set {
				// The as-cast yields null for null or any other type; the handlers are then
				// removed and the editors keep whatever they showed before.
				this._userGroup =value as UserGroupBaseNode;
				// Detaching before loading keeps the assignments below from raising the handlers.
				// It also keeps each handler attached once, even when DataSource is set many
				// times.
				this.DeleteGridRefreshEvents();

				if (this._userGroup !=null)
				{
					this.InitMe();

					this.chkPermitDelete.Checked =this._userGroup.PermitDelete;
					this.numAutoLogOff.Value = this._userGroup.AutoLogOffTime;
					this.numInvalidateAfterFailedLogOns.Value = this._userGroup.InvalidateAfterFailedLogOns;
					this.numRenewPassword.Value = this._userGroup.RenewPassword;
					// Handlers are attached only after all four values are loaded.
					this.CreateGridRefreshEvents();
				}
			}
		}
		public  void SaveData()
		{
			if (this._userGroup != null)
			{
				// Property setters have already written each edit into the node; this call commits
				// those pending changes.
				this._userGroup.ApplyChanges();
			}
		}
		protected override void OnLeave(System.EventArgs e)
		{
			// Saving runs before base.OnLeave, so pending edits are applied before any Leave
			// subscriber runs.
			this.SaveData();
			base.OnLeave (e);
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// Initialisation of the Controls
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void InitTagProperties()
		{
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// initialisation of the page when the data source is set
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void InitMe()
		{
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// get the text values of the controls 
		/// </summary>
		/// <param name="name">name of the text</param>
		/// <returns>the text</returns>
		///-----------------------------------------------------------------------------------------
		private string GetMyText(string name)
		{
			return GetText(name);
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// creates the events to recognize changes of the controls
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void CreateGridRefreshEvents()
		{	
			// Every numeric editor shares TextBoxChanged, which tells them apart by sender.
			chkPermitDelete.CheckedChanged += CheckBoxChanged;
			numAutoLogOff.ValueChanged += TextBoxChanged;
			numInvalidateAfterFailedLogOns.ValueChanged += TextBoxChanged;
			numRenewPassword.ValueChanged += TextBoxChanged;
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// deletes the events to recognize changes of the controls
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void DeleteGridRefreshEvents()
		{
			// Must undo exactly what CreateGridRefreshEvents adds. DataSource calls it before
			// every load, including the first one, when nothing is attached yet.
			chkPermitDelete.CheckedChanged -= CheckBoxChanged;
			numAutoLogOff.ValueChanged -= TextBoxChanged;
			numInvalidateAfterFailedLogOns.ValueChanged -= TextBoxChanged;
			numRenewPassword.ValueChanged -= TextBoxChanged;
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// writes the changed value back to the user group
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		///-----------------------------------------------------------------------------------------
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			// A sender that is not an EditControl is ignored.
			MelveLor.Development.EditControl.EditControl to = sender as MelveLor.Development.EditControl.EditControl;
			
			if (to != null)
			{
				if (to == numAutoLogOff)
				{
					// Convert.ToInt32 rounds to the nearest integer, so if Value holds a double
					// such as 15.6 the node gets 16. A null Value converts to 0.
					this._userGroup.AutoLogOffTime = System.Convert.ToInt32(to.Value);
				}
				else if(to == numInvalidateAfterFailedLogOns)
				{
					this._userGroup.InvalidateAfterFailedLogOns = System.Convert.ToInt32(to.Value);
				}
				else if(to == numRenewPassword)
				{
					this._userGroup.RenewPassword = System.Convert.ToInt32(to.Value);
				}
			}
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// writes the changed check state back to the user group
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		///-----------------------------------------------------------------------------------------
		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.CheckBox cb = sender as System.Windows.Forms.CheckBox;
			
			if (cb != null)
			{
 
				if (cb == chkPermitDelete)
				{
					// The check state is copied as it is; no validation is applied to this flag.
					this._userGroup.PermitDelete = cb.Checked;
				}
			}
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// common dispose routine
		/// </summary>
		/// <param name="disposing"> true if managed objects should be released</param>
		///-----------------------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Only the components container is released here; the child controls are disposed by
			// base.Dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.numInvalidateAfterFailedLogOns = new MelveLor.Development.EditControl.EditControl();
			this.numRenewPassword = new MelveLor.Development.EditControl.EditControl();
			this.numAutoLogOff = new MelveLor.Development.EditControl.EditControl();
			this.lblRenewPasswordUnit = new System.Windows.Forms.Label();
			this.lblAutoLogOffUnit = new System.Windows.Forms.Label();
			this.lblPermitDelete = new System.Windows.Forms.Label();
			this.chkPermitDelete = new System.Windows.Forms.CheckBox();
			this.lblAutoLogOff = new System.Windows.Forms.Label();
			this.lblInvalidateAfterFailedLogOns = new System.Windows.Forms.Label();
			this.lblRenewPassword = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numInvalidateAfterFailedLogOns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numRenewPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAutoLogOff)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// numInvalidateAfterFailedLogOns
			// 
			this.numInvalidateAfterFailedLogOns.DataType = MelveLor.Development.EditControl.DataTypes.typeNumNumeric;
			this.numInvalidateAfterFailedLogOns.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.UpperAndLowerLimit;
			this.numInvalidateAfterFailedLogOns.LimitMax = 2.147483647E+09;
			this.numInvalidateAfterFailedLogOns.Location = new System.Drawing.Point(244, 81);
			this.numInvalidateAfterFailedLogOns.Name = "numInvalidateAfterFailedLogOns";
			this.numInvalidateAfterFailedLogOns.Size = new System.Drawing.Size(83, 20);
			this.numInvalidateAfterFailedLogOns.TabIndex = 9;
			this.numInvalidateAfterFailedLogOns.Text = "numInvalidateAfterFailedLogOns";
			// 
			// numRenewPassword
			// 
			this.numRenewPassword.DataType = MelveLor.Development.EditControl.DataTypes.typeNumNumeric;
			this.numRenewPassword.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.UpperAndLowerLimit;
			this.numRenewPassword.LimitMax = 2.147483647E+09;
			this.numRenewPassword.Location = new System.Drawing.Point(244, 53);
			this.numRenewPassword.Name = "numRenewPassword";
			this.numRenewPassword.Size = new System.Drawing.Size(84, 20);
			this.numRenewPassword.TabIndex = 6;
			this.numRenewPassword.Text = "numRenewPassword";
			// 
			// numAutoLogOff
			// 
			this.numAutoLogOff.DataType = MelveLor.Development.EditControl.DataTypes.typeNumNumeric;
			this.numAutoLogOff.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.UpperAndLowerLimit;
			this.numAutoLogOff.LimitMax = 2.147483647E+09;
			this.numAutoLogOff.Location = new System.Drawing.Point(244, 0);
			this.numAutoLogOff.Name = "numAutoLogOff";
			this.numAutoLogOff.Size = new System.Drawing.Size(84, 20);
			this.numAutoLogOff.TabIndex = 1;
			this.numAutoLogOff.Text = "numAutoLogOff";
			// 
			// lblRenewPasswordUnit
			// 
			this.lblRenewPasswordUnit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRenewPasswordUnit.Location = new System.Drawing.Point(329, 56);
			this.lblRenewPasswordUnit.Name = "lblRenewPasswordUnit";
			this.lblRenewPasswordUnit.Size = new System.Drawing.Size(38, 16);
			this.lblRenewPasswordUnit.TabIndex = 7;
			this.lblRenewPasswordUnit.Text = "_Tage";
			// 
			// lblAutoLogOffUnit
			// 
			this.lblAutoLogOffUnit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAutoLogOffUnit.Location = new System.Drawing.Point(329, 3);
			this.lblAutoLogOffUnit.Name = "lblAutoLogOffUnit";
			this.lblAutoLogOffUnit.Size = new System.Drawing.Size(38, 16);
			this.lblAutoLogOffUnit.TabIndex = 2;
			this.lblAutoLogOffUnit.Text = "_min";
			// 
			// lblPermitDelete
			// 
			this.lblPermitDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPermitDelete.Location = new System.Drawing.Point(1, 27);
			this.lblPermitDelete.Name = "lblPermitDelete";
			this.lblPermitDelete.Size = new System.Drawing.Size(242, 16);
			this.lblPermitDelete.TabIndex = 3;
			this.lblPermitDelete.Text = "_Benutzer dieser Klasse dürfen gelöscht werden";
			this.lblPermitDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkPermitDelete
			// 
			this.chkPermitDelete.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkPermitDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkPermitDelete.Location = new System.Drawing.Point(244, 29);
			this.chkPermitDelete.Name = "chkPermitDelete";
			this.chkPermitDelete.Size = new System.Drawing.Size(15, 17);
			this.chkPermitDelete.TabIndex = 4;
			this.chkPermitDelete.Text = "_Benutzer dieser Klasse dürfen gelöscht werden";
			this.chkPermitDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkPermitDelete.UseVisualStyleBackColor = true;
			// 
			// lblAutoLogOff
			// 
			this.lblAutoLogOff.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAutoLogOff.Location = new System.Drawing.Point(1, 0);
			this.lblAutoLogOff.Name = "lblAutoLogOff";
			this.lblAutoLogOff.Size = new System.Drawing.Size(242, 16);
			this.lblAutoLogOff.TabIndex = 0;
			this.lblAutoLogOff.Text = "_Zeit bis zum automatische Abmelden";
			this.lblAutoLogOff.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblInvalidateAfterFailedLogOns
			// 
			this.lblInvalidateAfterFailedLogOns.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblInvalidateAfterFailedLogOns.Location = new System.Drawing.Point(1, 83);
			this.lblInvalidateAfterFailedLogOns.Name = "lblInvalidateAfterFailedLogOns";
			this.lblInvalidateAfterFailedLogOns.Size = new System.Drawing.Size(242, 16);
			this.lblInvalidateAfterFailedLogOns.TabIndex = 8;
			this.lblInvalidateAfterFailedLogOns.Text = "_max. erlaubte Anmeldefehlversuche";
			this.lblInvalidateAfterFailedLogOns.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblRenewPassword
			// 
			this.lblRenewPassword.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRenewPassword.Location = new System.Drawing.Point(1, 56);
			this.lblRenewPassword.Name = "lblRenewPassword";
			this.lblRenewPassword.Size = new System.Drawing.Size(242, 16);
			this.lblRenewPassword.TabIndex = 5;
			this.lblRenewPassword.Text = "_Passworterneuerungsintervall";
			this.lblRenewPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numInvalidateAfterFailedLogOns);
			this.Controls.Add(this.numRenewPassword);
			this.Controls.Add(this.numAutoLogOff);
			this.Controls.Add(this.lblRenewPasswordUnit);
			this.Controls.Add(this.lblAutoLogOffUnit);
			this.Controls.Add(this.lblPermitDelete);
			this.Controls.Add(this.chkPermitDelete);
			this.Controls.Add(this.lblAutoLogOff);
			this.Controls.Add(this.lblInvalidateAfterFailedLogOns);
			this.Controls.Add(this.lblRenewPassword);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(366, 103);
			((System.ComponentModel.ISupportInitialize)(this.numInvalidateAfterFailedLogOns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numRenewPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAutoLogOff)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
