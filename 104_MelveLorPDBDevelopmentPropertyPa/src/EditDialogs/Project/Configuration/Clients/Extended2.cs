/*
 * Shows a client configuration node's event-view window and log-file settings as a property page
 * and writes edits straight back to that node. Setting DataSource detaches the change handlers,
 * fills the position list, copies the node's values into the controls and then reattaches the
 * handlers, so loading never writes back. After that, each handled control change updates one node
 * property at once. Leaving the page calls SaveData, which applies the node's changes, and
 * disposal detaches the handlers.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public partial class Extended2 : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Null when DataSource received anything other than a ClientConfigurationNode; the
        /// handlers read it without a check because they are attached only while it is non-null.
        /// </summary>
        private ClientConfigurationNode _client;

        public Extended2()
        {
            InitializeComponent();
            CreateEvents();
            ResizeMe();
        }

        /// <summary>
        /// Called from Dispose; it only detaches handlers when disposing is true, not when run from
        /// a finalizer.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            // CreateEvents attaches nothing, so only the change handlers need removing; removing a
            // handler that was never added does nothing.
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrl in disableControls)
            {
                switch (ctrl)
                {
                    case "Diaplay":
                    case "File":
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrl in InvisibleControls)
            {
                switch (ctrl)
                {
                    case "Diaplay":
                    case "File":
                        break;
                }
            }
        }

        public string Caption
        {
            // Looks up the page title by its resource key.
            get { return GetMyText("grpExtended2"); }
        }

        public object DataSource
        {
            set
            {
                _client = value as ClientConfigurationNode;
                // Detaching first keeps the value assignments below from firing handlers that
                // would write the loaded values back, possibly into the previous node.
                DeleteGridRefreshEvents();
                if (_client != null)
                {
                    // The list must be filled before an index can be selected from the stored
                    // position value.
                    InitMe();
                    cboWindowPosition.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowPosition, _client.EventViewPosition);
                    // The node keeps this flag as a number, so any nonzero value checks the box;
                    // CheckBoxChanged writes 1 or 0 back.
                    chkWindowTopMost.Checked = Convert.ToBoolean(_client.EventViewTopmost);
                    chkDeleteLogFileByStart.Checked = (_client.EventLogClear);
                    txtLogFileName.Value = _client.EventLogFile;
                    // The node holds the size in units 1000 times smaller than shown, so it is
                    // divided here and multiplied again in numLogFileSize_ValueChanged; a stored
                    // 3000 shows as 3.
                    numLogFileSize.Value = (_client.EventLogMaxSize / 1000);
                    chkWindowDeactivate.Checked = (_client.EventViewDisabled);

                    // Reattached only after every control holds the node's values.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Does nothing when no node is bound.
        /// </summary>
        public void SaveData()
        {
            if (_client != null)
            {
                ((PropertyObjectBase)_client).ApplyChanges();
            }
        }

        private void InitMe()
        {
            // Nine entries with values 0 to 8; each value must match what the node stores in
            // EventViewPosition, and each caption comes from a text resource.
            ComboBoxItemInt32.FillComboBoxEnums(
                cboWindowPosition,
                new EnumerationValue[] {
                new EnumerationValue(0, base.GetText("window.Position.Enum.0")),
                new EnumerationValue(1, base.GetText("window.Position.Enum.1")),
                new EnumerationValue(2, base.GetText("window.Position.Enum.2")),
                new EnumerationValue(3, base.GetText("window.Position.Enum.3")),
                new EnumerationValue(4, base.GetText("window.Position.Enum.4")),
                new EnumerationValue(5, base.GetText("window.Position.Enum.5")),
                new EnumerationValue(6, base.GetText("window.Position.Enum.6")),
                new EnumerationValue(7, base.GetText("window.Position.Enum.7")),
                new EnumerationValue(8, base.GetText("window.Position.Enum.8")) });
        }

        private void ResizeMe()
        {
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the page commits all edits made on it.
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Each += here has a matching -= in DeleteGridRefreshEvents; DataSource always detaches
        /// before it attaches, so a handler is never attached twice.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            cboWindowPosition.SelectedIndexChanged += ComboBoxChanged;
            chkWindowTopMost.CheckedChanged += CheckBoxChanged;
            chkDeleteLogFileByStart.CheckedChanged += CheckBoxChanged;
            chkWindowDeactivate.CheckedChanged += CheckBoxChanged;
            txtLogFileName.ValueChanged += TextBoxChanged;
            numLogFileSize.ValueChanged += numLogFileSize_ValueChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            cboWindowPosition.SelectedIndexChanged -= ComboBoxChanged;
            chkWindowTopMost.CheckedChanged -= CheckBoxChanged;
            chkDeleteLogFileByStart.CheckedChanged -= CheckBoxChanged;
            chkWindowDeactivate.CheckedChanged -= CheckBoxChanged;
            txtLogFileName.ValueChanged -= TextBoxChanged;
            numLogFileSize.ValueChanged -= numLogFileSize_ValueChanged;
        }

        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl txtBox = sender as MelveLor.Development.EditControl.EditControl;
            if (txtBox != null)
            {
                // Converts the edit value to a string before storing it as the log file name.
                if (txtBox == txtLogFileName) { _client.EventLogFile = CGlobal.GetStringValue(txtBox.Value); }
            }
        }

        private void numLogFileSize_ValueChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl txtBox = sender as MelveLor.Development.EditControl.EditControl;
            if (txtBox != null)
            {
                // Writes the kB value times 1000, for example 3 becomes 3000; an empty or
                // non-numeric entry becomes 0. The field's upper limit equals Int32.MaxValue, so a
                // large entry is capped at the largest kB value whose product still fits in Int32.
                if (txtBox == numLogFileSize) { _client.EventLogMaxSize = (Math.Min(CGlobal.GetNumericValue(txtBox.Value, 0), Int32.MaxValue / 1000) * 1000); }
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Stores the value of the selected item, not its index.
                if (cboWindowPosition == comboBox) { _client.EventViewPosition = ComboBoxItemInt32.GetComboBoxValue(comboBox); }
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                // Each branch returns after its match, since a sender can equal only one box.
                if (chkBox == chkWindowTopMost) { _client.EventViewTopmost = chkBox.Checked ? 1 : 0; return; }
                if (chkBox == chkWindowDeactivate) { _client.EventViewDisabled = chkBox.Checked; return; }
                if (chkBox == chkDeleteLogFileByStart) { _client.EventLogClear = chkBox.Checked; return; }
            }
        }
    }
}
