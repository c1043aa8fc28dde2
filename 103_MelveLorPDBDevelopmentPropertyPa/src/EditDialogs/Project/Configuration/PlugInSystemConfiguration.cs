/*
 * Shows eight check boxes, each mirroring one boolean flag of a PlugInSystemConfigurationNode.
 * Setting DataSource detaches the CheckedChanged handlers, copies the node's flags into the boxes,
 * and then attaches one shared handler to all eight. From then on, each click writes the new state
 * straight into the node through CheckBoxChanged. Leaving the control calls SaveData, which asks
 * the node to apply its changes. Disposal detaches the handlers again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	public class PlugInSystemConfiguration : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Node being edited. It is replaced on every DataSource assignment, and SaveData skips the
		/// apply step while it is null.
		/// </summary>
		PlugInSystemConfigurationNode plugInSystemConfiguration = null;
		private System.ComponentModel.IContainer components = null;
		private CheckBox chkManageAlarmConfiguration;
		private CheckBox chkManageTrendConfiguration;
		private CheckBox chkManageRecipeConfiguration;
		private CheckBox chkManageLoggingConfiguration;
		private CheckBox chkManageUserConfiguration;
		/// <summary>
		/// Header line above the check boxes. Its TabStop is off, so keyboard focus passes over it.
		/// </summary>
		private Seperator sepCommon;
		private CheckBox chkManageVariableConfiguration;
        private CheckBox chkManageLanguageConfiguration;
        private CheckBox chkManageProjectConfiguration;

		//-----------------------------------------------------------------------------------
		public PlugInSystemConfiguration()
		{
			InitializeComponent();  
			CreateEvents();
		}
		//-----------------------------------------------------------------------------------
		private void DisposeObjects(bool disposing)
		{
			if ( disposing )
			{
				DeleteEvents();
			}
		}
		//-----------------------------------------------------------------------------------
		private void CreateEvents()
		{
		}
		//-----------------------------------------------------------------------------------
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#region internal Methods

		internal void SetControlsDisabled(string[] disableControls)
		{
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}
		#endregion

		#region IPropertyDialog Members

		#region Properties


		// Caption
		public string Caption
		{
			get
			{
				// The caption is looked up through the base class text lookup under the key
				// grpCommon each time it is read.
				return this.GetMyText("grpCommon");
			}
		}

		public object DataSource
		{
			set
			{
				// Handlers must be off while the eight check boxes are set from the node.
				// Setting Checked raises CheckedChanged, which would otherwise push each
				// loaded value back into the node one at a time. Detaching a handler that was
				// never attached does nothing. A value of another type leaves this null; the
				// check boxes then keep their previous states, with the handlers detached.
				DeleteGridRefreshEvents();
				plugInSystemConfiguration = value as PlugInSystemConfigurationNode;

				if ( plugInSystemConfiguration != null )
				{
					// No handler is attached at this point, so the order of these eight
					// assignments has no effect on the node.
					chkManageAlarmConfiguration.Checked                 = plugInSystemConfiguration.ManageAlarmConfiguration;
					chkManageLoggingConfiguration.Checked               = plugInSystemConfiguration.ManageLoggingConfiguration;
					chkManageRecipeConfiguration.Checked                = plugInSystemConfiguration.ManageRecipeConfiguration;
                    chkManageTrendConfiguration.Checked                 = plugInSystemConfiguration.ManageTrendConfiguration;
                    chkManageUserConfiguration.Checked                  = plugInSystemConfiguration.ManageUserConfiguration;
                    chkManageVariableConfiguration.Checked              = plugInSystemConfiguration.ManageVariableConfiguration;
                    chkManageLanguageConfiguration.Checked              = plugInSystemConfiguration.ManageLanguageConfiguration;
                    chkManageProjectConfiguration.Checked               = plugInSystemConfiguration.ManageProjectConfiguration;

                    InitMe();

					// Attaching only after all eight assignments means that any CheckedChanged
					// raised afterwards comes from the user or from other code, not from loading.
					CreateGridRefreshEvents();				

				}
			}
		}
		#endregion

		/// <summary>
		/// Only ApplyChanges is called here, because the flags were already written into the node
		/// as each box changed.
		/// </summary>
		public void SaveData()
		{
			if ( plugInSystemConfiguration != null )
				plugInSystemConfiguration.ApplyChanges();
		}

		#endregion

		#region private Methods

		private void InitMe()
		{
		}

		/// <summary>
		/// Gets the text for the specified key from the base class
		/// </summary>
		/// <param name="name">Object name whose text to read from the lanuage dlls</param>
		private string GetMyText(string name)
		{
			return this.GetText(name);
		}
		#endregion

		#region Events

		/// <summary>
		/// Saving on leave commits the ticks made on this page as soon as focus moves elsewhere.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();

			base.OnLeave(e);
		}

		/// <summary>
		/// Each box gets the same handler. This method is only called by the DataSource setter,
		/// right after DeleteGridRefreshEvents, so each box holds at most one subscription.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
            chkManageAlarmConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageLoggingConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageRecipeConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageTrendConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageUserConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageVariableConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageLanguageConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkManageProjectConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
		}

		/// <summary>
		/// Removing with a new delegate works because delegates with the same target and method
		/// compare equal. If a box has no matching subscription, its event is left unchanged.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			chkManageAlarmConfiguration.CheckedChanged				            -= new EventHandler(CheckBoxChanged);
			chkManageLoggingConfiguration.CheckedChanged			            -= new System.EventHandler(CheckBoxChanged);
			chkManageRecipeConfiguration.CheckedChanged				            -= new System.EventHandler(CheckBoxChanged);
			chkManageTrendConfiguration.CheckedChanged				            -= new System.EventHandler(CheckBoxChanged);
			chkManageUserConfiguration.CheckedChanged				            -= new System.EventHandler(CheckBoxChanged);
			chkManageVariableConfiguration.CheckedChanged				        -= new System.EventHandler(CheckBoxChanged);
			chkManageLanguageConfiguration.CheckedChanged				        -= new System.EventHandler(CheckBoxChanged);
			chkManageProjectConfiguration.CheckedChanged				        -= new System.EventHandler(CheckBoxChanged);
		}

        /// <summary>
        /// The sender is compared by reference against the eight boxes, and the matching node flag
        /// takes the box's current state. A sender outside the eight is ignored. For example,
        /// unticking the trend box sets ManageTrendConfiguration to false at once, and ApplyChanges
        /// follows when the page is left.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox == chkManageAlarmConfiguration)
                    plugInSystemConfiguration.ManageAlarmConfiguration = checkBox.Checked;
                else if (checkBox == chkManageLoggingConfiguration)
                    plugInSystemConfiguration.ManageLoggingConfiguration = checkBox.Checked;
                else if (checkBox == chkManageRecipeConfiguration)
                    plugInSystemConfiguration.ManageRecipeConfiguration = checkBox.Checked;
                else if (checkBox == chkManageTrendConfiguration)
                    plugInSystemConfiguration.ManageTrendConfiguration = checkBox.Checked;
                else if (checkBox == chkManageUserConfiguration)
                    plugInSystemConfiguration.ManageUserConfiguration = checkBox.Checked;
                else if (checkBox == chkManageVariableConfiguration)
                    plugInSystemConfiguration.ManageVariableConfiguration = checkBox.Checked;
                else if (checkBox == chkManageLanguageConfiguration)
                    plugInSystemConfiguration.ManageLanguageConfiguration = checkBox.Checked;
                else if (checkBox == chkManageProjectConfiguration)
                    plugInSystemConfiguration.ManageProjectConfiguration = checkBox.Checked;
            }
        }

		#endregion

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			// Only the container is checked for null here. The check boxes themselves are disposed
			// with the control by the base class.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// The handlers are detached before the base class disposes the control and its child
			// boxes.
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		/// <summary>
		/// The rows are spaced 23 pixels apart, from y 29 to y 190. The language box sits at y 144
		/// with tab index 6, ahead of the variable box at y 167 with tab index 7. The last row ends
		/// at 190 plus 17, which is 207, just inside the 208-pixel height of the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkManageAlarmConfiguration = new System.Windows.Forms.CheckBox();
			this.chkManageTrendConfiguration = new System.Windows.Forms.CheckBox();
			this.chkManageRecipeConfiguration = new System.Windows.Forms.CheckBox();
			this.chkManageLoggingConfiguration = new System.Windows.Forms.CheckBox();
			this.chkManageUserConfiguration = new System.Windows.Forms.CheckBox();
			this.sepCommon = new MelveLor.Development.Seperator();
			this.chkManageVariableConfiguration = new System.Windows.Forms.CheckBox();
			this.chkManageLanguageConfiguration = new System.Windows.Forms.CheckBox();
			this.chkManageProjectConfiguration = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkManageAlarmConfiguration
			// 
			this.chkManageAlarmConfiguration.AutoSize = true;
			this.chkManageAlarmConfiguration.Location = new System.Drawing.Point(33, 29);
			this.chkManageAlarmConfiguration.Name = "chkManageAlarmConfiguration";
			this.chkManageAlarmConfiguration.Size = new System.Drawing.Size(193, 17);
			this.chkManageAlarmConfiguration.TabIndex = 1;
			this.chkManageAlarmConfiguration.Text = "_Konfiguration der Alarmverwaltung";
			this.chkManageAlarmConfiguration.UseVisualStyleBackColor = true;
			// 
			// chkManageTrendConfiguration
			// 
			this.chkManageTrendConfiguration.AutoSize = true;
			this.chkManageTrendConfiguration.Location = new System.Drawing.Point(33, 52);
			this.chkManageTrendConfiguration.Name = "chkManageTrendConfiguration";
			this.chkManageTrendConfiguration.Size = new System.Drawing.Size(190, 17);
			this.chkManageTrendConfiguration.TabIndex = 2;
			this.chkManageTrendConfiguration.Text = "_Konfiguration des Archivesystems";
			this.chkManageTrendConfiguration.UseVisualStyleBackColor = true;
			// 
			// chkManageRecipeConfiguration
			// 
			this.chkManageRecipeConfiguration.AutoSize = true;
			this.chkManageRecipeConfiguration.Location = new System.Drawing.Point(33, 75);
			this.chkManageRecipeConfiguration.Name = "chkManageRecipeConfiguration";
			this.chkManageRecipeConfiguration.Size = new System.Drawing.Size(201, 17);
			this.chkManageRecipeConfiguration.TabIndex = 3;
			this.chkManageRecipeConfiguration.Text = "_Konfiguration der Rezeptverwaltung";
			this.chkManageRecipeConfiguration.UseVisualStyleBackColor = true;
			// 
			// chkManageLoggingConfiguration
			// 
			this.chkManageLoggingConfiguration.AutoSize = true;
			this.chkManageLoggingConfiguration.Location = new System.Drawing.Point(33, 98);
			this.chkManageLoggingConfiguration.Name = "chkManageLoggingConfiguration";
			this.chkManageLoggingConfiguration.Size = new System.Drawing.Size(195, 17);
			this.chkManageLoggingConfiguration.TabIndex = 4;
			this.chkManageLoggingConfiguration.Text = "_Konfiguration des Protokollsystems";
			this.chkManageLoggingConfiguration.UseVisualStyleBackColor = true;
			// 
			// chkManageUserConfiguration
			// 
			this.chkManageUserConfiguration.AutoSize = true;
			this.chkManageUserConfiguration.Location = new System.Drawing.Point(33, 121);
			this.chkManageUserConfiguration.Name = "chkManageUserConfiguration";
			this.chkManageUserConfiguration.Size = new System.Drawing.Size(209, 17);
			this.chkManageUserConfiguration.TabIndex = 5;
			this.chkManageUserConfiguration.Text = "_Konfiguration der Benutzerverwaltung";
			this.chkManageUserConfiguration.UseVisualStyleBackColor = true;
			// 
			// sepCommon
			// 
			this.sepCommon.Location = new System.Drawing.Point(0, 3);
			this.sepCommon.Name = "sepCommon";
			this.sepCommon.Size = new System.Drawing.Size(542, 12);
			this.sepCommon.TabIndex = 0;
			this.sepCommon.TabStop = false;
			this.sepCommon.Text = "Dieses System-Plugin verwaltet folgende Systemkonfigurationen";
			// 
			// chkManageVariableConfiguration
			// 
			this.chkManageVariableConfiguration.AutoSize = true;
			this.chkManageVariableConfiguration.Location = new System.Drawing.Point(33, 167);
			this.chkManageVariableConfiguration.Name = "chkManageVariableConfiguration";
			this.chkManageVariableConfiguration.Size = new System.Drawing.Size(198, 17);
			this.chkManageVariableConfiguration.TabIndex = 7;
			this.chkManageVariableConfiguration.Text = "_Konfiguration des Variablensystems";
			this.chkManageVariableConfiguration.UseVisualStyleBackColor = true;
			// 
			// chkManageLanguageConfiguration
			// 
			this.chkManageLanguageConfiguration.AutoSize = true;
			this.chkManageLanguageConfiguration.Location = new System.Drawing.Point(33, 144);
			this.chkManageLanguageConfiguration.Name = "chkManageLanguageConfiguration";
			this.chkManageLanguageConfiguration.Size = new System.Drawing.Size(209, 17);
			this.chkManageLanguageConfiguration.TabIndex = 6;
			this.chkManageLanguageConfiguration.Text = "_Konfiguration der Sprachumschaltung";
			this.chkManageLanguageConfiguration.UseVisualStyleBackColor = true;
			// 
			// chkManageProjectConfiguration
			// 
			this.chkManageProjectConfiguration.AutoSize = true;
			this.chkManageProjectConfiguration.Location = new System.Drawing.Point(33, 190);
			this.chkManageProjectConfiguration.Name = "chkManageProjectConfiguration";
			this.chkManageProjectConfiguration.Size = new System.Drawing.Size(155, 17);
			this.chkManageProjectConfiguration.TabIndex = 8;
			this.chkManageProjectConfiguration.Text = "_Konfiguration des Projekts";
			this.chkManageProjectConfiguration.UseVisualStyleBackColor = true;
			// 
			// PlugInSystemConfiguration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkManageProjectConfiguration);
			this.Controls.Add(this.chkManageVariableConfiguration);
			this.Controls.Add(this.chkManageLanguageConfiguration);
			this.Controls.Add(this.sepCommon);
			this.Controls.Add(this.chkManageUserConfiguration);
			this.Controls.Add(this.chkManageLoggingConfiguration);
			this.Controls.Add(this.chkManageRecipeConfiguration);
			this.Controls.Add(this.chkManageTrendConfiguration);
			this.Controls.Add(this.chkManageAlarmConfiguration);
			this.Name = "PlugInSystemConfiguration";
			this.Size = new System.Drawing.Size(545, 208);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		}
}
