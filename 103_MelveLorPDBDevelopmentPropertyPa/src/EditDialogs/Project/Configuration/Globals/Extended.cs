/*
 * Shows and edits the extra data of a global configuration node: its creation and last-change
 * times, version, customer, developer, comment and a plug-in support option. Setting DataSource
 * unhooks the change handlers, fills the boxes from the node, applies restriction parameters and
 * then hooks the handlers again, so loading the values does not write them back. After that, edits
 * in the version, customer, developer and comment boxes go straight into the node through
 * TextBoxChanged. SaveData runs when the control is left and commits them with ApplyChanges.
 * Callers can also disable or hide fields by name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RaldeRen.Global.Helper;
using MelveLor.PDB.Development.PropertyPages.EditDialogs;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.Restriction;
using MelveLor.Development.EditControl;
using RaldeRen.Global;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		//records and pointers

		private GlobalConfigurationNode _system;

		//records and pointers

		#region Object cleanup functions

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components; //required by windows.forms designer
		MelveLor.Development.EditControl.EditControl txtComment;
		MelveLor.Development.EditControl.EditControl txtCreatedTime;
		System.Windows.Forms.Label lblComment;
		System.Windows.Forms.Label lblCreatedTime;
		MelveLor.Development.EditControl.EditControl txtDeveloper;
		System.Windows.Forms.Label lblLastChangeTime;
		System.Windows.Forms.Label lblDeveloper;
		MelveLor.Development.EditControl.EditControl txtLastChangeTime;
		MelveLor.Development.EditControl.EditControl txtCustomer;
		System.Windows.Forms.Label lblVersion;
		System.Windows.Forms.Label lblCustomer;
		MelveLor.Development.EditControl.EditControl txtVersion;
		System.Windows.Forms.Label lblPlugInSupportOption;
		MelveLor.Development.EditControl.EditControl txtPlugInSupportOption;
		#endregion

		/// <summary>
		/// Builds the controls first so that CreateEvents has them to work with.
		/// </summary>
		public Extended()
		{
			// Required by the Windows Form Designer
			InitializeComponent();

			// Create event handlers
			CreateEvents();
		}

		/// <summary>
		/// Clean up objects for Disposal
		/// </summary>
		/// <param name="disposing">To trigger clean up of unmanaged resources</param>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// Delete event handlers
				DeleteEvents();
			}
		} // function DisposeObjects

		private void CreateEvents()
		{
		} // function CreateEvents

		private void DeleteEvents()
		{
			// Unhooks the same ValueChanged handlers that DataSource attaches.
			DeleteGridRefreshEvents();
		} // function DeleteEvents

		#endregion

		#region Public functions

		// sets controls to disabled
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names that match no case are ignored, so "PlugInSupportOption" cannot be disabled
			// here. Only the edit boxes are disabled; their labels stay unchanged.
			foreach(string sV in disableControls)
			{
				switch(sV)
				{
					case "CreatedTime": txtCreatedTime.Enabled = false; break;
                    case "LastChangeTime": txtLastChangeTime.Enabled = false; break;
					case "Version": txtVersion.Enabled = false; break;
					case "Customer": txtCustomer.Enabled = false; break;
					case "Developer": txtDeveloper.Enabled = false; break;
					case "Comment": txtComment.Enabled = false; break;
				}
			}
		} // sub SetControlsDisabled

		// sets controls to invisible
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Same name set as SetControlsDisabled. Only the boxes are hidden, so each label stays
			// visible next to an empty gap.
			foreach(string sV in InvisibleControls)
			{
				switch(sV)
				{
					case "CreatedTime": txtCreatedTime.Visible = false; break;
                    case "LastChangeTime": txtLastChangeTime.Visible = false; break;
					case "Version": txtVersion.Visible = false; break;
					case "Customer": txtCustomer.Visible = false; break;
					case "Developer": txtDeveloper.Visible = false; break;
					case "Comment": txtComment.Visible = false; break;
				}
			}
		} // sub SetControlsInvisible

		#endregion

		#region Interface function

		public string Caption
		{
			// The caption comes from the localized text lookup with the key "grpExtended".
			get {return GetMyText("grpExtended");}
		}
		public object DataSource
		{
			set
			{
				// A value of any other type gives null. The boxes then keep their old contents,
				// but the handlers are still removed on the next line.
				_system = value as GlobalConfigurationNode;
				// Removing the handlers before the boxes are filled stops the Value assignments
				// below from firing TextBoxChanged. Removing a handler that is not attached does
				// nothing, so setting DataSource more than once never adds the same handler twice.
				DeleteGridRefreshEvents();
				if(_system != null)
				{
					InitMe();

					txtCreatedTime.Value = _system.DateCreated.ToRaldeRenDateTimeDisplay();
					txtLastChangeTime.Value = _system.DateLastModified.ToRaldeRenDateTimeDisplay();
					txtVersion.Value = CGlobal.GetStringValue(_system.ProjectVersion);
					txtCustomer.Value = CGlobal.GetStringValue(_system.Customer);
					txtDeveloper.Value = CGlobal.GetStringValue(_system.Developer);
					txtComment.Value = CGlobal.GetStringValue(_system.Comment);

					// The plug-in row is shown only when the node allows it, but its value is
					// loaded either way. The box is read-only and has no change handler, so it is
					// never written back.
					if(_system.IsPlugInSupportOptionAllowed)
					{
						lblPlugInSupportOption.Visible = true;
						txtPlugInSupportOption.Visible = true;
					}
					else
					{
						lblPlugInSupportOption.Visible = false;
						txtPlugInSupportOption.Visible = false;
					}
					txtPlugInSupportOption.Value = _system.PlugInSupportOption;

					// Restrictions are applied after the values are loaded and before the handlers
					// are hooked again.
					RestrictionSetParameter();

					CreateGridRefreshEvents();
				}
			}
		} // property DataSource

		public void SaveData()
		{
			if(_system != null)
			{
				// Commits the edits that TextBoxChanged has already written into the node.
				_system.ApplyChanges();
			}
		} // function SaveData

		#endregion

		#region Local functions

		private void InitMe()
		{

		} // function InitMe

		private string GetMyText(string name)
		{
			return GetText(name);
		} // function GetMyText

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the control saves it, so the user needs no separate save step.
			SaveData();

			base.OnLeave(e);
		}

		#region Event procedures

		private void CreateGridRefreshEvents()
		{
			this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            // The two time boxes are hooked too, but TextBoxChanged has no branch for them, so
            // changes there never reach the node.
            this.txtCreatedTime.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtCustomer.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtDeveloper.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLastChangeTime.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtVersion.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtCreatedTime.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtCustomer.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtDeveloper.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLastChangeTime.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtVersion.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			// Value is cast to string, so these boxes are expected to hold a string or null.
			EditControl activeBox = sender as EditControl;
			if(activeBox != null)
			{
				if(activeBox == this.txtComment)
				{
					_system.Comment = (string)activeBox.Value;
				}
                else if (activeBox == this.txtCustomer)
				{
                    _system.Customer = (string)activeBox.Value;
				}
                else if (activeBox == this.txtDeveloper)
                {
                    _system.Developer = (string)activeBox.Value;
                }
                else if (activeBox == this.txtVersion)
                {
                    _system.ProjectVersion = (string)activeBox.Value;
                }
            }
		}

        private void RestrictionSetParameter()
        {
            // The helper comes from the project's communicator. When it is null, no restriction is
            // applied and the boxes keep their designer settings.
            RestrictionHelper restrictionHelper = RestrictionHelper.GetRestrictionHelper(this._system.Project.Communicator);
            if (restrictionHelper != null)
            {
                Parameter para = restrictionHelper.GetGroupParameter(
                    SystemTypes.ProjectExplorer,
                    NodeTypes.Project,
                    "ProjectVersion");
                // A restriction can only lock a box, never unlock it. For example, if para.Enabled
                // is false and txtVersion is editable, ReadOnly becomes true; if the parameter is
                // missing, the box is left as it is. ReadOnly is never set back to false here, so
                // a box locked for one data source stays locked for later ones.
                if (para != null && !this.txtVersion.ReadOnly)
                {
                    this.txtVersion.ReadOnly = !para.Enabled;
                }
                // Customer
                para = restrictionHelper.GetGroupParameter(
                    SystemTypes.ProjectExplorer,
                    NodeTypes.Project,
                    "Customer");
                if (para != null && !this.txtCustomer.ReadOnly)
                {
                    this.txtCustomer.ReadOnly = !para.Enabled;
                }
                // Developer
                para = restrictionHelper.GetGroupParameter(
                    SystemTypes.ProjectExplorer,
                    NodeTypes.Project,
                    "Developer");
                if (para != null && !this.txtDeveloper.ReadOnly)
                {
                    this.txtDeveloper.ReadOnly = !para.Enabled;
                }
                // Comment
                para = restrictionHelper.GetGroupParameter(
                    SystemTypes.ProjectExplorer,
                    NodeTypes.Project,
                    "Comment");
                if (para != null && !this.txtComment.ReadOnly)
                {
                    this.txtComment.ReadOnly = !para.Enabled;
                }
            }
        }

		#endregion

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		    // The designer components are released only on an explicit dispose; the base class
		    // handles the rest.
		    if(disposing && (components != null))
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		}
		/// <summary>
		/// The layout is one column of labels and one column of boxes, each row 26 pixels apart.
		/// The two time boxes and the plug-in box start out read-only, and the plug-in row also
		/// starts out hidden. Every box has a LimitMax of 255.
		/// </summary>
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
			this.lblPlugInSupportOption = new System.Windows.Forms.Label();
			this.txtPlugInSupportOption = new MelveLor.Development.EditControl.EditControl();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCreatedTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDeveloper)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastChangeTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCustomer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPlugInSupportOption)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(119, 130);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(456, 20);
			this.txtComment.TabIndex = 11;
			this.txtComment.Text = "txtComment";
			// 
			// txtCreatedTime
			// 
			this.txtCreatedTime.LimitMax = 255;
			this.txtCreatedTime.Location = new System.Drawing.Point(119, 0);
			this.txtCreatedTime.Name = "txtCreatedTime";
			this.txtCreatedTime.ReadOnly = true;
			this.txtCreatedTime.Size = new System.Drawing.Size(456, 20);
			this.txtCreatedTime.TabIndex = 1;
			this.txtCreatedTime.Text = "txtCreatedTime";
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
			this.txtDeveloper.LimitMax = 255;
			this.txtDeveloper.Location = new System.Drawing.Point(119, 104);
			this.txtDeveloper.Name = "txtDeveloper";
			this.txtDeveloper.Size = new System.Drawing.Size(456, 20);
			this.txtDeveloper.TabIndex = 9;
			this.txtDeveloper.Text = "txtDeveloper";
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
			this.txtLastChangeTime.LimitMax = 255;
			this.txtLastChangeTime.Location = new System.Drawing.Point(119, 26);
			this.txtLastChangeTime.Name = "txtLastChangeTime";
			this.txtLastChangeTime.ReadOnly = true;
			this.txtLastChangeTime.Size = new System.Drawing.Size(456, 20);
			this.txtLastChangeTime.TabIndex = 3;
			this.txtLastChangeTime.Text = "txtLastChangeTime";
			// 
			// txtCustomer
			// 
			this.txtCustomer.LimitMax = 255;
			this.txtCustomer.Location = new System.Drawing.Point(119, 78);
			this.txtCustomer.Name = "txtCustomer";
			this.txtCustomer.Size = new System.Drawing.Size(456, 20);
			this.txtCustomer.TabIndex = 7;
			this.txtCustomer.Text = "txtCustomer";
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
			this.txtVersion.LimitMax = 255;
			this.txtVersion.Location = new System.Drawing.Point(119, 52);
			this.txtVersion.Name = "txtVersion";
			this.txtVersion.Size = new System.Drawing.Size(456, 20);
			this.txtVersion.TabIndex = 5;
			this.txtVersion.Text = "txtVersion";
			// 
			// lblPlugInSupportOption
			// 
			this.lblPlugInSupportOption.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPlugInSupportOption.Location = new System.Drawing.Point(1, 156);
			this.lblPlugInSupportOption.Name = "lblPlugInSupportOption";
			this.lblPlugInSupportOption.Size = new System.Drawing.Size(117, 16);
			this.lblPlugInSupportOption.TabIndex = 14;
			this.lblPlugInSupportOption.Text = "_PlugInSupportOption";
			this.lblPlugInSupportOption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblPlugInSupportOption.Visible = false;
			// 
			// txtPlugInSupportOption
			// 
			this.txtPlugInSupportOption.LimitMax = 255;
			this.txtPlugInSupportOption.Location = new System.Drawing.Point(119, 156);
			this.txtPlugInSupportOption.Name = "txtPlugInSupportOption";
			this.txtPlugInSupportOption.ReadOnly = true;
			this.txtPlugInSupportOption.Size = new System.Drawing.Size(456, 20);
			this.txtPlugInSupportOption.TabIndex = 15;
			this.txtPlugInSupportOption.Text = "txtPlugInSupportOption";
			this.txtPlugInSupportOption.Visible = false;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblPlugInSupportOption);
			this.Controls.Add(this.txtPlugInSupportOption);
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
			this.Size = new System.Drawing.Size(578, 179);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCreatedTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDeveloper)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastChangeTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCustomer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPlugInSupportOption)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
        }
		#endregion
	}
}
