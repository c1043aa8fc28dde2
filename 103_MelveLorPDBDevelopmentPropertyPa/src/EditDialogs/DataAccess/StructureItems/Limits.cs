/*
 * Edits the limits of a data-access structure member: a fixed numeric maximum and minimum, plus an
 * optional "dynamic" item name for each limit. Setting DataSource copies the row object's values
 * into the edit controls, sets up the dynamic panels and info icons from the project's UI type and
 * project type, and only then subscribes the value-change handlers. Those handlers write each edit
 * straight back into the row object and refuse item names that Global.IsInputAllowed rejects.
 * SaveData, which also runs when focus leaves the control, commits the row through ApplyChanges.
 */
#region using
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.EditControl;
#endregion using

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
    public class Limits : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The row being edited. It is null until DataSource receives a
        /// DataAccessStrucMembersRowObject. The value handlers are attached only after it has been
        /// set to a non-null row.
        /// </summary>
        private DataAccessStrucMembersRowObject _struMember = null;
        /// <summary>
        /// The four tooltip texts are loaded once, in the constructor. The Server pair is shown for
        /// RaldeRenServer projects whose UI type is not WinForms. The WinForms pair is shown when
        /// the dynamic panels are disabled for WinForms projects.
        /// </summary>
        private string toolTipTextMaxValItemServer;
        private string toolTipTextMinValItemServer;
        private string toolTipTextMaxValItemWinForms;
        private string toolTipTextMinValItemWinForms;
        private System.ComponentModel.IContainer components = null;
        private MelveLor.Development.EditControl.EditControl txtMinimal;
        private System.Windows.Forms.Label lblMaximum;
        private MelveLor.Development.Seperator sepMaxValItem;
        private MelveLor.Development.Seperator sepMinValItem;
        private MelveLor.Development.EditControl.EditControl txtMinValItem;
        private System.Windows.Forms.Button btnMinValItem;
        private System.Windows.Forms.Label lblMinValItem;
        private System.Windows.Forms.CheckBox chkLimitMinDynamic;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkLimitMaxDynamic;
        private System.Windows.Forms.Label lblMinimum;
        private MelveLor.Development.EditControl.EditControl txtMaximum;
        private System.Windows.Forms.Button btnMaxValItem;
        private MelveLor.Development.EditControl.EditControl txtMaxValItem;
        private System.Windows.Forms.Label lblMaxValItem;
        private System.Windows.Forms.Panel panLimitMaxDynamic;
        private System.Windows.Forms.Panel panLimitMinDynamic;
        private System.Windows.Forms.PictureBox picLimitMaxDynamic;
        private System.Windows.Forms.PictureBox picLimitMinDynamic;
        /// ------------------------------------------------------------
        /// <summary>
        /// Standardconstructor
        /// </summary>
        /// ------------------------------------------------------------
        public Limits()
        {
            // The order matters: the designer sets each button Tag to "NO", and InitTagProperties
            // must overwrite those values afterwards.
            InitializeComponent();
            // Links each browse button to its item box through Tag. SelectNumericItem casts Tag to
            // EditControl, so a Tag left as "NO" would fail there.
            InitTagProperties();
            CreateEvents();
            this.toolTipTextMaxValItemServer = this.GetMyText("toolTipTextMaxValItemServer");
            this.toolTipTextMinValItemServer = this.GetMyText("toolTipTextMinValItemServer");
            this.toolTipTextMaxValItemWinForms = this.GetMyText("toolTipTextMaxValItemWinForms");
            this.toolTipTextMinValItemWinForms = this.GetMyText("toolTipTextMinValItemWinForms");
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Register for events.
        /// </summary>
        /// ------------------------------------------------------------
        private void CreateEvents()
        {
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Deregister from events.
        /// </summary>
        /// ------------------------------------------------------------
        private void DeleteEvents()
        {
            this.DeleteGridRefreshEvents();
        }
        // --------------------------------------------------------------
        /// <summary>
        /// Dispose objects.
        /// </summary>
        /// <param name="disposing"></param>
        /// --------------------------------------------------------------
        private void DisposeObjects(bool disposing)
        {
            // The grid handlers are unhooked only on an explicit dispose, where disposing is true.
            if (disposing)
            {
                this.DeleteEvents();
            }
        }
        #region IPropertyDialog Members
        /// <summary>
        /// The new modifier hides the base member. Because the class lists IPropertyDialog itself,
        /// the interface maps to this caption.
        /// </summary>
        public new string Caption
        {
            get
            {
                return this.GetMyText("grpLimits");
            }
        }
        public new object DataSource
        {
            set
            {
                // The as cast turns any other object type into null. In that case the row is
                // dropped and the controls keep their previous contents.
                this._struMember = value as DataAccessStrucMembersRowObject;
                // Handlers are removed before the values are written below, so loading does not
                // fire TextBoxChanged and write back into a row. Removing a handler that is not
                // attached has no effect.
                this.DeleteGridRefreshEvents();


                if (this._struMember != null)
                {
                    this.InitMe();
                    this.txtMaxValItem.Value = this._struMember.MaxValItem;
                    this.txtMinValItem.Value = this._struMember.MinValItem;
                    this.txtMaximum.Value = this._struMember.MaxVal;
                    this.txtMinimal.Value = this._struMember.MinVal;
                    // Resets the panels, icons and tooltips on every load so that nothing from the
                    // previously shown row carries over.
                    this.panLimitMaxDynamic.Enabled = true;
                    this.panLimitMinDynamic.Enabled = true;
                    this.picLimitMaxDynamic.Visible = false;
                    this.picLimitMinDynamic.Visible = false;
                    this.toolTip1.SetToolTip(this.picLimitMaxDynamic, null);
                    this.toolTip1.SetToolTip(this.picLimitMinDynamic, null);


                    // There are three outcomes. A non-WinForms server project gets icons with the
                    // server tooltips and enabled panels. Any other non-WinForms project gets
                    // enabled panels and no icons. A WinForms project gets icons with the WinForms
                    // tooltips and disabled panels, and its checkboxes are left as they were.
                    if (this._struMember.Project.ProjectInfo.UIType != UITypes.WinForms)
                    {
                        if (this._struMember.Project.ProjectInfo.ProjectType == ProjectTypes.RaldeRenServer)
                        {
                            this.toolTip1.SetToolTip(this.picLimitMaxDynamic, this.toolTipTextMaxValItemServer);
                            this.toolTip1.SetToolTip(this.picLimitMinDynamic, this.toolTipTextMinValItemServer);
                            this.picLimitMaxDynamic.Visible = true;
                            this.picLimitMinDynamic.Visible = true;
                        }
                        // The checkbox shows whether an item name is stored. The Length test adds
                        // nothing once IsNullOrEmpty is false. Because txtMaxValItem already holds
                        // that name, checking the box here cannot open the selection dialog from
                        // the CheckedChanged handler.
                        if (string.IsNullOrEmpty(this._struMember.MaxValItem) == false
                         && this._struMember.MaxValItem.Length > 0)
                        {
                            this.chkLimitMaxDynamic.Checked = true;
                        }
                        else
                        {
                            this.chkLimitMaxDynamic.Checked = false;
                        }

                        // This call is needed because assigning Checked its current value raises
                        // no CheckedChanged. Without it, the label, box and button would keep the
                        // enabled state from the previous row.
                        this.SetMaxStates();

                        if (string.IsNullOrEmpty(this._struMember.MinValItem) == false
                         && this._struMember.MinValItem.Length > 0)
                        {
                            this.chkLimitMinDynamic.Checked = true;
                        }
                        else
                        {
                            this.chkLimitMinDynamic.Checked = false;
                        }

                        this.SetMinStates();
                    }
                    else
                    {
                        this.toolTip1.SetToolTip(this.picLimitMaxDynamic, this.toolTipTextMaxValItemWinForms);
                        this.toolTip1.SetToolTip(this.picLimitMinDynamic, this.toolTipTextMinValItemWinForms);
                        this.picLimitMaxDynamic.Visible = true;
                        this.picLimitMinDynamic.Visible = true;
                        this.panLimitMaxDynamic.Enabled = false;
                        this.panLimitMinDynamic.Enabled = false;
                    }

                    // Subscribing last means that only edits made after loading reach the row.
                    this.CreateGridRefreshEvents();
                }
            }
        }
        /// <summary>
        /// Commits the row's changes through ApplyChanges. Without a row, it does nothing.
        /// </summary>
        public new void SaveData()
        {
            if (this._struMember != null)
            {
                this._struMember.ApplyChanges();
            }
        }
        /// <summary>
        /// Names must match "Maximum" or "Minimal" exactly, and any other name is ignored. Only the
        /// fixed-value boxes are affected. The array must not be null.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string controlItem in disableControls)
            {
                switch (controlItem)
                {
                    case "Maximum":
                        this.txtMaximum.Enabled = false;
                        break;
                    case "Minimal":
                        this.txtMinimal.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Works the same way as SetControlsDisabled, but hides the fixed-value boxes instead of
        /// disabling them.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string controlItem in InvisibleControls)
            {
                switch (controlItem)
                {
                    case "Maximum":
                        this.txtMaximum.Visible = false;
                        break;
                    case "Minimal":
                        this.txtMinimal.Visible = false;
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Looks up a display text by key through the base GetText.
        /// </summary>
        private string GetMyText(string name)
        {
            return this.GetText(name);
        }
        private void InitTagProperties()
        {
            this.btnMaxValItem.Tag = this.txtMaxValItem;
            this.btnMinValItem.Tag = this.txtMinValItem;
        }
        private void InitMe()
        {
        }
        /// <summary>
        /// Updates the controls first. If the user has just checked the box and the item box holds
        /// an empty string, the selection dialog opens immediately. A null Value skips the dialog.
        /// Unchecking clears the box through SetMinStates.
        /// </summary>
        private void chkLimitMinDynamic_CheckedChanged(object sender, EventArgs e)
        {
            this.SetMinStates();

            if (this.chkLimitMinDynamic.Checked
             && this.txtMinValItem.Value != null
             && string.IsNullOrEmpty(this.txtMinValItem.Value.ToString()) == true)
            {
                this.SelectNumericItem(this.btnMinValItem, EventArgs.Empty);
            }
        }
        private void chkLimitMaxDynamic_CheckedChanged(object sender, System.EventArgs e)
        {
            this.SetMaxStates();

            if (this.chkLimitMaxDynamic.Checked
             && this.txtMaxValItem.Value != null
             && string.IsNullOrEmpty(this.txtMaxValItem.Value.ToString()) == true)
            {
                this.SelectNumericItem(this.btnMaxValItem, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The sender is the button, and SelectNumericItem finds the target box through that
        /// button's Tag.
        /// </summary>
        private void btnMaxValItem_Click(object sender, EventArgs e)
        {
            this.SelectNumericItem(sender, e);
        }
        private void btnMinValItem_Click(object sender, System.EventArgs e)
        {
            this.SelectNumericItem(sender, e);
        }
        /// <summary>
        /// Saving on leave commits the edits whenever focus moves away. SaveData runs before
        /// base.OnLeave raises the Leave event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }
        #region Events
        /// ------------------------------------------------------------
        /// <summary>
        /// Register for events of grid.
        /// </summary>
        /// ------------------------------------------------------------
        private void CreateGridRefreshEvents()
        {
            // The ValueChanged handlers copy every edit into _struMember. The KeyUp handlers on
            // the two item boxes pass key presses to Global.GoToVariable.
            this.txtMaximum.ValueChanged += this.TextBoxChanged;
            this.txtMinimal.ValueChanged += this.TextBoxChanged;
            this.txtMaxValItem.ValueChanged += this.TextBoxChanged;
            this.txtMinValItem.ValueChanged += this.TextBoxChanged;
            this.txtMaxValItem.KeyUp += this.TxtItem_KeyUp;
            this.txtMinValItem.KeyUp += this.TxtItem_KeyUp;
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Deregister from events of grid.
        /// </summary>
        /// ------------------------------------------------------------
        private void DeleteGridRefreshEvents()
        {
            this.txtMaximum.ValueChanged -= this.TextBoxChanged;
            this.txtMinimal.ValueChanged -= this.TextBoxChanged;
            this.txtMaxValItem.ValueChanged -= this.TextBoxChanged;
            this.txtMinValItem.ValueChanged -= this.TextBoxChanged;
            this.txtMaxValItem.KeyUp -= this.TxtItem_KeyUp;
            this.txtMinValItem.KeyUp -= this.TxtItem_KeyUp;
        }
        /// --------------------------------------------------------------
        /// <summary>
        /// Event programs for txtMaximum, 
        /// txtminimal, 
        /// txtMaxValItem
        /// txtMinValItem.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// --------------------------------------------------------------
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // The sender tells which of the four boxes changed.
            MelveLor.Development.EditControl.EditControl temptxt = sender as MelveLor.Development.EditControl.EditControl;

            if (temptxt != null)
            {
                if (temptxt == this.txtMaximum)
                {
                    // Fixed limits are stored as numbers produced by CGlobal.GetNumericValue, with
                    // 0d passed as its second argument.
                    this._struMember.MaxVal = CGlobal.GetNumericValue(this.txtMaximum.Value, 0d);
                }
                else if (temptxt == this.txtMinimal)
                {
                    this._struMember.MinVal = CGlobal.GetNumericValue(this.txtMinimal.Value, 0d);
                }
                else if (temptxt == this.txtMaxValItem)
                {
                    // Item names are checked with the column's clipboard name and the row's table.
                    // Allowed text is stored. Refused text is replaced in the box by
                    // e.PreviousValue, so the row keeps its last accepted name.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.StructMembers.MaxValItem.ClipboardName, this._struMember.Table, this.txtMaxValItem.Value, true) == true)
                    {
                        this._struMember.MaxValItem = (string)this.txtMaxValItem.Value;
                    }
                    else
                    {
                        this.txtMaxValItem.Value = (string)e.PreviousValue;
                    }
                }
                else if (temptxt == this.txtMinValItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.StructMembers.MinValItem.ClipboardName, this._struMember.Table, this.txtMinValItem.Value, true) == true)
                    {
                        this._struMember.MinValItem = (string)this.txtMinValItem.Value;
                    }
                    else
                    {
                        this.txtMinValItem.Value = (string)e.PreviousValue;
                    }
                }
            }
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Go to variable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// ------------------------------------------------------------
        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Passes the key event and the current row to Global.GoToVariable.
            Global.GoToVariable(sender, e, this._struMember);
        }
        #endregion Events


        /// ------------------------------------------------------------
        /// <summary>
        /// Sets the max controls status.
        /// </summary>
        /// ------------------------------------------------------------
        private void SetMaxStates()
        {
            // The label, box and button follow the checkbox. Unchecking clears the item box. Once
            // the handlers are attached, that edit passes through TextBoxChanged. For example, if
            // MaxValItem is "X" and the user unchecks, the box becomes "" and, if allowed,
            // MaxValItem becomes "".
            this.btnMaxValItem.Enabled = this.chkLimitMaxDynamic.Checked;
            this.txtMaxValItem.Enabled = this.chkLimitMaxDynamic.Checked;
            this.lblMaxValItem.Enabled = this.chkLimitMaxDynamic.Checked;

            if (this.chkLimitMaxDynamic.Checked == false)
            {
                this.txtMaxValItem.Value = "";
            }
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Sets the min controls status.
        /// </summary>
        /// ------------------------------------------------------------
        private void SetMinStates()
        {
            // Mirrors SetMaxStates for the minimum controls.
            this.btnMinValItem.Enabled = this.chkLimitMinDynamic.Checked;
            this.txtMinValItem.Enabled = this.chkLimitMinDynamic.Checked;
            this.lblMinValItem.Enabled = this.chkLimitMinDynamic.Checked;

            if (this.chkLimitMinDynamic.Checked == false)
            {
                this.txtMinValItem.Value = "";
            }
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Selects a numeric item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// ------------------------------------------------------------
        private void SelectNumericItem(object sender, EventArgs e)
        {
            // This is a direct cast, so a sender that is not a Button throws. The null test
            // therefore catches only a null sender. The Tag must hold the EditControl set by
            // InitTagProperties.
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btn.Tag;

                // Settings come from the member's configuration for the clipboard name of this
                // column. If none are found, the default max/min selection settings are used. The
                // current item name is preselected.
                ItemSelectionDialogSettings settings = Global.GetSelectionDialogSettings(
                    this._struMember.Configuration,
                    this.GetClipboardName(btn)) ?? Global.GetMaxMinItemSelectionDialogSettings();
                settings.Item = (string)txt.Value;

                // The dialog runs through the project's Communicator. A null result means no
                // selection, and the box is left unchanged. Otherwise the new name goes into the
                // box, and from there through TextBoxChanged validation.
                ItemSelectionDialogSettings resultSettings = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(this._struMember.Project.Communicator, settings);
                if (resultSettings != null)
                {
                    txt.Value = resultSettings.Item;
                }
            }
        }
        /// --------------------------------------------------------------
        /// <summary>
        /// Gets the clipboard name.
        /// </summary>
        /// <param name="btn"></param>
        /// <returns></returns>
        /// --------------------------------------------------------------
        private string GetClipboardName(Button btn)
        {
            // Returns the empty string for any button other than the two browse buttons.
            string strApiClipboardName = "";
            if (btn == this.btnMaxValItem)
            {
                strApiClipboardName = PDBNamesHelper.Instance.DataAccessSystem.StructMembers.MaxValItem.ClipboardName;
            }
            else if (btn == this.btnMinValItem)
            {
                strApiClipboardName = PDBNamesHelper.Instance.DataAccessSystem.StructMembers.MinValItem.ClipboardName;
            }
            return strApiClipboardName;
        }
        /// ------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        /// ------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip. The base class
            // handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Each dynamic panel holds a checkbox, label, item box and browse button. The info icons
        /// are direct children placed over the panels. The item boxes have LimitMax 255d, and the
        /// fixed-value boxes are Double with the full double range and limit checking.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Limits));
            this.lblMaximum = new System.Windows.Forms.Label();
            this.txtMinimal = new MelveLor.Development.EditControl.EditControl();
            this.sepMaxValItem = new MelveLor.Development.Seperator();
            this.sepMinValItem = new MelveLor.Development.Seperator();
            this.txtMinValItem = new MelveLor.Development.EditControl.EditControl();
            this.btnMinValItem = new System.Windows.Forms.Button();
            this.lblMinValItem = new System.Windows.Forms.Label();
            this.chkLimitMinDynamic = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkLimitMaxDynamic = new System.Windows.Forms.CheckBox();
            this.lblMinimum = new System.Windows.Forms.Label();
            this.txtMaximum = new MelveLor.Development.EditControl.EditControl();
            this.btnMaxValItem = new System.Windows.Forms.Button();
            this.txtMaxValItem = new MelveLor.Development.EditControl.EditControl();
            this.lblMaxValItem = new System.Windows.Forms.Label();
            this.panLimitMaxDynamic = new System.Windows.Forms.Panel();
            this.panLimitMinDynamic = new System.Windows.Forms.Panel();
            this.picLimitMaxDynamic = new System.Windows.Forms.PictureBox();
            this.picLimitMinDynamic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinValItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxValItem)).BeginInit();
            this.panLimitMaxDynamic.SuspendLayout();
            this.panLimitMinDynamic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLimitMaxDynamic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLimitMinDynamic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMaximum
            // 
            this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaximum.Location = new System.Drawing.Point(89, 130);
            this.lblMaximum.Name = "lblMaximum";
            this.lblMaximum.Size = new System.Drawing.Size(97, 13);
            this.lblMaximum.TabIndex = 5;
            this.lblMaximum.Text = "Defualtwert";
            this.lblMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinimal
            // 
            this.txtMinimal.DataType = MelveLor.Development.EditControl.DataTypes.Double;
            this.txtMinimal.Format = MelveLor.Development.EditControl.Format.Decimal;
            this.txtMinimal.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Check;
            this.txtMinimal.LimitMax = double.MaxValue;
            this.txtMinimal.LimitMin = double.MinValue;
            this.txtMinimal.Location = new System.Drawing.Point(188, 127);
            this.txtMinimal.Name = "txtMinimal";
            this.txtMinimal.Size = new System.Drawing.Size(111, 20);
            this.txtMinimal.TabIndex = 6;
            this.txtMinimal.Text = "txtMinimal";
            // 
            // sepMaxValItem
            // 
            this.sepMaxValItem.Location = new System.Drawing.Point(-1, 8);
            this.sepMaxValItem.Name = "sepMaxValItem";
            this.sepMaxValItem.Size = new System.Drawing.Size(608, 13);
            this.sepMaxValItem.TabIndex = 0;
            this.sepMaxValItem.Text = "Maximalwerteinstellungen";
            // 
            // sepMinValItem
            // 
            this.sepMinValItem.Location = new System.Drawing.Point(-1, 114);
            this.sepMinValItem.Name = "sepMinValItem";
            this.sepMinValItem.Size = new System.Drawing.Size(605, 13);
            this.sepMinValItem.TabIndex = 4;
            this.sepMinValItem.Text = "Minimalwerteinstellungen";
            // 
            // txtMinValItem
            // 
            this.txtMinValItem.LimitMax = 255d;
            this.txtMinValItem.Location = new System.Drawing.Point(188, 20);
            this.txtMinValItem.Name = "txtMinValItem";
            this.txtMinValItem.Size = new System.Drawing.Size(388, 20);
            this.txtMinValItem.TabIndex = 2;
            this.txtMinValItem.Text = "txtMinValItem";
            // 
            // btnMinValItem
            // 
            this.btnMinValItem.Image = ((System.Drawing.Image)(resources.GetObject("btnMinValItem.Image")));
            this.btnMinValItem.Location = new System.Drawing.Point(579, 19);
            this.btnMinValItem.Name = "btnMinValItem";
            this.btnMinValItem.Size = new System.Drawing.Size(22, 21);
            this.btnMinValItem.TabIndex = 3;
            this.btnMinValItem.Tag = "NO";
            this.btnMinValItem.Click += new System.EventHandler(this.btnMinValItem_Click);
            // 
            // lblMinValItem
            // 
            this.lblMinValItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinValItem.Location = new System.Drawing.Point(89, 23);
            this.lblMinValItem.Name = "lblMinValItem";
            this.lblMinValItem.Size = new System.Drawing.Size(97, 13);
            this.lblMinValItem.TabIndex = 1;
            this.lblMinValItem.Text = "Variable";
            this.lblMinValItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkLimitMinDynamic
            // 
            this.chkLimitMinDynamic.AutoSize = true;
            this.chkLimitMinDynamic.Location = new System.Drawing.Point(188, 3);
            this.chkLimitMinDynamic.Name = "chkLimitMinDynamic";
            this.chkLimitMinDynamic.Size = new System.Drawing.Size(78, 17);
            this.chkLimitMinDynamic.TabIndex = 0;
            this.chkLimitMinDynamic.Text = "Dynamisch";
            this.chkLimitMinDynamic.UseVisualStyleBackColor = true;
            this.chkLimitMinDynamic.CheckedChanged += new System.EventHandler(this.chkLimitMinDynamic_CheckedChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 50;
            this.toolTip1.ReshowDelay = 100;
            // 
            // chkLimitMaxDynamic
            // 
            this.chkLimitMaxDynamic.AutoSize = true;
            this.chkLimitMaxDynamic.Location = new System.Drawing.Point(188, 3);
            this.chkLimitMaxDynamic.Name = "chkLimitMaxDynamic";
            this.chkLimitMaxDynamic.Size = new System.Drawing.Size(78, 17);
            this.chkLimitMaxDynamic.TabIndex = 0;
            this.chkLimitMaxDynamic.Text = "Dynamisch";
            this.chkLimitMaxDynamic.UseVisualStyleBackColor = true;
            this.chkLimitMaxDynamic.CheckedChanged += new System.EventHandler(this.chkLimitMaxDynamic_CheckedChanged);
            // 
            // lblMinimum
            // 
            this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinimum.Location = new System.Drawing.Point(89, 24);
            this.lblMinimum.Name = "lblMinimum";
            this.lblMinimum.Size = new System.Drawing.Size(97, 13);
            this.lblMinimum.TabIndex = 1;
            this.lblMinimum.Text = "Defaultwert";
            this.lblMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaximum
            // 
            this.txtMaximum.DataType = MelveLor.Development.EditControl.DataTypes.Double;
            this.txtMaximum.Format = MelveLor.Development.EditControl.Format.Decimal;
            this.txtMaximum.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Check;
            this.txtMaximum.LimitMax = double.MaxValue;
            this.txtMaximum.LimitMin = double.MinValue;
            this.txtMaximum.Location = new System.Drawing.Point(188, 21);
            this.txtMaximum.Name = "txtMaximum";
            this.txtMaximum.Size = new System.Drawing.Size(111, 20);
            this.txtMaximum.TabIndex = 2;
            this.txtMaximum.Text = "txtMaximum";
            // 
            // btnMaxValItem
            // 
            this.btnMaxValItem.Image = ((System.Drawing.Image)(resources.GetObject("btnMaxValItem.Image")));
            this.btnMaxValItem.Location = new System.Drawing.Point(579, 20);
            this.btnMaxValItem.Name = "btnMaxValItem";
            this.btnMaxValItem.Size = new System.Drawing.Size(22, 21);
            this.btnMaxValItem.TabIndex = 3;
            this.btnMaxValItem.Tag = "NO";
            this.btnMaxValItem.Click += new System.EventHandler(this.btnMaxValItem_Click);
            // 
            // txtMaxValItem
            // 
            this.txtMaxValItem.LimitMax = 255d;
            this.txtMaxValItem.Location = new System.Drawing.Point(188, 21);
            this.txtMaxValItem.Name = "txtMaxValItem";
            this.txtMaxValItem.Size = new System.Drawing.Size(388, 20);
            this.txtMaxValItem.TabIndex = 2;
            this.txtMaxValItem.Text = "txtMaxValItem";
            // 
            // lblMaxValItem
            // 
            this.lblMaxValItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxValItem.Location = new System.Drawing.Point(89, 24);
            this.lblMaxValItem.Name = "lblMaxValItem";
            this.lblMaxValItem.Size = new System.Drawing.Size(97, 13);
            this.lblMaxValItem.TabIndex = 1;
            this.lblMaxValItem.Text = "Variable";
            this.lblMaxValItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panLimitMaxDynamic
            // 
            this.panLimitMaxDynamic.Controls.Add(this.btnMaxValItem);
            this.panLimitMaxDynamic.Controls.Add(this.lblMaxValItem);
            this.panLimitMaxDynamic.Controls.Add(this.txtMaxValItem);
            this.panLimitMaxDynamic.Controls.Add(this.chkLimitMaxDynamic);
            this.panLimitMaxDynamic.Location = new System.Drawing.Point(0, 51);
            this.panLimitMaxDynamic.Name = "panLimitMaxDynamic";
            this.panLimitMaxDynamic.Size = new System.Drawing.Size(607, 43);
            this.panLimitMaxDynamic.TabIndex = 3;
            // 
            // panLimitMinDynamic
            // 
            this.panLimitMinDynamic.Controls.Add(this.btnMinValItem);
            this.panLimitMinDynamic.Controls.Add(this.lblMinValItem);
            this.panLimitMinDynamic.Controls.Add(this.txtMinValItem);
            this.panLimitMinDynamic.Controls.Add(this.chkLimitMinDynamic);
            this.panLimitMinDynamic.Location = new System.Drawing.Point(0, 159);
            this.panLimitMinDynamic.Name = "panLimitMinDynamic";
            this.panLimitMinDynamic.Size = new System.Drawing.Size(607, 43);
            this.panLimitMinDynamic.TabIndex = 7;
            // 
            // picLimitMaxDynamic
            // 
            this.picLimitMaxDynamic.Image = ((System.Drawing.Image)(resources.GetObject("picLimitMaxDynamic.Image")));
            this.picLimitMaxDynamic.Location = new System.Drawing.Point(266, 56);
            this.picLimitMaxDynamic.Name = "picLimitMaxDynamic";
            this.picLimitMaxDynamic.Size = new System.Drawing.Size(16, 16);
            this.picLimitMaxDynamic.TabIndex = 10;
            this.picLimitMaxDynamic.TabStop = false;
            // 
            // picLimitMinDynamic
            // 
            this.picLimitMinDynamic.Image = ((System.Drawing.Image)(resources.GetObject("picLimitMinDynamic.Image")));
            this.picLimitMinDynamic.Location = new System.Drawing.Point(266, 163);
            this.picLimitMinDynamic.Name = "picLimitMinDynamic";
            this.picLimitMinDynamic.Size = new System.Drawing.Size(16, 16);
            this.picLimitMinDynamic.TabIndex = 11;
            this.picLimitMinDynamic.TabStop = false;
            // 
            // Limits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picLimitMinDynamic);
            this.Controls.Add(this.picLimitMaxDynamic);
            this.Controls.Add(this.panLimitMinDynamic);
            this.Controls.Add(this.panLimitMaxDynamic);
            this.Controls.Add(this.sepMinValItem);
            this.Controls.Add(this.sepMaxValItem);
            this.Controls.Add(this.lblMaximum);
            this.Controls.Add(this.txtMaximum);
            this.Controls.Add(this.txtMinimal);
            this.Controls.Add(this.lblMinimum);
            this.Name = "Limits";
            this.Size = new System.Drawing.Size(610, 204);
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinValItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxValItem)).EndInit();
            this.panLimitMaxDynamic.ResumeLayout(false);
            this.panLimitMaxDynamic.PerformLayout();
            this.panLimitMinDynamic.ResumeLayout(false);
            this.panLimitMinDynamic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLimitMaxDynamic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLimitMinDynamic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
