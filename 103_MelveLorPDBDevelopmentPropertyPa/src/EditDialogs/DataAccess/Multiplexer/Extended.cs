/*
 * Lists the switch states of a multiplexer node by name in a one-column grid and lets them be
 * added, deleted and renamed. Add asks the node's MultiplexStates for a new state and appends it
 * as a selected row. Delete removes the selected state from both the collection and the grid
 * unless it is named Default. Renames are checked in ValidateEdit (non-empty, not the default
 * entry, unique ignoring case) before State.Name is changed. DataSource must be set before the
 * buttons are used, and edits reach the project only when SaveData or OnLeave calls ApplyChanges.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelveLor.Development;
using C1.Win.C1FlexGrid;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer
{
    // DataAccess/Multiplexer/Extended.cs

    public class Extended : PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        #region Member

        /// <summary>
        /// Node whose MultiplexStates collection the grid lists and edits; it is replaced only when
        /// DataSource receives a MultiplexerNode.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode _multiplexerNode = null;
        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid grdMappingStates;
        private System.Windows.Forms.Button btnDeleteMappingState;
        private System.Windows.Forms.Button btnAddMappingState;
        private System.Windows.Forms.Label lblMappingStates;

        #endregion Member

        #region Constructor

        public Extended()
        {
            // Required for Windows Form Designer support.
            InitializeComponent();

            // The button handlers are attached once here; DataSource attaches the grid's
            // RowColChange and ValidateEdit handlers separately after each refill.
            CreateEvents();
        }
        #endregion Constructor

        #region Event
        private void CreateEvents()
        {
            btnAddMappingState.Click += new EventHandler(btnAddChangeState_Click);
            btnDeleteMappingState.Click += new EventHandler(btnDeleteChangeState_Click);
        }

        private void DeleteEvents()
        {
            btnAddMappingState.Click -= new EventHandler(btnAddChangeState_Click);
            btnDeleteMappingState.Click -= new EventHandler(btnDeleteChangeState_Click);
            // Also detaches the grid handlers, so one call removes every subscription this class
            // makes.
            DeleteGridRefreshEvents();
        }

        #endregion Event

        #region Helper
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                DeleteEvents();
            }
        }
        /// <summary>
        /// Only the key "ChangeStates" is recognised, and it disables the grid and both buttons
        /// together; any other entry is ignored.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControl in disableControls)
            {
                if (disableControl == "ChangeStates")
                {
                    grdMappingStates.Enabled = false;
                    btnAddMappingState.Enabled = false;
                    btnDeleteMappingState.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Uses the same key as SetControlsDisabled but hides the grid and both buttons instead;
        /// the label stays visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string InvisibleControl in InvisibleControls)
            {
                if (InvisibleControl == "ChangeStates")
                {
                    grdMappingStates.Visible = false;
                    btnAddMappingState.Visible = false;
                    btnDeleteMappingState.Visible = false;
                }
            }
        }
        #endregion Helper

        #region IPropertyDialog Member

        public string Caption
        {
            get { return this.GetText("grpExtended"); }
        }

        public object DataSource
        {
            set
            {
                // A value of any other type leaves the field and the grid untouched, so the
                // page keeps showing and editing the previous contents.
                MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode multiplexerNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode;
                if (multiplexerNode != null)
                {
                    _multiplexerNode = multiplexerNode;
                    // The grid handlers are removed before the rebuild so it runs without them,
                    // and re-added afterwards. Removing a handler that is not attached does
                    // nothing, so each assignment ends with exactly one subscription of each.
                    DeleteGridRefreshEvents();
                    InitMe();
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Commits the node's edits through ApplyChanges and does nothing before a node has been
        /// assigned.
        /// </summary>
        public void SaveData()
        {
            if (_multiplexerNode != null)
            {
                _multiplexerNode.ApplyChanges();
            }
        }
        #endregion IPropertyDialog Member

        #region virtual Methods

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the page commits edits before Leave is raised to subscribers.
            SaveData();

            base.OnLeave(e);
        }
        #endregion virtual Methods

        #region Event Handler
        private void btnAddChangeState_Click(object sender, EventArgs e)
        {
            // The state returned by NewState is appended as a new row and selected;
            // AddMappingState ignores a null result.
            AddMappingState(_multiplexerNode.MultiplexStates.NewState(), true);
        }

        private void btnDeleteChangeState_Click(object sender, EventArgs e)
        {
            DeleteMappingState();
        }
        #endregion Event Handler

        #region Helper
        /// <summary>
        /// Rebuilds the grid from the node: removes all rows, adds one per state, then selects row
        /// 0 when no row is current and rows exist.
        /// </summary>
        private void InitMe()
        {
            this.grdMappingStates.SelectionMode = SelectionModeEnum.Row;
            this.grdMappingStates.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.grdMappingStates.ExtendLastCol = true;

            this.ClearLists();
            this.FillMappingStates();

            if (this.grdMappingStates.Row < 0 && this.grdMappingStates.Rows.Count > 0)
            {
                this.grdMappingStates.Row = 0;
            }
        }

        private void ClearLists()
        {
            if (this.grdMappingStates.Rows.Count > 0)
            {
                this.grdMappingStates.Rows.RemoveRange(0, this.grdMappingStates.Rows.Count);
            }
        }

        private void FillMappingStates()
        {
            // The current Redraw value is saved and restored in finally, so the rows are painted
            // once rather than per row, and painting resumes as before even if reading the
            // collection throws.
            bool grdMappingStatesRedraw = this.grdMappingStates.Redraw;
            try
            {
                this.grdMappingStates.Redraw = false;

                foreach (MelveLor.PDB.Collections.State mappingState in _multiplexerNode.MultiplexStates)
                {
                    // Passing false keeps the selection in place while filling; only the add
                    // button moves to the new row.
                    this.AddMappingState(mappingState, false);
                }
            }
            finally
            {
                this.grdMappingStates.Redraw = grdMappingStatesRedraw;
            }
        }

        private void AddMappingState(MelveLor.PDB.Collections.State mappingState, bool MoveToLastRow)
        {
            if (mappingState != null)
            {
                Row newGridRow = this.grdMappingStates.Rows.Add();

                // Only the name goes into the grid. Delete and rename look up the State object by
                // this name again, so grid names must match collection names.
                this.grdMappingStates.SetData(newGridRow.Index, "colMappingName", mappingState.Name);

                if (MoveToLastRow)
                {
                    // damit der neue Zustand am Ende der Liste sichtbar wird, diesen auch selektieren
                    this.grdMappingStates.TopRow = this.grdMappingStates.Rows.Count;
                    // Selects the row just added, which is the last one, e.g. row index 2 when
                    // there are 3 rows.
                    this.grdMappingStates.Row = this.grdMappingStates.Rows.Count - 1;
                }
            }
        }

        private void DeleteMappingState()
        {
            // Acts on the current row, and does nothing when no row is selected. A row named
            // exactly "Default" is kept. Otherwise the state is looked up by name, removed from
            // the collection, and then its grid row is removed.
            int rowIndex = this.grdMappingStates.Row;
            if (rowIndex >= 0)
            {
                string MappingStateName = this.grdMappingStates.GetData(rowIndex, "colMappingName").ToString();
                if (MappingStateName != "Default")
                {
                    MelveLor.PDB.Collections.State mappingState = _multiplexerNode.MultiplexStates[MappingStateName];
                    _multiplexerNode.MultiplexStates.Remove(mappingState);

                    this.grdMappingStates.Rows.Remove(rowIndex);
                }
            }
        }
        #endregion Helper

        #region Grid-Helper
        /// <summary>
        /// create the event handlers of the grid
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.grdMappingStates.RowColChange += new EventHandler(grdMappingStates_RowColChange);
            this.grdMappingStates.ValidateEdit += new ValidateEditEventHandler(grdMappingStates_ValidateEdit);
        }

        /// <summary>
        /// delete the event handlers of the grid
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.grdMappingStates.RowColChange -= new EventHandler(grdMappingStates_RowColChange);
            this.grdMappingStates.ValidateEdit -= new ValidateEditEventHandler(grdMappingStates_ValidateEdit);
        }

        private void grdMappingStates_RowColChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs before a rename is committed, while Editor.Text holds the new text and GetData
        /// still returns the old name. The checks run in order: empty text, an old name of default
        /// in any case, unchanged text, then a name clash. Every rejection cancels the edit and
        /// calls ExecuteEscape.
        /// </summary>
        private void grdMappingStates_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            string grdMappingStatesText = this.grdMappingStates.Editor.Text;
            string mappingStateName = grdMappingStates.GetData(e.Row, e.Col).ToString();

            if (grdMappingStatesText == null || grdMappingStatesText.Length == 0)
            {
                MessageBox.Show(GetText("msgMinimumOneChar"), "MelveLor.Development");
                e.Cancel = true;
                ExecuteEscape();
            }
            else
            {
                // Test ob jemand versucht den default-Eintrag zu verändern
                if (mappingStateName.ToLower() == "default")
                {
                    MessageBox.Show(GetText("msgDefaultCanNotRenamed"), "MelveLor.Development");
                    e.Cancel = true;
                    ExecuteEscape();
                }
                else
                {
                    // Text that is exactly the same is cancelled silently, without a message.
                    if (mappingStateName == grdMappingStatesText)
                    {
                        e.Cancel = true;
                        ExecuteEscape();
                    }
                    else
                    {
                        // Test ob es bereits einen Zustand mit dem Namen gibt
                        if (mappingStateName.ToLower() != grdMappingStatesText.ToLower())
                        {
                            // The case-insensitive uniqueness check is skipped when only the case
                            // changes, e.g. "Night" to "night", because the only match would be
                            // the state being renamed.
                            foreach (MelveLor.PDB.Collections.State state in _multiplexerNode.MultiplexStates)
                            {
                                if (state.Name.ToLower() == grdMappingStatesText.ToLower())
                                {
                                    MessageBox.Show(GetText("msgNameAllreadyExists"), "MelveLor.Development");
                                    e.Cancel = true;
                                    ExecuteEscape();
                                    return;
                                }
                            }
                        }

                        // The state is found by its old name and renamed in place; if no state has
                        // that name, the edit is cancelled.
                        MelveLor.PDB.Collections.State mappingState = _multiplexerNode.MultiplexStates[grdMappingStates.GetData(e.Row, e.Col).ToString()];
                        if (mappingState != null)
                        {
                            // nachdem alles korrekt ist, kann die Änderung am Zustand vorgenommen werden
                            mappingState.Name = grdMappingStatesText;
                        }
                        else
                        {
                            e.Cancel = true;
                            ExecuteEscape();
                        }
                    }
                }
            }
        }

        #endregion Grid-Helper

        #region Helper
        private void ExecuteEscape()
        {
            // Ends the edit and discards the typed text (true cancels it), then moves focus to
            // this control.
            this.grdMappingStates.FinishEditing(true);
            this.Focus();
        }
        #endregion Helper

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdMappingStates = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnDeleteMappingState = new System.Windows.Forms.Button();
            this.btnAddMappingState = new System.Windows.Forms.Button();
            this.lblMappingStates = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdMappingStates)).BeginInit();
            this.SuspendLayout();
            // 
            // grdMappingStates
            // 
            this.grdMappingStates.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grdMappingStates.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:351;Name:\"colMappingName\";DataType:System.String;Text" +
    "Align:LeftCenter;}\t";
            this.grdMappingStates.Location = new System.Drawing.Point(127, 3);
            this.grdMappingStates.Name = "grdMappingStates";
            this.grdMappingStates.Rows.Count = 1;
            this.grdMappingStates.Rows.DefaultSize = 17;
            this.grdMappingStates.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.grdMappingStates.Size = new System.Drawing.Size(374, 171);
            this.grdMappingStates.TabIndex = 5;
            // 
            // btnDeleteMappingState
            // 
            this.btnDeleteMappingState.Location = new System.Drawing.Point(506, 34);
            this.btnDeleteMappingState.Name = "btnDeleteMappingState";
            this.btnDeleteMappingState.Size = new System.Drawing.Size(89, 25);
            this.btnDeleteMappingState.TabIndex = 7;
            this.btnDeleteMappingState.Text = "_Löschen";
            this.btnDeleteMappingState.UseVisualStyleBackColor = true;
            // 
            // btnAddMappingState
            // 
            this.btnAddMappingState.Location = new System.Drawing.Point(506, 3);
            this.btnAddMappingState.Name = "btnAddMappingState";
            this.btnAddMappingState.Size = new System.Drawing.Size(89, 25);
            this.btnAddMappingState.TabIndex = 6;
            this.btnAddMappingState.Text = "_Hinzufügen";
            this.btnAddMappingState.UseVisualStyleBackColor = true;
            // 
            // lblMappingStates
            // 
            this.lblMappingStates.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMappingStates.Location = new System.Drawing.Point(0, 2);
            this.lblMappingStates.Name = "lblMappingStates";
            this.lblMappingStates.Size = new System.Drawing.Size(126, 26);
            this.lblMappingStates.TabIndex = 4;
            this.lblMappingStates.Text = "_Umschaltzustände";
            this.lblMappingStates.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdMappingStates);
            this.Controls.Add(this.btnDeleteMappingState);
            this.Controls.Add(this.btnAddMappingState);
            this.Controls.Add(this.lblMappingStates);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(599, 175);
            ((System.ComponentModel.ISupportInitialize)(this.grdMappingStates)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    }
}
