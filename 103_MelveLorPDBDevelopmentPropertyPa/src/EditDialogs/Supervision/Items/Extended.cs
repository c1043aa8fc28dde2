/*
 * Lets the user view and edit seven numeric supervision values of one bound row object: six limits
 * and a hysteresis. Setting DataSource copies the row's values into the edit boxes and then hooks
 * ValueChanged, so each later edit is written straight back to the matching property of the row.
 * Leaving the control calls ApplyChanges on that row. Each select button carries its edit box in
 * Tag, so one shared click handler can open the item selection dialog, filtered by the row's
 * project, system type and node type, and write the chosen item into that box. The constructor's
 * call order matters, because the controls must exist before handlers and tags are attached to
 * them.
 */
using System;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using Global = MelveLor.PDB.Development.PropertyPages.Global;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Supervision.Items
{
    public partial class Extended : PropertyDialogBase, IPropertyDialog
    {
        #region CLASS MEMBERS

        /// <summary>
        /// The bound row, which stays null until DataSource receives a SupervisionDataRowObject;
        /// the change handler, the select handler, SaveData and the key handler all read it.
        /// </summary>
        private SupervisionDataRowObject _supervision;

        #endregion


        #region CONSTRUCTION

        public Extended() : base()
        {
            // Must run first: it creates the buttons and edit boxes that the next two calls touch,
            // and those fields are null before it.
            InitializeComponent();
            
            CreateEvents();

            // Replaces the designer's "NO" tag on each button with its edit box, which
            // SelectNumericItem casts Tag to, so this must come after InitializeComponent.
            InitTagProperties();
        }


        // Clean up any resources being used.
        private void DisposeObjects(bool disposing)
        {
            // Handlers are touched only on a managed dispose, following the usual Dispose(bool)
            // pattern.
            if (disposing)
            {
                DeleteEvents();
            }
        }


        // Add events for user controls and custom controls
        private void CreateEvents()
        {

            // All seven buttons share one handler, which tells them apart through Tag (the target
            // box) and GetClipboardName (the filter name).
            btnLimitHHH.Click += new EventHandler(SelectNumericItem);
            btnLimitHH.Click += new EventHandler(SelectNumericItem);
            btnLimitH.Click += new EventHandler(SelectNumericItem);
            btnLimitLLL.Click += new EventHandler(SelectNumericItem);
            btnLimitLL.Click += new EventHandler(SelectNumericItem);
            btnLimitL.Click += new EventHandler(SelectNumericItem);
            btnHysterese.Click += new EventHandler(SelectNumericItem);

        }


        // App. Event wird gelöscht
        private void DeleteEvents()
        {

            // Removing with a fresh delegate works because delegates compare equal by target and
            // method.
            btnLimitHHH.Click -= new EventHandler(SelectNumericItem);
            btnLimitHH.Click -= new EventHandler(SelectNumericItem);
            btnLimitH.Click -= new EventHandler(SelectNumericItem);
            btnLimitLLL.Click -= new EventHandler(SelectNumericItem);
            btnLimitLL.Click -= new EventHandler(SelectNumericItem);
            btnLimitL.Click -= new EventHandler(SelectNumericItem);
            btnHysterese.Click -= new EventHandler(SelectNumericItem);

            // Also drops the ValueChanged and KeyUp handlers that the DataSource setter may have
            // added.
            DeleteGridRefreshEvents();
        }

        #endregion


        #region PUBLIC PROPERTIES

        // Caption for user control
        public string Caption
        { get { return GetMyText("grpExtended"); } }


        // Attach datasource, 
        public object DataSource
        {
            set {
                // A value that is not a SupervisionDataRowObject leaves _supervision null and the
                // boxes keep their old text. The change handlers are unhooked and the select
                // buttons do nothing until an entry is bound.
                _supervision = value as SupervisionDataRowObject;
                // Unhooking before filling means rebinding never stacks a second subscription, and
                // any ValueChanged raised while the boxes are filled below is not written back
                // into the row.
                DeleteGridRefreshEvents();
                if (_supervision != null)
                {
                    // Each box is paired with one property here, and TextBoxChanged must use the
                    // same pairing when writing values back.
                    this.txtLimitLLL.Value = CGlobal.GetStringValue(_supervision.LimitLLL);
                    this.txtLimitLL.Value = CGlobal.GetStringValue(_supervision.LimitLL);
                    this.txtLimitL.Value = CGlobal.GetStringValue(_supervision.LimitL);
                    this.txtLimitH.Value = CGlobal.GetStringValue(_supervision.LimitH);
                    this.txtLimitHH.Value = CGlobal.GetStringValue(_supervision.LimitHH);
                    this.txtLimitHHH.Value = CGlobal.GetStringValue(_supervision.LimitHHH);
                    this.txtHysterese.Value = CGlobal.GetStringValue(_supervision.Hysterese);

                    // Hooked only when a row is bound, so TextBoxChanged can use _supervision
                    // without checking it for null.
                    CreateGridRefreshEvents();
                }
            }
        }


        // Save changes
        public void SaveData()
        {
            // With nothing bound there is nothing to apply; edits already reach the row one by one
            // through TextBoxChanged, and this commits them.
            if (_supervision != null)
            {
                _supervision.ApplyChanges();
            }
        }


        // control items
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Names are matched exactly and case-sensitively, and unknown names are skipped; only
            // the edit box is disabled, while its label and select button keep their state.
            // Example: {"LimitH", "Hysterese"} disables txtLimitH and txtHysterese.
            foreach (var item in disableControls)
            {
                switch (item)
                {
                    case "LimitLLL": this.txtLimitLLL.Enabled = false; break;
                    case "LimitLL": this.txtLimitLL.Enabled = false; break;
                    case "LimitL": this.txtLimitL.Enabled = false; break;
                    case "LimitH": this.txtLimitH.Enabled = false; break;
                    case "LimitHH": this.txtLimitHH.Enabled = false; break;
                    case "LimitHHH": this.txtLimitHHH.Enabled = false; break;
                    case "Hysterese": this.txtHysterese.Enabled = false; break;
                }
            }
        }

        // hide items
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            // Uses the same keys as SetControlsDisabled; only the edit box is hidden, so its label
            // and select button stay visible.
            foreach (var item in InvisibleControls)
            {
                switch (item)
                {
                    case "LimitLLL": this.txtLimitLLL.Visible = false; break;
                    case "LimitLL": this.txtLimitLL.Visible = false; break;
                    case "LimitL": this.txtLimitL.Visible = false; break;
                    case "LimitH": this.txtLimitH.Visible = false; break;
                    case "LimitHH": this.txtLimitHH.Visible = false; break;
                    case "LimitHHH": this.txtLimitHHH.Visible = false; break;
                    case "Hysterese": this.txtHysterese.Visible = false; break;
                }
            }
        }

        #endregion


        #region OVERIDES

        protected override void OnLeave(EventArgs e)
        {
            // Commits the bound row whenever focus leaves this control, before the base class
            // raises Leave.
            SaveData();

            base.OnLeave(e);
        }

        #endregion


        #region METHODES

        private void InitTagProperties()
        {
            // After this, each button's Tag holds the box it fills.
            this.btnHysterese.Tag = this.txtHysterese;
            this.btnLimitH.Tag = this.txtLimitH;
            this.btnLimitHH.Tag = this.txtLimitHH;
            this.btnLimitHHH.Tag = this.txtLimitHHH;
            this.btnLimitL.Tag = this.txtLimitL;
            this.btnLimitLL.Tag = this.txtLimitLL;
            this.btnLimitLLL.Tag = this.txtLimitLLL;
        }

        private void InitMe()
        {
        }


        /// <summary>
        /// Looks up display text by key through the base class; Caption passes "grpExtended".
        /// </summary>
        private string GetMyText(string name)
        {
            return base.GetText(name);
        }


        private void SelectIntegerItem(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl myDestination = (EditControl)btn.Tag;

                ItemSelectionDialogSettings settings = ItemSelectionDialogFilter.GetFilter(
                      this._supervision.Project.ProjectInfo.ProjectType,
                      ItemSelectionDialogFilter.ProviderType.PDB_PROVIDER_GLOBAL,
                      this._supervision.SystemType,
                      this._supervision.NodeType, 
                      true, this.GetClipboardName(btn));

                settings.Item = (string)myDestination.Value;
                ItemSelectionDialogSettings selectDlg = CommonDialogs.SelectItem(this._supervision.Project.Communicator, settings);

                if (selectDlg != null)
                    myDestination.Value = selectDlg.Item;
            }
        }

        private void SelectNumericItem(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // Does nothing until a row is bound, since both the filter and the dialog need the
            // row's project.
            if (btn != null && btn.Tag != null && this._supervision != null)
            {
                EditControl myDestination = (EditControl)btn.Tag;

                // The filter is built from the project type, the global provider, the row's system
                // type and node type, and the parameter name, so btnLimitL yields
                // "ParameterLimitL".
                ItemSelectionDialogSettings settings = ItemSelectionDialogFilter.GetFilter(
                      this._supervision.Project.ProjectInfo.ProjectType,
                      ItemSelectionDialogFilter.ProviderType.PDB_PROVIDER_GLOBAL,
                      this._supervision.SystemType,
                      this._supervision.NodeType,
                      true, this.GetClipboardName(btn));

                // Pre-selects the box's current text in the dialog; the cast expects Value to hold
                // a string.
                settings.Item = (string)myDestination.Value;
                ItemSelectionDialogSettings selectDlg = CommonDialogs.SelectItem(this._supervision.Project.Communicator, settings);

                // A null result leaves the box unchanged; otherwise the chosen item goes into the
                // box and from there, through ValueChanged, into the row.
                if (selectDlg != null)
                    myDestination.Value = selectDlg.Item;
            }
        }


        private string GetClipboardName(Button btn)
        {
            // Buttons not listed below get an empty name; the hysteresis button maps to
            // "ParameterHysteresis", not to the German field name.
            string name = "";
            if (btn == this.btnLimitH)
            {
                name = "ParameterLimitH";
            }
            else if (btn == this.btnLimitHH)
            {
                name = "ParameterLimitHH";
            }
            else if (btn == this.btnLimitHHH)
            {
                name = "ParameterLimitHHH";
            }
            else if (btn == this.btnLimitL)
            {
                name = "ParameterLimitL";
            }
            else if (btn == this.btnLimitLL)
            {
                name = "ParameterLimitLL";
            }
            else if (btn == this.btnLimitLLL)
            {
                name = "ParameterLimitLLL";
            }
            else if (btn == this.btnHysterese)
            {
                name = "ParameterHysteresis";
            }

            return name;
        }


        private void CreateGridRefreshEvents()
        {
            // DeleteGridRefreshEvents must remove exactly this set of handlers, so that each box
            // keeps at most one subscription per event.
            this.txtHysterese.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitH.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitHH.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitHHH.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitL.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitLL.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitLLL.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

            this.txtHysterese.KeyUp += TxtItem_KeyUp;
            this.txtLimitH.KeyUp += TxtItem_KeyUp;
            this.txtLimitHH.KeyUp += TxtItem_KeyUp;
            this.txtLimitHHH.KeyUp += TxtItem_KeyUp;
            this.txtLimitL.KeyUp += TxtItem_KeyUp;
            this.txtLimitLL.KeyUp += TxtItem_KeyUp;
            this.txtLimitLLL.KeyUp += TxtItem_KeyUp;
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtHysterese.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitH.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitHH.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitHHH.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitL.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitLL.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtLimitLLL.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

            this.txtHysterese.KeyUp -= TxtItem_KeyUp;
            this.txtLimitH.KeyUp -= TxtItem_KeyUp;
            this.txtLimitHH.KeyUp -= TxtItem_KeyUp;
            this.txtLimitHHH.KeyUp -= TxtItem_KeyUp;
            this.txtLimitL.KeyUp -= TxtItem_KeyUp;
            this.txtLimitLL.KeyUp -= TxtItem_KeyUp;
            this.txtLimitLLL.KeyUp -= TxtItem_KeyUp;
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // The sender identifies the box, and each box writes one property of the row,
            // mirroring the pairing used in the DataSource setter.
            EditControl editControl = sender as EditControl;
            if (editControl != null)
            {
                // Apply changes
                if (editControl == this.txtHysterese) { this._supervision.Hysterese = (string)editControl.Value; }
                else if (editControl == this.txtLimitH) { this._supervision.LimitH = (string)editControl.Value; }
                else if (editControl == this.txtLimitHH) { this._supervision.LimitHH = (string)editControl.Value; }
                else if (editControl == this.txtLimitHHH) { this._supervision.LimitHHH = (string)editControl.Value; }
                else if (editControl == this.txtLimitL) { this._supervision.LimitL = (string)editControl.Value; }
                else if (editControl == this.txtLimitLL) { this._supervision.LimitLL = (string)editControl.Value; }
                else if (editControl == this.txtLimitLLL) { this._supervision.LimitLLL = (string)editControl.Value; }
            }
        }

        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Passes every key release in any box, together with the bound row, to
            // Global.GoToVariable, which decides what the key does.
            Global.GoToVariable(sender, e, this._supervision);
        }

        #endregion

    }

}
