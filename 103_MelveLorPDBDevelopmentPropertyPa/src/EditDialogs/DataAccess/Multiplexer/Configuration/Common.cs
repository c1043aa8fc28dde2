/*
 * Shows each multiplexer state entry of a configuration node as a grid row with its name and a
 * dropdown of its available states, and writes the chosen state back into the entry after each
 * edit. Assigning DataSource empties the grid, sizes the image column by project type and refills
 * the rows. The refill reads plug-in membership from a runtime multiplexer data page, which is
 * loaded on first use and then cached, and marks each row as external (read-only) or shared. Edits
 * stay on the entries until SaveData, which also runs when the control is left, calls ApplyChanges
 * on the node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer.Configuration
{
    // DataAccess/Multiplexer/Configuration/Common.cs

    public class Common : PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        #region Member
        /// <summary>
        /// Node shown and edited by the page. DataSource sets it, and it is null when nothing or a
        /// value of another type was assigned; the fill, save and edit code all read it.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerConfigurationNode _multiplexerConfigurationNode = null;
        /// <summary>
        /// Zugehörigkeit eines Multiplexers zu einem Plug-in
        /// </summary>
        private enum PlunInStates { None = 0, External, Shared }
        /// <summary>
        /// Maps a multiplexer name to its plug-in membership. It stays null until
        /// PlugInExternalStates first builds it, then is kept for the life of the control,
        /// including across later DataSource assignments.
        /// </summary>
        private Dictionary<string, PlunInStates> plugInExternalStates = null;
        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid grdMultiplexActiveState;

        #endregion Member

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the columns addressed by name below come
        /// from the ColumnInfo it loads and the AfterEdit handler needs the grid to exist.
        /// </summary>
        public Common()
        {
            // Required for Windows Form Designer support.
            InitializeComponent();

            // Zuweisung der Text
            this.grdMultiplexActiveState.Cols["colMultiplexerName"].Caption = this.GetText("colMultiplexerName");
            this.grdMultiplexActiveState.Cols["colActiveMultiplexerName"].Caption = this.GetText("colActiveMultiplexerName");

            AttachEvents();
        }

        #endregion Constructor

        #region Helper
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                // Alle Event-Quellen freigeben
                this.DetachEvents();
            }
        }

        /// <summary>
        /// hängt die Events des Gridcontrols an die WindowsEvents an.
        /// Diese Methode hilft die Events für mehrere Eingabedialoge wiederzuverwenden
        /// </summary>
        private void AttachEvents()
        {
            // create Grid Events
            this.grdMultiplexActiveState.AfterEdit += new RowColEventHandler(this.grdMultiplexersActiveState_AfterEdit);
        }

        /// <summary>
        /// hängt die Events des Gridcontrols von den WindowsEvents ab.
        /// Diese Methode hilft die Events für mehrere Eingabedialoge wiederzuverwenden
        /// </summary>
        private void DetachEvents()
        {
            // Detach Grid Events
            this.grdMultiplexActiveState.AfterEdit -= new RowColEventHandler(this.grdMultiplexersActiveState_AfterEdit);
        }

        #endregion Helper

        #region IPropertyDialog Member

        public string Caption
        {
            get { return this.GetText("grpCommon"); }
        }

        public object DataSource
        {
            set
            {
                _multiplexerConfigurationNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerConfigurationNode;
                // The grid is trimmed to its fixed header rows before the type check, so assigning
                // null or a value of another type leaves an empty grid.
                this.grdMultiplexActiveState.Rows.Count = this.grdMultiplexActiveState.Rows.Fixed;
                if (_multiplexerConfigurationNode != null)
                {
	                // Column 0 carries the plug-in images set in FillTheList. It is 20 pixels wide
	                // for the three listed project types and 0 wide, and so hidden, for all
	                // others.
	                this.grdMultiplexActiveState.Cols[0].Width = ((_multiplexerConfigurationNode.Project.ProjectInfo.ProjectType == ProjectTypes.ApplicationRuntime8Undefined ||
						    _multiplexerConfigurationNode.Project.ProjectInfo.ProjectType == ProjectTypes.ApplicationRuntime10 ||
						    _multiplexerConfigurationNode.Project.ProjectInfo.ProjectType == ProjectTypes.ApplicationRequired) ? 20 : 0);
					
					// InitMe runs only when a node is present, because FillTheList and
					// PlugInExternalStates dereference it.
					this.InitMe();
                }
            }
        }

        /// <summary>
        /// Pushes edits into the project through the node's ApplyChanges and does nothing when no
        /// node is set; OnLeave calls it, and so does the IPropertyDialog host.
        /// </summary>
        public void SaveData()
        {
            if (_multiplexerConfigurationNode != null)
            {
                _multiplexerConfigurationNode.ApplyChanges();
            }
        }

        #endregion IPropertyDialog Member

        #region Helper
        private void InitMe()
        {
            // Row selection replaces the ListBox mode set in InitializeComponent, and
            // ExtendLastCol stretches the last column to the grid's width.
            this.grdMultiplexActiveState.SelectionMode = SelectionModeEnum.Row;

            this.grdMultiplexActiveState.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.grdMultiplexActiveState.ExtendLastCol = true;

            // Dialogdaten füllen:
            this.FillTheList();
        }

        /// <summary>
        /// Die Multiplexer werden mit ihrem aktiven Zustand angezeigt. Plug-in-externe Multiplexer nur lesend
        /// </summary>
        private void FillTheList()
        {
            // DataSource clears the grid down to its fixed rows before this runs, so setting
            // DataSource again does not add duplicates, and a later node replaces the rows shown.
            if (_multiplexerConfigurationNode.MultiplexerStateEntries != null && _multiplexerConfigurationNode.MultiplexerStateEntries.Length != 0)
            {
                // Adds one grid row per state entry, in array order; a null or empty array leaves
                // only the header rows.
                foreach (ConfigStateEntry configState in _multiplexerConfigurationNode.MultiplexerStateEntries)
                {
                    Row row = this.grdMultiplexActiveState.Rows.Add();

                    row["colMultiplexerName"] = configState.Name;
                    // Builds the dropdown list by joining the available states with '|', e.g.
                    // states Off and On give "Off|On"; with no states, choiceList stays null.
                    string choiceList = null;
                    foreach (string state in configState.AvailableStates)
                    {
                        if (choiceList == null)
                            choiceList = state;
                        else
                            choiceList = choiceList + "|" + state;
                    }

                    row.ComboList = choiceList;

                    // The entry's ActiveState becomes the cell value, so it is the choice shown
                    // before any edit.
                    row["colActiveMultiplexerName"] = configState.ActiveState;

                    // Images in column 0 are drawn left-centred, and the style is changed only
                    // when its alignment differs.
                    if (this.grdMultiplexActiveState.GetCellStyleDisplay(row.Index, 0).ImageAlign != C1.Win.C1FlexGrid.ImageAlignEnum.CenterLeft)
                    {
                        this.grdMultiplexActiveState.GetCellStyleDisplay(row.Index, 0).ImageAlign = ImageAlignEnum.CenterLeft;
                    }

                    // Lookup is by exact name. External rows become read-only, Shared rows stay
                    // editable with their own image, and names marked None or absent from the
                    // table stay editable with the image cleared.
                    if (this.PlugInExternalStates.ContainsKey(configState.Name) && this.PlugInExternalStates[configState.Name] == PlunInStates.External)
                    {
                        row.AllowEditing = false;
                        this.grdMultiplexActiveState.SetCellImage(row.Index, 0, global::RaldeRen.Development.PDB.PlugInHelper.ImageExternal);
                    }
                    else if (this.PlugInExternalStates.ContainsKey(configState.Name) && this.PlugInExternalStates[configState.Name] == PlunInStates.Shared)
                    {
                        row.AllowEditing = true;
                        this.grdMultiplexActiveState.SetCellImage(row.Index, 0, global::RaldeRen.Development.PDB.PlugInHelper.ImageShared);
                    }
                    else
                    {
                        row.AllowEditing = true;
                        this.grdMultiplexActiveState.SetCellImage(row.Index, 0, null);
                    }
                }
            }
        }

        #endregion Helper

        #region virtual Methods

        /// <summary>
        /// Saving here means that switching away from the page commits edits through ApplyChanges
        /// before Leave is raised to subscribers.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();

            base.OnLeave(e);
        }
        #endregion virtual Methods

        /// <summary>
        /// Writes the edited choice back: reads the name and selected state from the edited row,
        /// sets ActiveState on the first entry whose Name matches exactly, then returns.
        /// </summary>
        private void grdMultiplexersActiveState_AfterEdit(object sender, RowColEventArgs e)
        {
            // Mit Row und Col die Konfiguration in der ConfigurationNode aktualisieren
            string name = (string)grdMultiplexActiveState.GetData(e.Row, "colMultiplexerName");
            string selectedState = (string)grdMultiplexActiveState.GetData(e.Row, "colActiveMultiplexerName");

            foreach (ConfigStateEntry configState in this._multiplexerConfigurationNode.MultiplexerStateEntries)
            {
                if (configState.Name == name)
                {
                    // das neue Mapping setzen
                    configState.ActiveState = selectedState;
                    return;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Tabelle zur Behandlung der plug in externen Zustände
        /// </summary>
        private Dictionary<string, PlunInStates> PlugInExternalStates
        {
            get
            {
                // Built once on first use; later reads return the cached dictionary.
                if (this.plugInExternalStates == null)
                {
					this.plugInExternalStates = new Dictionary<string, PlunInStates>();
					// The using block disposes the data page as soon as its rows are read. A null
					// page or null SubGroups yields an empty dictionary, which is cached too, so
					// the page is not queried again.
					using (IDataPage multiplexerPage = this._multiplexerConfigurationNode.Project.Communicator.GetDataPage(
													SystemTypes.Runtime,
													"Multiplexers",
													EditorTableTypes.MultiplexersTable,
													Guid.Empty))
                    {
						if (multiplexerPage != null && multiplexerPage.SubGroups != null)
                        {
							foreach (DataRow dataRow in multiplexerPage.SubGroups.Rows)
                            {
								// PlugInExternal is tested before PlugInShared, so a row with both
								// flags set counts as External. A name that appears in two rows
								// makes Dictionary.Add throw ArgumentException.
								if ((bool)dataRow["PlugInExternal"])
                                {
									this.plugInExternalStates.Add(dataRow["Name"].ToString(), PlunInStates.External);
                                }
								else if ((bool)dataRow["PlugInShared"])
                                {
									this.plugInExternalStates.Add(dataRow["Name"].ToString(), PlunInStates.Shared);
                                }
                                else
                                {
									this.plugInExternalStates.Add(dataRow["Name"].ToString(), PlunInStates.None);
                                }
                            }
                        }
                    }
                }

                return this.plugInExternalStates;
            }
        }

        #endregion Properties

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not on the finalizer
            // path.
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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Common));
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
            this.grdMultiplexActiveState.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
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
        #endregion Component Designer generated code
    }
}
