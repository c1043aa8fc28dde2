/*
 * Property page that edits the advanced settings of an OPCUAChannelNode. Setting DataSource fills
 * the two combo boxes once from the node's configuration enumerations and copies the node's values
 * into the controls while change handlers are detached. It then attaches the handlers, so later
 * user edits are written straight into the node. The registration-mode combo encodes two node
 * booleans as one of four ENodeDefinition values and maps them in both directions. Edits are
 * committed through ApplyChanges when the page loses focus or SaveData is called.
 */
using System;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    public partial class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null until DataSource receives an OPCUAChannelNode, and the
        /// change handlers write into it.
        /// </summary>
        OPCUAChannelNode _opc;

        #region constructor

        public Extended()
        {
            // InitializeComponent must run first because the later calls and handlers work with
            // the controls it creates.
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        /// <summary>
        /// Left empty: handlers are attached only in the DataSource setter, after the controls have
        /// been loaded from a node.
        /// </summary>
        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        #endregion

        #region disposing

        /// <summary>
        /// Called from Dispose(bool) before base disposal. Handlers are detached only when
        /// disposing is true.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                this.DeleteEvents();
            }
        }

        #endregion

        #region public

        /// <summary>
        /// Recognises only the keys "RepeatInitConnect" and "WriteSingleFieldElements"; any other
        /// string is ignored.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControl in disableControls)
            {
                switch (disableControl)
                {
                    case "RepeatInitConnect": { this.chkRepeatInitConnect.Enabled = false; break; }
                    case "WriteSingleFieldElements": { this.chkWriteSingleFieldElements.Enabled = false; break; }
                }
            }
        }

        /// <summary>
        /// Same keys as SetControlsDisabled, but it hides the controls instead of disabling them.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string disableControl in InvisibleControls)
            {
                switch (disableControl)
                {
                    case "RepeatInitConnect": { this.chkRepeatInitConnect.Visible = false; break; }
                    case "WriteSingleFieldElements": { this.chkWriteSingleFieldElements.Visible = false; break; }
                }
            }
        }

        #endregion

        #region interface IPropertyDialog
        public string Caption { get { return GetMyText("grpExtended"); } }

        public object DataSource
        {
            set
            {
                // A value that is not an OPCUAChannelNode becomes null; handlers are then detached
                // and the controls keep their previous contents.
                _opc = value as OPCUAChannelNode;
                // Detaching before the controls are assigned keeps CheckedChanged and
                // SelectedIndexChanged from writing the loaded values back into the node. It also
                // stops handlers from stacking when DataSource is set more than once.
                this.DeleteGridRefreshEvents();
                if (_opc != null)
                {
                    // The combos must be filled before SelectedIndex is set, because the index is
                    // looked up among their items.
                    this.InitMe();

                    cboAccessStruct.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessStruct, _opc.StructureAccess);

                    this.chkIgnorBadQualityValues.Checked = _opc.IgnoreBadQualityValues;
                    this.chkRepeatInitConnect.Checked = _opc.RetryConnectingAfterInitialization;
                    this.chkWriteSingleFieldElements.Checked = _opc.SingleAccessToFieldElements;
                    this.chkValueChangeByTimeStamp.Checked = _opc.ValueChangeByTimeStamp;
                    this.chkSingleAccessFieldElementsWithIndexRange.Checked = _opc.SingleAccessFieldElementsWithIndexRange;

                    // The two booleans map to combo values as follows: false/false gives
                    // NodeDefinitionFromOPCUAServer, false/true gives NodeDefinitionFromFC,
                    // true/false gives
                    // NodeDefinitionFromOPCUAServerDontUseRegisterNodesOnCreateMonItems, and
                    // true/true gives NodeDefinitionFromFCDontUseRegisterNodesOnCreateMonItems.
                    // This mirrors the decoding in ComboBoxChanged.
                    if (!_opc.OnCreateMonitorItemsDoNotUseRegisterNodes && !_opc.OnReadingWritingVariablesUseNodeId)
                    {
                        cboOPCUANodesRegistrationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboOPCUANodesRegistrationMode, (int)ENodeDefinition.NodeDefinitionFromOPCUAServer);
                    }
                    else if (!_opc.OnCreateMonitorItemsDoNotUseRegisterNodes && _opc.OnReadingWritingVariablesUseNodeId)
                    {
                        cboOPCUANodesRegistrationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboOPCUANodesRegistrationMode, (int)ENodeDefinition.NodeDefinitionFromFC);
                    }
                    else if (_opc.OnCreateMonitorItemsDoNotUseRegisterNodes && !_opc.OnReadingWritingVariablesUseNodeId)
                    {
                        cboOPCUANodesRegistrationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboOPCUANodesRegistrationMode, (int)ENodeDefinition.NodeDefinitionFromOPCUAServerDontUseRegisterNodesOnCreateMonItems);
                    }
                    else if (_opc.OnCreateMonitorItemsDoNotUseRegisterNodes && _opc.OnReadingWritingVariablesUseNodeId)
                    {
                        cboOPCUANodesRegistrationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboOPCUANodesRegistrationMode, (int)ENodeDefinition.NodeDefinitionFromFCDontUseRegisterNodesOnCreateMonItems);
                    }
                    // Attached only now, so that from here on each user change updates _opc.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            // With no node bound, there is nothing to apply.
            if (_opc != null)
            {
                _opc.ApplyChanges();
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Parameter initialisieren
        /// </summary>
        private void InitTagProperties()
        {
        }

        /// <summary>
        /// Variablen initialisieren
        /// </summary>
        private void InitMe()
        {
            this.FillAccessStruct();
            this.FillOPCUANodesRegistrationMode();
        }

        /// <summary>
        /// text aus grid holen
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            return GetText(name);
        }

        #region cbos - fill

        // ---------------------------------------------

        private void FillAccessStruct()
        {
            // Items are filled only while the list is empty, so a later DataSource keeps the items
            // loaded for the first node.
            if (cboAccessStruct.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboAccessStruct, _opc.Configuration["StructureAccess"].EnumerationValues.ToArray());
            }
        }

        private void FillOPCUANodesRegistrationMode()
        {
            if (cboOPCUANodesRegistrationMode.Items.Count == 0)
            {
                // The registration-mode items come from the enumeration values of the node's
                // "OnCreateMonitorItemsDoNotUseRegisterNodes" configuration entry.
                ComboBoxItemInt32.FillComboBoxEnums(cboOPCUANodesRegistrationMode, _opc.Configuration["OnCreateMonitorItemsDoNotUseRegisterNodes"].EnumerationValues.ToArray());
            }
        }

        #endregion

        #region events

        protected override void OnLeave(EventArgs e)
        {
            // Changes are applied before the base class raises Leave.
            this.SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            chkRepeatInitConnect.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkWriteSingleFieldElements.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            chkIgnorBadQualityValues.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkValueChangeByTimeStamp.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkSingleAccessFieldElementsWithIndexRange.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

            cboAccessStruct.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboOPCUANodesRegistrationMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
        }

        /// <summary>
        /// Removal uses new delegate instances; this works because delegates with the same target
        /// and method compare equal. Removing a handler that is not subscribed has no effect, so
        /// this can run repeatedly.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            chkRepeatInitConnect.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkWriteSingleFieldElements.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            chkIgnorBadQualityValues.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkValueChangeByTimeStamp.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkSingleAccessFieldElementsWithIndexRange.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

            cboAccessStruct.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboOPCUANodesRegistrationMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
        }

        /// <summary>
        /// Copies the Checked state of whichever checkbox fired into the matching node property,
        /// then stops at the first match.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox == chkRepeatInitConnect)
                {
                    _opc.RetryConnectingAfterInitialization = checkbox.Checked;
                    return;
                }
                if (checkbox == chkWriteSingleFieldElements)
                {
                    _opc.SingleAccessToFieldElements = checkbox.Checked;
                    return;
                }
                if (checkbox == chkIgnorBadQualityValues)
                {
                    _opc.IgnoreBadQualityValues = checkbox.Checked;
                    return;
                }
                if (checkbox == chkValueChangeByTimeStamp)
                {
                    _opc.ValueChangeByTimeStamp = checkbox.Checked;
                    return;
                }
                if (checkbox == chkSingleAccessFieldElementsWithIndexRange)
                {
                    _opc.SingleAccessFieldElementsWithIndexRange = checkbox.Checked;
                    return;
                }
            }
        }


        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            if (combobox != null)
            {
                if (combobox == cboAccessStruct)
                {
                    // The selected item's integer value is stored as StructureAccess.
                    _opc.StructureAccess = ComboBoxItemInt32.GetComboBoxValue(combobox);
                    return;
                }
                if (combobox == cboOPCUANodesRegistrationMode)
                {
                    // Decodes the selected value into the two node booleans. For example,
                    // NodeDefinitionFromFCDontUseRegisterNodesOnCreateMonItems sets
                    // OnCreateMonitorItemsDoNotUseRegisterNodes to true and
                    // OnReadingWritingVariablesUseNodeId to true. A value matching none of the
                    // four cases leaves the node unchanged.
                    int val = ComboBoxItemInt32.GetComboBoxValue(combobox);
                    if (val == (int)ENodeDefinition.NodeDefinitionFromFC)
                    {
                        _opc.OnCreateMonitorItemsDoNotUseRegisterNodes = false;
                        _opc.OnReadingWritingVariablesUseNodeId = true;
                        return;
                    }
                    if (val == (int)ENodeDefinition.NodeDefinitionFromFCDontUseRegisterNodesOnCreateMonItems)
                    {
                        _opc.OnCreateMonitorItemsDoNotUseRegisterNodes = true;
                        _opc.OnReadingWritingVariablesUseNodeId = true;
                        return;
                    }
                    if (val == (int)ENodeDefinition.NodeDefinitionFromOPCUAServer)
                    {
                        _opc.OnCreateMonitorItemsDoNotUseRegisterNodes = false;
                        _opc.OnReadingWritingVariablesUseNodeId = false;
                        return;
                    }
                    if (val == (int)ENodeDefinition.NodeDefinitionFromOPCUAServerDontUseRegisterNodesOnCreateMonItems)
                    {
                        _opc.OnCreateMonitorItemsDoNotUseRegisterNodes = true;
                        _opc.OnReadingWritingVariablesUseNodeId = false;
                        return;
                    }
                }
            }
        }

        #endregion

        #endregion

    }
}
