/*
 * Shows a global configuration node's creation and last-change times together with editable
 * version, customer, developer and comment fields. Setting DataSource binds a
 * GlobalConfigurationNode, fills the edit controls while the change handlers are detached, then
 * reattaches them. After that, each edit is written straight into the node by TextBoxChanged.
 * SaveData, which also runs when focus leaves the control, commits those changes with
 * ApplyChanges. Callers can disable or hide single fields by key name.
 */
#region Imports

using System;
using System.Windows.Forms;

using RaldeRen.Global.Helper;

using MelveLor.Development;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
	/// <summary>
	/// Property page for one GlobalConfigurationNode; it holds no copy of the values and writes
	/// edits directly into the bound node.
	/// </summary>
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		#region Constructor

		public Extended()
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

		#endregion

		#region Event Handling

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#endregion

		#region set text and Style

		/// <summary>
		/// Each name that matches one of the six keys disables its edit control, and unknown names
		/// are ignored. This method only ever sets Enabled to false.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch (control)
				{
					case ("CreatedTime"):
						txtCreatedTime.Enabled = false;
						break;
					case ("LastChangeTime"):
						txtLastChangeTime.Enabled = false;
						break;
					case ("Version"):
						txtVersion.Enabled = false;
						break;
					case ("Customer"):
						txtCustomer.Enabled = false;
						break;
					case ("Developer"):
						txtDeveloper.Enabled = false;
						break;
					case ("Comment"):
						txtComment.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same six keys as SetControlsDisabled, but hides the edit control instead. The
		/// matching label stays visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string control in InvisibleControls)
			{
				switch (control)
				{
					case ("CreatedTime"):
						txtCreatedTime.Visible = false;
						break;
					case ("LastChangeTime"):
						txtLastChangeTime.Visible = false;
						break;
					case ("Version"):
						txtVersion.Visible = false;
						break;
					case ("Customer"):
						txtCustomer.Visible = false;
						break;
					case ("Developer"):
						txtDeveloper.Visible = false;
						break;
					case ("Comment"):
						txtComment.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region Interface IPropertyDialog

		public string Caption
		{
			get
			{
				return GetMyText("grpExtended");
			}
		}

		/// <summary>
		/// Write-only. If the value is not a GlobalConfigurationNode, _system becomes null and the
		/// handlers stay detached, and the fields keep whatever they showed before.
		/// </summary>
		public object DataSource
		{
			set
			{
				_system = value as GlobalConfigurationNode;
				// The handlers are removed before the fields are filled, so that assigning Value
				// does not fire TextBoxChanged and write the same data back. It also keeps
				// handlers from being added twice when DataSource is set repeatedly.
				DeleteGridRefreshEvents();
				if (_system != null)
				{
					InitMe();
					// The two time fields are marked ReadOnly in InitializeComponent, so they are
					// only ever filled from the node here.
					txtCreatedTime.Value = _system.DateCreated.ToRaldeRenDateTimeDisplay();
					txtLastChangeTime.Value = _system.DateLastModified.ToRaldeRenDateTimeDisplay();
					txtVersion.Value = CGlobal.GetStringValue(_system.ProjectVersion);
					txtCustomer.Value = CGlobal.GetStringValue(_system.Customer);
					txtDeveloper.Value = CGlobal.GetStringValue(_system.Developer);
					txtComment.Value = CGlobal.GetStringValue(_system.Comment);
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Edits are already in the node by this point, so this step only calls ApplyChanges. It
		/// does nothing when no node is bound.
		/// </summary>
		public void SaveData()
		{
			if (_system != null)
			{
				_system.ApplyChanges();
			}
		}

		#endregion

		#region private functions

		private void InitMe()
		{
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		#endregion

		#region events

		/// <summary>
		/// Saving runs before the base call, so leaving the page commits pending edits.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtCreatedTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtCustomer.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtDeveloper.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtLastChangeTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtVersion.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtCreatedTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtCustomer.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtDeveloper.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtLastChangeTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtVersion.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		/// <summary>
		/// Chooses the node property by comparing the sender with each field. The two time controls
		/// have no branch, so their events change nothing. Value is cast to string, which assumes
		/// the control holds text.
		/// </summary>
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl edt = sender as MelveLor.Development.EditControl.EditControl;
			if (edt != null)
			{
				if (edt == this.txtComment)
				{
					_system.Comment = (string)edt.Value;
				}
				else if (edt == this.txtCustomer)
				{
					_system.Customer = (string)edt.Value;
				}
				else if (edt == this.txtDeveloper)
				{
					_system.Developer = (string)edt.Value;
				}
				else if (edt == this.txtVersion)
				{
					_system.ProjectVersion = (string)edt.Value;
				}
			}
		}


		#endregion

		#region members

		/// <summary>
		/// The node currently being edited. It stays null until DataSource receives a
		/// GlobalConfigurationNode.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.GlobalConfigurationNode _system;

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private MelveLor.Development.EditControl.EditControl txtCreatedTime;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Label lblCreatedTime;
		private MelveLor.Development.EditControl.EditControl txtDeveloper;
		private System.Windows.Forms.Label lblLastChangeTime;
		private System.Windows.Forms.Label lblDeveloper;
		private MelveLor.Development.EditControl.EditControl txtLastChangeTime;
		private MelveLor.Development.EditControl.EditControl txtCustomer;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCustomer;
		private MelveLor.Development.EditControl.EditControl txtVersion;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.txtCreatedTime = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblCreatedTime = new System.Windows.Forms.Label();
			this.txtDeveloper = new MelveLor.Development.EditControl.EditControl();
			this.lblLastChangeTime = new System.Windows.Forms.Label();
			this.lblDeveloper = new System.Windows.Forms.Label();
			this.txtLastChangeTime = new MelveLor.Development.EditControl.EditControl();
			this.txtCustomer = new MelveLor.Development.EditControl.EditControl();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblCustomer = new System.Windows.Forms.Label();
			this.txtVersion = new MelveLor.Development.EditControl.EditControl();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCreatedTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDeveloper)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastChangeTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCustomer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtVersion)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(119, 130);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(456, 20);
			this.txtComment.TabIndex = 11;
			// 
			// txtCreatedTime
			// 
			this.txtCreatedTime.LimitMax = 255D;
			this.txtCreatedTime.Location = new System.Drawing.Point(119, 0);
			this.txtCreatedTime.Name = "txtCreatedTime";
			this.txtCreatedTime.ReadOnly = true;
			this.txtCreatedTime.Size = new System.Drawing.Size(456, 20);
			this.txtCreatedTime.TabIndex = 1;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 131);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(117, 16);
			this.lblComment.TabIndex = 10;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblCreatedTime
			// 
			this.lblCreatedTime.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCreatedTime.Location = new System.Drawing.Point(1, 1);
			this.lblCreatedTime.Name = "lblCreatedTime";
			this.lblCreatedTime.Size = new System.Drawing.Size(117, 16);
			this.lblCreatedTime.TabIndex = 0;
			this.lblCreatedTime.Text = "_Erstellt am";
			this.lblCreatedTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDeveloper
			// 
			this.txtDeveloper.LimitMax = 255D;
			this.txtDeveloper.Location = new System.Drawing.Point(119, 104);
			this.txtDeveloper.Name = "txtDeveloper";
			this.txtDeveloper.Size = new System.Drawing.Size(456, 20);
			this.txtDeveloper.TabIndex = 9;
			// 
			// lblLastChangeTime
			// 
			this.lblLastChangeTime.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLastChangeTime.Location = new System.Drawing.Point(1, 27);
			this.lblLastChangeTime.Name = "lblLastChangeTime";
			this.lblLastChangeTime.Size = new System.Drawing.Size(117, 16);
			this.lblLastChangeTime.TabIndex = 2;
			this.lblLastChangeTime.Text = "_Letzte Änderung";
			this.lblLastChangeTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDeveloper
			// 
			this.lblDeveloper.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDeveloper.Location = new System.Drawing.Point(1, 105);
			this.lblDeveloper.Name = "lblDeveloper";
			this.lblDeveloper.Size = new System.Drawing.Size(117, 16);
			this.lblDeveloper.TabIndex = 8;
			this.lblDeveloper.Text = "_Entwickler";
			this.lblDeveloper.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtLastChangeTime
			// 
			this.txtLastChangeTime.LimitMax = 255D;
			this.txtLastChangeTime.Location = new System.Drawing.Point(119, 26);
			this.txtLastChangeTime.Name = "txtLastChangeTime";
			this.txtLastChangeTime.ReadOnly = true;
			this.txtLastChangeTime.Size = new System.Drawing.Size(456, 20);
			this.txtLastChangeTime.TabIndex = 3;
			// 
			// txtCustomer
			// 
			this.txtCustomer.LimitMax = 255D;
			this.txtCustomer.Location = new System.Drawing.Point(119, 78);
			this.txtCustomer.Name = "txtCustomer";
			this.txtCustomer.Size = new System.Drawing.Size(456, 20);
			this.txtCustomer.TabIndex = 7;
			// 
			// lblVersion
			// 
			this.lblVersion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblVersion.Location = new System.Drawing.Point(1, 53);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(117, 16);
			this.lblVersion.TabIndex = 4;
			this.lblVersion.Text = "_Version";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblCustomer
			// 
			this.lblCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCustomer.Location = new System.Drawing.Point(1, 79);
			this.lblCustomer.Name = "lblCustomer";
			this.lblCustomer.Size = new System.Drawing.Size(117, 16);
			this.lblCustomer.TabIndex = 6;
			this.lblCustomer.Text = "_Kunde";
			this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtVersion
			// 
			this.txtVersion.LimitMax = 255D;
			this.txtVersion.Location = new System.Drawing.Point(119, 52);
			this.txtVersion.Name = "txtVersion";
			this.txtVersion.Size = new System.Drawing.Size(456, 20);
			this.txtVersion.TabIndex = 5;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.txtCreatedTime);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.lblCreatedTime);
			this.Controls.Add(this.txtDeveloper);
			this.Controls.Add(this.lblLastChangeTime);
			this.Controls.Add(this.lblDeveloper);
			this.Controls.Add(this.txtLastChangeTime);
			this.Controls.Add(this.txtCustomer);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblCustomer);
			this.Controls.Add(this.txtVersion);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(578, 151);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCreatedTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDeveloper)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastChangeTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCustomer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtVersion)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
