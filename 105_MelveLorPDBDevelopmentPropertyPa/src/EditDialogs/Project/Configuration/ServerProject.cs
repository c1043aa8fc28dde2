/*
 * Edits a server project configuration node in one of two modes: a computer name and project name
 * typed by hand, enabled by the checkbox, or one project checked in the list of registered server
 * projects. Assigning DataSource fills the list, copies the node into the controls and sets which
 * side is enabled. It attaches the change handlers only after that, so loading never writes back
 * into the node. While they are attached, TextBoxChanged and ServerChanged write each edit
 * straight into the node, and SaveData, which also runs when focus leaves the page, calls
 * ApplyChanges on it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Helper;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	public class ServerProject : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Null until DataSource receives a ServerProjectConfigurationNode. The edit handlers use
		/// it without null checks, so they are attached only while it is set.
		/// </summary>
		private PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode _serverProject = null;
		private System.ComponentModel.IContainer components;
        private CheckBox chkServerProjectName;
		private EditControl txtServerProjectName;
		private Seperator sepServerProject;
		private EditControl txtComputerName;
		private Seperator sepRegistedServerProjects;
		private ListView lvwRegistedServerProjects;
		private ColumnHeader columnName;
		private ColumnHeader columnPath;
        private ColumnHeader columnProjectType;
        private ColumnHeader columnVersion;
		private Label lblServerProjectName;
		private Label lblComputerName;
		

		public ServerProject()
		{
			InitializeComponent();

            // Indexes follow the AddRange order in InitializeComponent (name, version, type,
            // path). Each header takes text looked up under the same key that FillServerProjects
            // gives the matching sub-item.
            lvwRegistedServerProjects.Columns[0].Text = GetText("columnName");
            lvwRegistedServerProjects.Columns[1].Text = GetText("columnVersion");
            lvwRegistedServerProjects.Columns[2].Text = GetText("columnProjectType");
            lvwRegistedServerProjects.Columns[3].Text = GetText("columnPath");

			// These list handlers stay attached for the control's lifetime, unlike the edit
			// handlers that DataSource attaches and detaches.
			CreateEvents();
		}

		/// <summary>
		/// Detaches both sets of handlers when disposing is true.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing) 
			{
				DeleteEvents();
			}
		}
		#region Events create & delete
		private void CreateEvents()
		{
			// registration of events
			lvwRegistedServerProjects.ItemCheck += new ItemCheckEventHandler(lvwRegistedServerProjects_ItemCheck);
			lvwRegistedServerProjects.ColumnClick += new ColumnClickEventHandler(lvwRegistedServerProjects_ColumnClick);
			lvwRegistedServerProjects.SelectedIndexChanged += new EventHandler(lvwRegistedServerProjects_SelectedIndexChanged);
			
		}

		private void DeleteEvents()
		{
			// Remove control events
			lvwRegistedServerProjects.ItemCheck -= new ItemCheckEventHandler(lvwRegistedServerProjects_ItemCheck);
			lvwRegistedServerProjects.ColumnClick -= new ColumnClickEventHandler(lvwRegistedServerProjects_ColumnClick);
			lvwRegistedServerProjects.SelectedIndexChanged -= new EventHandler(lvwRegistedServerProjects_SelectedIndexChanged);
			DeleteGridRefreshEvents();
		}
		#endregion

		#region IPropertyDialog
		/// <summary>
		/// Each recognised name disables its controls; other names are ignored.
		/// EnableDisableControls sets Enabled again on the two text boxes and the list, so a later
		/// DataSource assignment or checkbox toggle overrides this for them.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{

			foreach (string controlname in disableControls)
			{
				switch (controlname)
				{
					case "ComputerName":
					{
						this.txtComputerName.Enabled = false;
						break;
					}
					case "ServerProjectName":
					{
						chkServerProjectName.Enabled = false;
						this.txtServerProjectName.Enabled = false;
						break;
					}
					case "RegistedServerProjects":
					{
						lvwRegistedServerProjects.Enabled = false;
						break;
					}
				}
			}
		}

	/// <summary>
	/// Hides the controls for each recognised name; other names are ignored, and labels and
	/// separators stay visible.
	/// </summary>
	internal void SetControlsInvisible(string[] disableControls)
    {
    
      foreach (string controlname in disableControls)
      {
        switch (controlname)
        {
          case "ComputerName":
          {
            this.txtComputerName.Visible=false;
            break;
          }
          case "ServerProjectName":
          {
            chkServerProjectName.Visible=false;
            this.txtServerProjectName.Visible=false;
            break;
          }
          case "RegistedServerProjects":
          {
            lvwRegistedServerProjects.Visible=false;
            break;
          }
        }
      }
    }


		#region IPropertyDialog Interface implementation
		public string Caption
		{
			get
			{
				return GetText("grpStandard");
			}
		}

		public object DataSource
		{
			set
			{
				// A value of any other type leaves this null, and the controls keep their previous
				// contents with the edit handlers detached.
				_serverProject = value as ServerProjectConfigurationNode;
				// Detached while the controls are filled so the assignments below don't write back
				// into the node.
				DeleteGridRefreshEvents();
				if (_serverProject != null)
				{
					FillServerProjects();
					// A non-empty computer name marks a hand-entered project. Otherwise the list
					// item whose text equals ProjectName is checked, and with no match nothing is
					// checked.
					if (_serverProject.ComputerName != null && _serverProject.ComputerName.Length > 0)
					{
						txtComputerName.Value = _serverProject.ComputerName;
						txtServerProjectName.Value = _serverProject.ProjectName;
						chkServerProjectName.Checked = true;
					}
					else
					{
						txtComputerName.Value = "";
						txtServerProjectName.Value = "";
						chkServerProjectName.Checked = false;
						SelectServerProject(Convert.ToString(_serverProject.ProjectName));
					}
					// Called directly because CheckBoxChanged is not attached yet.
					EnableDisableControls(chkServerProjectName.Checked);
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if (_serverProject != null)
			{
				_serverProject.ApplyChanges();
			}
			
		}
		#endregion 
		#endregion

		private void CreateGridRefreshEvents()
		{
			txtComputerName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtServerProjectName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			chkServerProjectName.CheckedChanged += new EventHandler(CheckBoxChanged);
			lvwRegistedServerProjects.ItemChecked += new ItemCheckedEventHandler(ServerChanged);
		}
		/// <summary>
		/// Removing an unattached handler does nothing, so this can run on the first DataSource
		/// assignment before any handlers were added.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			txtComputerName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtServerProjectName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			chkServerProjectName.CheckedChanged -= new EventHandler(CheckBoxChanged);
			lvwRegistedServerProjects.ItemChecked -= new ItemCheckedEventHandler(ServerChanged);
		}

		/// <summary>
		/// Only switches which side is editable; the node is written by the text box and list
		/// handlers.
		/// </summary>
		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox control = sender as CheckBox;
			if (control != null)
			{
				if (control == chkServerProjectName)
				{
					EnableDisableControls(chkServerProjectName.Checked);
				}
			}
		}
		/// <summary>
		/// Copies each new value straight into the node, which SaveData then applies.
		/// </summary>
		private void TextBoxChanged(object sender ,ValueChangedEventArgs e)
		{
			EditControl control = sender as EditControl;
			if (control != null)
			{
				if (control == txtComputerName)
				{
					_serverProject.ComputerName = (String)control.Value;
					return;
				}
				if (control == txtServerProjectName)
				{
					_serverProject.ProjectName = (String)control.Value;
					return;
				}
			}
		}

		/// <summary>
		/// Acts only when the list has focus, so checks set from code, such as SelectServerProject,
		/// leave the node alone.
		/// </summary>
		private void ServerChanged(object sender, ItemCheckedEventArgs e)
		{
			if (lvwRegistedServerProjects.Focused == true)
			{
				// When a click moves the check, ItemCheck first unchecks the old item, which
				// passes through the else branch. The new item's check arrives afterwards, so the
				// node ends with an empty computer name and the new item's name.
				if (e.Item.Checked == true)
				{
					_serverProject.ComputerName = "";
					_serverProject.ProjectName = GetSelectedServerProject();
				}
				else
				{
					_serverProject.ComputerName = Convert.ToString(txtComputerName.Value);
					_serverProject.ProjectName = Convert.ToString(txtServerProjectName.Value);
				}
			}
		}

		private void FillServerProjects()
		{
			// Cleared first so repeated DataSource assignments don't duplicate rows.
			lvwRegistedServerProjects.Items.Clear();

			Filter filter = new Filter();
			// Only server projects registered for version "7.3" are listed. Each row has the name
			// as item text, then version, converted type and path as sub-items named after their
			// column keys.
			filter.ProjectType = ProjectTypes.ServerProject;
			filter.MelveLorVersion = "7.3";
			List<ProjectInfo> serverprojects = RaldeRenInfoHelper.RaldeRenInfo.GetRegisteredProjects(filter);
			if (serverprojects != null)
			{
				foreach (ProjectInfo projectinfo in serverprojects)
				{
					ListViewItem lvItem = lvwRegistedServerProjects.Items.Add(projectinfo.Name);
					ListViewItem.ListViewSubItem lvSubItem = null;
					lvSubItem = new ListViewItem.ListViewSubItem(lvItem, projectinfo.MelveLorVersion);
                    lvSubItem.Name = "columnVersion";
					lvItem.SubItems.Add(lvSubItem);
					lvSubItem = new ListViewItem.ListViewSubItem(lvItem,ProjectTypesConverter.ChangeType(projectinfo.ProjectType));
                    lvSubItem.Name = "columnProjectType";
					lvItem.SubItems.Add(lvSubItem);
					lvSubItem = new ListViewItem.ListViewSubItem(lvItem, projectinfo.Path);
                    lvSubItem.Name = "columnPath";
					lvItem.SubItems.Add(lvSubItem);
				}
			}
		}

		private void SelectServerProject(String projectname)
		{
			// Checks the first item whose text matches exactly, case included. This passes through
			// the ItemCheck handler, which unchecks any other item.
			foreach (ListViewItem lvItem in lvwRegistedServerProjects.Items)
			{
				if (lvItem != null)
				{
					if (lvItem.Text == projectname)
					{
						lvItem.Checked = true;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Returns the text of the first checked item, or null when none is checked.
		/// </summary>
		private String GetSelectedServerProject()
		{
			String name = null;

			foreach (ListViewItem lvItem in lvwRegistedServerProjects.Items)
			{
				if (lvItem != null)
				{
					if (lvItem.Checked == true)
					{
						name = lvItem.Text;
						break;
					}
				}
			}

			return name;
		}

		protected override void OnLeave(EventArgs e)
		{
			// Switching away from the page applies pending edits without an explicit save.
			SaveData();
			base.OnLeave(e);
		}


		private void lvwRegistedServerProjects_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// Detached during the loop because unchecking other items raises ItemCheck again. For
			// example, with A checked and B clicked, the loop unchecks A and B then becomes
			// checked.
			lvwRegistedServerProjects.ItemCheck -= new ItemCheckEventHandler(lvwRegistedServerProjects_ItemCheck);
			// Forcing an already checked item to stay checked stops a click from clearing it, so
			// exactly one item stays checked once any is.
			if (e.CurrentValue == CheckState.Checked)
			{
				e.NewValue = CheckState.Checked;
			}

			foreach (ListViewItem lvItem in ((ListView)sender).Items)
			{
				if (lvItem != null)
				{
					if (lvItem.Index != e.Index)
					{
						if ((lvItem.Index != -1) && (lvItem.Checked == true))
						{
							lvItem.Checked = false;
						}	
					}
				}
			}
			lvwRegistedServerProjects.ItemCheck += new ItemCheckEventHandler(lvwRegistedServerProjects_ItemCheck);
		}

		private void lvwRegistedServerProjects_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			TryToSortListview(e.Column);
		}

		private void lvwRegistedServerProjects_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ((lvwRegistedServerProjects.SelectedItems != null) && (lvwRegistedServerProjects.SelectedItems.Count > 0))
			{
                ListViewItem lvItem = lvwRegistedServerProjects.SelectedItems[0];
				if (lvItem != null)
				{
					if (lvItem.SubItems != null)
					{
						// Highlighting a row only pre-fills the hand-entry name; the node keeps
						// the checked project until the name is edited by hand.
						txtServerProjectName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
						txtServerProjectName.Value = lvItem.SubItems[0].Text;
						// Re-attached only when a node is set, matching the rule that edit
						// handlers run only with a node.
						if (_serverProject != null)
						{
							txtServerProjectName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
						}
					}
				}

			}
		}

		private void TryToSortListview(int column)
		{
			// Each header click flips the order. Without a custom sorter, ListView.Sort orders
			// items by their text, which is the project name.
			if (lvwRegistedServerProjects.Sorting == SortOrder.Ascending)
			{
				lvwRegistedServerProjects.Sorting = SortOrder.Descending;
			}
			else 
			{
				lvwRegistedServerProjects.Sorting = SortOrder.Ascending;
			}
			lvwRegistedServerProjects.Sort();			
		}

		private void EnableDisableControls(Boolean registredproject)
		{
			// True (checkbox set) enables the two text boxes and disables the list; false does the
			// reverse, so only one mode is editable at a time.
			if (registredproject == true)
			{
				txtComputerName.Enabled = true;
				txtServerProjectName.Enabled = true;
				lvwRegistedServerProjects.Enabled = false;
			}
			else
			{
				txtComputerName.Enabled = false;
				txtServerProjectName.Enabled = false;
				lvwRegistedServerProjects.Enabled = true;
			}
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.chkServerProjectName = new System.Windows.Forms.CheckBox();
			this.txtServerProjectName = new EditControl();
			this.txtComputerName = new EditControl();
			this.lvwRegistedServerProjects = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnVersion = new System.Windows.Forms.ColumnHeader();
			this.columnProjectType = new System.Windows.Forms.ColumnHeader();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.lblServerProjectName = new System.Windows.Forms.Label();
			this.lblComputerName = new System.Windows.Forms.Label();
			this.sepRegistedServerProjects = new Seperator();
			this.sepServerProject = new Seperator();
			((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkServerProjectName
			// 
			this.chkServerProjectName.AutoSize = true;
			this.chkServerProjectName.Location = new System.Drawing.Point(126, 34);
			this.chkServerProjectName.Name = "chkServerProjectName";
			this.chkServerProjectName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.chkServerProjectName.Size = new System.Drawing.Size(15, 14);
			this.chkServerProjectName.TabIndex = 2;
			this.chkServerProjectName.UseVisualStyleBackColor = true;
			// 
			// txtServerProjectName
			// 
			this.txtServerProjectName.LimitMax = 255D;
			this.txtServerProjectName.Location = new System.Drawing.Point(147, 31);
			this.txtServerProjectName.Name = "txtServerProjectName";
			this.txtServerProjectName.Size = new System.Drawing.Size(225, 20);
			this.txtServerProjectName.TabIndex = 3;
			this.txtServerProjectName.Text = "txtServerProjectName";
			// 
			// txtComputerName
			// 
			this.txtComputerName.LimitMax = 255D;
			this.txtComputerName.Location = new System.Drawing.Point(390, 31);
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new System.Drawing.Size(225, 20);
			this.txtComputerName.TabIndex = 5;
			this.txtComputerName.Text = "txtComputerName";
			// 
			// lvwRegistedServerProjects
			// 
			this.lvwRegistedServerProjects.CheckBoxes = true;
			this.lvwRegistedServerProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnVersion,
            this.columnProjectType,
            this.columnPath});
			this.lvwRegistedServerProjects.Location = new System.Drawing.Point(126, 76);
			this.lvwRegistedServerProjects.MultiSelect = false;
			this.lvwRegistedServerProjects.Name = "lvwRegistedServerProjects";
			this.lvwRegistedServerProjects.Size = new System.Drawing.Size(489, 131);
			this.lvwRegistedServerProjects.TabIndex = 7;
			this.lvwRegistedServerProjects.UseCompatibleStateImageBehavior = false;
			this.lvwRegistedServerProjects.View = System.Windows.Forms.View.Details;
			// 
			// columnName
			// 
			this.columnName.Text = "_name";
			this.columnName.Width = 100;
			// 
			// columnVersion
			// 
			this.columnVersion.Text = "Version";
			this.columnVersion.Width = 50;
			// 
			// columnProjectType
			// 
			this.columnProjectType.Text = "ProjektType";
			this.columnProjectType.Width = 72;
			// 
			// columnPath
			// 
			this.columnPath.Text = "_Path";
			this.columnPath.Width = 263;
			// 
			// lblServerProjectName
			// 
			this.lblServerProjectName.Location = new System.Drawing.Point(144, 14);
			this.lblServerProjectName.Name = "lblServerProjectName";
			this.lblServerProjectName.Size = new System.Drawing.Size(228, 17);
			this.lblServerProjectName.TabIndex = 1;
			this.lblServerProjectName.Text = "_Server Projectname";
			this.lblServerProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblComputerName
			// 
			this.lblComputerName.Location = new System.Drawing.Point(387, 14);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new System.Drawing.Size(228, 17);
			this.lblComputerName.TabIndex = 4;
			this.lblComputerName.Text = "_Computername/IP-Adresse";
			this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// sepRegistedServerProjects
			// 
			this.sepRegistedServerProjects.Text = "_Registrierte Server Projekte";
			this.sepRegistedServerProjects.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.sepRegistedServerProjects.Location = new System.Drawing.Point(3, 60);
			this.sepRegistedServerProjects.Name = "sepRegistedServerProjects";
			this.sepRegistedServerProjects.Size = new System.Drawing.Size(612, 13);
			this.sepRegistedServerProjects.TabIndex = 6;
			this.sepRegistedServerProjects.TabStop = false;
			// 
			// sepServerProject
			// 
			this.sepServerProject.Text = "_Nicht registrierte Server Projekt";
			this.sepServerProject.Location = new System.Drawing.Point(3, 1);
			this.sepServerProject.Name = "sepServerProject";
			this.sepServerProject.Size = new System.Drawing.Size(612, 13);
			this.sepServerProject.TabIndex = 0;
			this.sepServerProject.TabStop = false;
			// 
			// ServerProject
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblComputerName);
			this.Controls.Add(this.lblServerProjectName);
			this.Controls.Add(this.lvwRegistedServerProjects);
			this.Controls.Add(this.sepRegistedServerProjects);
			this.Controls.Add(this.txtComputerName);
			this.Controls.Add(this.sepServerProject);
			this.Controls.Add(this.txtServerProjectName);
			this.Controls.Add(this.chkServerProjectName);
			this.Name = "ServerProject";
			this.Size = new System.Drawing.Size(619, 208);
			((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		#endregion
	}
}
