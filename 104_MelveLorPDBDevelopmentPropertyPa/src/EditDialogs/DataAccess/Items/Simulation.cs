/*
 * Lets the user pick the simulation function of a data access item from a drop-down. The list is
 * filled with the enumeration values defined for the SimulationFunction entry in the item's
 * configuration. Setting DataSource stores the item and fills the list. SaveData, which also runs
 * when focus leaves the control, writes the chosen function into the item's data row and applies
 * the changes.
 */
using System;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;




namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    public partial class  Simulation : PropertyDialogBase, IPropertyDialog
    {

        #region Member-Variables
        /// <summary>
        /// Item being edited. FillSimulationFunctions reads its configuration, so the list is
        /// filled only after DataSource has set a non-null item.
        /// </summary>
        DataAccessItemRowObject _item;
        #endregion

        #region Constructor
        public Simulation()
        {
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }
        #endregion

        #region Create-/Delete-/DisposeObjects
        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion

        #region Properties
        public string Caption
        {
            get
            {
                return GetMyText("grpSimulation");
            }
        }

        public object DataSource
        {
            set
            {
                // A value that is not a DataAccessItemRowObject leaves _item null and the
                // drop-down as it was.
                _item = value as DataAccessItemRowObject;
                if (_item != null)
                {
                    InitMe();
                }
            }
        }

        public void SaveData()
        {
            if (_item != null)
            {
                // The chosen function goes into the item's SimulationFunction column before the
                // changes are applied; with nothing chosen the stored function stays.
                if (cboSimulationFunction.SelectedIndex >= 0)
                {
                    _item.DataRow["SimulationFunction"] = ComboBoxItemInt32.GetComboBoxValue(cboSimulationFunction);
                    _item.DataRowHasChanged();
                }
                _item.ApplyChanges();
            }
        }
        #endregion




        #region ControlsMethods
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string _ctrlName in disableControls)
            {
                // SimulationFunction disables the drop-down. SimulationParameter is recognised but
                // changes nothing, and other names are ignored.
                switch (_ctrlName)
                {
                    case "SimulationFunction":
                        this.cboSimulationFunction.Enabled = false;
                        break;
                    case "SimulationParameter":
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string _ctrlName in InvisibleControls)
            {
                switch (_ctrlName)
                {
                    // Same names as SetControlsDisabled; only SimulationFunction has an effect,
                    // hiding the drop-down.
                    case "SimulationFunction":
                        this.cboSimulationFunction.Visible = false;
                        break;
                    case "SimulationParameter":
                        break;
                }
            }
        }

        #endregion

        void InitTagProperties()
        {
        }

        void InitMe()
        {
            FillSimulationFunctions();
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        void FillSimulationFunctions()
        {
            // Runs on every DataSource assignment with a non-null item, using the enumeration
            // values of the configuration's SimulationFunction entry.
            ComboBoxItemInt32.FillComboBoxEnums(cboSimulationFunction, _item.Configuration["SimulationFunction"].EnumerationValues.ToArray());
        }

        void FillSimulationParameters()
        {
            
        }


        protected override void OnLeave(EventArgs e)
        {
            // Leaving the page saves the current selection, so a chosen function is applied
            // without any separate save step.
            SaveData();
            base.OnLeave(e);
        }
    }
}
