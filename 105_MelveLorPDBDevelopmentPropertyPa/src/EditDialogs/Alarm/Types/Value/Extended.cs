/*
 * Presents four drop-down lists for the modes of a value alarm type node and writes each user
 * selection back into that node. Setting DataSource detaches the change handlers, fills any empty
 * list from the node's configuration enumerations, selects the node's current values and only then
 * reattaches the handlers. Each later selection change copies the chosen integer into the matching
 * node property. Leaving the control, or calling SaveData directly, calls ApplyChanges on the
 * node.
 */
using System;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value
{
    public partial class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited; it is null when DataSource received anything that is not a
        /// ValueAlarmTypeNode, and the change handlers are attached only while it is non-null.
        /// </summary>
        private ValueAlarmTypeNode _alarmNode;
        public Extended()
        {
            InitializeComponent();
            CreateEvents();

            InitTagProperties();
        }

        /// <summary>
        /// When disposing, removes the selection handlers from the four combo boxes.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #region General Functions

        private void CreateEvents()
        {
        }


        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "Name":
                        break;
                    case "Comment":
                        break;
                    default:
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "Name":
                        break;
                    case "Comment":
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Language dependet InitProperties

        private void InitTagProperties()
        {

        }

        #endregion


        #region General Functions

        /// <summary>
        /// Each fill is skipped once its list already has items, so setting DataSource again does
        /// not duplicate entries. Requires _alarmNode to be non-null.
        /// </summary>
        private void InitMe()
        {
            FillParameter2Mode();
            FillParameter1Mode();
            FillVarAcknowledgeMode();
            FillVarStateMode();
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// Entries come from the "ItmAckMode" configuration enumeration of the node set at that
        /// time; later nodes reuse the entries already loaded.
        /// </summary>
        private void FillVarAcknowledgeMode()
        {
            if (cboAcknowledgeItemMode.Items.Count == 0)
                ComboBoxItemInt32.FillComboBoxEnums(cboAcknowledgeItemMode, _alarmNode.Configuration["ItmAckMode"].EnumerationValues.ToArray());

        }
        private void FillVarStateMode()
        {
            if (cboStateItemMode.Items.Count == 0)
                ComboBoxItemInt32.FillComboBoxEnums(cboStateItemMode, _alarmNode.Configuration["ItmStMode"].EnumerationValues.ToArray());
        }
        private void FillParameter2Mode()
        {
            if (cboP2Mode.Items.Count == 0)
                ComboBoxItemInt32.FillComboBoxEnums(cboP2Mode, _alarmNode.Configuration["P2Mode"].EnumerationValues.ToArray());

        }
        private void FillParameter1Mode()
        {
            if (cboP1Mode.Items.Count == 0)
                ComboBoxItemInt32.FillComboBoxEnums(cboP1Mode, _alarmNode.Configuration["P1Mode"].EnumerationValues.ToArray());

        }
        #endregion

        #region IPropertyDialog-Member

        public string Caption
        {
            get
            {
                // The caption is looked up through GetText under the key "grpExtended".
                return GetMyText("grpExtended");
            }
        }


        public object DataSource
        {
            set
            {
                // A value of another type becomes null, which leaves the lists untouched and the
                // handlers detached.
                _alarmNode = value as ValueAlarmTypeNode;
                // Handlers are removed before selecting, so that setting SelectedIndex below does
                // not fire ComboBoxChanged and write the node's own values back into it.
                DeleteGridRefreshEvents();
                if (_alarmNode != null)
                {
                    InitMe();
                    int index;

                    // GetComboBoxValue yields -1 when the node's value is not among the list
                    // items; the list then keeps whatever selection it already had.
                    index = ComboBoxItemInt32.GetComboBoxValue(cboP2Mode, _alarmNode.Parameter2Mode);
                    if (index > -1)
                        cboP2Mode.SelectedIndex = index;

                    index = ComboBoxItemInt32.GetComboBoxValue(cboAcknowledgeItemMode, _alarmNode.ItemAckMode);
                    if (index > -1)
                        cboAcknowledgeItemMode.SelectedIndex = index;

                    index = ComboBoxItemInt32.GetComboBoxValue(cboStateItemMode, _alarmNode.ItemStMode);
                    if (index > -1)
                        cboStateItemMode.SelectedIndex = index;

                    index = ComboBoxItemInt32.GetComboBoxValue(cboP1Mode, _alarmNode.Parameter1Mode);
                    if (index > -1)
                        cboP1Mode.SelectedIndex = index;

                    // Handlers are attached only after all four selections are set, so from here
                    // on only user changes reach the node.
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {

            if (_alarmNode != null)
            {
                _alarmNode.ApplyChanges();
            }
        }

        /// <summary>
        /// SaveData runs before base.OnLeave raises the Leave event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion


        /// <summary>
        /// Each call adds another subscription. DataSource always removes the handlers first, so
        /// each combo box holds at most one.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            cboP2Mode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            cboP1Mode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            cboAcknowledgeItemMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            cboStateItemMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
        }
        /// <summary>
        /// Removing a handler that is not attached does nothing, so this is also called before the
        /// first CreateGridRefreshEvents.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            cboP2Mode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            cboP1Mode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            cboAcknowledgeItemMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            cboStateItemMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
        }


        /// <summary>
        /// Matches the sender against the four combo boxes and stores its selected integer value in
        /// the corresponding node property, returning after the first match. Senders that are not
        /// one of these combo boxes are ignored.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cboxChange = sender as ComboBox;

            if (cboxChange != null)
            {
                if (cboxChange.Equals(cboP2Mode))
                {
                    _alarmNode.Parameter2Mode = ComboBoxItemInt32.GetComboBoxValue(cboxChange);
                    return;
                }
                if (cboxChange.Equals(cboP1Mode))
                {
                    _alarmNode.Parameter1Mode = ComboBoxItemInt32.GetComboBoxValue(cboxChange);
                    return;
                }

                if (cboxChange.Equals(cboAcknowledgeItemMode))
                {
                    _alarmNode.ItemAckMode = ComboBoxItemInt32.GetComboBoxValue(cboxChange);
                    return;
                }
                if (cboxChange.Equals(cboStateItemMode))
                {
                    _alarmNode.ItemStMode = ComboBoxItemInt32.GetComboBoxValue(cboxChange);
                    return;
                }
            }
        }
    }
}
