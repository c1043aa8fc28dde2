/*
 * Edits one DataAccessUnitVD on a property page panel. The DataSource setter fills seven edit
 * controls from the unit and only then attaches their ValueChanged handler, so later edits are
 * written straight back into the unit by TextBoxChanged. The switch value is the one field that is
 * checked before it is stored, and it is put back to its previous value when refused. Leaving the
 * panel calls SaveData, which commits the unit through ApplyChanges. A search button opens a text
 * selection dialog and writes the chosen text into the control held in its Tag.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
    using MelveLor.Development.Selection.Dialogs;

    public class UnitProcess : PropertyDialogBase, IPropertyDialog
    {
        #region private Fields
        
        /// <summary>
        /// The unit being edited, replaced on every DataSource assignment. It stays null when the
        /// assigned value is not a DataAccessUnitVD, and SaveData then does nothing.
        /// </summary>
        private DataAccessUnitVD _unit;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private EditControl txtUnitText;
        private Label lblDecPoint;
        private EditControl txty2;
        private Label lblUnitText;
        private EditControl txty1;
        private Label lblx1;
        private Label lblSwitchValue;
        private EditControl txtx1;
        private EditControl txtx2;
        private Label lblx2;
        private Label lbly2;
        private Label lbly1;
        private Button btnUnitText;
        private EditControl numSwitchValue;
        private EditControl numDecPoint;
        private MelveLor.Development.Seperator sepTwoPointView;

        #endregion



        #region Construction

        /// <summary>
        /// InitializeComponent must run first because the next two calls use the controls it
        /// creates. The value handlers are not attached here; only a DataSource assignment with a
        /// unit attaches them.
        /// </summary>
        public UnitProcess()
        {
            InitializeComponent();

            CreateEvents();

            InitTagProperties();
        }

        private void CreateEvents()
        {
            btnUnitText.Click += new EventHandler(SelectText);

        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal by target
        /// and method. Removing a handler that is not attached does nothing, so this is harmless
        /// after a DataSource assignment that left no unit.
        /// </summary>
        private void DeleteEvents()
        {
            btnUnitText.Click -= new EventHandler(SelectText);

            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Handlers are detached only on an explicit Dispose, not from a finalizer.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion Construction




        #region user defined Routines

        /// <summary>
        /// Unknown names are ignored. Only the edit controls are affected, so labels and the search
        /// button stay enabled. For example, {"X1","Y2"} disables txtx1 and txty2. Nothing in this
        /// class enables them again.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrlname in disableControls)
            {
                switch (ctrlname)
                {
                    case "SwitchValue":
                        numSwitchValue.Enabled = false;
                        break;

                    case "DecPoint":
                        numDecPoint.Enabled = false;
                        break;


                    case "UnitText":
                        txtUnitText.Enabled = false;
                        break;

                    case "X1":
                        txtx1.Enabled = false;
                        break;

                    case "X2":
                        txtx2.Enabled = false;
                        break;

                    case "Y1":
                        txty1.Enabled = false;
                        break;

                    case "Y2":
                        txty2.Enabled = false;
                        break;
                }
            }
        }


        /// <summary>
        /// Same keys as SetControlsDisabled. Labels stay visible, so hiding "UnitText" still leaves
        /// its label and the search button showing.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrlname in InvisibleControls)
            {
                switch (ctrlname)
                {
                    case "SwitchValue":
                        numSwitchValue.Visible = false;
                        break;
                    case "DecPoint":
                        numDecPoint.Visible = false;
                        break;


                    case "UnitText":
                        txtUnitText.Visible = false;
                        break;

                    case "X1":
                        txtx1.Visible = false;
                        break;

                    case "X2":
                        txtx2.Visible = false;
                        break;

                    case "Y1":
                        txty1.Visible = false;
                        break;

                    case "Y2":
                        txty2.Visible = false;
                        break;
                }
            }
        }

        #endregion user defined Routines

        #region IPropertyDialog Member

        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        public object DataSource
        {
            // A value that is not a DataAccessUnitVD sets _unit to null, leaves the controls
            // as they were and detaches their handlers.
            set
            {
                _unit = value as DataAccessUnitVD;
                // Detaching first means the Value assignments below do not fire TextBoxChanged.
                // That keeps the fill from writing values back into the unit or running the switch
                // check.
                DeleteGridRefreshEvents();

                if (_unit != null)
                {
                    InitMe();

                    numDecPoint.Value = _unit.DecPointDisp;

                    numSwitchValue.Value = _unit.SwitchID;
                    txtUnitText.Value = CGlobal.GetStringValue(_unit.PhysicalUnitText);
                    txtx1.Value = CGlobal.GetStringValue(_unit.x1);
                    txtx2.Value = CGlobal.GetStringValue(_unit.x2);
                    txty1.Value = CGlobal.GetStringValue(_unit.y1);
                    txty2.Value = CGlobal.GetStringValue(_unit.y2);

                    // From here on, every change to a control writes into _unit.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// TextBoxChanged has already written each edit into the unit, so this only commits them.
        /// </summary>
        public void SaveData()
        {
            if (_unit != null)
            {
                _unit.ApplyChanges();
            }
        }

        #endregion

        #region Methods

        private void InitTagProperties()
        {
            // Replaces the designer's "NO" tag, so SelectText finds its target control through the
            // button alone.
            btnUnitText.Tag = txtUnitText;
        }

        private void InitMe()
        {
        }

        /// <summary>
        /// Hilfsfunktion zur verkürzten Lesung der Texte auf den Controls.
        /// </summary>
        /// <param name="name">name of control.</param>
        /// <returns>text.</returns>
        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void SelectText(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (button != null && button.Tag != null)
            {
                EditControl control = (EditControl)button.Tag;
                CommonDialogs.TextInfo ti = CommonDialogs.SelectText(_unit.Project.Communicator, (string)control.Value, DialogTextTypes.DIALOGTEXT_ALL, false);
                if (ti != null && ti.TextName != null && ti.TextName.Length > 0)
                {
                    if (ti.TextGroup == "")
                    {
                        control.Value = ti.TextName;
                    }
                    else
                    {
                        control.Value = "@" + ti.TextGroup + "." + ti.TextName;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Commits before the base class raises Leave, so Leave subscribers see committed data.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// All seven controls share one handler, which tells them apart by sender.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            numSwitchValue.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtUnitText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numDecPoint.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

            txtx1.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtx2.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txty1.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txty2.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            numSwitchValue.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtUnitText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numDecPoint.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

            txtx1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtx2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txty1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txty2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Matches sender by reference against each field and copies the new value into the
        /// matching unit property.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl box = sender as EditControl;
            if (box != null)
            {
                if (box == txtUnitText)
                {
                    _unit.PhysicalUnitText = (string)(box.Value);
                }
                else if (Object.ReferenceEquals(box, numSwitchValue))
                {
                    try
                    {
                        // Global.IsInputAllowed decides on the entered value for the unit's table
                        // before the value is converted and stored.
                        if (Global.IsInputAllowed("Switch", _unit.Table, box.Value, true))
                        {
                            _unit.SwitchID = CGlobal.GetNumericValue(box.Value, 0);
                        }
                        else
                        {
                            // Refused input is put back. This assignment itself raises
                            // ValueChanged again while the handler is attached.
                            box.Value = (String)e.PreviousValue;
                        }

                    }
                    catch (System.Data.ConstraintException)
                    {
                        // A ConstraintException from the check or the store shows a message built
                        // from the entered value. The previous value is then restored.
                        MessageBox.Show(
                            GTH.MessageDefinitionExists(box.Value.ToString()),
                            GTH.MessageDefinitionExistsCaption);

                        box.Value = e.PreviousValue;
                    }
                }

                else if (box == txtx1)
                {
                    _unit.x1 = (string)(box.Value);
                }
                else if (box == txtx2)
                {
                    _unit.x2 = (string)(box.Value);
                }
                else if (box == txty1)
                {
                    _unit.y1 = (string)(box.Value);
                }
                else if (box == txty2)
                {
                    _unit.y2 = (string)(box.Value);
                }
                else if (box == numDecPoint)
                {
                    // numDecPoint is set up in the designer as Int32 with strict limit checking,
                    // and its value is converted here with Convert.ToInt32.
                    _unit.DecPointDisp = Convert.ToInt32(box.Value);
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed first, then the event handlers are detached through
            // DisposeObjects, and base cleanup runs last.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            DisposeObjects(disposing);

            base.Dispose(disposing);
        }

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
            this.numSwitchValue = new MelveLor.Development.EditControl.EditControl();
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
            ((System.ComponentModel.ISupportInitialize)(this.numSwitchValue)).BeginInit();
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
            this.lblx1.Location = new System.Drawing.Point(1, 101);
            this.lblx1.Name = "lblx1";
            this.lblx1.Size = new System.Drawing.Size(123, 16);
            this.lblx1.TabIndex = 8;
            this.lblx1.Text = "_x1";
            this.lblx1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbly1
            // 
            this.lbly1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbly1.Location = new System.Drawing.Point(1, 128);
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
            this.numDecPoint.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Strict;
            this.numDecPoint.LimitMax = 2147483647D;
            this.numDecPoint.Location = new System.Drawing.Point(125, 25);
            this.numDecPoint.Name = "numDecPoint";
            this.numDecPoint.Size = new System.Drawing.Size(126, 20);
            this.numDecPoint.TabIndex = 3;
            this.numDecPoint.Text = "numDecPoint";
            // 
            // numSwitchValue
            // 
            this.numSwitchValue.DataType = MelveLor.Development.EditControl.DataTypes.Text;
            this.numSwitchValue.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Strict;
            this.numSwitchValue.LimitMax = 2147483647D;
            this.numSwitchValue.Location = new System.Drawing.Point(125, 0);
            this.numSwitchValue.Name = "numSwitchValue";
            this.numSwitchValue.Size = new System.Drawing.Size(345, 20);
            this.numSwitchValue.TabIndex = 1;
            this.numSwitchValue.Text = "numSwitchValue";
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
            this.txtUnitText.Location = new System.Drawing.Point(125, 50);
            this.txtUnitText.Name = "txtUnitText";
            this.txtUnitText.Size = new System.Drawing.Size(320, 20);
            this.txtUnitText.TabIndex = 5;
            this.txtUnitText.Text = "txtUnitText";
            // 
            // lblDecPoint
            // 
            this.lblDecPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDecPoint.Location = new System.Drawing.Point(1, 25);
            this.lblDecPoint.Name = "lblDecPoint";
            this.lblDecPoint.Size = new System.Drawing.Size(123, 16);
            this.lblDecPoint.TabIndex = 2;
            this.lblDecPoint.Text = "_Kommaverschiebung";
            this.lblDecPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitText
            // 
            this.lblUnitText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitText.Location = new System.Drawing.Point(1, 51);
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
            this.sepTwoPointView.Location = new System.Drawing.Point(3, 83);
            this.sepTwoPointView.Name = "sepTwoPointView";
            this.sepTwoPointView.Size = new System.Drawing.Size(478, 13);
            this.sepTwoPointView.TabIndex = 7;
            this.sepTwoPointView.Text = "_Zwei- Punkte- Darstellung";
            // 
            // UnitProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepTwoPointView);
            this.Controls.Add(this.txtx1);
            this.Controls.Add(this.numDecPoint);
            this.Controls.Add(this.lbly2);
            this.Controls.Add(this.numSwitchValue);
            this.Controls.Add(this.lblx1);
            this.Controls.Add(this.btnUnitText);
            this.Controls.Add(this.lbly1);
            this.Controls.Add(this.txty2);
            this.Controls.Add(this.txtUnitText);
            this.Controls.Add(this.txtx2);
            this.Controls.Add(this.lblx2);
            this.Controls.Add(this.lblSwitchValue);
            this.Controls.Add(this.txty1);
            this.Controls.Add(this.lblUnitText);
            this.Controls.Add(this.lblDecPoint);
            this.Name = "UnitProcess";
            this.Size = new System.Drawing.Size(485, 149);
            ((System.ComponentModel.ISupportInitialize)(this.txtx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txty2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtx2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txty1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDecPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSwitchValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
    }
}
