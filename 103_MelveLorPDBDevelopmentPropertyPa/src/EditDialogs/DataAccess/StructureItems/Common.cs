/*
 * A WinForms control that edits one data-access structure member row: its name, localized text
 * with parameter names, comment, order number, field size, data type and two unit classes. Setting
 * DataSource fills the three combo boxes from the row's configuration enumerations, copies the
 * row's values into the controls, and only then wires the change handlers, so loading never writes
 * back into the row. Each change handler writes the new value into the row, and the name, text and
 * comment values are first checked with Global.IsInputAllowed and restored to the previous value
 * when refused. SaveData, also run when the control loses focus, calls ApplyChanges on the row,
 * and key-up handlers pass keystrokes to Global.GoToDefinition and Global.GoToText.
 */
using System;

using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        #region Instancevariables
        /// <summary>
        /// The row being edited. It is null when DataSource receives anything that is not a
        /// DataAccessStrucMembersRowObject, and then SaveData does nothing.
        /// </summary>
        private DataAccessStrucMembersRowObject _struMember;
        #endregion

        #region constructor inherited from base class
        /// <summary>
        /// InitializeComponent must run first, because InitTagProperties and CreateEvents use
        /// btnText and txtText, which are created there. The value-change handlers are wired by
        /// DataSource, not here.
        /// </summary>
        public Common() : base()
        {
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }
        #endregion

        #region IPropertyDialog Member

        /// <summary>
        /// Looked up through the base class GetText with the key "grpStandard".
        /// </summary>
        public string Caption => GetMyText("grpStandard");

        public object DataSource
        {
            set
            {
                // A value of another type gives null through the as cast, not an exception.
                _struMember = value as DataAccessStrucMembersRowObject;
                // Handlers come off before loading so that setting the control values below does
                // not fire TextBoxChanged or ComboBoxChanged and write the row's own values back
                // through validation. Removing first also keeps repeated assignments from stacking
                // duplicate subscriptions. When the new value is null they stay removed, so later
                // edits reach no row.
                DeleteGridRefreshEvents();

                if (_struMember != null)
                {
                    // The combo boxes are filled only while empty, so the configuration of the
                    // first row assigned decides their items for every later row.
                    InitMe();

                    txtName.Value = CGlobal.GetStringValue(_struMember.Name);
                    txtText.Value = CGlobal.GetStringValue(_struMember.LocalizedText);
                    txtText.ParamNames = CGlobal.GetStringValue(_struMember.ParamNames);
                    txtComment.Value = CGlobal.GetStringValue(_struMember.Comment);
                    txtOrderNumber.Value = CGlobal.GetStringValue(_struMember.OrderNum);
                    numFieldSize.Value = _struMember.FieldSize;

                    // The stored integer is mapped to an item position and set as the selected
                    // index.
                    cboDatatype.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboDatatype, _struMember.DataType);
                    cboUnitClassLanguage.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboUnitClassLanguage, _struMember.UnitClassIDDisplayDependent);
                    cboUnitClassProzeß.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboUnitClassProzeß, _struMember.UnitClassIDItemDependent);

                    // Wired only after every control holds the row's values, so from here on user
                    // edits flow into the row.
                    CreateGridRefreshEvents();
                }// end if
            }//end set(value)
        }

        /// <summary>
        /// Each accepted edit is already in the row by the time this runs. This only calls
        /// ApplyChanges on it, and it does nothing when no row is set.
        /// </summary>
        public void SaveData()
        {
            if (_struMember != null)
            {
                _struMember.ApplyChanges();
            }// end if
        }
        #endregion

        #region Properties
        /// <summary>
        /// Keys are the control names without their prefix, such as "Name" or "FieldSize". Unknown
        /// strings are ignored, and a null array throws. Nothing here re-enables a control.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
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
                }//end switch

            }//end foreach 
        }

        /// <summary>
        /// Same keys as SetControlsDisabled. Only the input control is hidden; its label stays
        /// visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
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
                }//end switch

            }//end foreach 
        }
        #endregion

        #region private functions

        /// <summary>
        /// Runs once from the constructor. Only the text selection button is wired here.
        /// </summary>
        private void CreateEvents()
        {
            btnText.Click += SelectText;
        }

        private void DeleteEvents()
        {
            btnText.Click -= SelectText;
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Unhooks handlers only on the disposing path.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                this.DeleteEvents();
            }// end if
        }

        /// <summary>
        /// The designer sets btnText.Tag to the string "NO". This replaces it with the edit
        /// control, so SelectText can find its target through the sender; if the order were
        /// reversed, the cast in SelectText would fail.
        /// </summary>
        private void InitTagProperties()
        {
            btnText.Tag = txtText;
        }

        /// <summary>
        /// Each fill step returns early when its combo box already has items.
        /// </summary>
        private void InitMe()
        {
            FillDataTypes();
            FillUnitClassesProcess();
            FillUnitClassesDisplay();
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// The data type items come from the configuration entry "CalculatedDataType".
        /// </summary>
        private void FillDataTypes()
        {
            if (cboDatatype.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboDatatype, _struMember.Configuration["CalculatedDataType"].EnumerationValues.ToArray());
            }//end if  
        }

        private void FillUnitClassesProcess()
        {
            if (cboUnitClassProzeß.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboUnitClassProzeß, _struMember.Configuration["UnitClassIDItemDependent"].EnumerationValues.ToArray());
            }//end if  
        }

        private void FillUnitClassesDisplay()
        {
            if (cboUnitClassLanguage.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboUnitClassLanguage, _struMember.Configuration["UnitClassIDDisplayDependent"].EnumerationValues.ToArray());
            }//end if  
        }

        #region Eventhandler
        /// <summary>
        /// Opens the localized text selection with the current text and parameter names. A null
        /// result leaves everything unchanged. Otherwise both values go into the edit control, and
        /// while the handlers are wired, TextBoxChanged and ParamNamesChanged then push them into
        /// the row. The local txtText shadows the field but refers to the same control.
        /// </summary>
        private void SelectText(object sender, System.EventArgs e)
        {
            // The direct cast throws if the sender is not a Button; the null check below only
            // covers a null sender.
            Button selectTextButton = (Button)sender;

            if ((selectTextButton != null) && (selectTextButton.Tag != null))
            {
                MelveLor.Development.EditControl.EditControl txtText = (MelveLor.Development.EditControl.EditControl)selectTextButton.Tag;

                CommonDialogs.LocalizedTextInfo result = CommonDialogs.SelectLocalizedText(_struMember.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)txtText.Value, txtText.ParamNames), txtText.Font);

                if (result != null)
                {
                    txtText.Value = result.Text;
                    txtText.ParamNames = result.Paramnames;
                }//end if
            }//end if 
        }

        /// <summary>
        /// Saving before base.OnLeave commits the row before any Leave subscribers run.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// numFieldSize is also an EditControl, so it shares TextBoxChanged with the text fields.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += TextBoxChanged;
            txtOrderNumber.ValueChanged += TextBoxChanged;
            txtText.ValueChanged += TextBoxChanged;
            txtText.ParamNamesChanged += ParamNamesChanged;
            txtComment.ValueChanged += TextBoxChanged;
            numFieldSize.ValueChanged += TextBoxChanged;
            cboDatatype.SelectedIndexChanged += ComboBoxChanged;
            cboUnitClassLanguage.SelectedIndexChanged += ComboBoxChanged;
            cboUnitClassProzeß.SelectedIndexChanged += ComboBoxChanged;

            txtText.KeyUp += TxtText_KeyUp;
            cboDatatype.KeyUp += CboDatatype_KeyUp;
            cboUnitClassLanguage.KeyUp += CboUnitClassLanguage_KeyUp;
            cboUnitClassProzeß.KeyUp += CboUnitClassProzeß_KeyUp;
        }

        /// <summary>
        /// With default event accessors, removing a handler that is not attached does nothing, so
        /// this is safe to call before the first CreateGridRefreshEvents.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= TextBoxChanged;
            txtOrderNumber.ValueChanged -= TextBoxChanged;
            txtText.ValueChanged -= TextBoxChanged;
            txtText.ParamNamesChanged -= ParamNamesChanged;
            txtComment.ValueChanged -= TextBoxChanged;
            numFieldSize.ValueChanged -= TextBoxChanged;
            cboDatatype.SelectedIndexChanged -= ComboBoxChanged;
            cboUnitClassLanguage.SelectedIndexChanged -= ComboBoxChanged;
            cboUnitClassProzeß.SelectedIndexChanged -= ComboBoxChanged;

            txtText.KeyUp -= TxtText_KeyUp;
            cboDatatype.KeyUp -= CboDatatype_KeyUp;
            cboUnitClassLanguage.KeyUp -= CboUnitClassLanguage_KeyUp;
            cboUnitClassProzeß.KeyUp -= CboUnitClassProzeß_KeyUp;
        }

        /// <summary>
        /// Dispatches on sender identity. Name, text and comment are validated before being
        /// written, and a refused value is put back from e.PreviousValue. Field size and order
        /// number are converted with a default of 0.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            var txtBox = sender as MelveLor.Development.EditControl.EditControl;

            if (txtBox != null)
            {
                if (txtBox == txtName)
                {
                    try
                    {
                        // The clipboard name for the structure member name column, the row's table
                        // and the new value are passed for the check.
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.StructMembers.Name.ClipboardName, _struMember.Table, txtBox.Value, true))
                        {
                            _struMember.Name = (string)txtBox.Value;
                        }
                        else
                        {
                            txtBox.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        // A System.Data.ConstraintException raised while setting the name is shown
                        // to the user, and the old name is put back.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)txtBox.Value), GTH.MessageDefinitionExistsCaption);
                        txtBox.Value = (string)e.PreviousValue;
                    }
                }
                else if (txtBox == numFieldSize)
                {
                    // Converted with an integer default, so input that does not convert, such as
                    // an empty field, stores 0.
                    _struMember.FieldSize = MelveLor.Development.CGlobal.GetNumericValue(txtBox.Value, 0);
                }
                else if (txtBox == txtOrderNumber)
                {
                    // The 0f default makes the conversion yield a float for OrderNum.
                    _struMember.OrderNum = MelveLor.Development.CGlobal.GetNumericValue(txtBox.Value, 0f);
                }
                else if (txtBox == txtText)
                {
                    // The clipboard name for text comes from the project's communicator instead of
                    // a fixed structure member name.
                    if (Global.IsInputAllowed(Global.GetTextClipBoardName(_struMember.Project.Communicator), _struMember.Table, txtBox.Value, true))
                    {
                        _struMember.LocalizedText = (string)txtBox.Value;
                    }
                    else
                    {
                        txtBox.Value = (string)e.PreviousValue;
                    }
                }
                else if (txtBox == txtComment)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.StructMembers.Comment.ClipboardName, _struMember.Table, txtBox.Value, true))
                    {
                        _struMember.Comment = (string)txtBox.Value;
                    }
                    else
                    {
                        txtBox.Value = (string)e.PreviousValue;
                    }
                }
            }// end if
        }

        /// <summary>
        /// Parameter names are written without any IsInputAllowed check.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            var txtBox = sender as MelveLor.Development.EditControl.EditControl;

            if ((txtBox != null) && (txtBox == txtText))
            {
                _struMember.ParamNames = txtBox.ParamNames;
            }
        }
        /// <summary>
        /// Each combo box writes the integer of its selected item into the matching row property.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cmb = sender as ComboBox;

            if (cmb != null)
            {
                if (cmb == cboDatatype)
                {
                    _struMember.DataType = ComboBoxItemInt32.GetComboBoxValue(cmb);
                }
                else if (cmb == cboUnitClassLanguage)
                {
                    _struMember.UnitClassIDDisplayDependent = ComboBoxItemInt32.GetComboBoxValue(cmb);
                }
                else if (cmb == cboUnitClassProzeß)
                {
                    _struMember.UnitClassIDItemDependent = ComboBoxItemInt32.GetComboBoxValue(cmb);
                }
            }// end if
        }
        #endregion

        #region GoTo-Definition
        /// <summary>
        /// The process unit class box navigates as NodeTypes.UnitClass, and the display box below
        /// as NodeTypes.DisplayUnitClass.
        /// </summary>
        private void CboUnitClassProzeß_KeyUp(object sender, KeyEventArgs e)
        {
            GoToDefinition(sender as ComboBox, e, NodeTypes.UnitClass);
        }

        private void CboUnitClassLanguage_KeyUp(object sender, KeyEventArgs e)
        {
            GoToDefinition(sender as ComboBox, e, NodeTypes.DisplayUnitClass);
        }
        private void CboDatatype_KeyUp(object sender, KeyEventArgs e)
        {
            GoToDefinition(sender as System.Windows.Forms.ComboBox, e, NodeTypes.DataAccessDataType);
        }

        /// <summary>
        /// The selected item's DisplayText identifies the target. With no selection, nothing
        /// happens.
        /// </summary>
        private void GoToDefinition(ComboBox comboBox, KeyEventArgs eventArgs, NodeTypes nodeType)
        {
            ComboBoxItemInt32 comboBoxItemSelected = comboBox.SelectedItem as ComboBoxItemInt32;

            if (comboBoxItemSelected != null)
            {
                Global.GoToDefinition(eventArgs, _struMember, SystemTypes.DataAccessSystem, nodeType, comboBoxItemSelected.DisplayText, string.Empty);
            }//end if          
        }

        /// <summary>
        /// Passes the row's stored name, text and parameter names rather than the control's
        /// contents. These match after any accepted edit, because TextBoxChanged writes into the
        /// row.
        /// </summary>
        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToText(e, _struMember, _struMember.Name, _struMember.LocalizedText, _struMember.ParamNames);
        }
        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtOrderNumber;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.ComboBox cboDatatype;
        private System.Windows.Forms.ComboBox cboUnitClassLanguage;
        private System.Windows.Forms.ComboBox cboUnitClassProzeß;
        private System.Windows.Forms.Label lblOrderNumber;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblDatatype;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblUnitClassProzeß;
        private System.Windows.Forms.Label lblUnitClassLanguage;
        private System.Windows.Forms.Label lblText;
        private MelveLor.Development.EditControl.EditControl numFieldSize;
        private System.Windows.Forms.Label lblFieldSize;

        /// <summary>
        /// The base Dispose runs after the components container is released, whether or not the
        /// container exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text fields are limited to 255 characters. numFieldSize takes Int32 values with
        /// min/max checking up to 2147483647, and its MaxLength of 9 keeps typed input at or below
        /// 999999999, under that limit.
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
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOrderNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(138, 147);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(382, 20);
            this.txtComment.TabIndex = 16;
            this.txtComment.Text = "txtComment";
            // 
            // lblOrderNumber
            // 
            this.lblOrderNumber.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOrderNumber.Location = new System.Drawing.Point(1, 49);
            this.lblOrderNumber.Name = "lblOrderNumber";
            this.lblOrderNumber.Size = new System.Drawing.Size(136, 16);
            this.lblOrderNumber.TabIndex = 5;
            this.lblOrderNumber.Text = "_OrdnungsNr.";
            this.lblOrderNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOrderNumber
            // 
            this.txtOrderNumber.LimitMax = 255D;
            this.txtOrderNumber.Location = new System.Drawing.Point(138, 48);
            this.txtOrderNumber.Name = "txtOrderNumber";
            this.txtOrderNumber.Size = new System.Drawing.Size(382, 20);
            this.txtOrderNumber.TabIndex = 6;
            this.txtOrderNumber.Text = "txtOrderNumber";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 148);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(136, 16);
            this.lblComment.TabIndex = 15;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDatatype
            // 
            this.cboDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboDatatype.FormattingEnabled = true;
            this.cboDatatype.Location = new System.Drawing.Point(138, 72);
            this.cboDatatype.Name = "cboDatatype";
            this.cboDatatype.Size = new System.Drawing.Size(232, 21);
            this.cboDatatype.TabIndex = 8;
            // 
            // lblDatatype
            // 
            this.lblDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDatatype.Location = new System.Drawing.Point(1, 73);
            this.lblDatatype.Name = "lblDatatype";
            this.lblDatatype.Size = new System.Drawing.Size(136, 16);
            this.lblDatatype.TabIndex = 7;
            this.lblDatatype.Text = "_Datatype";
            this.lblDatatype.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(498, 24);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(138, 24);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(356, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(138, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(382, 20);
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
            this.cboUnitClassLanguage.Location = new System.Drawing.Point(138, 122);
            this.cboUnitClassLanguage.Name = "cboUnitClassLanguage";
            this.cboUnitClassLanguage.Size = new System.Drawing.Size(382, 21);
            this.cboUnitClassLanguage.TabIndex = 14;
            // 
            // cboUnitClassProzeß
            // 
            this.cboUnitClassProzeß.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUnitClassProzeß.FormattingEnabled = true;
            this.cboUnitClassProzeß.Location = new System.Drawing.Point(138, 97);
            this.cboUnitClassProzeß.Name = "cboUnitClassProzeß";
            this.cboUnitClassProzeß.Size = new System.Drawing.Size(382, 21);
            this.cboUnitClassProzeß.TabIndex = 12;
            // 
            // lblUnitClassProzeß
            // 
            this.lblUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassProzeß.Location = new System.Drawing.Point(1, 99);
            this.lblUnitClassProzeß.Name = "lblUnitClassProzeß";
            this.lblUnitClassProzeß.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassProzeß.TabIndex = 11;
            this.lblUnitClassProzeß.Text = "_Einheitenklasse (Prozeß)";
            this.lblUnitClassProzeß.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitClassLanguage
            // 
            this.lblUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassLanguage.Location = new System.Drawing.Point(1, 124);
            this.lblUnitClassLanguage.Name = "lblUnitClassLanguage";
            this.lblUnitClassLanguage.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassLanguage.TabIndex = 13;
            this.lblUnitClassLanguage.Text = "_Einheitenklasse (Anzeige)";
            this.lblUnitClassLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 26);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(136, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFieldSize
            // 
            this.numFieldSize.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numFieldSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numFieldSize.LimitMax = 2147483647D;
            this.numFieldSize.Location = new System.Drawing.Point(434, 72);
            this.numFieldSize.MaxLength = 9;
            this.numFieldSize.Name = "numFieldSize";
            this.numFieldSize.Size = new System.Drawing.Size(86, 20);
            this.numFieldSize.TabIndex = 10;
            this.numFieldSize.Text = "numFieldSize";
            // 
            // lblFieldSize
            // 
            this.lblFieldSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFieldSize.Location = new System.Drawing.Point(367, 73);
            this.lblFieldSize.Name = "lblFieldSize";
            this.lblFieldSize.Size = new System.Drawing.Size(66, 16);
            this.lblFieldSize.TabIndex = 9;
            this.lblFieldSize.Text = "_Feldgröße";
            this.lblFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numFieldSize);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.cboUnitClassLanguage);
            this.Controls.Add(this.cboUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassLanguage);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblOrderNumber);
            this.Controls.Add(this.txtOrderNumber);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.cboDatatype);
            this.Controls.Add(this.lblDatatype);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblFieldSize);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(522, 169);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOrderNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
