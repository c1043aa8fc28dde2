/*
 * Shows and edits one user group's name, localized text, comment and its list of rights, each
 * right shown as a checkbox row in a grid. Setting DataSource takes the edit handlers off, fills
 * the fields and grid from the UserGroupRightNode, then puts the handlers back, so loading does
 * not write values back into the node. After that, each accepted edit goes straight into the node,
 * and a rejected value is reset to its previous value. Leaving the page calls SaveData, which
 * calls ApplyChanges. Plug-in states for the rights are read once from the group's Rights data
 * page and cached in a dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;

using System.Windows.Forms;
using RaldeRen.Development.PDB;
using MelveLor;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
    /// <summary>
    /// Die Eigenschaften-Seite Rechte einer Benutzergruppe.
    /// </summary>
    public class Right : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Plug-in marking of a right, as read from the PlugInExternal and PlugInShared columns:
        /// External rows are locked, Shared rows stay editable with an image, None rows get no
        /// image.
        /// </summary>
        private enum PlunInStates
        {
            None,
            External,
            Shared
        }

        //=== member attributes =======================================

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.Label lblRights;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtText;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblText;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private C1.Win.C1FlexGrid.C1FlexGrid grdRights;
        /// <summary>
        /// The node being edited; it is null until DataSource receives a UserGroupRightNode, and
        /// the grid and text handlers are attached only while it is set.
        /// </summary>
        private UserGroupRightNode _userGroup;

        #region Konstruktoren, Initialisierung und Events

        /// <summary>
        /// Initialisiert eine neue Instanz der Klasse <see cref="Right"/>.
        /// </summary>
        public Right()
            : base()
        {
            // Must run before CreateEvents and InitTagProperties, because both use btnText, which
            // is created here.
            InitializeComponent();

            CreateEvents();

            // Replaces the designer's Tag value with the target EditControl, so SelectText knows
            // which field the button fills.
            InitTagProperties();
        }

        /// <summary>
        /// Disposes the objects.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void DisposeObjects(bool disposing)
        {
            // Handlers are detached only on the managed path; the finalizer path leaves the
            // controls alone.
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// Erzeugt die Ereignis-Handler.
        /// </summary>
        private void CreateEvents()
        {
            btnText.Click += SelectText;
        }

        /// <summary>
        /// Löscht die Ereignis-Handler.
        /// </summary>
        private void DeleteEvents()
        {
            btnText.Click -= SelectText;

            // Also releases the change handlers that DataSource attached to the fields and grid.
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Each string is matched against the keys Name, Text and Comment, and any other string is
        /// ignored. Only the edit fields are disabled, so with {"Text"} txtText is disabled while
        /// btnText and its label stay active.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach(string disableCtl in disableControls)
            {
                switch(disableCtl)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Text":
                        this.txtText.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Same matching as SetControlsDisabled; only the edit fields are hidden, and their labels
        /// and btnText stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach(string InvCtl in InvisibleControls)
            {
                switch(InvCtl)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Text":
                        this.txtText.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Die Beschriftung der Eigenschaftsseite.
        /// </summary>
        public string Caption
        {
            // Read from the page's text resources under the key grpStandard.
            get { return this.GetMyText("grpStandard"); }
        }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        public object DataSource
        {
            set
            {
                // Any object that is not a UserGroupRightNode gives null; then nothing is loaded,
                // and the fields and grid keep their earlier contents.
                _userGroup = value as UserGroupRightNode;
                // Detached first so that filling the fields and grid below does not raise change
                // handlers that would validate the values and write them back into the node.
                this.DeleteGridRefreshEvents();
                if(_userGroup != null)
                {
                    // Column 0 holds the plug-in state image. It is 20 pixels wide for Subsystem,
                    // Pss and Web projects and 0 pixels, which hides it, for all other project
                    // types.
                    this.grdRights.Cols[0].Width = ((_userGroup.Project.ProjectInfo.ProjectType == ProjectTypes.Subsystem) || (_userGroup.Project.ProjectInfo.ProjectType == ProjectTypes.Pss) || (_userGroup.Project.ProjectInfo.ProjectType == ProjectTypes.Web)) ? 20 : 0;

                    // Runs while the grid handlers are detached, so adding rows with checkbox
                    // values does not change any right's Connected flag.
                    this.InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(_userGroup.Name);
                    this.txtText.Value = CGlobal.GetStringValue(_userGroup.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(_userGroup.ParamNames);
                    this.txtComment.Value = CGlobal.GetStringValue(_userGroup.Comment);
                    this.grdRights.Enabled = true;

                    // Attached only after loading, so from here on user edits flow into
                    // _userGroup.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Holt die Daten aus den Feldern.
        /// </summary>
        public void SaveData()
        {
            // With no node loaded, nothing is applied; field edits have already been written into
            // the node by the change handlers.
            if(this._userGroup != null)
            {
                this._userGroup.ApplyChanges();
            }
        }

        /// <summary>
        /// Ereignis OnLeave aus der Basis-Klasse.
        /// </summary>
        /// <param name="e">Das <see cref="EventArgs"/>-Objekt mit den Ereignisdaten.</param>
        protected override void OnLeave(EventArgs e)
        {
            // Commits on leaving the page, so changes are applied even without an explicit save.
            SaveData();

            base.OnLeave(e);
        }

        /// <summary>
        /// Initialisiert die Tag-Eigenschaft der steuernden Buttons.
        /// </summary>
        private void InitTagProperties()
        {
            // The Tag links the button to txtText, which is the only Tag-driven pair on this page.
            this.btnText.Tag = this.txtText;
        }
        #endregion

        #region Hilfs-Methoden

        /// <summary>
        /// Einen Text aus der Text-Datei holen.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            // Delegates to GetText, which the base class provides.
            return this.GetText(name);
        }

        #endregion

        #region Auswahlunterstuetzung Text 
        /// <summary>
        /// Text-Auswahl per Dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void SelectText(object sender, EventArgs e)
        {
            // The sender is the button whose Tag, set in InitTagProperties, names the EditControl
            // to fill.
            Button _sender = (Button)sender;

            if((_sender != null) & (_sender.Tag != null))
            {
                EditControl _input = (EditControl)_sender.Tag;

                CommonDialogs.LocalizedTextInfo _newText;

                // Opens the localized-text selection, seeded with the field's current text and
                // parameter names, and shows it in the field's font.
                _newText = CommonDialogs.SelectLocalizedText(_userGroup.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)_input.Value, _input.ParamNames), _input.Font);

                // A null result leaves the field unchanged.
                if(_newText != null)
                {
                    // Only the field is updated here; the value reaches the node through the
                    // field's ValueChanged and ParamNamesChanged handlers when the control raises
                    // them.
                    _input.Value = _newText.Text;
                    _input.ParamNames = _newText.Paramnames;
                }
            }
        }

        /// <summary>
        /// Erzeugt die Ereignis-Handler für die Grid-Aktualisierung
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            // Each text field reports its changes to TextBoxChanged, which tells the fields apart
            // by comparing the sender.
            txtName.ValueChanged += TextBoxChanged;
            txtText.ValueChanged += TextBoxChanged;
            txtText.ParamNamesChanged += ParamNamesChanged;
            txtComment.ValueChanged += TextBoxChanged;
            // Writes a toggled checkbox into the matching right's Connected flag.
            grdRights.CellChanged += GrdRights_CellChanged;
            // Restricts editing to the checkbox column.
            grdRights.BeforeEdit += GrdRights_BeforeEdit;
            grdRights.KeyUp += GrdRights_KeyUp;
            txtText.KeyUp += TxtText_KeyUp;
        }

        /// <summary>
        /// Löscht die Ereignis-Handler für die Grid-Aktualisierung
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= TextBoxChanged;
            txtText.ValueChanged -= TextBoxChanged;
            txtText.ParamNamesChanged -= ParamNamesChanged;
            txtComment.ValueChanged -= TextBoxChanged;
            grdRights.CellChanged -= GrdRights_CellChanged;
            grdRights.BeforeEdit -= GrdRights_BeforeEdit;
            grdRights.KeyUp -= GrdRights_KeyUp;
            txtText.KeyUp -= TxtText_KeyUp;
        }

        /// <summary>
        /// Ereignis CellChanged vom Grid.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="C1.Win.C1FlexGrid.RowColEventArgs" /> instance containing the event data.</param>
        private void GrdRights_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Ignores cell notifications with a negative row or column index.
            if((e.Row > -1) && (e.Col > -1))
            {
                // Grid rows are matched to rights by name, not by position; the first right with
                // that name is updated. For example, checking the row named Admin sets Connected =
                // true on the first right named Admin.
                string _rightName = grdRights[e.Row, "colName"].ToString();

                foreach(GroupToElementConnection _right in this._userGroup.Rights)
                {
                    if(_right.Name == _rightName)
                    {
                        // The colChecked column is typed Boolean in the grid's ColumnInfo, so the
                        // cell value unboxes to bool.
                        _right.Connected = (bool)grdRights[e.Row, "colChecked"];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ereignis BeforeEdit vom Grid.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="C1.Win.C1FlexGrid.RowColEventArgs" /> instance containing the event data.</param>
        private void GrdRights_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Column 1 is colChecked; the image column 0 and the name column 2 cannot be edited.
            if(e.Col != 1)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Ereignis ValueChanged des EditControls.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueChangedEventArgs" /> instance containing the event data.</param>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl _sender = sender as EditControl;

            if(_sender != null)
            {
                if(_sender == this.txtName)
                {
                    // The name is checked with IsInputAllowed against the group table under the
                    // name's clipboard name. Assigning a name that clashes raises
                    // ConstraintException, which is caught below.
                    try
                    {
                        // Namen berpüfen
                        if(Global.IsInputAllowed(PDBNamesHelper.Instance.UserSystem.Group.Name.ClipboardName, this._userGroup.Table, _sender.Value, true))
                        {
                            _userGroup.Name = (string)_sender.Value;
                        }
                        else
                        {
                            // A rejected name puts the field back to the value it held before the
                            // edit.
                            _sender.Value = (string)e.PreviousValue;
                        }
                    }
                    catch(ConstraintException)
                    {
                        // A duplicate name shows the definition-exists message and then restores
                        // the previous name.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)_sender.Value), GTH.MessageDefinitionExistsCaption);
                        _sender.Value = (string)e.PreviousValue;
                    }
                }
                else if(_sender == this.txtText)
                {
                    // Text berpüfen
                    if(Global.IsInputAllowed(Global.GetTextClipBoardName(_userGroup.Project.Communicator), this._userGroup.Table, _sender.Value, true))
                    {
                        // The text passed IsInputAllowed under the project's text clipboard name,
                        // so it is stored as the group's LocalizedText.
                        _userGroup.LocalizedText = (string)_sender.Value;
                    }
                    else
                    {
                        // A rejected text restores the previous value.
                        _sender.Value = (string)e.PreviousValue;
                    }
                }
                else if(_sender == this.txtComment)
                {
                    // Kommentar berpüfen
                    if(Global.IsInputAllowed(PDBNamesHelper.Instance.UserSystem.Group.Comment.ClipboardName, this._userGroup.Table, _sender.Value, true))
                    {
                        // The comment passed IsInputAllowed under the comment's clipboard name, so
                        // it is stored as the group's Comment.
                        _userGroup.Comment = (string)_sender.Value;
                    }
                    else
                    {
                        // A rejected comment restores the previous value.
                        _sender.Value = (string)e.PreviousValue;
                    }
                }
            }
        }

        /// <summary>
        /// Ereignis ParamNamesChanged des EditControls.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            EditControl _sender = sender as EditControl;

            if(_sender != null)
            {
                // Only txtText has parameter names, so changes from any other control are ignored.
                if(_sender == this.txtText)
                {
                    _userGroup.ParamNames = _sender.ParamNames;
                }
            }
        }

        private void InitMe()
        {
            try
            {
                // Painting is suspended while the rows are rebuilt, and the finally block turns it
                // back on even if loading throws.
                this.grdRights.Redraw = false;
                // Clears earlier rows, because DataSource can be set more than once.
                this.grdRights.Rows.Count = 0;

                foreach(GroupToElementConnection grteConn in _userGroup.Rights)
                {
                    // Rows follow the order of _userGroup.Rights; each row shows the right's
                    // Connected flag and its name.
                    C1.Win.C1FlexGrid.Row _row = this.grdRights.Rows.Add();
                    _row["colChecked"] = grteConn.Connected;
                    _row["colName"] = grteConn.Name;

                    // Plug-in images and locks apply only when the project type's
                    // IsShellPlugInSystemPlugIn returns true; otherwise every row stays editable
                    // with no image.
                    if(_userGroup.Project.ProjectInfo.ProjectType.IsShellPlugInSystemPlugIn())
                    {
                        // Centers the state image in column 0, and writes the alignment only when
                        // it differs.
                        if(grdRights.GetCellStyleDisplay(_row.Index, 0).ImageAlign != C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter)
                        {
                            grdRights.GetCellStyleDisplay(_row.Index, 0).ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;
                        }

                        // External rights are shown but locked, so their checkbox cannot be
                        // toggled.
                        if ( this.PlugInExternalStates.ContainsKey(grteConn.Name) 
                            && this.PlugInExternalStates[grteConn.Name] == PlunInStates.External)
                        {
                            // external
                            _row.AllowEditing = false;
                            grdRights.SetCellImage(_row.Index, 0, PlugInHelper.ImageExternal);
                        }
                        else if (this.PlugInExternalStates.ContainsKey(grteConn.Name) 
                            && this.PlugInExternalStates[grteConn.Name] == PlunInStates.Shared)
                        {
                            // shared
                            _row.AllowEditing = true;
                            // Shared rights stay editable and are marked with the shared image.
                            grdRights.SetCellImage(_row.Index, 0, PlugInHelper.ImageShared);
                        }
                        else
                        {
                            // A right with no entry in the dictionary, or with state None, is
                            // editable, and any earlier image is cleared.
                            _row.AllowEditing = true;
                            grdRights.SetCellImage(_row.Index, 0, null);
                        }
                    }
                }
            }
            finally
            {
                this.grdRights.Redraw = true;
            }
        }

        /// <summary>
        /// Lazily filled cache. It is never reset, so states loaded for the first node stay in use
        /// when DataSource is set again.
        /// </summary>
        private Dictionary<string, PlunInStates> plugInExternalStates;

        private Dictionary<string, PlunInStates> PlugInExternalStates
        {
            get
            {
                if(this.plugInExternalStates == null)
                {
                    this.plugInExternalStates = new Dictionary<string, PlunInStates>();

                    // Reads the Group system type's Rights real-table page; the using block
                    // disposes the page once the flags are copied out.
                    using(IDataPage _rightPage = this._userGroup.Project.Communicator.GetDataPage(SystemTypes.Group, "Rights", EditorTableTypes.RealTable, Guid.Empty))
                    {
                        // A missing page or item table leaves the dictionary empty, so every right
                        // is treated as None.
                        if((_rightPage != null) && (_rightPage.Items != null))
                        {
                            foreach(DataRow _right in _rightPage.Items.Rows)
                            {
                                // PlugInExternal takes priority: a row with both flags true is
                                // stored as External. Dictionary.Add throws if the same name
                                // appears twice.
                                if((bool)_right["PlugInExternal"])
                                {
                                    plugInExternalStates.Add(_right["Name"].ToString(), PlunInStates.External);
                                }
                                else if((bool)_right["PlugInShared"])
                                {
                                    plugInExternalStates.Add(_right["Name"].ToString(), PlunInStates.Shared);
                                }
                                else
                                {
                                    plugInExternalStates.Add(_right["Name"].ToString(), PlunInStates.None);
                                }
                            }
                        }
                    }
                }

                return this.plugInExternalStates;
            }
        }
        #endregion

        #region Explorerunterstützung
        /// <summary>
        /// Auswahlunterstützung für den Text.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            // Passes the key event, the node and its current name, text and parameter names to
            // GoToText, which acts on the pressed key.
            Global.GoToText(e, (MelveLor.Development.DataRowObjectBase)_userGroup, _userGroup.Name, _userGroup.LocalizedText, _userGroup.ParamNames);
        }

        /// <summary>
        /// Auswahlunterstützung für Rechte.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void GrdRights_KeyUp(object sender, KeyEventArgs e)
        {
            // Uses the value of the cell under the grid cursor, which can be a name or a checkbox
            // value. Empty and null cells are ignored.
            object _value = this.grdRights.GetData(this.grdRights.Row, this.grdRights.Col);
            if((_value != null) && (!String.IsNullOrEmpty(_value.ToString())))
            {
                // Navigates to the Right definition that has this name within the Group system
                // type.
                Global.GoToDefinition(e, this._userGroup, SystemTypes.Group, NodeTypes.Right, String.Empty, _value.ToString());
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // The base class then releases the control and its children.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Right));
            this.lblRights = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.grdRights = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnText = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdRights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRights
            // 
            this.lblRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRights.Location = new System.Drawing.Point(1, 53);
            this.lblRights.Name = "lblRights";
            this.lblRights.Size = new System.Drawing.Size(81, 16);
            this.lblRights.TabIndex = 5;
            this.lblRights.Text = "_Rechte";
            this.lblRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(83, 160);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(341, 20);
            this.txtComment.TabIndex = 8;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(83, 26);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(317, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 163);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(81, 16);
            this.lblComment.TabIndex = 7;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 27);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(81, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(83, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(341, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(81, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grdRights
            // 
            this.grdRights.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grdRights.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.grdRights.ColumnInfo = "3,1,0,0,0,85,Columns:1{Width:30;Name:\"colChecked\";DataType:System.Boolean;ImageAl" +
                "ign:CenterCenter;}\t2{Name:\"colName\";DataType:System.String;TextAlign:LeftCenter" +
                ";}\t";
            this.grdRights.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)((C1.Win.C1FlexGrid.EditFlags.AutoSearch | C1.Win.C1FlexGrid.EditFlags.CycleOnDoubleClick)));
            this.grdRights.ExtendLastCol = true;
            this.grdRights.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
            this.grdRights.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.grdRights.Location = new System.Drawing.Point(83, 52);
            this.grdRights.Name = "grdRights";
            this.grdRights.Rows.Count = 0;
            this.grdRights.Rows.DefaultSize = 20;
            this.grdRights.Rows.Fixed = 0;
            this.grdRights.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.grdRights.Size = new System.Drawing.Size(340, 102);
            this.grdRights.TabIndex = 9;
            // 
            // btnText
            // 
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(402, 25);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // Right
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdRights);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.lblRights);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Right";
            this.Size = new System.Drawing.Size(426, 182);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdRights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
