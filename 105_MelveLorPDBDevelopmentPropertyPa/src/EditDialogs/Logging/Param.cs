// ReSharper disable once InconsistentNaming
using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.Development.Selection.Dialogs;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

    public partial class Param
    {
        /// <summary>
        /// Constructs the panel in a fixed order: the designer controls must exist before handlers
        /// are attached, and InitTagProperties then replaces the designer's "NO" tags on both
        /// buttons with control references. No data is bound yet; the field handlers are attached
        /// only when DataSource is set.
        /// </summary>
        public Param()
        {
            this.InitializeComponent();
            this.CreateEvents();
            this.InitTagProperties();
        }

        /// <summary>
        /// Attaches only the two lookup button handlers, which stay for the panel's lifetime; the
        /// per-field change handlers are managed separately by CreateGridRefreshEvents and
        /// DeleteGridRefreshEvents.
        /// </summary>
        private void CreateEvents()
        {
            this.btnSource.Click += this.btnSource_Click;
            this.btnText.Click += SelectText;
        }

        /// <summary>
        /// Detaches both button handlers and the field handlers. Removing a delegate that is not
        /// attached is a no-op in C#, so this works whether or not a DataSource was ever set.
        /// </summary>
        private void DeleteEvents()
        {
            this.btnSource.Click -= this.btnSource_Click;
            this.btnText.Click -= SelectText;

            this.DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Handlers are detached only on an explicit Dispose (disposing true), not when called from
        /// a finalizer path.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Event-Delegates löschen:
                this.DeleteEvents();
            }
        }

        /// <summary>
        /// Each recognised key disables its input and, for "Source" and "Text", the matching lookup
        /// button; labels stay enabled. Unknown keys are ignored, there is no key for the index
        /// field, and a null array throws on the foreach.
        /// </summary>
        internal void SetControlsDisabled(String[] disableControls)
        {
            foreach (var control in disableControls)
            {
                switch (control)
                {
                    case "Source":
                        this.txtSource.Enabled = false;
                        this.btnSource.Enabled = false;
                        break;
                    case "Type":
                        this.cboType.Enabled = false;
                        break;
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Text":
                        this.btnText.Enabled = false;
                        this.txtText.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Same keys and rules as SetControlsDisabled, but hides the controls instead; the labels
        /// next to hidden inputs stay visible.
        /// </summary>
        internal void SetControlsInvisible(String[] InvisibleControls)
        {
            foreach (var control in InvisibleControls)
            {
                switch (control)
                {
                    case "Source":
                        this.txtSource.Visible = false;
                        this.btnSource.Visible = false;
                        break;
                    case "Type":
                        this.cboType.Visible = false;
                        break;
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Text":
                        this.btnText.Visible = false;
                        this.txtText.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Write-only binding point. Any value that is not a ParamDataRowObject becomes null, which
        /// detaches the field handlers and leaves the controls showing their old values.
        /// </summary>
        public object DataSource
        {
            set
            {
                this._Param = value as ParamDataRowObject;
                // Handlers are detached before filling so that any ValueChanged raised while the
                // controls are loaded reaches no handler and is not written back into the row as
                // an edit.
                this.DeleteGridRefreshEvents();
                if (this._Param != null)
                {
                    this.InitMe();

                    // Werte füllen:
                    cboType.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboType, this._Param.Type);
                    // Null row values are passed through CGlobal.GetStringValue before reaching
                    // the edit controls.
                    txtName.Value = CGlobal.GetStringValue(this._Param.Name);

                    // A name recognised as a system name by the configuration cannot be edited
                    // here.
                    this.txtName.ReadOnly = this.IsSystemName(this._Param.Name);

                    numIndex.Value = this._Param.Index;
                    txtText.Value = CGlobal.GetStringValue(this._Param.LocalizedText);
                    // The text field's Tag carries the current parameter names; SelectText reads
                    // it to seed the localized-text dialog.
                    this.txtText.Tag = this._Param.ParamNames;
                    this.txtComment.Value = CGlobal.GetStringValue(this._Param.Comment);
                    this.txtSource.Value = CGlobal.GetStringValue(this._Param.Source);

                    // Das Verhalten, Errorprovider und Speichern erfolgt ab jetzt sofort:
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Commits pending edits on the bound row; does nothing when no row is bound. Called from
        /// OnLeave.
        /// </summary>
        public void SaveData()
        {
            if (this._Param != null)
            {
                this._Param.ApplyChanges();
            }
        }

        /// <summary>
        /// Taken from the base class text lookup under the key "grpStandard".
        /// </summary>
        public string Caption
        {
            get
            {
                return this.GetMyText("grpStandard");
            }
        }

        /// <summary>
        /// Runs for every non-null DataSource set, but FillDatasourceTypes only fills the type list
        /// once.
        /// </summary>
        private void InitMe()
        {
            this.FillDatasourceTypes();
        }

        /// <summary>
        /// btnText's Tag points to the text field, which SelectText casts back to EditControl.
        /// btnSource's Tag is set to itself; btnSource_Click only checks it for null.
        /// </summary>
        private void InitTagProperties()
        {
            this.btnText.Tag = this.txtText;
            this.btnSource.Tag = this.btnSource;
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        /// <summary>
        /// The type list is filled once per panel, from the first parameter that has a
        /// configuration; later DataSource sets reuse it.
        /// </summary>
        private void FillDatasourceTypes()
        {
            // If the bound row has no configuration, the list stays empty and the fill is retried
            // on the next DataSource set.
            if (this.cboType.Items.Count == 0 && this._Param.Configuration != null)
            {
                // The entries come from the enumeration values of the configuration's "Type"
                // definition.
                ComboBoxItemInt32.FillComboBoxEnums(this.cboType, this._Param.Configuration["Type"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Returns true only when a configuration exists, its "Name" definition has system names,
        /// and it lists this name. The &amp;&amp; chain short-circuits, so a missing configuration
        /// yields false without reading "Name".
        /// </summary>
        private bool IsSystemName(string name)
        {
            var isSystemName = false;
            if (this._Param.Configuration != null &&
                this._Param.Configuration["Name"].HasSystemNames &&
                this._Param.Configuration["Name"].IsSystemName(name))
            {
                isSystemName = true;
            }

            return isSystemName;
        }

        //-------------------- MyText -------------------> BEGIN
        private void SelectText(object sender, EventArgs e)
        {
            // Im Sender-Objekt steckt der Button:
            var buttonSender = (Button)sender;
            // The button's Tag must hold an edit control; the constructor sets this for btnText.
            if (buttonSender != null & buttonSender.Tag != null)
            {
                // Im Tag von Button steckt das entsprechende Textfeld:
                var editControl = (EditControl)buttonSender.Tag;
                // Without stored parameter names the dialog is opened with an empty string.
                var paramNames = "";
                if (editControl.Tag != null)
                {
                    paramNames = editControl.Tag.ToString();
                }

                // The dialog is seeded with the field's current text, its parameter names and its
                // font; a null result leaves the field unchanged.
                var myText = CommonDialogs.SelectLocalizedText(this._Param.Project.Communicator, new CommonDialogs.LocalizedTextInfo(editControl.Text, paramNames), editControl.Font);

                if (myText != null)
                {
                    // Value, ParamNames and Tag are updated together so the next dialog opening
                    // sees the names just chosen.
                    editControl.Value = myText.Text;
                    editControl.ParamNames = myText.Paramnames;
                    editControl.Tag = myText.Paramnames;
                }
            }
        }

        private void SelectText(EditControl txtText)
        {
            var text = CommonDialogs.SelectText(this._Param.Project.Communicator, (string)txtText.Value, DialogTextTypes.MyText, false);
            if (text != null)
            {
                if (!string.IsNullOrEmpty(text.TextName))
                {
                    if (text.TextGroup == "")
                    {
                        txtText.Value = text.TextName;
                    }
                    else
                    {
                        txtText.Value = "@" + text.TextGroup + "." + text.TextName;
                    }
                }
            }
        }

        /// <summary>
        /// Opens item selection preset to the field's current value. There is no complex-type
        /// filter, all data types are allowed, and only IPC, Device and TagDevice definitions are
        /// offered. A null result keeps the old value.
        /// </summary>
        private void SelectItem(EditControl txtItem)
        {
            var itemInfo = new CommonDialogs.ItemInfo(txtItem.Text);
            var settings = new ItemSelectionDialogSettings();
            settings.ItemComplexFilter = ItemComplexFilter.None;
            settings.ItemDataTypeFilter = ItemDataTypeFilter.All;
            settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.IPC | ItemDefinitionTypeFilter.Device | ItemDefinitionTypeFilter.TagDevice;
            settings.Item = (string)txtItem.Value;
            var item = CommonDialogs.SelectItem(this._Param.Project.Communicator, settings);

            if (item != null)
            {
                txtItem.Value = item.Item;
            }
        }
        //-------------------- MyText ------------------->  END

        //########## Grid-Events
        // ######################################
        private void btnSource_Click(object sender, EventArgs e)
        {
            // The action depends on the selected type value. 0 shows a not-allowed message, 1 or 2
            // opens item selection, and 3 opens text selection. Any other value does nothing.
            var buttonSender = (Button)sender;

            if (buttonSender != null & buttonSender.Tag != null)
            {
                if (ComboBoxItemInt32.GetComboBoxValue(cboType) == 0)
                {
                    MessageBox.Show(this.GetText("msgInfoNotAllowedLoggingTextType",
                        this.cboType.Text), "MelveLor.Development");
                    return;
                }
                else
                {
                    if (ComboBoxItemInt32.GetComboBoxValue(cboType) == 1 || ComboBoxItemInt32.GetComboBoxValue(cboType) == 2)
                    {          // Item
                        this.SelectItem(this.txtSource);
                        return;
                    }
                    else
                    {
                        if (ComboBoxItemInt32.GetComboBoxValue(cboType) == 3)
                        {    // Text
                            this.SelectText(this.txtSource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saving before the base handler runs commits the row whenever focus leaves the panel.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();

            base.OnLeave(e);
        }
        // <<<<<<<<<<<< Grid-Events
        // ######################################

        //########## Grid-Events
        // ######################################
        private void CreateGridRefreshEvents()
        {
            // From here on every edit is written straight into the bound row, so this must run
            // only after the controls are filled.
            this.cboType.SelectedIndexChanged += this.ComboBoxChanged;
            this.txtName.ValueChanged += this.TextBoxChanged;
            this.numIndex.ValueChanged += this.TextBoxChanged;
            this.txtText.ValueChanged += this.TextBoxChanged;
            this.txtText.ParamNamesChanged += this.ParamNamesChanged;
            this.txtComment.ValueChanged += this.TextBoxChanged;
            this.txtSource.ValueChanged += this.TextBoxChanged;
        }

        /// <summary>
        /// Must mirror CreateGridRefreshEvents exactly; a handler left attached would keep writing
        /// into a row that is no longer shown.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.cboType.SelectedIndexChanged -= this.ComboBoxChanged;
            this.txtName.ValueChanged -= this.TextBoxChanged;
            this.numIndex.ValueChanged -= this.TextBoxChanged;
            this.txtText.ValueChanged -= this.TextBoxChanged;
            this.txtText.ParamNamesChanged -= this.ParamNamesChanged;
            this.txtComment.ValueChanged -= this.TextBoxChanged;
            this.txtSource.ValueChanged -= this.TextBoxChanged;
        }

        /// <summary>
        /// Routes by sender identity to the matching row property. Only the name field is
        /// validated.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            var objSender = sender as EditControl;
            if (objSender != null)
            {
                if (objSender == this.txtName)
                {
                    try
                    {
                        // The name is stored only if Global.IsInputAllowed accepts it for this
                        // row's table; otherwise the field reverts to the value before the edit.
                        if (Global.IsInputAllowed("Name", this._Param.Table, objSender.Value, true))
                        {
                            this._Param.Name = (string)objSender.Value;
                        }
                        else
                        {
                            objSender.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)objSender.Value), GTH.MessageDefinitionExistsCaption);
                        objSender.Value = (string)e.PreviousValue;
                    }
                }
                else if (objSender == this.txtText)
                {
                    this._Param.LocalizedText = (string)objSender.Value;
                }
                else if (objSender == this.txtComment)
                {
                    this._Param.Comment = (string)objSender.Value;
                }
                else if (objSender == this.numIndex)
                {
                    // The index field is configured as UDINT with a maximum of 4294967294, so its
                    // value is unboxed as uint.
                    this._Param.Index = (uint)objSender.Value;
                }
                else if (objSender == this.txtSource)
                {
                    this._Param.Source = (string)objSender.Value;
                }
            }
        }

        /// <summary>
        /// Only the text field's parameter names are stored; events from other controls are
        /// ignored.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            var objSender = sender as EditControl;
            if (objSender != null)
            {
                if (objSender == this.txtText)
                {
                    this._Param.ParamNames = objSender.ParamNames;
                }
            }
        }

        /// <summary>
        /// Übernimmt den gewählten Typ in das Parameterobjekt.
        /// </summary>
        /// <param name="sender">Object ist das versendende Objekt.
        /// <seealso cref="Object" />
        /// </param>
        /// <param name="e">Object ist das EventArgs-Objekt.
        /// <seealso cref="EventArgs" />
        /// </param>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            var objSender = sender as ComboBox;
            if (objSender != null)
            {
                if (objSender == this.cboType)
                {
                    // The stored type is the integer behind the selected entry, not its list
                    // position.
                    this._Param.Type = ComboBoxItemInt32.GetComboBoxValue(objSender);
                }
            }
        }
        // <<<<<<<<<<<< Grid-Events
        // ######################################

        // Overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed first, then handlers are detached,
            // and the base class is disposed last.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            this.DisposeObjects(disposing);

            base.Dispose(disposing);
        }
    }
}
