/*
 * Edits a recipe system configuration node with two radio buttons for the file format and a
 * sort-mode drop-down. Setting DataSource detaches the change handlers, loads the node's values
 * into the controls and then reattaches the handlers, so the load itself writes nothing back.
 * After that, each control change goes straight into the node. SaveData, which also runs whenever
 * the panel loses focus, calls ApplyChanges on the node.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe
{
    public partial class Configuration : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node under edit; it stays null until DataSource receives a
        /// RecipeSystemConfigurationNode, and the change handlers write into it directly.
        /// </summary>
        private RecipeSystemConfigurationNode _configuration;

        public Configuration()
        {
            InitializeComponent();
            // CreateEvents attaches nothing, so the change handlers exist only once DataSource has
            // loaded a node.
            CreateEvents();
        }
        private void CreateEvents()
        {
        }
        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }
        /// <summary>
        /// Called from Dispose in the designer part before the base dispose; handlers are detached
        /// only when disposing is true.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Each entry is matched against the keys "yyy" and "zzz"; unknown entries are ignored,
            // and nothing here enables a control again.
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "yyy":
                        rdbSQL.Enabled = false;
                        break;
                    case "zzz":
                        rdbXml.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same keys as SetControlsDisabled but hides the radio button instead; nothing
        /// here shows it again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "yyy":
                        rdbSQL.Visible = false;
                        break;
                    case "zzz":
                        rdbXml.Visible = false;
                        break;
                }
            }
        }
        //################################################################################
        //################################################################################
        // interface 
        //################################################################################
        //################################################################################
        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }
        public object DataSource
        {
            set
            {
                _configuration = value as RecipeSystemConfigurationNode;
                // Removing a handler that is not attached has no effect, so this works on the
                // first call and stops the later CreateGridRefreshEvents from adding a second
                // subscription.
                DeleteGridRefreshEvents();
                if (_configuration != null)
                {
                    FillSortMode();
                    // A FileMode other than SQL or XML leaves both radio buttons as they were.
                    if (_configuration.FileMode == RecipeFileModes.SQL)
                    {
                        rdbSQL.Checked = true;
                    }
                    else if (_configuration.FileMode == RecipeFileModes.XML)
                    {
                        rdbXml.Checked = true;
                    }
                    // The helper turns the SortMode's integer value into the index of the item to
                    // select; the handlers are detached, so this does not write back.
                    cboSortMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSortMode, (int)_configuration.SortMode);
                    CreateGridRefreshEvents();
                }
            }
        }
        public void SaveData()
        {
            if (_configuration != null)
                ((PropertyObjectBase)_configuration).ApplyChanges();
        }
        protected override void OnLeave(EventArgs e)
        {
            // Commits edits each time focus leaves the panel, before the base raises Leave.
            SaveData();
            base.OnLeave(e);
        }
        private string GetMyText(string name)
        {
            return GetText(name);
        }
        private void FillSortMode()
        {
            // Fills only while the list is empty, so loading DataSource again does not duplicate
            // the enumeration values taken from the node's SortMode entry.
            if (cboSortMode.Items.Count == 0)
            {
                MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(cboSortMode, _configuration.Configuration["SortMode"].EnumerationValues.ToArray());
            }
        }
        private void CreateGridRefreshEvents()
        {
            this.rdbSQL.CheckedChanged += new System.EventHandler(this.RadioButtonChanged);
            this.rdbXml.CheckedChanged += new System.EventHandler(this.RadioButtonChanged);
            this.cboSortMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
        }
        private void DeleteGridRefreshEvents()
        {
            this.rdbSQL.CheckedChanged -= new System.EventHandler(this.RadioButtonChanged);
            this.rdbXml.CheckedChanged -= new System.EventHandler(this.RadioButtonChanged);
            this.cboSortMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
        }
        //################################################################################
        //################################################################################
        //################################################################################
        private void RadioButtonChanged(object sender, EventArgs e)
        {
            // Switching the format raises CheckedChanged on both buttons; the state is read fresh
            // each time, so both calls store the same FileMode.
            if (rdbSQL.Checked)
                _configuration.FileMode = RecipeFileModes.SQL;
            else if (rdbXml.Checked)
                _configuration.FileMode = RecipeFileModes.XML;
        }
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox comboBox = sender as ComboBox;
            // Only the sort-mode combo is handled; the selected item's integer value is cast back
            // to SortMode.
            if (comboBox != null && comboBox == this.cboSortMode)
            {
                _configuration.SortMode = (SortMode)MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(comboBox);
            }
        }
    }
}
