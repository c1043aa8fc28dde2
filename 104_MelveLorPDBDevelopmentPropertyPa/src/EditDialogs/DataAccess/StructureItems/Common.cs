/*
 * Edits one structure member (a DataAccessStrucMembersRowObject) in a panel of text fields and
 * combo boxes. Assigning DataSource detaches the change handlers, fills the combo lists from the
 * member's Configuration, copies the member's values into the controls and then attaches the
 * handlers again. From then on each edit is written straight back to the member, and Name and Text
 * are checked by Global.IsInputAllowed, which can reject the edit and restore the previous value.
 * Leaving the panel calls SaveData, which commits the member through ApplyChanges. Key-up handlers
 * on the text field and the combos jump to the selected definition or text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
    /// <summary>
    /// Common
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The Member of the StruTransaction
        /// </summary>
        private DataAccessStrucMembersRowObject _struMember;
        /// <summary>
        /// Disposed in Dispose when it is not null; InitializeComponent never assigns it.
        /// </summary>
        private IContainer components;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtOrderNumber;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtName;
        private Button btnText;
        private ComboBox cboDatatype;
        private ComboBox cboUnitClassLanguage;
        private ComboBox cboUnitClassProzeß;
        private Label lblOrderNumber;
        private Label lblComment;
        private Label lblDatatype;
        private Label lblName;
        private Label lblUnitClassProzeß;
        private Label lblUnitClassLanguage;
        private Label lblText;
        /// <summary>
        /// Numeric edit control for the member's FieldSize; InitializeComponent restricts it to
        /// unsigned values.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numFieldSize;
        private Label lblFieldSize;
        private MelveLor.Development.EditControl.EditControl numStringLength;
        private Label lblStringLength;

        /// <summary>
        /// InitTagProperties must run after InitializeComponent, because the designer code first
        /// sets btnText.Tag to "NO" and it is then replaced. Only the button click is wired here;
        /// the field handlers are attached per member in DataSource.
        /// </summary>
        public Common()
        {
            InitializeComponent();

            InitTagProperties();
            CreateEvents();
        }

        private void CreateEvents()
        {
            btnText.Click += SelectText;
        }

        /// <summary>
        /// Removing a handler that was never added does nothing to a C# event, so this is harmless
        /// before any DataSource has been assigned.
        /// </summary>
        private void DeleteEvents()
        {
            btnText.Click -= SelectText;
            DeleteGridRefreshEvents();
        }

        #region dispose

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion

        #region control disabled / visible

        /// <summary>
        /// Names must match the case labels exactly, and unknown names are ignored, so
        /// "StringLength" has no effect. Only the input control is disabled; its label stays as it
        /// is.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (var item in disableControls)
            {
                switch (item)
                {
                    case "Datatype":
                        cboDatatype.Enabled = false;
                        break;

                    case "UnitClassLanguage":
                        cboUnitClassLanguage.Enabled = false;
                        break;

                    case "UnitClassProzeß":
                        cboUnitClassProzeß.Enabled = false;
                        break;

                    case "Comment":
                        txtComment.Enabled = false;
                        break;

                    case "Name":
                        txtName.Enabled = false;
                        break;

                    case "OrderNumber":
                        txtOrderNumber.Enabled = false;
                        break;

                    case "Text":
                        txtText.Enabled = false;
                        break;

                    case "FieldSize":
                        numFieldSize.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Hides only the input control and not its label. A StringLength entry is ignored here,
        /// and ControlStringLength still sets that field's visibility from the data type.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (var item in InvisibleControls)
            {
                switch (item)
                {
                    case "Datatype":
                        cboDatatype.Visible = false;
                        break;

                    case "UnitClassLanguage":
                        cboUnitClassLanguage.Visible = false;
                        break;

                    case "UnitClassProzeß":
                        cboUnitClassProzeß.Visible = false;
                        break;

                    case "Comment":
                        txtComment.Visible = false;
                        break;

                    case "Name":
                        txtName.Visible = false;
                        break;

                    case "OrderNumber":
                        txtOrderNumber.Visible = false;
                        break;

                    case "Text":
                        txtText.Visible = false;
                        break;

                    case "FieldSize":
                        numFieldSize.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// The caption comes from the base class text lookup under the key "grpStandard".
        /// </summary>
        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        public object DataSource
        {
            set
            {
                // A value that is not a DataAccessStrucMembersRowObject, or null, leaves the panel
                // showing the previous member's values, and its handlers are detached.
                _struMember = value as DataAccessStrucMembersRowObject;
                // The handlers are detached before the controls are filled, so loading the values
                // does not fire TextBoxChanged or ComboBoxChanged and write them straight back to
                // the member.
                DeleteGridRefreshEvents();
                if (_struMember != null)
                {
                    // The combo lists must be filled before SelectedIndex is set below, otherwise
                    // there are no items to select.
                    InitMe();

                    txtName.Value = CGlobal.GetStringValue(_struMember.Name);
                    txtText.Value = CGlobal.GetStringValue(_struMember.LocalizedText);
                    txtText.ParamNames = CGlobal.GetStringValue(_struMember.ParamNames);
                    txtComment.Value = CGlobal.GetStringValue(_struMember.Comment);
                    txtOrderNumber.Value = CGlobal.GetStringValue(_struMember.OrderNum);
                    numFieldSize.Value = _struMember.FieldSize;
                    numStringLength.Value = _struMember.StringLength;

                    cboDatatype.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboDatatype, _struMember.DataType);
                    cboUnitClassLanguage.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassLanguage, _struMember.UnitClassIDDisplayDependent);
                    cboUnitClassProzeß.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassProzeß, _struMember.UnitClassIDItemDependent);

                    // Sets the string-length field's visibility to match the data type just
                    // loaded.
                    ControlStringLength(_struMember.DataType);

                    // Attached last, so that only edits the user makes after loading reach the
                    // member.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Does nothing while no member is assigned; OnLeave calls it on every leave.
        /// </summary>
        public void SaveData()
        {
            if (_struMember != null)
            {
                _struMember.ApplyChanges();
            }
        }

        /// <summary>
        /// SelectText passes the button to Global.SelectText, and this tag links it to the text
        /// field it edits.
        /// </summary>
        private void InitTagProperties()
        {
            btnText.Tag = txtText;
        }

        private void InitMe()
        {
            // Each fill runs only while its combo is empty, so the item lists come from the first
            // member assigned. Later members reuse the same lists.
            FillDataTypes();
            FillUnitClassesProcess();
            FillUnitClassesDisplay();
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void FillDataTypes()
        {
            if (cboDatatype.Items.Count == 0)
            {
                // The items are the enumeration values of the configuration entry
                // "CalculatedDataType". cboDatatype holds ComboBoxItemInt32 items, while the two
                // unit-class combos hold ComboBoxItemString items.
                ComboBoxItemInt32.FillComboBoxEnums(cboDatatype, _struMember.Configuration["CalculatedDataType"].EnumerationValues.ToArray());
            }
        }

        private void FillUnitClassesProcess()
        {
            if (cboUnitClassProzeß.Items.Count == 0)
            {
                ComboBoxItemString.FillComboBoxEnums(cboUnitClassProzeß, _struMember.Configuration["UnitClassIDItemDependent"].EnumerationValues.ToArray());
            }
        }

        private void FillUnitClassesDisplay()
        {
            if (cboUnitClassLanguage.Items.Count == 0)
            {
                ComboBoxItemString.FillComboBoxEnums(cboUnitClassLanguage, _struMember.Configuration["UnitClassIDDisplayDependent"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// A null result leaves the text and the member's parameter names unchanged. Otherwise the
        /// chosen text goes into txtText, and its attached parameter infos go directly onto the
        /// member.
        /// </summary>
        private void SelectText(object sender, EventArgs e)
        {
            var result = Global.SelectText((Button)sender, _struMember.Project.Communicator, _struMember.ParamNames);
            if (result != null)
            {
                txtText.Value = result.Text;
                _struMember.ParamNames = result.TextAttachedParameterInfos;
            }
        }

        /// <summary>
        /// Saving before base.OnLeave commits the member's pending changes whenever focus leaves
        /// the panel.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Every subscription here has a matching removal in DeleteGridRefreshEvents, and
        /// DataSource always removes before it adds, so each handler is attached at most once.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += TextBoxChanged;
            txtOrderNumber.ValueChanged += TextBoxChanged;
            txtText.ValueChanged += TextBoxChanged;
            txtComment.ValueChanged += TextBoxChanged;
            numFieldSize.ValueChanged += TextBoxChanged;
            numStringLength.ValueChanged += TextBoxChanged;

            cboDatatype.SelectedIndexChanged += ComboBoxChanged;
            cboUnitClassLanguage.SelectedIndexChanged += ComboBoxChanged;
            cboUnitClassProzeß.SelectedIndexChanged += ComboBoxChanged;

            txtText.KeyUp += TxtText_KeyUp;

            cboDatatype.KeyUp += CboDatatype_KeyUp;
            cboUnitClassLanguage.KeyUp += CboUnitClassLanguage_KeyUp;
            cboUnitClassProzeß.KeyUp += CboUnitClassProzeß_KeyUp;
        }

        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= TextBoxChanged;
            txtOrderNumber.ValueChanged -= TextBoxChanged;
            txtText.ValueChanged -= TextBoxChanged;
            txtComment.ValueChanged -= TextBoxChanged;
            numFieldSize.ValueChanged -= TextBoxChanged;
            numStringLength.ValueChanged -= TextBoxChanged;

            cboDatatype.SelectedIndexChanged -= ComboBoxChanged;
            cboUnitClassLanguage.SelectedIndexChanged -= ComboBoxChanged;
            cboUnitClassProzeß.SelectedIndexChanged -= ComboBoxChanged;

            txtText.KeyUp -= TxtText_KeyUp;

            cboDatatype.KeyUp -= CboDatatype_KeyUp;
            cboUnitClassLanguage.KeyUp -= CboUnitClassLanguage_KeyUp;
            cboUnitClassProzeß.KeyUp -= CboUnitClassProzeß_KeyUp;
        }


        /// <summary>
        /// The sender is compared against each field to decide which member property receives the
        /// value. Name and Text are validated first, and a rejected value is replaced by
        /// e.PreviousValue.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            var changedControl = sender as MelveLor.Development.EditControl.EditControl;
            if (changedControl != null)
            {
                if (changedControl == txtName)
                {
                    try
                    {
                        // Setting Name can throw a ConstraintException, which is handled below by
                        // showing a message and restoring the old name.
                        if (Global.IsInputAllowed("Name", _struMember.Table, changedControl.Value, true))
                        {
                            _struMember.Name = (string)changedControl.Value;
                        }
                        else
                        {
                            changedControl.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)changedControl.Value),
                        GTH.MessageDefinitionExistsCaption);
                        changedControl.Value = (string)e.PreviousValue;
                    }
                }
                else  if (changedControl == numFieldSize)
                {
                       // A value that cannot be read as a number falls back to 0, so an empty
                       // field stores a field size of 0.
                       _struMember.FieldSize = CGlobal.GetNumericValue(changedControl.Value, 0);
                }
                else if (changedControl == txtOrderNumber)
                {
                    // The order number is stored as a number with the float fallback 0f. For
                    // example, entering "2.5" stores 2.5, and an empty field stores 0.
                    _struMember.OrderNum = CGlobal.GetNumericValue(changedControl.Value, 0f);
                }
                else if (changedControl == txtText)
                {
                    if (Global.IsInputAllowed("Text", _struMember.Table, changedControl.Value, true))
                    {
                        _struMember.LocalizedText = (string)changedControl.Value;
                    }
                    else
                    {
                        changedControl.Value = (string)e.PreviousValue;
                    }
                }
                else if (changedControl == txtComment)
                {
                    _struMember.Comment = (string)changedControl.Value;
                }
                else if (changedControl == numStringLength)
                {
                      _struMember.StringLength = CGlobal.GetNumericValue(changedControl.Value, 0);
                }
            }
        }

        /// <summary>
        /// Each combo's selected item is turned back into its stored value. Changing the data type
        /// also updates whether the string-length field is shown.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            var changedCombo = sender as ComboBox;
            if (changedCombo != null)
            {
                if (changedCombo == cboDatatype)
                {
                    _struMember.DataType = ComboBoxItemInt32.GetComboBoxValue(changedCombo);
                    ControlStringLength(_struMember.DataType);
                }
                else if (changedCombo == cboUnitClassLanguage)
                {
                    _struMember.UnitClassIDDisplayDependent = ComboBoxItemString.GetComboBoxValue(changedCombo);
                }
                else if (changedCombo == cboUnitClassProzeß)
                {
                    _struMember.UnitClassIDItemDependent = ComboBoxItemString.GetComboBoxValue(changedCombo);
                }
            }
        }

        /// <summary>
        /// Only data type value 8 shows the label and the field. For example, loading a member with
        /// DataType 8 shows both, and switching the combo to any other type hides them again. The
        /// value already in StringLength is kept.
        /// </summary>
        private void ControlStringLength(int dataType)
        {
            lblStringLength.Visible = dataType == 8;
            numStringLength.Visible = dataType == 8;
        }
      
  
        #endregion

        #region Keyup

  
        private void CboUnitClassProzeß_KeyUp(object sender, KeyEventArgs e)
        {
            GoToDefinition(sender as ComboBox, e, NodeTypes.UnitClass);
        }

        private void CboUnitClassLanguage_KeyUp(object sender, KeyEventArgs e)
        {
            GoToDefinition(sender as ComboBox, e, NodeTypes.ClassDisplayDependent);
        }

        private void CboDatatype_KeyUp(object sender, KeyEventArgs e)
        {
            GoToDefinition(sender as ComboBox, e, NodeTypes.CalcDataType);
        }
      
   
        /// <summary>
        /// The selected item is tried first as a string item and then as an Int32 item, and only
        /// its DisplayText is passed on. With no selection, or with an item of another kind,
        /// nothing happens. Global.GoToDefinition receives the key event, so it can act on
        /// particular keys.
        /// </summary>
        private void GoToDefinition(ComboBox comboBox, KeyEventArgs eventArgs, NodeTypes nodeType)
        {
            var cbiString = comboBox.SelectedItem as ComboBoxItemString;

            if (cbiString != null)
            {
                Global.GoToDefinition(eventArgs, _struMember, SystemTypes.PDBControl, nodeType, cbiString.DisplayText, string.Empty);
            }
            else
            {
                var cbiInt32 = comboBox.SelectedItem as ComboBoxItemInt32;
                if (cbiInt32 != null)
                {
                    Global.GoToDefinition(eventArgs, _struMember, SystemTypes.PDBControl, nodeType, cbiInt32.DisplayText, string.Empty);
                }
            }
        }

        /// <summary>
        /// Passes the member's current name, localized text and parameter names, so the lookup
        /// always uses the values already written back by TextBoxChanged.
        /// </summary>
        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToText(e, _struMember, _struMember.Name, _struMember.LocalizedText, _struMember.ParamNames);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. numFieldSize accepts unsigned values up to 2147483647 but at most 9
        /// typed characters. numStringLength accepts Int32 values from -1 to 2147483647. The text
        /// fields are capped at 255.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblOrderNumber = new System.Windows.Forms.Label();
            this.txtOrderNumber = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboDatatype = new System.Windows.Forms.ComboBox();
            this.lblDatatype = new System.Windows.Forms.Label();
            this.btnText = new System.Windows.Forms.Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.cboUnitClassLanguage = new System.Windows.Forms.ComboBox();
            this.cboUnitClassProzeß = new System.Windows.Forms.ComboBox();
            this.lblUnitClassProzeß = new System.Windows.Forms.Label();
            this.lblUnitClassLanguage = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.numFieldSize = new MelveLor.Development.EditControl.EditControl();
            this.lblFieldSize = new System.Windows.Forms.Label();
            this.numStringLength = new MelveLor.Development.EditControl.EditControl();
            this.lblStringLength = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOrderNumber)).BeginInit();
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
            this.txtComment.Location = new System.Drawing.Point(138, 141);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(436, 20);
            this.txtComment.TabIndex = 18;
            this.txtComment.Text = "txtComment";
            // 
            // lblOrderNumber
            // 
            this.lblOrderNumber.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOrderNumber.Location = new System.Drawing.Point(1, 47);
            this.lblOrderNumber.Name = "lblOrderNumber";
            this.lblOrderNumber.Size = new System.Drawing.Size(136, 16);
            this.lblOrderNumber.TabIndex = 5;
            this.lblOrderNumber.Text = "_OrdnungsNr.";
            this.lblOrderNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOrderNumber
            // 
            this.txtOrderNumber.LimitMax = 255D;
            this.txtOrderNumber.Location = new System.Drawing.Point(138, 46);
            this.txtOrderNumber.Name = "txtOrderNumber";
            this.txtOrderNumber.Size = new System.Drawing.Size(255, 20);
            this.txtOrderNumber.TabIndex = 6;
            this.txtOrderNumber.Text = "txtOrderNumber";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 142);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(136, 16);
            this.lblComment.TabIndex = 17;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDatatype
            // 
            this.cboDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboDatatype.FormattingEnabled = true;
            this.cboDatatype.Location = new System.Drawing.Point(138, 69);
            this.cboDatatype.Name = "cboDatatype";
            this.cboDatatype.Size = new System.Drawing.Size(255, 21);
            this.cboDatatype.TabIndex = 10;
            // 
            // lblDatatype
            // 
            this.lblDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDatatype.Location = new System.Drawing.Point(1, 70);
            this.lblDatatype.Name = "lblDatatype";
            this.lblDatatype.Size = new System.Drawing.Size(136, 16);
            this.lblDatatype.TabIndex = 9;
            this.lblDatatype.Text = "_Datatype";
            this.lblDatatype.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(552, 23);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(138, 23);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(410, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(138, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(436, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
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
            this.cboUnitClassLanguage.Location = new System.Drawing.Point(138, 117);
            this.cboUnitClassLanguage.Name = "cboUnitClassLanguage";
            this.cboUnitClassLanguage.Size = new System.Drawing.Size(436, 21);
            this.cboUnitClassLanguage.TabIndex = 16;
            // 
            // cboUnitClassProzeß
            // 
            this.cboUnitClassProzeß.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUnitClassProzeß.FormattingEnabled = true;
            this.cboUnitClassProzeß.Location = new System.Drawing.Point(138, 93);
            this.cboUnitClassProzeß.Name = "cboUnitClassProzeß";
            this.cboUnitClassProzeß.Size = new System.Drawing.Size(436, 21);
            this.cboUnitClassProzeß.TabIndex = 14;
            // 
            // lblUnitClassProzeß
            // 
            this.lblUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassProzeß.Location = new System.Drawing.Point(1, 95);
            this.lblUnitClassProzeß.Name = "lblUnitClassProzeß";
            this.lblUnitClassProzeß.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassProzeß.TabIndex = 13;
            this.lblUnitClassProzeß.Text = "_Einheitenklasse (Prozeß)";
            this.lblUnitClassProzeß.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitClassLanguage
            // 
            this.lblUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassLanguage.Location = new System.Drawing.Point(1, 119);
            this.lblUnitClassLanguage.Name = "lblUnitClassLanguage";
            this.lblUnitClassLanguage.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassLanguage.TabIndex = 15;
            this.lblUnitClassLanguage.Text = "_Einheitenklasse (Anzeige)";
            this.lblUnitClassLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 25);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(136, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFieldSize
            // 
            this.numFieldSize.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numFieldSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numFieldSize.LimitMax = 2147483647D;
            this.numFieldSize.Location = new System.Drawing.Point(483, 46);
            this.numFieldSize.MaxLength = 9;
            this.numFieldSize.Name = "numFieldSize";
            this.numFieldSize.Size = new System.Drawing.Size(65, 20);
            this.numFieldSize.TabIndex = 8;
            this.numFieldSize.Text = "numFieldSize";
            // 
            // lblFieldSize
            // 
            this.lblFieldSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFieldSize.Location = new System.Drawing.Point(416, 47);
            this.lblFieldSize.Name = "lblFieldSize";
            this.lblFieldSize.Size = new System.Drawing.Size(66, 16);
            this.lblFieldSize.TabIndex = 7;
            this.lblFieldSize.Text = "_Feldgröße";
            this.lblFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numStringLength
            // 
            this.numStringLength.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numStringLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numStringLength.LimitMax = 2147483647D;
            this.numStringLength.LimitMin = -1D;
            this.numStringLength.Location = new System.Drawing.Point(483, 69);
            this.numStringLength.Name = "numStringLength";
            this.numStringLength.Size = new System.Drawing.Size(65, 20);
            this.numStringLength.TabIndex = 12;
            this.numStringLength.Text = "numStringLength";
            // 
            // lblStringLength
            // 
            this.lblStringLength.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStringLength.Location = new System.Drawing.Point(404, 70);
            this.lblStringLength.Name = "lblStringLength";
            this.lblStringLength.Size = new System.Drawing.Size(77, 16);
            this.lblStringLength.TabIndex = 11;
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
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtOrderNumber);
            this.Controls.Add(this.cboDatatype);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblStringLength);
            this.Controls.Add(this.lblFieldSize);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassLanguage);
            this.Controls.Add(this.lblOrderNumber);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblDatatype);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(574, 161);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOrderNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStringLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
