/*
 * Provides a WinForms property page for editing one data-access item row object. Assigning
 * DataSource detaches the change handlers, fills the combo boxes from the item's configuration
 * enumerations and copies the item's values into the controls. It then enables or disables some
 * inputs by node type and reattaches the handlers, so the loading itself does not write back. Once
 * attached, each handler writes its control's value straight into the item: names and texts are
 * validated first and reverted on rejection. SaveData, also run when the page loses focus, calls
 * ApplyChanges on the item. KeyUp on the text box and three combo boxes forwards to navigation
 * helpers in DataAccessGlobal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB;
using Global = MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.DataAccessGlobal;
using GTH = MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items.DataAccessItemsTextHashtable;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    /// <summary>
    /// Attribute dialog
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        #region Variables

        /// <summary>
        /// The row being edited. It is null until DataSource receives an object of this type, and
        /// every change handler reads and writes it.
        /// </summary>
        private PropertyObjects.DataAccessItemRowObject _item = null;

        #endregion Variables

        #region Erstellen/Löschen/ObjekteFreigeben

        public Common()
        {
            // InitializeComponent must run first, because the two calls after it touch btnText and
            // txtText, which it creates.
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        /// <summary>
        /// Only the button click is wired for the page's lifetime; the value-change handlers are
        /// attached and detached on each DataSource assignment instead.
        /// </summary>
        private void CreateEvents()
        {
            this.btnText.Click += new System.EventHandler(SelectText);
        }

        private void DeleteEvents()
        {
            this.btnText.Click -= new System.EventHandler(SelectText);
            // The value-change handlers are removed here as well, so teardown leaves no handler
            // that could write into _item.
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            // Handlers are detached only on an explicit dispose (disposing true), not when called
            // with false.
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion Erstellen/Löschen/ObjekteFreigeben



        /// <summary>
        /// Eigenschaftsseite, Titel
        /// </summary>
        public string Caption
        {
            // The caption is looked up through the base class text lookup under the key
            // "grpStandard".
            get { return GetMyText("grpStandard"); }
        }

        /// <summary>
        /// Datenquelle
        /// </summary>
        public object DataSource
        {
            set
            {
                // The cast uses as, so an object of another type leaves _item null. The handlers
                // are then detached and the controls keep their old values without writing
                // anywhere.
                _item = value as PropertyObjects.DataAccessItemRowObject;
                DeleteGridRefreshEvents();
                if (_item != null)
                {
                    // The combo boxes must be filled before their SelectedIndex is set below,
                    // because each index is found among the filled entries.
                    InitMe();
                    // Items created as interface items for a process group keep their name; the
                    // name box is read-only for them and editable for every other item.
                    txtName.ReadOnly = _item.DataPage.SubGroups != null && _item.DataPage.SubGroups.Functions == EditFunctions.InterfaceItemForProcessGroup;
                    txtName.Value = CGlobal.GetStringValue(_item.Name);
                    txtItemAccess.Value = CGlobal.GetStringValue(_item.ItemAccess);
                    txtText.Value = CGlobal.GetStringValue(_item.LocalizedText);
                    txtText.ParamNames = CGlobal.GetStringValue(_item.ParamNames);
                    chkEnabled.Checked = _item.Enabled;
                    txtComment.Value = CGlobal.GetStringValue(_item.Comment);
                    numFieldSize.Value = _item.FieldSize;
                    numStringLength.Value = _item.StringLength;
                    this.cboAccessRights.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessRights, (int)_item.AccessRight);
                    this.cboDatatype.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboDatatype, _item.DataType);
                    this.cboUnitClassLanguage.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassLanguage, _item.UnitClassIDDisplayDependent);
                    this.cboUnitClassProzeß.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassProzeß, _item.UnitClassIDItemDependent);

                    // This runs after the values are loaded, so the string length visibility
                    // follows the data type just read from the item.
                    TryToSetAllowedControls();

                    // The handlers are reattached only now. Otherwise each assignment above would
                    // fire them, write back into _item and run the name validation and prefixing
                    // on loaded data.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The handlers have already written each edit into _item; this call only asks the item to
        /// apply them, and it does nothing when no item is set.
        /// </summary>
        public void SaveData()
        {
            if (_item != null)
            {
                _item.ApplyChanges();
            }
        }

        #region Methoden

        /// <summary>
        /// Names are matched exactly and case-sensitively, and unknown names are ignored. Controls
        /// are only disabled here. The next DataSource assignment can re-enable txtItemAccess,
        /// cboAccessRights and cboUnitClassProzeß through TryToSetAllowedControls for interface
        /// node types.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string controlname in disableControls)
            {
                switch (controlname)
                {
                    case "AccessRights":
                        this.cboAccessRights.Enabled = false;
                        break;
                    case "Datatype":
                        this.cboDatatype.Enabled = false;
                        break;
                    case "UnitClassLanguage":
                        this.cboUnitClassLanguage.Enabled = false;
                        break;
                    case "UnitClassProzeß":
                        this.cboUnitClassProzeß.Enabled = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                    case "ItemAccess":
                        this.txtItemAccess.Enabled = false;
                        break;
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Text":
                        this.txtText.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Works like SetControlsDisabled but hides the controls. Nothing in this class makes these
        /// controls visible again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string controlname in InvisibleControls)
            {
                switch (controlname)
                {
                    case "AccessRights":
                        this.cboAccessRights.Visible = false;
                        break;
                    case "Datatype":
                        this.cboDatatype.Visible = false;
                        break;
                    case "UnitClassLanguage":
                        this.cboUnitClassLanguage.Visible = false;
                        break;
                    case "UnitClassProzeß":
                        this.cboUnitClassProzeß.Visible = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                    case "ItemAccess":
                        this.txtItemAccess.Visible = false;
                        break;
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Text":
                        this.txtText.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Versucht,in Abhängigkeit vom ObjectTyp die Eingabe-Controls zu aktivieren
        /// </summary>
        private void TryToSetAllowedControls()
        {
            if (_item != null)
            {
                // String length visibility is decided first, independent of node type.
                ControlStringLength(_item.DataType);

                NodeTypes objectType = _item.NodeType;
                // The three interface node types enable item access, access rights and process
                // unit class, while DataAccessProcessInterfaceBState disables them. Any other node
                // type leaves their enabled state as it was, including a state set by
                // SetControlsDisabled.
                switch (objectType)
                {
                    case NodeTypes.DataAccessInterfaceGroup:
                    case NodeTypes.DataAccessInterfacesForProcessGroup:
                    case NodeTypes.DataAccessInterface:
                        if (!txtItemAccess.Enabled)
                        {
                            this.txtItemAccess.Enabled = true;
                        }
                        if (!cboAccessRights.Enabled)
                        {
                            this.cboAccessRights.Enabled = true;
                        }
                        if (!cboUnitClassProzeß.Enabled)
                        {
                            this.cboUnitClassProzeß.Enabled = true;
                        }
                        break;
                    case NodeTypes.DataAccessProcessInterfaceBState:
                        if (txtItemAccess.Enabled)
                        {
                            this.txtItemAccess.Enabled = false;
                        }
                        if (cboAccessRights.Enabled)
                        {
                            this.cboAccessRights.Enabled = false;
                        }
                        if (cboUnitClassProzeß.Enabled)
                        {
                            this.cboUnitClassProzeß.Enabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Thin wrapper over the base class text lookup.
        /// </summary>
        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        /// <summary>
        /// Trägt die Properties der Controls ein, mit denen im MouseEnter-Event ein entsprechendes Control ermittelt 
        /// wird, um im StatusBar den Text anzuzeigen
        /// </summary>
        private void InitTagProperties()
        {
            // Replaces the designer's "NO" tag on btnText with the text box.
            this.btnText.Tag = this.txtText;
        }

        /// <summary>
        /// Each fill below is skipped when its combo already has entries, so lists filled for the
        /// first item are reused for later items; only the data type list has an extra refill rule.
        /// </summary>
        private void InitMe()
        {
            TryToSetMyTexts();
            FillDataTypes();
            FillAccessRights();
            FillUnitClassesProcess();
            FillUnitClassesDisplay();
        }

        private void FillDataTypes()
        {
            // The data type list is refilled when it is empty or its entry count differs from the
            // configuration's enumeration count. For example, 5 entries against 7 configured
            // values refill it, while 7 entries with different values do not.
            if (this.cboDatatype.Items.Count == 0 || this.cboDatatype.Items.Count != this._item.Configuration["CalculatedDataType"].EnumerationValues.Count)
            {
                MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(this.cboDatatype, this._item.Configuration["CalculatedDataType"].EnumerationValues.ToArray());
            }
        }

        private void FillAccessRights()
        {
            if (this.cboAccessRights.Items.Count == 0)
            {
                MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(this.cboAccessRights, this._item.Configuration["AccessRights"].EnumerationValues.ToArray());
            }
        }

        private void FillUnitClassesProcess()
        {
            if (this.cboUnitClassProzeß.Items.Count == 0)
            {
                MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(this.cboUnitClassProzeß, this._item.Configuration["UnitClassIDItemDependent"].EnumerationValues.ToArray());
            }
        }

        private void FillUnitClassesDisplay()
        {
            if (this.cboUnitClassLanguage.Items.Count == 0)
            {
                MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(this.cboUnitClassLanguage, this._item.Configuration["UnitClassIDDisplayDependent"].EnumerationValues.ToArray());
            }
        }

        private void TryToSetMyTexts()
        {
            if (_item != null)
            {
                var configuration = this._item.Configuration;
            }
        }

        /// <summary>
        /// Inserts a WinForms mnemonic '&amp;' before the first occurrence of character, unless
        /// text already has an '&amp;' or character is not exactly one char long. For example,
        /// ("Datatype", "t") gives "Da&amp;tatype"; text with no match comes back unchanged.
        /// </summary>
        private string GetTextWithTabControlCharacter(string text, string character)
        {
            if (text != null && text.Length > 0 && character != null && character.Length == 1)
            {
                if (text.IndexOf("&") < 0)
                {
                    int position = text.IndexOf(character);
                    if (position > -1)
                    {
                        string prefix = text.Substring(0, position);
                        string postfix = text.Substring(position, text.Length - position);
                        text = prefix + @"&" + postfix;
                    }
                }
            }
            return text;
        }
        private void SetTabControlCharacter(string text, string character, int lposition)
        {
        }

        /// <summary>
        /// Opens the text selection with the item's project communicator and its current parameter
        /// names. A null result leaves everything as it was. Otherwise the text is put into txtText
        /// and the parameter infos are stored on _item directly.
        /// </summary>
        private void SelectText(object sender, System.EventArgs e)
        {
            Global.SelectTextResult result = Global.SelectText((Button)sender, _item.Project.Communicator, _item.ParamNames);
            if (result != null)
            {
                txtText.Value = result.Text;
                _item.ParamNames = result.TextAttachedParameterInfos;
            }
        }
        #endregion Methoden
        #region Events

        protected override void OnLeave(EventArgs e)
        {
            // Saves when focus leaves the page, before the base class raises Leave.
            SaveData();
            base.OnLeave(e);
        }

        #region Ein/Aus

        /// <summary>
        /// All EditControls share TextBoxChanged and all combo boxes share ComboBoxChanged, which
        /// tell the sources apart by sender. Calling this twice would attach each handler twice, so
        /// DataSource always removes them first.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtItemAccess.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.numFieldSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.numStringLength.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.chkEnabled.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            this.cboAccessRights.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboDatatype.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboUnitClassLanguage.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboUnitClassProzeß.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.txtText.KeyUp += new KeyEventHandler(txtText_KeyUp);
            this.cboDatatype.KeyUp += new KeyEventHandler(cboDatatype_KeyUp);
            this.cboUnitClassLanguage.KeyUp += new KeyEventHandler(cboUnitClassLanguage_KeyUp);
            this.cboUnitClassProzeß.KeyUp += new KeyEventHandler(cboUnitClassProzeß_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtItemAccess.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.numFieldSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.numStringLength.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.chkEnabled.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            this.cboAccessRights.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboDatatype.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboUnitClassLanguage.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboUnitClassProzeß.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.txtText.KeyUp -= new KeyEventHandler(txtText_KeyUp);
            this.cboDatatype.KeyUp -= new KeyEventHandler(cboDatatype_KeyUp);
            this.cboUnitClassLanguage.KeyUp -= new KeyEventHandler(cboUnitClassLanguage_KeyUp);
            this.cboUnitClassProzeß.KeyUp -= new KeyEventHandler(cboUnitClassProzeß_KeyUp);
        }

        #endregion Ein/Aus

        /// <summary>
        /// The sender is compared by reference with each edit control; a sender that is not an
        /// EditControl is ignored.
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl textBoxChanged = sender as MelveLor.Development.EditControl.EditControl;
            if (textBoxChanged != null)
            {
                if (textBoxChanged == txtName)
                {
                    try
                    {
                        // The "Alias" input rule is checked against the item's table. A rejected
                        // value is replaced with the control's previous value, and nothing is
                        // stored.
                        if (Global.IsInputAllowed("Alias", _item.Table, textBoxChanged.Value, true) == true)
                        {
                            if (this._item.Namespace != null && this._item.Namespace.Length > 0 && this._item.DataPage.Parameter != null)
                            {
                                // The separator is read from the first row of the page's Parameter
                                // table.
                                string HierarchBrowseSeparator = this._item.DataPage.Parameter.Rows[0]["HierarchBrowseSeparator"].ToString();
                                string Namespace = this._item.Namespace;
                                //der Name soll mit der Hierarchie beginnen
                                if (Namespace != null && Namespace.Length > 0 && textBoxChanged.Value.ToString().IndexOf(HierarchBrowseSeparator) == -1)
                                {
                                    // The handler is detached around the rewrite so that setting
                                    // the prefixed value does not re-enter this method. For
                                    // example, with namespace "Plant" and separator ".", typing
                                    // "Temp" becomes "Plant.Temp", while "A.Temp" already has the
                                    // separator and is kept.
                                    txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
                                    textBoxChanged.Value = Namespace + HierarchBrowseSeparator + textBoxChanged.Value.ToString();
                                    txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
                                }
                            }
                            // The name is read back from the control, so it includes any prefix
                            // added above.
                            this._item.Name = (string)textBoxChanged.Value;
                        }
                        else
                        {
                            textBoxChanged.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        // A ConstraintException raised in the try shows the duplicate-definition
                        // message for the entered name and then restores the previous value.
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)textBoxChanged.Value), GTH.MessageDefinitionExistsCaption);
                        textBoxChanged.Value = (string)e.PreviousValue;
                    }
                }
                else if (textBoxChanged == txtItemAccess)
                {
                    // Item access and comment are stored without any input check.
                    this._item.ItemAccess = (string)textBoxChanged.Value;
                }
                else if (textBoxChanged == txtText)
                {
                    // The text is checked against the "Text" input rule and reverted to the
                    // previous value when rejected.
                    if (Global.IsInputAllowed("Text", _item.Table, textBoxChanged.Value, true) == true)
                    {
                        this._item.LocalizedText = (string)textBoxChanged.Value;
                    }
                    else
                    {
                        textBoxChanged.Value = (string)e.PreviousValue;
                    }
                }
                else if (textBoxChanged == txtComment)
                {
                    this._item.Comment = (string)textBoxChanged.Value;
                }
                else if (textBoxChanged == numFieldSize)
                {
                    // Both numeric boxes convert through CGlobal.GetNumericValue with 0 as its
                    // second argument before storing.
                    this._item.FieldSize = MelveLor.Development.CGlobal.GetNumericValue(textBoxChanged.Value, 0);
                }
                else if (textBoxChanged == numStringLength)
                {
                    // The designer limits this box to -1 through Int32.MaxValue.
                    this._item.StringLength = MelveLor.Development.CGlobal.GetNumericValue(textBoxChanged.Value, 0);
                }
            }
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkEnabled)
                {
                    // The checkbox state is written to the item at once, without validation.
                    _item.Enabled = chk.Checked;
                }
            }
        }

        /// <summary>
        /// Access rights are cast to the AccessRights enum, the data type is stored as an int, and
        /// both unit classes are stored as strings. A data type change also re-evaluates the string
        /// length visibility.
        /// </summary>
        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ComboBox cbo = sender as System.Windows.Forms.ComboBox;
            if (cbo != null)
            {
                if (cbo == cboAccessRights)
                {
                    _item.AccessRight = (AccessRights)ComboBoxItemInt32.GetComboBoxValue(cbo);
                }
                if (cbo == cboDatatype)
                {
                    _item.DataType = ComboBoxItemInt32.GetComboBoxValue(cbo);
                    ControlStringLength(_item.DataType);
                }
                if (cbo == cboUnitClassLanguage)
                {
                    _item.UnitClassIDDisplayDependent = ComboBoxItemString.GetComboBoxValue(cbo);
                }
                if (cbo == cboUnitClassProzeß)
                {
                    _item.UnitClassIDItemDependent = ComboBoxItemString.GetComboBoxValue(cbo);
                }
            }
        }

        private void ControlStringLength(int dataType)
        {
            // The label and box are shown only for data type value 8. This changes visibility
            // only: switching from 8 to another type hides the box but leaves the item's
            // StringLength as it was.
            lblStringLength.Visible = (dataType == 8);
            numStringLength.Visible = (dataType == 8);
        }

        private void cboUnitClassProzeß_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Each combo's KeyUp passes the node type that its selection belongs to, so the
            // navigation helper knows what kind of definition to open.
            GoToDefinition(sender as System.Windows.Forms.ComboBox, e, NodeTypes.UnitClass);
        }

        private void cboUnitClassLanguage_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            GoToDefinition(sender as System.Windows.Forms.ComboBox, e, NodeTypes.UnitClassDisplayDependent);
        }

        private void cboDatatype_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            GoToDefinition(sender as System.Windows.Forms.ComboBox, e, NodeTypes.EnumerationDatatypesCalculated);
        }

        /// <summary>
        /// The selected entry may be a string or an int combo item, and its DisplayText is passed
        /// on with the key event. With no selection, nothing is called; the key handling itself
        /// happens inside Global.GoToDefinition.
        /// </summary>
        private void GoToDefinition(System.Windows.Forms.ComboBox comboBox, System.Windows.Forms.KeyEventArgs eventArgs, NodeTypes nodeType)
        {
            ComboBoxItemString itemString = comboBox.SelectedItem as ComboBoxItemString;
            if (itemString != null)
            {
                Global.GoToDefinition(eventArgs, _item, SystemTypes.DB, nodeType, itemString.DisplayText, string.Empty);
            }
            else
            {
                ComboBoxItemInt32 itemInt32 = comboBox.SelectedItem as ComboBoxItemInt32;
                if (itemInt32 != null)
                {
                    Global.GoToDefinition(eventArgs, _item, SystemTypes.DB, nodeType, itemInt32.DisplayText, string.Empty);
                }
            }
        }
        private void txtText_KeyUp(object sender, KeyEventArgs e)
        {
            // Passes the item's name, localized text and parameter names, together with the key
            // event, to the text navigation helper.
            Global.GoToText(e, _item, _item.Name, _item.LocalizedText, _item.ParamNames);
        }
        #endregion Events

        #region Erstellen/Löschen/ObjekteFreigeben

        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container and the base class are disposed here; the
            // handler removal lives in DeleteEvents.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtItemAccess = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.cboAccessRights = new System.Windows.Forms.ComboBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblItemId = new System.Windows.Forms.Label();
            this.lblAccessRights = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboDatatype = new System.Windows.Forms.ComboBox();
            this.lblDatatype = new System.Windows.Forms.Label();
            this.btnText = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.cboUnitClassLanguage = new System.Windows.Forms.ComboBox();
            this.cboUnitClassProzeß = new System.Windows.Forms.ComboBox();
            this.lblUnitClassProzeß = new System.Windows.Forms.Label();
            this.lblUnitClassLanguage = new System.Windows.Forms.Label();
            this.numFieldSize = new MelveLor.Development.EditControl.EditControl();
            this.lblFieldSize = new System.Windows.Forms.Label();
            this.numStringLength = new MelveLor.Development.EditControl.EditControl();
            this.lblStringLength = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStringLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(138, 165);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(435, 20);
            this.txtComment.TabIndex = 20;
            this.txtComment.Text = "txtComment";
            // 
            // txtItemAccess
            // 
            this.txtItemAccess.LimitMax = 255D;
            this.txtItemAccess.Location = new System.Drawing.Point(138, 23);
            this.txtItemAccess.Name = "txtItemAccess";
            this.txtItemAccess.Size = new System.Drawing.Size(435, 20);
            this.txtItemAccess.TabIndex = 3;
            this.txtItemAccess.Text = "txtItemAccess";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(138, 46);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(409, 20);
            this.txtText.TabIndex = 5;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(138, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(435, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // cboAccessRights
            // 
            this.cboAccessRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAccessRights.FormattingEnabled = true;
            this.cboAccessRights.Location = new System.Drawing.Point(138, 69);
            this.cboAccessRights.Name = "cboAccessRights";
            this.cboAccessRights.Size = new System.Drawing.Size(255, 21);
            this.cboAccessRights.TabIndex = 8;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(140, 189);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 21;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // lblItemId
            // 
            this.lblItemId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblItemId.Location = new System.Drawing.Point(1, 24);
            this.lblItemId.Name = "lblItemId";
            this.lblItemId.Size = new System.Drawing.Size(136, 16);
            this.lblItemId.TabIndex = 2;
            this.lblItemId.Text = "_ItemID/Adresse";
            this.lblItemId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAccessRights
            // 
            this.lblAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAccessRights.Location = new System.Drawing.Point(58, 71);
            this.lblAccessRights.Name = "lblAccessRights";
            this.lblAccessRights.Size = new System.Drawing.Size(79, 16);
            this.lblAccessRights.TabIndex = 7;
            this.lblAccessRights.Text = "_Zugriffsrechte";
            this.lblAccessRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 165);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(136, 16);
            this.lblComment.TabIndex = 19;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDatatype
            // 
            this.cboDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboDatatype.FormattingEnabled = true;
            this.cboDatatype.Location = new System.Drawing.Point(138, 93);
            this.cboDatatype.Name = "cboDatatype";
            this.cboDatatype.Size = new System.Drawing.Size(255, 21);
            this.cboDatatype.TabIndex = 12;
            // 
            // lblDatatype
            // 
            this.lblDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDatatype.Location = new System.Drawing.Point(1, 94);
            this.lblDatatype.Name = "lblDatatype";
            this.lblDatatype.Size = new System.Drawing.Size(136, 16);
            this.lblDatatype.TabIndex = 11;
            this.lblDatatype.Text = "_Datatype";
            this.lblDatatype.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnText
            // 
            this.btnText.Image = MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(551, 46);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 20);
            this.btnText.TabIndex = 6;
            this.btnText.Tag = "NO";
            // 
            // lblText
            // 
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 47);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(136, 16);
            this.lblText.TabIndex = 4;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(136, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboUnitClassLanguage
            // 
            this.cboUnitClassLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUnitClassLanguage.FormattingEnabled = true;
            this.cboUnitClassLanguage.Location = new System.Drawing.Point(138, 141);
            this.cboUnitClassLanguage.Name = "cboUnitClassLanguage";
            this.cboUnitClassLanguage.Size = new System.Drawing.Size(435, 21);
            this.cboUnitClassLanguage.TabIndex = 18;
            // 
            // cboUnitClassProzeß
            // 
            this.cboUnitClassProzeß.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUnitClassProzeß.FormattingEnabled = true;
            this.cboUnitClassProzeß.Location = new System.Drawing.Point(138, 117);
            this.cboUnitClassProzeß.Name = "cboUnitClassProzeß";
            this.cboUnitClassProzeß.Size = new System.Drawing.Size(435, 21);
            this.cboUnitClassProzeß.TabIndex = 16;
            // 
            // lblUnitClassProzeß
            // 
            this.lblUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassProzeß.Location = new System.Drawing.Point(1, 118);
            this.lblUnitClassProzeß.Name = "lblUnitClassProzeß";
            this.lblUnitClassProzeß.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassProzeß.TabIndex = 15;
            this.lblUnitClassProzeß.Text = "_Einheitenklasse (Prozeß)";
            this.lblUnitClassProzeß.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitClassLanguage
            // 
            this.lblUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassLanguage.Location = new System.Drawing.Point(1, 141);
            this.lblUnitClassLanguage.Name = "lblUnitClassLanguage";
            this.lblUnitClassLanguage.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassLanguage.TabIndex = 17;
            this.lblUnitClassLanguage.Text = "_Einheitenklasse (Anzeige)";
            this.lblUnitClassLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFieldSize
            // 
            this.numFieldSize.DataType = MelveLor.Development.EditControl.DataTypes.cNumericEditTypeInt32;
            this.numFieldSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.cMinMax;
            this.numFieldSize.LimitMax = 2147483647D;
            this.numFieldSize.Location = new System.Drawing.Point(481, 69);
            this.numFieldSize.Name = "numFieldSize";
            this.numFieldSize.Size = new System.Drawing.Size(66, 20);
            this.numFieldSize.TabIndex = 10;
            this.numFieldSize.Text = "numFieldSize";
            // 
            // lblFieldSize
            // 
            this.lblFieldSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFieldSize.Location = new System.Drawing.Point(404, 70);
            this.lblFieldSize.Name = "lblFieldSize";
            this.lblFieldSize.Size = new System.Drawing.Size(77, 16);
            this.lblFieldSize.TabIndex = 9;
            this.lblFieldSize.Text = "_Feldgröße";
            this.lblFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numStringLength
            // 
            this.numStringLength.DataType = MelveLor.Development.EditControl.DataTypes.cNumericEditTypeCounter;
            this.numStringLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.cMinMax;
            this.numStringLength.LimitMax = 2147483647D;
            this.numStringLength.LimitMin = -1D;
            this.numStringLength.Location = new System.Drawing.Point(482, 93);
            this.numStringLength.Name = "numStringLength";
            this.numStringLength.Size = new System.Drawing.Size(65, 20);
            this.numStringLength.TabIndex = 14;
            this.numStringLength.Text = "numStringLength";
            // 
            // lblStringLength
            // 
            this.lblStringLength.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStringLength.Location = new System.Drawing.Point(404, 94);
            this.lblStringLength.Name = "lblStringLength";
            this.lblStringLength.Size = new System.Drawing.Size(77, 16);
            this.lblStringLength.TabIndex = 13;
            this.lblStringLength.Text = "_String-Länge";
            this.lblStringLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numStringLength);
            this.Controls.Add(this.numFieldSize);
            this.Controls.Add(this.cboUnitClassLanguage);
            this.Controls.Add(this.cboUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassLanguage);
            this.Controls.Add(this.cboAccessRights);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.lblItemId);
            this.Controls.Add(this.txtItemAccess);
            this.Controls.Add(this.lblAccessRights);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.cboDatatype);
            this.Controls.Add(this.lblDatatype);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblStringLength);
            this.Controls.Add(this.lblFieldSize);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(574, 206);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStringLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private MelveLor.Development.EditControl.EditControl txtName;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtItemAccess;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.ComboBox cboUnitClassLanguage;
        private System.Windows.Forms.ComboBox cboUnitClassProzeß;
        private System.Windows.Forms.ComboBox cboAccessRights;
        private System.Windows.Forms.ComboBox cboDatatype;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.Label lblDatatype;
        private System.Windows.Forms.Label lblItemId;
        private System.Windows.Forms.Label lblAccessRights;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblUnitClassProzeß;
        private System.Windows.Forms.Label lblUnitClassLanguage;
        private MelveLor.Development.EditControl.EditControl numFieldSize;
        private System.Windows.Forms.Label lblFieldSize;
        /// <summary>
        /// This box is shown only while the data type is 8, as decided by ControlStringLength.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numStringLength;
        private System.Windows.Forms.Label lblStringLength;
        #endregion
        #endregion Erstellen/Löschen/ObjekteFreigeben
    }
}
