/*
 * A WinForms property page that edits one DataAccessUnitLD record: a switch value from a combo
 * box, a decimal-point display value, a unit text, and the four strings x1, x2, y1 and y2.
 * Assigning DataSource detaches the change handlers, fills the combo box, copies the record's
 * fields into the controls and then reattaches the handlers. Each later edit is written straight
 * into the record. Unit text must pass Global.IsInputAllowed or it is reverted, and a switch
 * change that throws ConstraintException restores the old selection. SaveData commits the record
 * through ApplyChanges and runs on every OnLeave.
 */
using PDBNamesHelper = MelveLor.PDB.PDBNamesHelper;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    /// <summary>
    /// Implements IPropertyDialog through Caption, the set-only DataSource and SaveData.
    /// </summary>
    public class UnitLanguage : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The record being edited; it is null until DataSource receives a DataAccessUnitLD, and
        /// the change handlers use it without a null check, so they are attached only while it is
        /// set.
        /// </summary>
        private DataAccessUnitLD _unit;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private EditControl                 txtUnitText;
        private Label                       lblDecPoint;
        private EditControl                 txty2;
        private Label                       lblUnitText; 
        private EditControl                 txty1;
        private Label                       lblx1;
        private Label                       lblSwitchValue;
        private EditControl                 txtx1;
        private EditControl                 txtx2;
        private Label                       lblx2;
        private Label                       lbly2;
        private Label                       lbly1;
        private Button                      btnUnitText;
        private ComboBox                    cboSwitchValue;
        private EditControl                 numDecPoint;
        private Seperator                   sepTwoPointView;
        
        public UnitLanguage()
        {
		    InitializeComponent();
            // InitializeComponent must run first, because CreateEvents and InitTagProperties
            // dereference the controls it creates.
            CreateEvents();
            InitTagProperties();
        }

        #region Events
        /// <summary>
        /// Only the button click is wired at construction; the field-edit handlers are attached
        /// later by DataSource, once a record exists to write into.
        /// </summary>
        private void CreateEvents()
        {
            this.btnUnitText.Click          += new EventHandler(btnUnitText_Click);
        }

        private void DeleteEvents()
        {
            // Removing with a new delegate instance works because delegates compare equal when
            // they have the same target and method.
            this.btnUnitText.Click          -= new EventHandler(btnUnitText_Click); 

            this.DeleteGridRefreshEvents();
        }
        #endregion

  
        #region construction and destruction
        /// <summary>
        /// Handlers are detached only on an explicit Dispose (disposing true), not on the finalizer
        /// path, where other managed objects must not be touched.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                this.DeleteEvents();
            }
        }
        #endregion

        #region interface
        /// <summary>
        /// Names are matched exactly and case-sensitively, and unknown names are ignored. Nothing
        /// here re-enables a control. A null array throws NullReferenceException from the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControlName in disableControls)
            {
                switch (disableControlName)
                {
                    case "SwitchValue":
                        this.cboSwitchValue.Enabled = false;
                        break;
                    case "DecPoint":
                        this.numDecPoint.Enabled = false;
                        break;
                    case "UnitText":
                        this.txtUnitText.Enabled = false;
                        break;
                    case "X1":
                        this.txtx1.Enabled = false;
                        break;
                    case "X2":
                        this.txtx2.Enabled = false;
                        break;
                    case "Y1":
                        this.txty1.Enabled = false;
                        break;
                    case "Y2":
                        this.txty2.Enabled = false;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Mirrors SetControlsDisabled with the same names, but sets Visible to false.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ivisibleControlName in InvisibleControls)
            {
                switch (ivisibleControlName)
                {
                    case "SwitchValue":
                        this.cboSwitchValue.Visible = false;
                        break;
                    case "DecPoint":
                        this.numDecPoint.Visible = false;
                        break;
                    case "UnitText":
                        this.txtUnitText.Visible = false;
                        break;
                    case "X1":
                        this.txtx1.Visible = false;
                        break;
                    case "X2":
                        this.txtx2.Visible = false;
                        break;
                    case "Y1":
                        this.txty1.Visible = false;
                        break;
                    case "Y2":
                        this.txty2.Visible = false;
                        break;
               }
            }
        }
        #endregion

        #region IPropertyDialog Members
        public string Caption
        {
            // The caption comes from the text resource keyed "grpStandard", not from this
            // control's Text.
            get { return GetMyText("grpStandard"); }
        }

        public object DataSource 
        { 
            set 
            {
                // A value of any other type yields null: handlers then stay detached and the
                // controls keep whatever they showed before.
                this._unit = value as DataAccessUnitLD;
                // Detaching first means the assignments below do not raise TextBoxChanged or
                // ComboBoxChanged and write the loaded values back into the record.
                DeleteGridRefreshEvents();
                if (this._unit != null)
                {
                    // Must precede the SelectedIndex assignment, because the combo box needs its
                    // items before an index can be looked up.
                    InitMe();

                    // This overload maps the stored SwitchID to the index of the matching item in
                    // the combo box.
                    this.cboSwitchValue.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboSwitchValue, this._unit.SwitchID);
                    this.numDecPoint.Value = this._unit.DecPointDisp;
                    this.txtUnitText.Value = CGlobal.GetStringValue(this._unit.PhysicalUnitText);
                    this.txtx1.Value = CGlobal.GetStringValue(this._unit.x1);
                    this.txtx2.Value = CGlobal.GetStringValue(this._unit.x2);
                    this.txty1.Value = CGlobal.GetStringValue(this._unit.y1);
                    this.txty2.Value = CGlobal.GetStringValue(this._unit.y2);

                    // Events should be the last statement
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Edits have already been copied into _unit by the handlers, so saving only commits them;
        /// it does nothing when no record is loaded.
        /// </summary>
        public void SaveData()
        {
            if (this._unit != null)
            {
                _unit.ApplyChanges();
            }
        }

        #endregion

        private void InitTagProperties()
        {
            // Replaces the designer's placeholder Tag "NO", so btnUnitText_Click can cast the Tag
            // to the edit control it fills.
            this.btnUnitText.Tag = this.txtUnitText;
        }

        #region private methods

        private void InitMe()
        {
            this.FillLangauges();
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private void FillLangauges()
        {
            if (this.cboSwitchValue != null)
            {
                // The list is filled only while empty, so later DataSource assignments keep the
                // items taken from the first record's "SwitchID" configuration.
                if (this.cboSwitchValue.Items.Count == 0)
                {
                    ComboBoxItemInt32.FillComboBoxEnums(this.cboSwitchValue, _unit.Configuration["SwitchID"].EnumerationValues.ToArray());
                }
            }
        }

        private void btnUnitText_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (button != null)
                if (button.Tag != null)
            {
                EditControl tb = (EditControl)button.Tag;
                MelveLor.Development.Selection.Dialogs.CommonDialogs.TextInfo textInfo = CommonDialogs.SelectText(this._unit.Project.Communicator, tb.Text, DialogTextTypes.UnitLanguageText, false);
                if (textInfo != null && textInfo.TextName != null && textInfo.TextName.Length > 0)
                {
                    if (textInfo.TextGroup == "")
                        tb.Value = textInfo.TextName;
                    else
                        tb.Value = "@" + textInfo.TextGroup + "." + textInfo.TextName;
                }
            }
        }


        #endregion

        #region Events

        protected override void OnLeave(EventArgs e)
        {
            // Saving happens before the base class raises Leave, so handlers of that event see the
            // committed record.
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region Grid-Events
        /// <summary>
        /// Must stay paired with DeleteGridRefreshEvents; a second call without a removal in
        /// between would subscribe every handler twice. DataSource always removes before it adds.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.cboSwitchValue.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.cboSwitchValue.KeyUp                += new KeyEventHandler(this.CboSwitchValue_KeyUp);

            this.txtUnitText.ValueChanged           += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numDecPoint.ValueChanged           += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtx1.ValueChanged                 += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtx2.ValueChanged                 += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txty1.ValueChanged                 += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txty2.ValueChanged                 += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtUnitText.KeyUp                  += new KeyEventHandler(this.TxtUnitText_KeyUp);
        }
        private void DeleteGridRefreshEvents()
        {
            this.cboSwitchValue.SelectedIndexChanged-= new EventHandler(this.ComboBoxChanged);
            this.cboSwitchValue.KeyUp               -= new KeyEventHandler(this.CboSwitchValue_KeyUp);

            this.txtUnitText.ValueChanged           -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numDecPoint.ValueChanged           -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtx1.ValueChanged                 -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtx2.ValueChanged                 -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txty1.ValueChanged                 -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txty2.ValueChanged                 -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtUnitText.KeyUp                  -= new KeyEventHandler(this.TxtUnitText_KeyUp);
        }

        /// <summary>
        /// Dispatches by reference comparison with each field's control and copies the new value
        /// into the matching record property.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;
            if (tb != null)
            {
                if(tb == this.txtUnitText)
                {
                    // Only unit text is validated, against the record's table, under the unit-text
                    // entry's ClipboardName.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Unit.PhysicalUnitText.ClipboardName, this._unit.Table, tb.Value, true))
                    {
                        this._unit.PhysicalUnitText = (string)tb.Value;
                    }
                    else
                    {
                        // Rejected input restores the previous value, so the control never shows
                        // text the record did not accept.
                        tb.Value = (string)e.PreviousValue;
                    }
                }
                else if(tb == this.txtx1)
                {
                    this._unit.x1 = (string)tb.Value;
                }
                else if(tb == this.txtx2)
                {
                    this._unit.x2 = (string)tb.Value;
                }
                else if(tb == this.txty1)
                {
                    this._unit.y1 = (string)tb.Value;
                }
                else if(tb == this.txty2)
                {
                    this._unit.y2 = (string)tb.Value;
                }
                else if(tb == this.numDecPoint)
                {
                    this._unit.DecPointDisp = CGlobal.GetNumericValue(tb.Value, 0);
                }
            }
        }

        /// <summary>
        /// Only cboSwitchValue is handled; the old id is kept so a rejected change can be undone.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox == this.cboSwitchValue)
                {
                    int oldSwitchID = this._unit.SwitchID;
                    try
                    {
                        // The setter may throw ConstraintException, for example when the chosen
                        // value is already used by another definition.
                        this._unit.SwitchID = ComboBoxItemInt32.GetComboBoxValue(comboBox);
                    }
                    catch (ConstraintException)
                    {
                        // When the old id is -1 or lower, the exception is swallowed silently, and
                        // the combo box keeps the new selection while the record keeps the old id.
                        if (oldSwitchID > -1)
                        {
                            ComboBoxItemInt32 selectedComboBoxItem = comboBox.Items[comboBox.SelectedIndex] as ComboBoxItemInt32;
                            if (selectedComboBoxItem != null)
                            {
                                MessageBox.Show(GTH.MessageDefinitionExists(selectedComboBoxItem.DisplayText), GTH.MessageDefinitionExistsCaption);
                            }
                            // The handler is still attached, so this assignment raises
                            // SelectedIndexChanged again and writes oldSwitchID back to the
                            // record, which is already its value.
                            comboBox.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(comboBox, oldSwitchID);
                        }
                    }
                   
                    
                }
            }
        }

        /// <summary>
        /// goto the definition of the selected language
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event</param>
        private void CboSwitchValue_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release; the key arguments go to Global.GoToDefinition, and this
            // method requires only a selected item with non-empty display text.
            ComboBoxItemInt32 cbx = this.cboSwitchValue.SelectedItem as ComboBoxItemInt32;
            if (cbx != null && !String.IsNullOrEmpty(cbx.DisplayText))
            {
                Global.GoToDefinition(e, this._unit, SystemTypes.DataAccess, NodeTypes.DataAccessModuleUnitLanguages, string.Empty, cbx.DisplayText);
            }
        }


        /// <summary>
        /// get the name of the language with the lcid
        /// </summary>
        /// <param name="combobox">the language combo box</param>
        /// <param name="lcid">the lcid</param>
        private string GetLanguageName(ComboBox combobox, int lcid)
        {
            // Linear scan that returns the first item whose DisplayValue equals lcid, or an empty
            // string when none matches. A combo box item that is not a ComboBoxItemInt32 throws
            // InvalidCastException.
            string languageName="";
            for (int i=0;i<combobox.Items.Count;i++)
            {
                ComboBoxItemInt32 cb = (ComboBoxItemInt32)combobox.Items[i];
                if (cb.DisplayValue == lcid)
                {
                    languageName = cb.DisplayText;
                    break;
                }
            }
            return languageName;
        }


        private void TxtUnitText_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release passes the current unit text to Global.GoToText together with the
            // key arguments.
            Global.GoToText(e, _unit, (string)txtUnitText.Value);
        }
        #endregion


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are disposed first; DisposeObjects then detaches the handlers, and
			// the base class disposes last.
			if( disposing && components != null )
				components.Dispose();

            this.DisposeObjects(disposing);
            
            base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtx1 = new MelveLor.Development.EditControl.EditControl();
            this.lbly2 = new System.Windows.Forms.Label();
            this.lblx1 = new System.Windows.Forms.Label();
            this.lbly1 = new System.Windows.Forms.Label();
            this.txty2 = new MelveLor.Development.EditControl.EditControl();
            this.txtx2 = new MelveLor.Development.EditControl.EditControl();
            this.lblx2 = new System.Windows.Forms.Label();
            this.txty1 = new MelveLor.Development.EditControl.EditControl();
            this.numDecPoint = new MelveLor.Development.EditControl.EditControl();
            this.cboSwitchValue = new System.Windows.Forms.ComboBox();
            this.btnUnitText = new System.Windows.Forms.Button();
            this.txtUnitText = new MelveLor.Development.EditControl.EditControl();
            this.lblDecPoint = new System.Windows.Forms.Label();
            this.lblUnitText = new System.Windows.Forms.Label();
            this.lblSwitchValue = new System.Windows.Forms.Label();
            this.sepTwoPointView = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this.txtx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txty2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtx2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txty1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtx1
            // 
            this.txtx1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtx1.LimitMax = 255D;
            this.txtx1.Location = new System.Drawing.Point(125, 101);
            this.txtx1.Name = "txtx1";
            this.txtx1.Size = new System.Drawing.Size(126, 20);
            this.txtx1.TabIndex = 9;
            this.txtx1.Text = "txtx1";
            // 
            // lbly2
            // 
            this.lbly2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbly2.Location = new System.Drawing.Point(276, 130);
            this.lbly2.Name = "lbly2";
            this.lbly2.Size = new System.Drawing.Size(41, 16);
            this.lbly2.TabIndex = 14;
            this.lbly2.Text = "_y2";
            this.lbly2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblx1
            // 
            this.lblx1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblx1.Location = new System.Drawing.Point(1, 102);
            this.lblx1.Name = "lblx1";
            this.lblx1.Size = new System.Drawing.Size(123, 16);
            this.lblx1.TabIndex = 8;
            this.lblx1.Text = "_x1";
            this.lblx1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbly1
            // 
            this.lbly1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbly1.Location = new System.Drawing.Point(1, 129);
            this.lbly1.Name = "lbly1";
            this.lbly1.Size = new System.Drawing.Size(123, 16);
            this.lbly1.TabIndex = 12;
            this.lbly1.Text = "_y1";
            this.lbly1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txty2
            // 
            this.txty2.LimitMax = 255D;
            this.txty2.Location = new System.Drawing.Point(319, 128);
            this.txty2.Name = "txty2";
            this.txty2.Size = new System.Drawing.Size(126, 20);
            this.txty2.TabIndex = 15;
            this.txty2.Text = "txty2";
            // 
            // txtx2
            // 
            this.txtx2.LimitMax = 255D;
            this.txtx2.Location = new System.Drawing.Point(319, 101);
            this.txtx2.Name = "txtx2";
            this.txtx2.Size = new System.Drawing.Size(126, 20);
            this.txtx2.TabIndex = 11;
            this.txtx2.Text = "txtx2";
            // 
            // lblx2
            // 
            this.lblx2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblx2.Location = new System.Drawing.Point(276, 104);
            this.lblx2.Name = "lblx2";
            this.lblx2.Size = new System.Drawing.Size(41, 16);
            this.lblx2.TabIndex = 10;
            this.lblx2.Text = "_x2";
            this.lblx2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txty1
            // 
            this.txty1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txty1.LimitMax = 255D;
            this.txty1.Location = new System.Drawing.Point(125, 127);
            this.txty1.Name = "txty1";
            this.txty1.Size = new System.Drawing.Size(126, 20);
            this.txty1.TabIndex = 13;
            this.txty1.Text = "txty1";
            // 
            // numDecPoint
            // 
            this.numDecPoint.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numDecPoint.LimitMax = 2147483647D;
            this.numDecPoint.Location = new System.Drawing.Point(125, 26);
            this.numDecPoint.Name = "numDecPoint";
            this.numDecPoint.Size = new System.Drawing.Size(125, 20);
            this.numDecPoint.TabIndex = 3;
            this.numDecPoint.Text = "numDecPoint";
            // 
            // cboSwitchValue
            // 
            this.cboSwitchValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSwitchValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboSwitchValue.FormattingEnabled = true;
            this.cboSwitchValue.Location = new System.Drawing.Point(125, 0);
            this.cboSwitchValue.Name = "cboSwitchValue";
            this.cboSwitchValue.Size = new System.Drawing.Size(345, 21);
            this.cboSwitchValue.TabIndex = 1;
            // 
            // btnUnitText
            // 
            this.btnUnitText.Image = Gifs.Find;
            this.btnUnitText.Location = new System.Drawing.Point(448, 50);
            this.btnUnitText.Name = "btnUnitText";
            this.btnUnitText.Size = new System.Drawing.Size(22, 21);
            this.btnUnitText.TabIndex = 6;
            this.btnUnitText.Tag = "NO";
            // 
            // txtUnitText
            // 
            this.txtUnitText.LimitMax = 255D;
            this.txtUnitText.Location = new System.Drawing.Point(125, 51);
            this.txtUnitText.Name = "txtUnitText";
            this.txtUnitText.Size = new System.Drawing.Size(320, 20);
            this.txtUnitText.TabIndex = 5;
            this.txtUnitText.Text = "txtUnitText";
            // 
            // lblDecPoint
            // 
            this.lblDecPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDecPoint.Location = new System.Drawing.Point(1, 26);
            this.lblDecPoint.Name = "lblDecPoint";
            this.lblDecPoint.Size = new System.Drawing.Size(123, 16);
            this.lblDecPoint.TabIndex = 2;
            this.lblDecPoint.Text = "_Kommaverschiebung";
            this.lblDecPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitText
            // 
            this.lblUnitText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitText.Location = new System.Drawing.Point(1, 52);
            this.lblUnitText.Name = "lblUnitText";
            this.lblUnitText.Size = new System.Drawing.Size(123, 16);
            this.lblUnitText.TabIndex = 4;
            this.lblUnitText.Text = "_Einheitentext";
            this.lblUnitText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSwitchValue
            // 
            this.lblSwitchValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSwitchValue.Location = new System.Drawing.Point(1, 1);
            this.lblSwitchValue.Name = "lblSwitchValue";
            this.lblSwitchValue.Size = new System.Drawing.Size(123, 16);
            this.lblSwitchValue.TabIndex = 0;
            this.lblSwitchValue.Text = "_Umschaltkennung";
            this.lblSwitchValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sepTwoPointView
            // 
            this.sepTwoPointView.Text = "_Zwei- Punkte- Darstellung";
            this.sepTwoPointView.Location = new System.Drawing.Point(3, 83);
            this.sepTwoPointView.Name = "sepTwoPointView";
            this.sepTwoPointView.Size = new System.Drawing.Size(478, 13);
            this.sepTwoPointView.TabIndex = 7;
            // 
            // UnitLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txty2);
            this.Controls.Add(this.txtx1);
            this.Controls.Add(this.txty1);
            this.Controls.Add(this.numDecPoint);
            this.Controls.Add(this.lbly2);
            this.Controls.Add(this.cboSwitchValue);
            this.Controls.Add(this.lblx1);
            this.Controls.Add(this.sepTwoPointView);
            this.Controls.Add(this.lbly1);
            this.Controls.Add(this.btnUnitText);
            this.Controls.Add(this.txtx2);
            this.Controls.Add(this.lblx2);
            this.Controls.Add(this.txtUnitText);
            this.Controls.Add(this.lblDecPoint);
            this.Controls.Add(this.lblSwitchValue);
            this.Controls.Add(this.lblUnitText);
            this.Name = "UnitLanguage";
            this.Size = new System.Drawing.Size(483, 149);
            ((System.ComponentModel.ISupportInitialize)(this.txtx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txty2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtx2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txty1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion 
		#endregion

      

   }
}
