/*
 * Shows one project at a time in a DisplayData control and writes it back. OpenProject picks the
 * IData source from the file, DataAccess for .mdb and DataXml otherwise. It reads the categories
 * first and only then replaces the current project through CloseProject. SaveProject applies the
 * changes and reopens the same path. The menu handlers forward to the current DisplayData, whose
 * DataActionTypeChanged event decides which edit commands are enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Main window of the Runtime Configurator: opens a project (an Access project database or an
    /// XML project file), shows its configuration in a DisplayData tree and saves the changes.
    /// </summary>
    partial class FApplication : Form
    {
        const string Caption = "RaldeRen 7.Runtime.Configurator";

        /// <summary>
        /// OpenProject sets these three fields together and CloseProject clears them together;
        /// CloseProject also disposes _data when it implements IDisposable.
        /// </summary>
        IData _data;
        string _projectPath;
        DisplayData _displayData;

        public FApplication()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.Program;
            this.Text = Caption;
            // With no project open no node is selected, so all three edit commands start disabled.
            EnableCommands(DataActionTypes.None);
        }

        #region Event Handlers

        private void OnOpenClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Project files (*.mdb;*.xml)|*.mdb;*.xml|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenProject(dialog.FileName);
                }
            }
        }
        private void OnSaveClick(object sender, EventArgs e)
        {
            SaveProject();
        }
        private void OnExitClick(object sender, EventArgs e)
        {
            Close();
        }
        private void OnNewCategoryClick(object sender, EventArgs e)
        {
            // These handlers rely on _displayData being set, and OpenProject creates it before any
            // event or call enables their menu items.
            _displayData.AddNewCategory();
        }
        private void OnNewElementClick(object sender, EventArgs e)
        {
            _displayData.AddNewElement();
        }
        private void OnDeleteElementClick(object sender, EventArgs e)
        {
            _displayData.DeleteElement();
        }
        private void OnExpandAllClick(object sender, EventArgs e)
        {
            _displayData.ExpandAll();
        }
        private void OnCollapseAllClick(object sender, EventArgs e)
        {
            _displayData.CollapseAll();
        }
        private void OnDataActionTypeChanged(object sender, DataActionTypes dataActionType)
        {
            EnableCommands(dataActionType);
        }
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            CloseProject();
            base.OnFormClosed(e);
        }

        #endregion

        #region methods

        /// <summary>
        /// Opens a project: a .mdb file through DataAccess, any other file as an XML project
        /// through DataXml. A project in the TORTABEX format cannot be edited here; the user is
        /// offered Notepad instead. Returns whether the project was opened.
        /// </summary>
        internal bool OpenProject(string projectPath)
        {
            IData data = null;
            try
            {
                // The comparison ignores case, so ".MDB" also opens through DataAccess, and every
                // other extension is read as XML.
                if (string.Equals(Path.GetExtension(projectPath), ".mdb", StringComparison.OrdinalIgnoreCase))
                {
                    data = new DataAccess(projectPath);
                }
                else
                {
                    // This returns false whether or not the user accepts the offer, and the
                    // project already shown stays open.
                    if (DataTortabex.IsTortabexProjectFile(projectPath))
                    {
                        if (MessageBox.Show(this, DataTortabex.GetNotSupportedFormatText(CultureInfo.CurrentUICulture.LCID), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Process.Start("notepad.exe", "\"" + projectPath + "\"");
                        }
                        return false;
                    }
                    data = new DataXml(projectPath);
                }
                // The categories are read before CloseProject, so a file that fails here leaves
                // the project already shown untouched.
                List<Category> categories = data.GetCategories();

                CloseProject();
                _data = data;
                _projectPath = projectPath;
                _displayData = new DisplayData();
                _displayData.Dock = DockStyle.Fill;
                // The handler is attached before Init, so any DataActionTypeChanged raised while
                // Init fills the tree reaches EnableCommands.
                _displayData.DataActionTypeChanged += new DataActionTypeChangedHandler(OnDataActionTypeChanged);
                this.panelData.Controls.Add(_displayData);
                _displayData.Init(categories);

                this.Text = Caption + " - " + projectPath;
                this.menuSave.Enabled = true;
                this.menuExpandAll.Enabled = true;
                this.menuCollapseAll.Enabled = true;
                return true;
            }
            catch (Exception err)
            {
                // Only a source that has not yet become _data is disposed. A failure after it was
                // assigned leaves it as the current project, and CloseProject disposes it later.
                if (data is IDisposable && data != _data)
                {
                    ((IDisposable)data).Dispose();
                }
                string message = err.Message;
                if (err.InnerException != null)
                {
                    message += Environment.NewLine + err.InnerException.Message;
                }
                MessageBox.Show(this, message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes the changes to the project and opens it again, so that the tree shows the saved
        /// state and the next save starts from it.
        /// </summary>
        internal void SaveProject()
        {
            if (_data != null)
            {
                _data.ApplyChanges();
                // If reopening fails, the error is shown and the previous view and source stay in
                // place.
                OpenProject(_projectPath);
            }
        }

        void CloseProject()
        {
            if (_displayData != null)
            {
                // A new delegate with the same target and method compares equal, so this removes
                // the handler that OpenProject attached.
                _displayData.DataActionTypeChanged -= new DataActionTypeChangedHandler(OnDataActionTypeChanged);
                this.panelData.Controls.Remove(_displayData);
                _displayData.Dispose();
                _displayData = null;
            }
            if (_data is IDisposable)
            {
                ((IDisposable)_data).Dispose();
            }
            _data = null;
            _projectPath = null;
            EnableCommands(DataActionTypes.None);
        }

        /// <summary>
        /// Enables the add and delete commands that the selected node allows.
        /// </summary>
        void EnableCommands(DataActionTypes dataActionType)
        {
            // Each command follows one flag. For example, NewElement | DeleteElement enables New
            // Element and Delete Element and leaves New Category disabled.
            this.menuNewCategory.Enabled = (dataActionType & DataActionTypes.NewCategory) != 0;
            this.menuNewElement.Enabled = (dataActionType & DataActionTypes.NewElement) != 0;
            this.menuDeleteElement.Enabled = (dataActionType & DataActionTypes.DeleteElement) != 0;
        }

        #endregion
    }
}
