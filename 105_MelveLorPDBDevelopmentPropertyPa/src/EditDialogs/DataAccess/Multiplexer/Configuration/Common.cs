/*
 * Shows a property page that lists the multiplexer state entries of a MultiplexerConfigurationNode
 * in a two-column grid, one row per entry, holding its name and its active state. The user picks
 * the active state from a drop-down built from that entry's available states. Setting DataSource
 * clears the grid and refills it from the node. Each finished cell edit writes the chosen state
 * back into the entry with the same name. SaveData, which also runs when the control loses focus,
 * then calls ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer.Configuration
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        #region private Members

        /// <summary>
        /// Node currently shown. It is replaced on every DataSource assignment and is null when the
        /// assigned value was not a MultiplexerConfigurationNode.
        /// </summary>
        private MultiplexerConfigurationNode _multiplexerConfigurationNode;

        #endregion

        public Common()
        {
            InitializeComponent();

            // Column captions come from GetText, keyed by the same names the rest of the code uses
            // to address the columns.
            grdMultiplexActiveState.Cols["colMultiplexerName"].Caption = GetText("colMultiplexerName");
            grdMultiplexActiveState.Cols["colActiveMultiplexerName"].Caption = GetText("colActiveMultiplexerName");

            AttachEvents();
        }

        private void DisposeObjects(System.Boolean disposing)
        {
            if (disposing)
            {
                DetachEvents();
            }
        }

        private void AttachEvents()
        {
            // The handler is attached once, here in the constructor, so edits are tracked for
            // every node later assigned through DataSource.
            grdMultiplexActiveState.AfterEdit += new RowColEventHandler(grdMultiplexersActiveState_AfterEdit);
        }

        private void DetachEvents()
        {
            grdMultiplexActiveState.AfterEdit -= new RowColEventHandler(grdMultiplexersActiveState_AfterEdit);
        }

        #region IPropertyDialog Implementation

        #region public Properties

        public string Caption
        {
            get
            {
                return GetText("grpCommon");
            }
        }

        public object DataSource
        {
            set
            {
                // A value that is not a MultiplexerConfigurationNode leaves the node null. The
                // grid is then left empty and SaveData does nothing.
                _multiplexerConfigurationNode = value as MultiplexerConfigurationNode;
                // Removes all data rows while keeping the fixed header rows. The designer sets one
                // row in total.
                grdMultiplexActiveState.Rows.Count = grdMultiplexActiveState.Rows.Fixed;
                if (_multiplexerConfigurationNode != null)
                {
                    InitMe();
                }
            }
        }

        #endregion

        #region public Methods

        public void SaveData()
        {
            if (_multiplexerConfigurationNode != null)
            {
                _multiplexerConfigurationNode.ApplyChanges();
            }
        }

        #endregion

        #endregion

        #region private Methods

        private void InitMe()
        {
            // Overrides the RowRange selection mode set in InitializeComponent, so only one whole
            // row is selected at a time.
            grdMultiplexActiveState.SelectionMode = SelectionModeEnum.Row;
            grdMultiplexActiveState.FocusRect = FocusRectEnum.Heavy;
            grdMultiplexActiveState.ExtendLastCol = true;
            FillTheList();
        }

        private void FillTheList()
        {
            // DataSource clears the grid down to its fixed header rows first, so setting it again
            // does not append a second copy of every entry, and a later node replaces the earlier
            // one.
            if (_multiplexerConfigurationNode.MultiplexerStateEntries != null &&
                _multiplexerConfigurationNode.MultiplexerStateEntries.Length > 0)
            {
                foreach (ConfigStateEntry entry in _multiplexerConfigurationNode.MultiplexerStateEntries)
                {
                    const string spaceSeperator = "";
                    Row sourceFilterRow = grdMultiplexActiveState.Rows.Add();
                    sourceFilterRow["colMultiplexerName"] = entry.Name;

                    // Joins the available states with a "|" between them, so three states give two
                    // separators. If an entry has no available states, the value stays null.
                    string comboList = null;
                    foreach (String desciption in entry.AvailableStates)
                    {
                        if (comboList == null)
                        {
                            comboList = spaceSeperator + desciption;
                        }
                        else
                        {
                            comboList += "|" + spaceSeperator + desciption;
                        }
                    }
                    // The list is set per row because each entry has its own set of states.
                    sourceFilterRow.ComboList = comboList;
                    sourceFilterRow["colActiveMultiplexerName"] = entry.ActiveState;
                }

            }
        }

        #endregion

        #region protected Methods

        protected override void OnLeave(EventArgs e)
        {
            // Saving on leave commits the edits before focus moves to another page.
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region Event Implementation

        private void grdMultiplexersActiveState_AfterEdit(object sender, RowColEventArgs e)
        {
            // Reads back the row's name and the value just chosen in its combo cell. Both are cast
            // to string.
            string nameOfMultiplexerState = (string) grdMultiplexActiveState.GetData(e.Row, "colMultiplexerName");
            string nameofActiveState = (string) grdMultiplexActiveState.GetData(e.Row, "colActiveMultiplexerName");

            // Only the first entry whose Name matches is updated. This changes only the in-memory
            // entry; the node applies it when SaveData calls ApplyChanges.
            foreach (ConfigStateEntry stateEntry in _multiplexerConfigurationNode.MultiplexerStateEntries)
            {
                if (stateEntry.Name == nameOfMultiplexerState)
                {
                    stateEntry.ActiveState = nameofActiveState;
                    return;
                }
            }
        }

        #endregion

        #region  Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid grdMultiplexActiveState;

        /// <summary>
        /// Disposes the designer's component container before the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.grdMultiplexActiveState = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grdMultiplexActiveState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grdMultiplexActiveState
            // 
            this.grdMultiplexActiveState.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grdMultiplexActiveState.ColumnInfo = resources.GetString("grdMultiplexActiveState.ColumnInfo");
            this.grdMultiplexActiveState.Location = new System.Drawing.Point(0, 0);
            this.grdMultiplexActiveState.Name = "grdMultiplexActiveState";
            this.grdMultiplexActiveState.Rows.Count = 1;
            this.grdMultiplexActiveState.Rows.DefaultSize = 17;
            this.grdMultiplexActiveState.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.grdMultiplexActiveState.Size = new System.Drawing.Size(532, 183);
            this.grdMultiplexActiveState.TabIndex = 7;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdMultiplexActiveState);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(534, 184);
            ((System.ComponentModel.ISupportInitialize)(this.grdMultiplexActiveState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
