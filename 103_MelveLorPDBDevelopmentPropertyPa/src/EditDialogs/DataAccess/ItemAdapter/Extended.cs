/*
 * Lets the user edit the mapping states of an ItemadaptorNode and, for the selected state, which
 * channels it deactivates. Assigning DataSource detaches the grid and list handlers, clears both
 * lists and refills them: the grid gets one row per state, and the checked list gets the node's
 * channels filtered by plug-in flags. It then selects a row, checks the channels that state
 * deactivates and reattaches the handlers. Afterwards a row change reloads the checks, each check
 * change rewrites that state's channel list, and renames are validated in ValidateEdit. Leaving
 * the page pushes all edits to the node through SaveData.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using System.Collections.Generic;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter
{
    #region Zusammenfassung
    /// <summary>
    /// Kurzbeschreibung für tp_IaDialog_Data_Extended.
    /// </summary>
    #endregion
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        #region Private Fields

        /// <summary>
        /// The bound node. It is set to null when DataSource receives anything that is not an
        /// ItemadaptorNode. The grid and list handlers read it without a null check and are
        /// attached only while it is non-null.
        /// </summary>
        private ItemadaptorNode _itemadaptorNode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDeactivatedChannels;
        private System.Windows.Forms.Label lblMappingStates;
        private System.Windows.Forms.Button btnAddMappingState;
        private System.Windows.Forms.Button btnDeleteMappingState;
        private C1.Win.C1FlexGrid.C1FlexGrid grdMappingStates;
        private System.Windows.Forms.CheckedListBox lstDeactivatedChannels;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only the two button handlers are wired here; the grid and list handlers are attached
        /// later by DataSource.
        /// </summary>
        public Extended()
        {
            InitializeComponent();

            CreateEvents();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// The title text is looked up through GetText with the key "grpExtended".
        /// </summary>
        public string Caption
        {
            get
            {
                return GetText("grpExtended");
            }
        }

        /// <summary>
        /// Handlers are removed before InitMe refills the lists, so the programmatic row and check
        /// changes cannot write into the node's states. They are reattached only after InitMe. For
        /// a non-node value they stay detached, and the lists keep their previous content.
        /// </summary>
        public object DataSource
        {
            set
            {
                _itemadaptorNode = value as ItemadaptorNode;
                DeleteGridRefreshEvents();
                if (_itemadaptorNode != null)
                {
                    InitMe();
                    CreateGridRefreshEvents();
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// State edits are already written into the node's State objects by the handlers;
        /// ApplyChanges commits them. Without a node this does nothing.
        /// </summary>
        public void SaveData()
        {
            if (_itemadaptorNode != null)
            {
                _itemadaptorNode.ApplyChanges();
            }
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// The key "ChangeStates" disables the grid and both buttons, and "DeactivatedChannels"
        /// disables the checked list. Unknown keys are ignored, nothing here re-enables a control,
        /// and a null array throws when it is enumerated.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "ChangeStates":
                        grdMappingStates.Enabled = false;
                        btnAddMappingState.Enabled = false;
                        btnDeleteMappingState.Enabled = false;
                        break;
                    case "DeactivatedChannels":
                        lstDeactivatedChannels.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled, but hides the controls instead of disabling
        /// them.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "ChangeStates":
                        grdMappingStates.Visible = false;
                        btnAddMappingState.Visible = false;
                        btnDeleteMappingState.Visible = false;
                        break;
                    case "DeactivatedChannels":
                        lstDeactivatedChannels.Visible = false;
                        break;
                }
            }
        }

        #endregion Internal Methods

        #region Protected Methods

        /// <summary>
        /// Saving runs before base.OnLeave raises Leave, so Leave subscribers see the applied node.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Appends one grid row and writes the state's name into colMappingName; a null state adds
        /// nothing. With MoveToLastRow, TopRow scrolls to the end and Row selects the new row. For
        /// example, with 3 rows after the add, Row becomes 2.
        /// </summary>
        private void AddMappingState(State mappingState, bool MoveToLastRow)
        {
            if (mappingState != null)
            {
                var r = grdMappingStates.Rows.Add();
                grdMappingStates.SetData(r.Index, "colMappingName", mappingState.Name);
                if (MoveToLastRow)
                {
                    grdMappingStates.TopRow = grdMappingStates.Rows.Count;
                    grdMappingStates.Row = grdMappingStates.Rows.Count - 1;
                }
            }
        }

        /// <summary>
        /// Removes every grid row and every list item, so both Fill methods start from empty.
        /// </summary>
        private void ClearLists()
        {
            if (grdMappingStates.Rows.Count > 0)
            {
                grdMappingStates.Rows.RemoveRange(0, grdMappingStates.Rows.Count);
            }
            lstDeactivatedChannels.Items.Clear();
        }

        /// <summary>
        /// Tag serves as an attached marker. The handler is added only while Tag is null, and then
        /// Tag is set, so repeated calls never subscribe twice.
        /// </summary>
        private void CreateDeactivatedListBoxEvents()
        {
            if (lstDeactivatedChannels.Tag == null)
            {
                lstDeactivatedChannels.ItemCheck += lstDeactivatedChannels_ItemCheck;
            }
            lstDeactivatedChannels.Tag = "Atached";
        }

        private void CreateEvents()
        {
            btnAddMappingState.Click += btnAddChangeState_Click;
            btnDeleteMappingState.Click += btnDeleteChangeState_Click;
        }

        /// <summary>
        /// The grid subscriptions are not guarded. They stay single because DataSource always runs
        /// DeleteGridRefreshEvents before this method.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            grdMappingStates.RowColChange += grdMappingStates_RowColChange;
            grdMappingStates.ValidateEdit += grdMappingStates_ValidateEdit;
            CreateDeactivatedListBoxEvents();
        }

        /// <summary>
        /// Removes the handler only when Tag marks it as attached, then clears the marker so
        /// CreateDeactivatedListBoxEvents can add it again.
        /// </summary>
        private void DeleteDeactivatedListBoxEvents()
        {
            if (lstDeactivatedChannels.Tag != null)
            {
                lstDeactivatedChannels.ItemCheck -= lstDeactivatedChannels_ItemCheck;
            }
            lstDeactivatedChannels.Tag = null;
        }

        /// <summary>
        /// Detaches both buttons and all grid and list handlers.
        /// </summary>
        private void DeleteEvents()
        {
            btnAddMappingState.Click -= btnAddChangeState_Click;
            btnDeleteMappingState.Click -= btnDeleteChangeState_Click;
            DeleteGridRefreshEvents();
        }

        private void DeleteGridRefreshEvents()
        {
            grdMappingStates.RowColChange -= grdMappingStates_RowColChange;
            grdMappingStates.ValidateEdit -= grdMappingStates_ValidateEdit;
            DeleteDeactivatedListBoxEvents();
        }

        /// <summary>
        /// Removes the selected state from the node and its grid row. A row named exactly "Default"
        /// (case-sensitive here) is kept, and with no selection (Row -1) nothing happens.
        /// </summary>
        private void DeleteMappingState()
        {
            int Row = grdMappingStates.Row;

            if (Row >= 0)
            {
                string msTemp = grdMappingStates.GetData(Row, "colMappingName").ToString();
                if (msTemp != "Default")
                {
                    // The state is looked up in the node's collection by the name shown in the
                    // grid.
                    var ms = _itemadaptorNode.MappingStates[msTemp];
                    _itemadaptorNode.MappingStates.Remove(ms);
                    grdMappingStates.Rows.Remove(Row);
                }
            }
        }

        /// <summary>
        /// Callers detach ItemCheck first; otherwise each uncheck would rewrite the selected
        /// state's channel list.
        /// </summary>
        private void DeSelectAllChannels()
        {
            for (int i = 0; i < lstDeactivatedChannels.Items.Count; i++)
            {
                lstDeactivatedChannels.SetItemChecked(i, false);
            }
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// Ends the grid edit and moves focus back to the page; every rejected rename in
        /// ValidateEdit ends here.
        /// </summary>
        private void ExecuteEscape()
        {
            grdMappingStates.FinishEditing(true);
            this.Focus();
        }

        /// <summary>
        /// Runs only on an empty list, which ClearLists guarantees inside InitMe. Each channel name
        /// is lower-cased and matched against GetChannelsInfo. A channel with no entry is always
        /// listed. For a known channel "Pump1" with (virtual false, external true), it is listed
        /// only when the node's PlugInExternal value is true. When the project is not a plug-in the
        /// info is empty, so every channel is listed.
        /// </summary>
        private void FillDeactivatedChannels()
        {
            if (lstDeactivatedChannels.Items.Count == 0)
            {
                bool isPlugInExternal = (bool)_itemadaptorNode.GetPlugInValue("PlugInExternal", false);
                var channelsInfo = GetChannelsInfo();

                foreach (string item in _itemadaptorNode.Channels)
                {
                    string tag = item.ToLowerInvariant();
                    bool known = channelsInfo.ContainsKey(tag);
                    bool fill;

                    if (!isPlugInExternal)
                    {
                        //unbekannt oder weder virtuell noch von PlugIn
                        fill = !known || (!channelsInfo[tag].Item1 && !channelsInfo[tag].Item2);
                    }
                    else
                    {
                        //unbekannt oder nicht virtuell und von PlugIn
                        fill = !known || (!channelsInfo[tag].Item1 && channelsInfo[tag].Item2);
                    }

                    if (fill)
                    {
                        lstDeactivatedChannels.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Redraw is switched off during the adds and restored in finally, even if the loop throws.
        /// Rows are appended without moving the selection.
        /// </summary>
        private void FillMappingStates()
        {
            bool old = grdMappingStates.Redraw;
            grdMappingStates.Redraw = false;
            try
            {
                foreach (State item in _itemadaptorNode.MappingStates)
                {
                    AddMappingState(item, false);
                }
            }
            finally
            {
                grdMappingStates.Redraw = old;
            }
        }

        /// <summary>
        /// Maps each lower-cased channel name to (IsVirtual, PlugInExternal), read from the first
        /// Directory child of the channel system root. The map is empty when the project type is
        /// not a plug-in or when the root is null. FKTimerNode children are skipped, and missing or
        /// null parameters count as false. Channels without a name are skipped, and two names that
        /// match when lower-cased make Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string,Tuple<bool,bool>> GetChannelsInfo()
        {
            var channelsInfo = new Dictionary<string, Tuple<bool,bool>>();

            var project = _itemadaptorNode.Project;
            if (project.ProjectInfo.ProjectType.IsPlugIn())
            {
                var systemroot = project.Communicator.GetSystemRoot(SystemTypes.Channels);
                if (systemroot != null)
                {
                    foreach (Node child in systemroot.Children)
                    {
                        if (child.NodeType == NodeTypes.Directory)
                        {
                            foreach (Node channel in child.Children)
                            {
                                if (channel.NodeType != NodeTypes.FKTimerNode)
                                {
                                    string channelName = string.Empty;
                                    bool isVirtual = false;
                                    bool isPlugInExternal = false;

                                    if (channel.DBParameters.Contains("Name") && channel.DBParameters["Name"].Value != null)
                                        channelName = (string)channel.DBParameters["Name"].Value;

                                    if (channel.DBParameters.Contains("IsVirtual") && channel.DBParameters["IsVirtual"].Value != null)
                                        isVirtual = (bool)channel.DBParameters["IsVirtual"].Value;

                                    if (channel.DBParameters.Contains("PlugInExternal") && channel.DBParameters["PlugInExternal"].Value != null)
                                        isPlugInExternal = (bool)channel.DBParameters["PlugInExternal"].Value;

                                    if (!string.IsNullOrEmpty(channelName))
                                        channelsInfo.Add(channelName.ToLowerInvariant(), new Tuple<bool, bool>(isVirtual, isPlugInExternal));
                                }
                            }

                            //Kanäle brauche ich nur den 1. Order
                            break;
                        }
                    }
                }
            }

            return channelsInfo;
        }

        /// <summary>
        /// Each change of the selected row reloads the checks for that row's state.
        /// </summary>
        private void grdMappingStates_RowColChange(object sender, EventArgs e)
        {
            InitDeactivatedChannels();
        }

        /// <summary>
        /// The checks run in order. Empty editor text is rejected. A row whose stored name is
        /// "default" in any casing cannot be renamed. Unchanged text is cancelled without a
        /// message. A new name that differs beyond casing is compared case-insensitively with every
        /// state. So renaming "Night" to "NIGHT" skips the duplicate check and succeeds, while
        /// "Day" is rejected if a state "day" exists. Each rejection sets Cancel and calls
        /// ExecuteEscape.
        /// </summary>
        private void grdMappingStates_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            string msEditorText = this.grdMappingStates.Editor.Text;
            string msGridText = this.grdMappingStates.GetData(e.Row, e.Col).ToString();

            if ((msEditorText == null) || (msEditorText.Length == 0))
            {
                MessageBox.Show(GetText("msgMinimumOneChar"), "MelveLor.Development");
                e.Cancel = true;
                ExecuteEscape();
                return;
            }

            if (msGridText.ToLower() == "default")
            {
                MessageBox.Show(GetText("msgDefaultCanNotRenamed"), "MelveLor.Development");
                e.Cancel = true;
                ExecuteEscape();
                return;
            }

            if (msGridText == msEditorText)
            {
                e.Cancel = true;
                ExecuteEscape();

                return;
            }

            if (msGridText.ToLower() != msEditorText.ToLower())
            {
                foreach (State item in _itemadaptorNode.MappingStates)
                {
                    if (item.Name.ToLower() == msEditorText.ToLower())
                    {
                        MessageBox.Show(GetText("msgNameAllreadyExists"), "MelveLor.Development");
                        e.Cancel = true;
                        ExecuteEscape();
                        return;
                    }
                }
            }
            // The State is renamed here; because Cancel stays false, the grid then keeps the
            // edited text in its cell.
            var ms = _itemadaptorNode.MappingStates[this.grdMappingStates.GetData(e.Row, e.Col).ToString()];
            if(ms != null)
            {
                ms.Name = msEditorText;
            }
            else
            {
                e.Cancel = true;
                ExecuteEscape();
            }
        }

        /// <summary>
        /// Needs a selected row. ItemCheck is detached so the programmatic checks do not rewrite
        /// the state. The list is unchecked, then each item whose text exactly equals
        /// (case-sensitive) a deactivated channel is checked. Deactivated channels that are not in
        /// the list are ignored. The handler is then reattached, and the Tag guard keeps the later
        /// CreateGridRefreshEvents call from adding it a second time.
        /// </summary>
        private void InitDeactivatedChannels()
        {
            if (grdMappingStates.Row >= 0)
            {
                DeleteDeactivatedListBoxEvents();

                DeSelectAllChannels();

                string mappingName = grdMappingStates.GetData(grdMappingStates.Row, "colMappingName").ToString();
                foreach (string deactChannel in _itemadaptorNode.MappingStates[mappingName].DeactivatedChannels)
                {
                    for (int i = 0; i < lstDeactivatedChannels.Items.Count; i++)
                    {
                        if (lstDeactivatedChannels.Items[i].ToString() == deactChannel)
                        {
                            lstDeactivatedChannels.SetItemChecked(i, true);
                            break;
                        }
                    }
                }

                CreateDeactivatedListBoxEvents();
            }
        }

        /// <summary>
        /// The grid is filled before the list is filled and before a row is selected, because
        /// InitDeactivatedChannels reads the selected row and needs the list items.
        /// </summary>
        private void InitMe()
        {
            grdMappingStates.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            grdMappingStates.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.HeavyBox;
            grdMappingStates.ExtendLastCol = true;
            ClearLists();

            FillMappingStates();
            FillDeactivatedChannels();

            // The first row is chosen only when nothing is selected and rows exist; an empty grid
            // leaves Row below zero, and InitDeactivatedChannels then does nothing.
            if ((grdMappingStates.Row < 0) && (grdMappingStates.Rows.Count > 0))
            {
                grdMappingStates.Row = 0;
            }

            InitDeactivatedChannels();
        }

        /// <summary>
        /// ItemCheck fires before CheckedItems includes the pending change. So the state's list is
        /// rebuilt from CheckedItems, and then NewValue is applied to the changing item, taken from
        /// SelectedItem (with CheckOnClick this is the clicked item). For example, with A checked,
        /// checking B clears the list, adds A, then adds B.
        /// </summary>
        private void lstDeactivatedChannels_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var ms = _itemadaptorNode.MappingStates[grdMappingStates.GetData(grdMappingStates.Row, "colMappingName").ToString()];
            if (ms != null)
            {
                //ALLE Kanäle wieder aktivieren
                ms.ClearChannels();

                //alle checked waren wieder deaktivieren
                for (int i = 0; i < lstDeactivatedChannels.CheckedItems.Count; i++)
                {
                    ms.AddChannel(lstDeactivatedChannels.CheckedItems[i].ToString());
                }

                //Logik für den aktuellen Item, weil erst nach verlassen des Items sich der Wert ändert
                if (sender is CheckedListBox cBox && cBox.SelectedItem != null)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        ms.AddChannel(cBox.SelectedItem.ToString());
                    }
                    else
                    {
                        ms.RemoveChannel(cBox.SelectedItem.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The state returned by NewState is shown as a new last row and selected.
        /// </summary>
        private void btnAddChangeState_Click(object sender, EventArgs e)
        {
            AddMappingState(_itemadaptorNode.MappingStates.NewState(), true);
        }

        /// <summary>
        /// After the delete, the checks are reloaded for whichever row is now selected.
        /// </summary>
        private void btnDeleteChangeState_Click(object sender, EventArgs e)
        {
            DeleteMappingState();
            InitDeactivatedChannels();
        }
        #endregion Private Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// The grid has a single column, colMappingName, which every GetData and SetData call in
        /// this class uses. CheckOnClick makes a single click toggle a channel, which is what
        /// ItemCheck handles.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDeactivatedChannels = new System.Windows.Forms.Label();
            this.lblMappingStates = new System.Windows.Forms.Label();
            this.btnAddMappingState = new System.Windows.Forms.Button();
            this.btnDeleteMappingState = new System.Windows.Forms.Button();
            this.grdMappingStates = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lstDeactivatedChannels = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdMappingStates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDeactivatedChannels
            // 
            this.lblDeactivatedChannels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDeactivatedChannels.Location = new System.Drawing.Point(1, 96);
            this.lblDeactivatedChannels.Name = "lblDeactivatedChannels";
            this.lblDeactivatedChannels.Size = new System.Drawing.Size(126, 37);
            this.lblDeactivatedChannels.TabIndex = 4;
            this.lblDeactivatedChannels.Text = "_Die zu deaktivierende Kanäle";
            this.lblDeactivatedChannels.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMappingStates
            // 
            this.lblMappingStates.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMappingStates.Location = new System.Drawing.Point(1, 2);
            this.lblMappingStates.Name = "lblMappingStates";
            this.lblMappingStates.Size = new System.Drawing.Size(126, 26);
            this.lblMappingStates.TabIndex = 0;
            this.lblMappingStates.Text = "_Umschaltzustände";
            this.lblMappingStates.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnAddMappingState
            // 
            this.btnAddMappingState.Location = new System.Drawing.Point(507, 3);
            this.btnAddMappingState.Name = "btnAddMappingState";
            this.btnAddMappingState.Size = new System.Drawing.Size(89, 25);
            this.btnAddMappingState.TabIndex = 2;
            this.btnAddMappingState.Text = "_Hinzufügen";
            this.btnAddMappingState.UseVisualStyleBackColor = true;
            // 
            // btnDeleteMappingState
            // 
            this.btnDeleteMappingState.Location = new System.Drawing.Point(507, 34);
            this.btnDeleteMappingState.Name = "btnDeleteMappingState";
            this.btnDeleteMappingState.Size = new System.Drawing.Size(89, 25);
            this.btnDeleteMappingState.TabIndex = 3;
            this.btnDeleteMappingState.Text = "_Löschen";
            this.btnDeleteMappingState.UseVisualStyleBackColor = true;
            // 
            // grdMappingStates
            // 
            this.grdMappingStates.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grdMappingStates.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:351;Name:\"colMappingName\";DataType:System.String;TextAlign:LeftCenter;}\t";
            this.grdMappingStates.Location = new System.Drawing.Point(128, 3);
            this.grdMappingStates.Name = "grdMappingStates";
            this.grdMappingStates.Rows.Count = 1;
            this.grdMappingStates.Rows.DefaultSize = 17;
            this.grdMappingStates.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grdMappingStates.Size = new System.Drawing.Size(374, 89);
            this.grdMappingStates.TabIndex = 1;
            // 
            // lstDeactivatedChannels
            // 
            this.lstDeactivatedChannels.CheckOnClick = true;
            this.lstDeactivatedChannels.FormattingEnabled = true;
            this.lstDeactivatedChannels.Location = new System.Drawing.Point(128, 96);
            this.lstDeactivatedChannels.Name = "lstDeactivatedChannels";
            this.lstDeactivatedChannels.Size = new System.Drawing.Size(374, 79);
            this.lstDeactivatedChannels.TabIndex = 5;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstDeactivatedChannels);
            this.Controls.Add(this.grdMappingStates);
            this.Controls.Add(this.btnDeleteMappingState);
            this.Controls.Add(this.btnAddMappingState);
            this.Controls.Add(this.lblMappingStates);
            this.Controls.Add(this.lblDeactivatedChannels);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(598, 177);
            ((System.ComponentModel.ISupportInitialize)(this.grdMappingStates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
