/*
 * A modal dialog that lists the registered server projects in a ListView with name, version,
 * project type and path columns, and returns the name of the chosen project. The static ShowDialog
 * creates the form and stores a project name to preselect. The Shown handler then selects the
 * matching row, which the constructor has already filled. Pressing OK, or double-clicking when
 * exactly one row is selected, closes the dialog with OK, and the selected row's text is returned;
 * any other result returns an empty string. Clicking a column header toggles the sort order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelveLor;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Dialogs
{
    /// <summary>
    /// Dialog to select a registered server project.
    /// </summary>
    public class FServerProjects : Form
    {
        #region Instance members

        /// <summary>
        /// Resource key passed to GTH when loading the column headers and the dialog texts.
        /// </summary>
        private const string mcsResourceName = "EditDialogs.Project.Configuration.Dialogs.FServerProjects.Texts";

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Button btnOk;
        private Button btnCancel;
        private Button btnHelp;
        private ListView lvwRegistedServerProjects;
        private ColumnHeader columnName;
        private ColumnHeader columnVersion;
        private ColumnHeader columnProjectType;
        private ColumnHeader columnPath;
        private GroupBox grpServerProjects;
        /// <summary>
        /// Name of the project to preselect; ShowDialog sets it before showing the form, and
        /// frm_Shown reads it.
        /// </summary>
        private string selectedProject = "";
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public FServerProjects()
        {
            InitializeComponent();
            // fill the registered server projects
            FillServerProjects();
            //set column texts
            lvwRegistedServerProjects.Columns[0].Text = GTH.GetMyText(FServerProjects.mcsResourceName, "columnName");
            lvwRegistedServerProjects.Columns[1].Text = GTH.GetMyText(FServerProjects.mcsResourceName, "columnVersion");
            lvwRegistedServerProjects.Columns[2].Text = GTH.GetMyText(FServerProjects.mcsResourceName, "columnProjectType");
            lvwRegistedServerProjects.Columns[3].Text = GTH.GetMyText(FServerProjects.mcsResourceName, "columnPath");
            // set dialog texts
            GTH.LoadDialogTexts(FServerProjects.mcsResourceName, this, true);

            // Handlers are attached last, once the list is filled and the texts are loaded;
            // OnClosing detaches them again.
            AttachEvents();

        }

        #endregion

        #region Destructors

        /// <summary>
        /// Called when [closing].
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            DetachEvents();
            base.OnClosing(e);
        }

        #endregion
        
        #region Instance management
        private void AttachEvents()
        {
            this.lvwRegistedServerProjects.ColumnClick += new ColumnClickEventHandler(lvwRegistedServerProjects_ColumnClick);
            this.lvwRegistedServerProjects.DoubleClick += new EventHandler(lvwRegistedServerProjects_DoubleClick);
        }

        private void DetachEvents()
        {
            this.lvwRegistedServerProjects.ColumnClick -= new ColumnClickEventHandler(lvwRegistedServerProjects_ColumnClick);
            this.lvwRegistedServerProjects.DoubleClick -= new EventHandler(lvwRegistedServerProjects_DoubleClick);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="selectedProject">The selected project.</param>
        /// <returns></returns>
        public static string ShowDialog(string version, string selectedProject = "")
        {
            using(FServerProjects frm = new FServerProjects())
            {
                frm.selectedProject = selectedProject;
                // Preselection runs on Shown, after the constructor has filled the list and the
                // form is visible, so the Focus call inside it can take effect.
                frm.Shown += new EventHandler(frm_Shown);
                DialogResult result = frm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    return frm.GetSelectedServerProject();
                }
                frm.Shown -= new EventHandler(frm_Shown);
            }
            return "";
        }

        /// <summary>
        /// The handler is static and shared, so it recovers the form from sender and does nothing
        /// for any other sender type.
        /// </summary>
        private static void frm_Shown(object sender, EventArgs e)
        {
            FServerProjects sel = sender as FServerProjects;
            if(sel!=null)
            {
                sel.SelectServerProject(sel.selectedProject);
            }
        }

        private void FillServerProjects()
        {
            // fill the registered server projects
            this.lvwRegistedServerProjects.Items.Clear();
            // Restricts the query to projects of type Server whose MelveLorVersion is the fixed
            // string "7.3"; a null result leaves the list empty.
            Filter filter = new Filter();
            filter.ProjectType = ProjectTypes.Server;
            filter.MelveLorVersion = "7.3";
            List<ProjectInfo> registered = RaldeRenInfoHelper.RaldeRenInfo.GetRegisteredProjects(filter);

            if (registered != null)
            {
                foreach (ProjectInfo info in registered)
                {
                    // The name becomes the item text, the first column. The subitems follow in
                    // column order (version, type, path), each named after its column.
                    ListViewItem item = this.lvwRegistedServerProjects.Items.Add(info.Name);
                    ListViewItem.ListViewSubItem subitem = null;
                    subitem = new ListViewItem.ListViewSubItem(item, info.MelveLorVersion);
                    subitem.Name = "columnVersion";
                    item.SubItems.Add(subitem);
                    subitem = new ListViewItem.ListViewSubItem(item, ProjectTypesConverter.ChangeType(info.ProjectType));
                    subitem.Name = "columnProjectType";
                    item.SubItems.Add(subitem);
                    subitem = new ListViewItem.ListViewSubItem(item, info.Path);
                    subitem.Name = "columnPath";
                    item.SubItems.Add(subitem);
                }
            }
        }

        /// <summary>
        /// Selects only the first row whose text matches exactly, using case-sensitive string
        /// equality. A null or empty name leaves the list without a selection.
        /// </summary>
        private void SelectServerProject(string projectname)
        {
            // Find selected project
            if (!string.IsNullOrEmpty(projectname))
            {
                foreach (ListViewItem item in lvwRegistedServerProjects.Items)
                {
                    if (item != null && item.Text == projectname)
                    {
                        item.Selected = true;
                        lvwRegistedServerProjects.Focus();
                        break;
                    }
                }
            }
        }

        private string GetSelectedServerProject()
        {
            string returnValue = null;
            // MultiSelect is false, so at most one row can be selected. Null is returned when no
            // row is selected.
            if (this.lvwRegistedServerProjects.SelectedItems.Count > 0)
            {
                ListViewItem item = this.lvwRegistedServerProjects.SelectedItems[0];
                if (item != null)
                {
                    returnValue = item.Text;
                }
            }
            return returnValue;
        }
        #endregion

        #region Event handling

        private void lvwRegistedServerProjects_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            this.TryToSortListview(e.Column);
        }

        private void lvwRegistedServerProjects_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and ShowDialog then reads the
            // selected row.
            if (this.lvwRegistedServerProjects.SelectedItems.Count == 1)
            {
                DialogResult = DialogResult.OK;
            }
        }
        #endregion

        #region Tool

        /// <summary>
        /// The built-in sort compares item text, so rows are ordered by name whichever header is
        /// clicked. Sorting starts as None, so the first click sets Ascending and each later click
        /// flips the order.
        /// </summary>
        private void TryToSortListview(int column)
        {
            if (this.lvwRegistedServerProjects.Sorting == SortOrder.Ascending)
            {
                this.lvwRegistedServerProjects.Sorting = SortOrder.Descending;
            }
            else
            {
                this.lvwRegistedServerProjects.Sorting = SortOrder.Ascending;
            }
            this.lvwRegistedServerProjects.Sort();
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only when disposing is true; base.Dispose runs
            // in both cases.
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            btnOk = new Button();
            btnCancel = new Button();
            btnHelp = new Button();
            lvwRegistedServerProjects = new ListView();
            columnName = new ColumnHeader();
            columnVersion = new ColumnHeader();
            columnProjectType = new ColumnHeader();
            columnPath = new ColumnHeader();
            grpServerProjects = new GroupBox();
            panel1.SuspendLayout();
            grpServerProjects.SuspendLayout();
            SuspendLayout();
            //
            // panel1
            //
            panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            panel1.Controls.Add(btnOk);
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnHelp);
            panel1.Location = new System.Drawing.Point(565, 401);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(186, 27);
            panel1.TabIndex = 15;
            //
            // btnOk
            //
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(1, 1);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(89, 25);
            btnOk.TabIndex = 0;
            btnOk.Text = "_OK";
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(96, 1);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(89, 25);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "_Cancel";
            //
            // btnHelp
            //
            btnHelp.Location = new System.Drawing.Point(196, 1);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size(89, 25);
            btnHelp.TabIndex = 18;
            btnHelp.Text = "_Hilfe";
            //
            // lvwRegistedServerProjects
            //
            lvwRegistedServerProjects.Columns.AddRange(new ColumnHeader[] { columnName, columnVersion, columnProjectType, columnPath });
            lvwRegistedServerProjects.Dock = DockStyle.Fill;
            lvwRegistedServerProjects.FullRowSelect = true;
            lvwRegistedServerProjects.Location = new System.Drawing.Point(8, 21);
            lvwRegistedServerProjects.MultiSelect = false;
            lvwRegistedServerProjects.Name = "lvwRegistedServerProjects";
            lvwRegistedServerProjects.Size = new System.Drawing.Size(727, 349);
            lvwRegistedServerProjects.TabIndex = 17;
            lvwRegistedServerProjects.UseCompatibleStateImageBehavior = false;
            lvwRegistedServerProjects.View = View.Details;
            //
            // columnName
            //
            columnName.Text = "_name";
            columnName.Width = 100;
            //
            // columnVersion
            //
            columnVersion.Text = "Version";
            columnVersion.Width = 50;
            //
            // columnProjectType
            //
            columnProjectType.Text = "ProjektType";
            columnProjectType.Width = 72;
            //
            // columnPath
            //
            columnPath.Text = "_Path";
            columnPath.Width = 263;
            //
            // grpServerProjects
            //
            grpServerProjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpServerProjects.Controls.Add(lvwRegistedServerProjects);
            grpServerProjects.Location = new System.Drawing.Point(10, 12);
            grpServerProjects.Margin = new Padding(8);
            grpServerProjects.Name = "grpServerProjects";
            grpServerProjects.Padding = new Padding(8);
            grpServerProjects.Size = new System.Drawing.Size(743, 378);
            grpServerProjects.TabIndex = 18;
            grpServerProjects.TabStop = false;
            grpServerProjects.Text = "Regitrierte Projekte";
            //
            // FServerProjects
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(763, 440);
            Controls.Add(grpServerProjects);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FServerProjects";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Server Projekt auswählen";
            panel1.ResumeLayout(false);
            grpServerProjects.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion
    }
}
