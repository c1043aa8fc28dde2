/*
 * Shows the item adaptors of an ItemAdaptorConfigurationNode in a grid. Each row holds an adaptor
 * name and a drop-down of its available states for choosing the active state. Setting DataSource
 * sizes the icon column for the project type and fills the grid. Editing a cell writes the chosen
 * state into the matching ConfigStateEntry, and SaveData, also called on leave, applies the node's
 * changes. Each adaptor's plug-in state is read once from the communicator's "Itemadaptors" data
 * page and cached; external adaptors are shown read-only with an image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter.Configuration
{
    public  partial class Common : PropertyDialogBase, IPropertyDialog
    {
        #region "Private Members"
        private enum PlunInStates
        {
            None,
            External,
            Shared
        }
        private ItemAdaptorConfigurationNode _itemAdapterConfigurationNode;
        /// <summary>
        /// Lazily filled cache, keyed by adaptor name. It is never reset, so it keeps the states of
        /// the project read first.
        /// </summary>
        private Dictionary<string, PlunInStates> plugInExternalStates;
        #endregion

        #region "Constructor/Destructor"
        public Common()
        {
            this.InitializeComponent();

            // Column captions come from localized texts.
            this.grdAdoptorsActiveState.Cols["colAdoptorName"].Caption = this.GetText("colAdoptorName");
            this.grdAdoptorsActiveState.Cols["colActiveMappingName"].Caption = this.GetText("colActiveMappingName");
            // The AfterEdit handler stays attached for the control's lifetime and is removed in
            // DisposeObjects when the control is disposed.
            this.AttachEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                this.DetachEvents();
            }
        }
        #endregion

        #region "Private Methods"
        private void AttachEvents()
        {
            this.grdAdoptorsActiveState.AfterEdit += this.grdAdoptorsActiveState_AfterEdit;
        }

        private void DetachEvents()
        {
            this.grdAdoptorsActiveState.AfterEdit -= this.grdAdoptorsActiveState_AfterEdit;
        }

        private void InitMe()
        {
            // Changes the designer's row selection to cell selection so that single cells can be
            // edited.
            this.grdAdoptorsActiveState.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.grdAdoptorsActiveState.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
            this.grdAdoptorsActiveState.ExtendLastCol = true;
            this.FillTheList();
        }

        private void FillTheList()
        {
            // Rows are added only while the grid holds just its fixed rows. Repeated DataSource
            // sets therefore add no duplicates, but they also keep the rows of the first node; a
            // null or empty entry list adds nothing.
            if (grdAdoptorsActiveState.Rows.Count == this.grdAdoptorsActiveState.Rows.Fixed &&
                _itemAdapterConfigurationNode.ItemAdaptorStateEntries != null &&
                _itemAdapterConfigurationNode.ItemAdaptorStateEntries.Length > 0)
            {
                foreach (ConfigStateEntry entry in _itemAdapterConfigurationNode.ItemAdaptorStateEntries)
                {
                  C1.Win.C1FlexGrid.Row row = grdAdoptorsActiveState.Rows.Add();
                    row["colAdoptorName"] = entry.Name;

                    // Each state is prefixed with "|"; for example, states A and B give "|A|B".
                    string values = "";
                    foreach (string availableState in entry.AvailableStates)
                    {
                      values += "|" + availableState;
                    }

                  row.ComboList = values;

                  row["colActiveMappingName"] = entry.ActiveState;

                    // Centers the plug-in image in column 0 of the row.
                    if (grdAdoptorsActiveState.GetCellStyleDisplay(row.Index, 0).ImageAlign != C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter)
                        grdAdoptorsActiveState.GetCellStyleDisplay(row.Index, 0).ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;
                    // Adaptors missing from the cache are treated like None: editable, with no
                    // image.
                    if (PlugInExternalStates.ContainsKey(entry.Name) && PlugInExternalStates[entry.Name] == PlunInStates.External)
                    {
                        row.AllowEditing = false;
                        grdAdoptorsActiveState.SetCellImage(row.Index, 0, RaldeRen.Development.PDB.PlugInHelper.ImageExternal);
                    }
                    else if (PlugInExternalStates.ContainsKey(entry.Name) && PlugInExternalStates[entry.Name] == PlunInStates.Shared)
                    {
                        row.AllowEditing = true;
                        grdAdoptorsActiveState.SetCellImage(row.Index, 0, RaldeRen.Development.PDB.PlugInHelper.ImageShared);
                    }
                    else
                    {
                        row.AllowEditing = true;
                        grdAdoptorsActiveState.SetCellImage(row.Index, 0, null);
                    }
                }
            }
        }

        #endregion

        #region "Protected OVErrides"
        /// <summary>
        /// Saves the data when the page is left.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region "Eventhandler"

  private void grdAdoptorsActiveState_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
  {
            // Reads the edited row's adaptor name and the state just chosen.
            string name = (string)grdAdoptorsActiveState.GetData(e.Row, "colAdoptorName");
            string activeMappingDefinition = (string)grdAdoptorsActiveState.GetData(e.Row, "colActiveMappingName");

    // Only the first entry with that name is updated; if no entry matches, nothing changes.
    foreach (ConfigStateEntry entry in _itemAdapterConfigurationNode.ItemAdaptorStateEntries)
    {
      if (entry.Name == name)
      {
        entry.ActiveState = activeMappingDefinition;
        return;
      }
    }
  }
        #endregion

        #region "Properties"
        private Dictionary<string, PlunInStates> PlugInExternalStates
        {
            get
            {
                if (this.plugInExternalStates == null)
                {
                    this.plugInExternalStates = new Dictionary<string, PlunInStates>();
                    // The page is disposed after reading. A null page or missing SubGroups leaves
                    // an empty cache that is still kept.
                    using (IDataPage page = this._itemAdapterConfigurationNode.Project.Communicator.GetDataPage(SystemTypes.Communicator, "Itemadaptors", EditorTableTypes.Config, Guid.Empty))
                    {
                        if (page != null && page.SubGroups != null)
                        {
                            foreach (DataRow row in page.SubGroups.Rows)
                            {
                                // PlugInExternal wins over PlugInShared when both are true. Each
                                // row needs both boolean columns, and a repeated Name makes Add
                                // throw.
                                if ((bool)row["PlugInExternal"])
                                    this.plugInExternalStates.Add(row["Name"].ToString(), PlunInStates.External);
                                else if ((bool)row["PlugInShared"])
                                    this.plugInExternalStates.Add(row["Name"].ToString(), PlunInStates.Shared);
                                else
                                    this.plugInExternalStates.Add(row["Name"].ToString(), PlunInStates.None);
                            }
                        }
                    }
                }
                return this.plugInExternalStates;
            }
        }
        #endregion

        #region "IPropertyDialog Members"
        public string Caption
        {
            get
            {
                return this.GetText("grpCommon");
            }
        }
        public object DataSource
        {
            set
            {
                this._itemAdapterConfigurationNode = value as ItemAdaptorConfigurationNode;
                if (this._itemAdapterConfigurationNode != null)
                {
                    // The 20-pixel icon column is shown only for the three plug-in and test-DLL
                    // project types; otherwise its width is 0.
                    grdAdoptorsActiveState.Cols[0].Width = this._itemAdapterConfigurationNode.Project.ProjectInfo.ProjectType == ProjectTypes.CompilePlugInWithProject || this._itemAdapterConfigurationNode.Project.ProjectInfo.ProjectType == ProjectTypes.CompilePlugIn || this._itemAdapterConfigurationNode.Project.ProjectInfo.ProjectType == ProjectTypes.CompileTestDll ? 20 : 0;
                    // Runs only for a valid node; FillTheList reads the node's entries.
                    this.InitMe();
                }
            }
        }
        public void SaveData()
        {
            // Does nothing when the data source was not an ItemAdaptorConfigurationNode.
            if (this._itemAdapterConfigurationNode != null)
                this._itemAdapterConfigurationNode.ApplyChanges();
        }
        #endregion
    }
}
