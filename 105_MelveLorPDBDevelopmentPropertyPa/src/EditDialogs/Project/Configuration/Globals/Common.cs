/*
 * Shows one project's global settings (name, path, project, product and runtime types, designer,
 * designer project, and two version strings) in read-only edit controls. The settings come from
 * the GlobalConfigurationNode assigned to DataSource. On every DataSource assignment the
 * ValueChanged handlers are removed, the fields are reloaded, and the handlers are attached again.
 * SaveData, which also runs when focus leaves the control, asks the node to apply its changes.
 * Callers can disable or hide individual edit fields by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
	/// <summary>
	/// Dialog to set basic project properties
	/// </summary>
	public class Common : PropertyDialogBase, IPropertyDialog
	{

		/// <summary>
		/// Node assigned through DataSource, or null if the assigned object was not a
		/// GlobalConfigurationNode; SaveData uses it to apply changes.
		/// </summary>
		private GlobalConfigurationNode _system = null;
		private System.ComponentModel.IContainer components = null;
		private EditControl txtProjectName;
		private System.Windows.Forms.Label lblProjectName;
		private System.Windows.Forms.Label lblProjectPath;
		private EditControl txtProjectPath;
		private System.Windows.Forms.Label lblProjectType;
		private EditControl txtProjectType;
		private System.Windows.Forms.Label lblProductType;
		private EditControl txtProductType;
		private System.Windows.Forms.Label lblRuntimeType;
		private EditControl txtRuntimeType;
		private System.Windows.Forms.Label lblDesigner;
		private EditControl txtDesigner;
		private EditControl txtDesignerProject;
		private System.Windows.Forms.Label lblDesignerProject;
		private System.Windows.Forms.Label lblMelveLorVersion;
		private EditControl txtMelveLorVersion;
		private System.Windows.Forms.Label lblDBVersion;
		private EditControl txtDBVersion;


		/// <summary>
		/// Constructor
		/// </summary>
		public Common() : 	base()
		{
			//
			// Defaultconstructor
			// Supports for Windows Form-Designer
			//
			InitializeComponent();
			CreateEvents();
		}


		#region =============================================================================
		/// <summary>
		/// Dispose: Free ressources
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			// When disposing is true, the ValueChanged handlers are detached through DeleteEvents.
			if( disposing )
			{
				DeleteEvents();
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Connect events
		/// </summary>
		private void CreateEvents()
		{
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Disconnect events
		/// </summary>
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Method to disable controls on dialog
		/// </summary>
		/// <param name="disableControls"></param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			// A null array throws NullReferenceException. Unknown names are ignored. Only the
			// seven names below are matched, so the two version fields cannot be disabled this
			// way.
			foreach (string disableControl in disableControls)
			{
				switch (disableControl)
				{
					case "ProjectName":			txtProjectName.Enabled			= false;			break;
					case "ProjectPath":			txtProjectPath.Enabled			= false;			break;
					case "ProjectType":			txtProjectType.Enabled			= false;			break;
					case "ProductType":			txtProductType.Enabled			= false;			break;
					case "RuntimeType":			txtRuntimeType.Enabled			= false;			break;
					case "Designer":				txtDesigner.Enabled					= false;			break;
					case "DesignerProject":	txtDesignerProject.Enabled	= false;			break;
				}
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Method to hide controls on dialog
		/// </summary>
		/// <param name="InvisibleControls"></param>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Only the edit control is hidden, not its label. As with disabling, unknown names are
			// skipped and the version fields are not covered.
			foreach (string InvisibleControl in InvisibleControls)
			{
				switch (InvisibleControl)
				{
					case "ProjectName":			txtProjectName.Visible			= false;			break;
					case "ProjectPath":			txtProjectPath.Visible			= false;			break;
					case "ProjectType":			txtProjectType.Visible			= false;			break;
					case "ProductType":			txtProductType.Visible			= false;			break;
					case "RuntimeType":			txtRuntimeType.Visible			= false;			break;
					case "Designer":				txtDesigner.Visible					= false;			break;
					case "DesignerProject":	txtDesignerProject.Visible	= false;			break;
				}
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// IPropertyDialog value for dialog-caption
		/// </summary>
		public string Caption
		{
			get
			{
				// The caption comes from the resource key "grpStandard" through the base class
				// GetText.
				return GetMyText("grpStandard");
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// IPropertyDialog value for data-source
		/// </summary>
		public object DataSource
		{
			set
			{
				// The "as" cast yields null for any other type. In that case the controls keep
				// whatever values they showed before.
				_system = value as GlobalConfigurationNode;
				// Handlers are detached before the values are written, so the loads below do not
				// raise TextBoxChanged. This also keeps repeated assignments from stacking
				// duplicate subscriptions.
				DeleteGridRefreshEvents();
				// Set data for controls
				if (_system != null)
				{
					InitMe();
					// Each node property is passed through CGlobal.GetStringValue before it is
					// shown.
					this.txtProjectName.Value			= CGlobal.GetStringValue(_system.ProjectName);
					this.txtProjectPath.Value			= CGlobal.GetStringValue(_system.ProjectPath);
					this.txtProjectType.Value			= CGlobal.GetStringValue(_system.ProjectType);
					this.txtProductType.Value			= CGlobal.GetStringValue(_system.ProductType);
					this.txtRuntimeType.Value			= CGlobal.GetStringValue(_system.RuntimeType);
					this.txtDesigner.Value				= CGlobal.GetStringValue(_system.DesignerType);
					this.txtDesignerProject.Value	= CGlobal.GetStringValue(_system.DesignerProject);
					// Version is read through the IProjectInfo interface, while DBVersion is read
					// directly from ProjectInfo.
					this.txtMelveLorVersion.Value		= ((IProjectInfo)_system.Project.ProjectInfo).Version;
					this.txtDBVersion.Value				= _system.Project.ProjectInfo.DBVersion;

					// Handlers are attached only after all fields are filled, and only when a
					// valid node exists.
					CreateGridRefreshEvents();
				}
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Save dialog data
		/// </summary>
		public void SaveData()
		{
			// With no node assigned, saving does nothing.
			if (_system != null)
				_system.ApplyChanges();
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Initialize dialog
		/// </summary>
		private void InitMe()
		{
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Read re-sourced test
		/// </summary>
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}
		#endregion


    #region =============================================================================
		/// <summary>
		/// Save data to database
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(EventArgs e)
		{
			// Data is applied before the base OnLeave runs, so Leave subscribers see the node
			// already updated.
			SaveData();
			base.OnLeave (e);
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Seven edit fields get the handler; the MelveLor and DB version fields are not included.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtProjectName.ValueChanged			+= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtProjectPath.ValueChanged			+= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtProjectType.ValueChanged			+= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDesigner.ValueChanged					+= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDesignerProject.ValueChanged	+= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtProductType.ValueChanged			+= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtRuntimeType.ValueChanged			+= new ValueChangedEventHandler(this.TextBoxChanged);
		}
		#endregion


		#region =============================================================================
		private void DeleteGridRefreshEvents()
		{
			// Removing a delegate that was never attached is a no-op, so this can run before
			// CreateGridRefreshEvents or several times in a row.
			this.txtProjectName.ValueChanged			-= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtProjectPath.ValueChanged			-= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtProjectType.ValueChanged			-= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDesigner.ValueChanged					-= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDesignerProject.ValueChanged	-= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtProductType.ValueChanged			-= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtRuntimeType.ValueChanged			-= new ValueChangedEventHandler(this.TextBoxChanged);
		}
		#endregion


		

		#region =============================================================================
		/// <summary>
		/// Handle edit control value changed event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
      		
		}
		#endregion







		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Clean up ressources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// This override frees only the designer container and then calls the base class.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Code generated by the Windows Form-Designer
		/// </summary>
		private void InitializeComponent()
		{
			this.txtProjectName = new EditControl();
			this.lblProjectName = new System.Windows.Forms.Label();
			this.lblProjectPath = new System.Windows.Forms.Label();
			this.txtProjectPath = new EditControl();
			this.lblProjectType = new System.Windows.Forms.Label();
			this.txtProjectType = new EditControl();
			this.lblProductType = new System.Windows.Forms.Label();
			this.txtProductType = new EditControl();
			this.lblRuntimeType = new System.Windows.Forms.Label();
			this.txtRuntimeType = new EditControl();
			this.lblDesigner = new System.Windows.Forms.Label();
			this.txtDesigner = new EditControl();
			this.txtDesignerProject = new EditControl();
			this.lblDesignerProject = new System.Windows.Forms.Label();
			this.lblMelveLorVersion = new System.Windows.Forms.Label();
			this.txtMelveLorVersion = new EditControl();
			this.lblDBVersion = new System.Windows.Forms.Label();
			this.txtDBVersion = new EditControl();
			((System.ComponentModel.ISupportInitialize)(this.txtProjectName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtProjectPath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtProjectType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtProductType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRuntimeType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDesigner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDesignerProject)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMelveLorVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDBVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtProjectName
			// 
			this.txtProjectName.LimitMax = 255;
			this.txtProjectName.Location = new System.Drawing.Point(118, 0);
			this.txtProjectName.Name = "txtProjectName";
			this.txtProjectName.ReadOnly = true;
			this.txtProjectName.Size = new System.Drawing.Size(457, 20);
			this.txtProjectName.TabIndex = 1;
			this.txtProjectName.Text = "txtProjectName";
			// 
			// lblProjectName
			// 
			this.lblProjectName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblProjectName.Location = new System.Drawing.Point(1, 2);
			this.lblProjectName.Name = "lblProjectName";
			this.lblProjectName.Size = new System.Drawing.Size(116, 16);
			this.lblProjectName.TabIndex = 0;
			this.lblProjectName.Text = "_ProjectName";
			this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblProjectPath
			// 
			this.lblProjectPath.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblProjectPath.Location = new System.Drawing.Point(1, 27);
			this.lblProjectPath.Name = "lblProjectPath";
			this.lblProjectPath.Size = new System.Drawing.Size(116, 16);
			this.lblProjectPath.TabIndex = 2;
			this.lblProjectPath.Text = "_Projektverzeichnis";
			this.lblProjectPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtProjectPath
			// 
			this.txtProjectPath.LimitMax = 255;
			this.txtProjectPath.Location = new System.Drawing.Point(118, 26);
			this.txtProjectPath.Name = "txtProjectPath";
			this.txtProjectPath.ReadOnly = true;
			this.txtProjectPath.Size = new System.Drawing.Size(457, 20);
			this.txtProjectPath.TabIndex = 3;
			this.txtProjectPath.Text = "txtProjectPath";
			// 
			// lblProjectType
			// 
			this.lblProjectType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblProjectType.Location = new System.Drawing.Point(1, 53);
			this.lblProjectType.Name = "lblProjectType";
			this.lblProjectType.Size = new System.Drawing.Size(116, 16);
			this.lblProjectType.TabIndex = 4;
			this.lblProjectType.Text = "_Projekttyp";
			this.lblProjectType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtProjectType
			// 
			this.txtProjectType.LimitMax = 255;
			this.txtProjectType.Location = new System.Drawing.Point(118, 52);
			this.txtProjectType.Name = "txtProjectType";
			this.txtProjectType.ReadOnly = true;
			this.txtProjectType.Size = new System.Drawing.Size(457, 20);
			this.txtProjectType.TabIndex = 5;
			this.txtProjectType.Text = "txtProjectType";
			// 
			// lblProductType
			// 
			this.lblProductType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblProductType.Location = new System.Drawing.Point(1, 79);
			this.lblProductType.Name = "lblProductType";
			this.lblProductType.Size = new System.Drawing.Size(116, 16);
			this.lblProductType.TabIndex = 6;
			this.lblProductType.Text = "_Produkttyp";
			this.lblProductType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtProductType
			// 
			this.txtProductType.LimitMax = 255;
			this.txtProductType.Location = new System.Drawing.Point(118, 78);
			this.txtProductType.Name = "txtProductType";
			this.txtProductType.ReadOnly = true;
			this.txtProductType.Size = new System.Drawing.Size(457, 20);
			this.txtProductType.TabIndex = 7;
			this.txtProductType.Text = "txtProductType";
			// 
			// lblRuntimeType
			// 
			this.lblRuntimeType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRuntimeType.Location = new System.Drawing.Point(1, 105);
			this.lblRuntimeType.Name = "lblRuntimeType";
			this.lblRuntimeType.Size = new System.Drawing.Size(116, 16);
			this.lblRuntimeType.TabIndex = 8;
			this.lblRuntimeType.Text = "_Laufzeittyp";
			this.lblRuntimeType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRuntimeType
			// 
			this.txtRuntimeType.LimitMax = 255;
			this.txtRuntimeType.Location = new System.Drawing.Point(118, 104);
			this.txtRuntimeType.Name = "txtRuntimeType";
			this.txtRuntimeType.ReadOnly = true;
			this.txtRuntimeType.Size = new System.Drawing.Size(457, 20);
			this.txtRuntimeType.TabIndex = 9;
			this.txtRuntimeType.Text = "txtRuntimeType";
			// 
			// lblDesigner
			// 
			this.lblDesigner.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDesigner.Location = new System.Drawing.Point(1, 131);
			this.lblDesigner.Name = "lblDesigner";
			this.lblDesigner.Size = new System.Drawing.Size(116, 16);
			this.lblDesigner.TabIndex = 10;
			this.lblDesigner.Text = "_Designer";
			this.lblDesigner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDesigner
			// 
			this.txtDesigner.LimitMax = 255;
			this.txtDesigner.Location = new System.Drawing.Point(118, 130);
			this.txtDesigner.Name = "txtDesigner";
			this.txtDesigner.ReadOnly = true;
			this.txtDesigner.Size = new System.Drawing.Size(457, 20);
			this.txtDesigner.TabIndex = 11;
			this.txtDesigner.Text = "txtDesigner";
			// 
			// txtDesignerProject
			// 
			this.txtDesignerProject.LimitMax = 255;
			this.txtDesignerProject.Location = new System.Drawing.Point(118, 156);
			this.txtDesignerProject.Name = "txtDesignerProject";
			this.txtDesignerProject.ReadOnly = true;
			this.txtDesignerProject.Size = new System.Drawing.Size(457, 20);
			this.txtDesignerProject.TabIndex = 13;
			this.txtDesignerProject.Text = "txtDesignerProject";
			// 
			// lblDesignerProject
			// 
			this.lblDesignerProject.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDesignerProject.Location = new System.Drawing.Point(1, 157);
			this.lblDesignerProject.Name = "lblDesignerProject";
			this.lblDesignerProject.Size = new System.Drawing.Size(116, 16);
			this.lblDesignerProject.TabIndex = 12;
			this.lblDesignerProject.Text = "_Designer-Projekt";
			this.lblDesignerProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMelveLorVersion
			// 
			this.lblMelveLorVersion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMelveLorVersion.Location = new System.Drawing.Point(1, 183);
			this.lblMelveLorVersion.Name = "lblMelveLorVersion";
			this.lblMelveLorVersion.Size = new System.Drawing.Size(116, 16);
			this.lblMelveLorVersion.TabIndex = 16;
			this.lblMelveLorVersion.Text = "_MelveLor-Version";
			this.lblMelveLorVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtMelveLorVersion
			// 
			this.txtMelveLorVersion.LimitMax = 255;
			this.txtMelveLorVersion.Location = new System.Drawing.Point(118, 182);
			this.txtMelveLorVersion.Name = "txtMelveLorVersion";
			this.txtMelveLorVersion.ReadOnly = true;
			this.txtMelveLorVersion.Size = new System.Drawing.Size(158, 20);
			this.txtMelveLorVersion.TabIndex = 17;
			this.txtMelveLorVersion.Text = "txtMelveLorVersion";
			// 
			// lblDBVersion
			// 
			this.lblDBVersion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDBVersion.Location = new System.Drawing.Point(299, 183);
			this.lblDBVersion.Name = "lblDBVersion";
			this.lblDBVersion.Size = new System.Drawing.Size(116, 16);
			this.lblDBVersion.TabIndex = 26;
			this.lblDBVersion.Text = "DBVersion";
			this.lblDBVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDBVersion
			// 
			this.txtDBVersion.LimitMax = 255;
			this.txtDBVersion.Location = new System.Drawing.Point(417, 182);
			this.txtDBVersion.Name = "txtDBVersion";
			this.txtDBVersion.ReadOnly = true;
			this.txtDBVersion.Size = new System.Drawing.Size(158, 20);
			this.txtDBVersion.TabIndex = 27;
			this.txtDBVersion.Text = "txtDBVersion";
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblDBVersion);
			this.Controls.Add(this.txtDBVersion);
			this.Controls.Add(this.lblMelveLorVersion);
			this.Controls.Add(this.txtMelveLorVersion);
			this.Controls.Add(this.txtProjectName);
			this.Controls.Add(this.lblProjectName);
			this.Controls.Add(this.lblProjectPath);
			this.Controls.Add(this.txtProjectPath);
			this.Controls.Add(this.lblProjectType);
			this.Controls.Add(this.txtProjectType);
			this.Controls.Add(this.lblProductType);
			this.Controls.Add(this.txtProductType);
			this.Controls.Add(this.lblRuntimeType);
			this.Controls.Add(this.txtRuntimeType);
			this.Controls.Add(this.lblDesigner);
			this.Controls.Add(this.txtDesigner);
			this.Controls.Add(this.txtDesignerProject);
			this.Controls.Add(this.lblDesignerProject);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(578, 203);
			((System.ComponentModel.ISupportInitialize)(this.txtProjectName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtProjectPath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtProjectType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtProductType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRuntimeType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDesigner)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDesignerProject)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMelveLorVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDBVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
