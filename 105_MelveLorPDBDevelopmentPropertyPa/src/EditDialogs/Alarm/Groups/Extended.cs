/*
 * Shows the extra settings of an alarm group node in an editable property page and writes every
 * edit straight back into that node. The page can change four variable fields (deactivation,
 * state, acknowledgement, priority) and a bit number for the first three. Setting DataSource loads
 * the node's values into the fields and only then attaches the ValueChanged handlers, so each
 * later edit updates the node at once. The browse buttons open the item selection dialog for the
 * field held in their Tag. When the page loses focus, SaveData calls ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.PDBProvider.PropertyClasses;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups
{
    /// <summary>
    /// Property page whose Caption and DataSource members are used by the hosting dialog. The data
    /// comes in through DataSource, edits go out through TextBoxChanged, and changes are applied
    /// through SaveData.
    /// </summary>
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null until DataSource gets an AlarmGroupNode. SaveData,
        /// SelectIntegerItem and TextBoxChanged all work on it.
        /// </summary>
        private AlarmGroupNode _alarmGroupNode;
        private System.ComponentModel.IContainer components;
        private EditControl txtStateItem;
        private EditControl txtDisableItem;
        private EditControl txtAcknowledgeItem;
        private EditControl txtPriortyItem;
        private System.Windows.Forms.Button btnPriortyItem;
        /// <summary>
        /// The three bit-number fields are numeric EditControls limited to a value of at most 31
        /// and to two characters, so one bit of a 32-bit variable can be picked.
        /// </summary>
        private EditControl txtAcknowledgeItemBitNr;
        private EditControl txtStateItemBitNr;
        private EditControl txtDisableItemBitNr;
        private System.Windows.Forms.Label lblPriortyItem;
        private System.Windows.Forms.Label lblAcknowledgeItem;
        private System.Windows.Forms.Label lblStateItem;
        private System.Windows.Forms.Label lblDisableItem;
        private System.Windows.Forms.Button btnAcknowledgeItem;
        private System.Windows.Forms.Button btnStateItem;
        private System.Windows.Forms.Button btnDisableItem;
        private System.Windows.Forms.Label lblDisableItemBitNr;
        private System.Windows.Forms.Label lblStateItemBitNr;
        private System.Windows.Forms.Label lblAcknowledgeItemBitNr;

        /// <summary>
        /// The order matters: InitializeComponent creates the controls that the next two calls wire
        /// up.
        /// </summary>
        public Extended()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // All four browse buttons share one handler, which tells them apart by their Tag.
            CreateEvents();
            // Must run after InitializeComponent, which sets each button Tag to the string "NO".
            // SelectIntegerItem casts Tag to EditControl and would fail on that string.
            InitTagProperties();
        }


        #region Disposen, Events
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            // Connect child controls to parent events
            this.btnAcknowledgeItem.Click += new EventHandler(SelectIntegerItem);
            this.btnDisableItem.Click += new EventHandler(SelectIntegerItem);
            this.btnStateItem.Click += new EventHandler(SelectIntegerItem);
            this.btnPriortyItem.Click += new EventHandler(SelectIntegerItem);
        }

        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method. The grid refresh handlers are removed here too.
        /// </summary>
        private void DeleteEvents()
        {
            // Disconnect child controls from parent events
            this.btnAcknowledgeItem.Click -= new EventHandler(SelectIntegerItem);
            this.btnDisableItem.Click -= new EventHandler(SelectIntegerItem);
            this.btnStateItem.Click -= new EventHandler(SelectIntegerItem);
            this.btnPriortyItem.Click -= new EventHandler(SelectIntegerItem);
            DeleteGridRefreshEvents();
        }
        #endregion

        #region Public-Methods
        /// <summary>
        /// Each known name turns off the matching text field. Unknown names are ignored. Buttons
        /// and labels stay enabled. There is no name for a priority bit number because that field
        /// does not exist.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string txt in disableControls)
            {
                switch (txt)
                {
                    case "DisableItem":
                        this.txtDisableItem.Enabled = false;
                        break;
                    case "DisableItemBitNr":
                        this.txtDisableItemBitNr.Enabled = false;
                        break;
                    case "StateItem":
                        this.txtStateItem.Enabled = false;
                        break;
                    case "StateItemBitNr":
                        this.txtStateItemBitNr.Enabled = false;
                        break;
                    case "AcknowledgeItem":
                        this.txtAcknowledgeItem.Enabled = false;
                        break;
                    case "AcknowledgeItemBitNr":
                        this.txtAcknowledgeItemBitNr.Enabled = false;
                        break;
                    case "PriortyItem":
                        this.txtPriortyItem.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Works like SetControlsDisabled but hides fields instead. Only the text fields are
        /// hidden, so their labels and buttons stay visible.
        /// </summary>
        internal void SetControlsInVisible(string[] InVisibleControls)
        {
            foreach (string txt in InVisibleControls)
            {
                switch (txt)
                {
                    case "DisableItem":
                        this.txtDisableItem.Visible = false;
                        break;
                    case "DisableItemBitNr":
                        this.txtDisableItemBitNr.Visible = false;
                        break;
                    case "StateItem":
                        this.txtStateItem.Visible = false;
                        break;
                    case "StateItemBitNr":
                        this.txtStateItemBitNr.Visible = false;
                        break;
                    case "AcknowledgeItem":
                        this.txtAcknowledgeItem.Visible = false;
                        break;
                    case "AcknowledgeItemBitNr":
                        this.txtAcknowledgeItemBitNr.Visible = false;
                        break;
                    case "PriortyItem":
                        this.txtPriortyItem.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region Pubic-Properties

        public string Caption
        {
            get
            {
                // Gets the page title from the base class text lookup, using the key
                // "grpExtended".
                return GetMyText("grpExtended");
            }
        }

        public object DataSource
        {
            set
            {
                // Any value that is not an AlarmGroupNode becomes null. In that case the handlers
                // stay detached and the fields keep whatever they showed before.
                _alarmGroupNode = value as AlarmGroupNode;
                // Detaching first does two things. Writing the node's values into the fields below
                // cannot reach TextBoxChanged and be written back. Repeated assignments also never
                // leave two handlers on one control. Removing a handler that was never added does
                // nothing.
                DeleteGridRefreshEvents();
                if (_alarmGroupNode != null)
                {
                    InitMe(_alarmGroupNode);
                    // Anzeigen/Editieren der Daten für diesen Knoten ...
                    txtDisableItem.Value = CGlobal.GetStringValue(_alarmGroupNode.DeactivationVariable);
                    txtDisableItemBitNr.Value = _alarmGroupNode.DeactivationVariableBitNo;

                    txtStateItem.Value = CGlobal.GetStringValue(_alarmGroupNode.StateVariable);
                    txtStateItemBitNr.Value = _alarmGroupNode.StateVariableBitNo;

                    txtAcknowledgeItem.Value = CGlobal.GetStringValue(_alarmGroupNode.AcknowledgementVariable);
                    txtAcknowledgeItemBitNr.Value = _alarmGroupNode.AcknowledgementVariableBitNo;

                    txtPriortyItem.Value = CGlobal.GetStringValue(_alarmGroupNode.PriorityVariable);

                    // From now on every change to a field is copied into the node.
                    CreateGridRefreshEvents();
                }
            }
        }


        public void SaveData()
        {
            // Daten wieder zurückschreiben ...
            if (_alarmGroupNode != null)
            {
                // Edits are already in the node's properties through TextBoxChanged. This call
                // only applies them.
                _alarmGroupNode.ApplyChanges();
            }
        }
        #endregion
        #region Private-Methods

        /// <summary>
        /// Verknüpft die einzelnen Buttons mit den dazugehörenden Editfelder.
        /// </summary>
        private void InitTagProperties()
        {

            // Each browse button carries its own text field, so SelectIntegerItem can write the
            // chosen item back without a lookup.
            this.btnDisableItem.Tag = this.txtDisableItem;
            this.btnStateItem.Tag = this.txtStateItem;
            this.btnAcknowledgeItem.Tag = this.txtAcknowledgeItem;
            this.btnPriortyItem.Tag = this.txtPriortyItem;
        }

        private void InitMe(AlarmGroupNode alarmgroupnode)
        {
        }

        /// <summary>
        /// Lokale Routine
        /// Liefert den Text zum angegebenen Namen
        /// </summary>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            // Calls the base GetText; used by Caption.
            return base.GetText(name);
        }

        /// <summary>
        /// öffnet die Variablenauswahl mit aktueller Zielauswahl und übernimmt danach die gewählte Variable in das dazugehörende Editfeld
        /// </summary>
        private void SelectIntegerItem(object sender, System.EventArgs e)
        {
            // Any button shares this handler; its Tag selects the field it fills.
            Button button = (Button)sender;
            if (button != null && button.Tag != null)
            {
                EditControl txt = (EditControl)button.Tag;
                // The filter allows simple items of integer, DateTime, structure element,
                // user-defined or RaldeRenObject type, taken from internal symbols, PLC symbols or
                // tags.
                ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();

                settings.ItemComplexFilter = ItemComplexFilter.Simple;
                settings.ItemDataTypeFilter = ItemDataTypeFilter.AnyInteger | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.StructureElement | ItemDataTypeFilter.UserDefinedItem | ItemDataTypeFilter.RaldeRenObject;
                settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.InternalSymbols | ItemDefinitionTypeFilter.PLCSymbols | ItemDefinitionTypeFilter.Tags;
                // Passes the field's current text in as the starting selection.
                settings.Item = (string)txt.Value;
                // Uses the project communicator of the node being edited, so DataSource must have
                // been set to a node first.
                settings = CommonDialogs.SelectItem(_alarmGroupNode.Project.Communicator, settings);

                // A null result leaves the field as it was.
                if (settings != null)
                {
                    // If the handlers are attached, setting Value raises ValueChanged, and
                    // TextBoxChanged then copies the new item into the node.
                    txt.Value = settings.Item;
                }
            }
        }
        #endregion

        protected override void OnLeave(System.EventArgs e)
        {
            // Leaving the page applies the pending node changes before the base leave handling
            // runs.
            this.SaveData();
            base.OnLeave(e);
        }


        #region Refresh Events, um Änderungen in den Feldern direkt an den PropertyNode zu übergeben.


        /// <summary>
        /// Only DataSource calls this, after loading the values. One handler serves all seven
        /// fields.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.txtAcknowledgeItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtAcknowledgeItemBitNr.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDisableItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDisableItemBitNr.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtStateItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtStateItemBitNr.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriortyItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtAcknowledgeItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtAcknowledgeItemBitNr.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDisableItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDisableItemBitNr.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtStateItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtStateItemBitNr.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriortyItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Finds out which field changed by comparing references and writes its value into the
        /// matching node property. Name fields are cast to string. Bit-number fields go through
        /// CGlobal.GetNumericValue with 0 as the second argument.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // A sender that is not an EditControl is ignored.
            EditControl txt = sender as EditControl;
            if (txt != null)
            {
                if (txt == this.txtAcknowledgeItem)
                {
                    _alarmGroupNode.AcknowledgementVariable = (string)txt.Value;
                }
                else if (txt == this.txtAcknowledgeItemBitNr)
                {
                    _alarmGroupNode.AcknowledgementVariableBitNo = CGlobal.GetNumericValue(txt.Value, 0);
                }
                else if (txt == this.txtDisableItem)
                {
                    _alarmGroupNode.DeactivationVariable = (string)txt.Value;
                }
                else if (txt == this.txtDisableItemBitNr)
                {
                    _alarmGroupNode.DeactivationVariableBitNo = CGlobal.GetNumericValue(txt.Value, 0);
                }
                else if (txt == this.txtStateItem)
                {
                    _alarmGroupNode.StateVariable = (string)txt.Value;
                }
                else if (txt == this.txtStateItemBitNr)
                {
                    _alarmGroupNode.StateVariableBitNo = CGlobal.GetNumericValue(txt.Value, 0);
                }
                else if (txt == this.txtPriortyItem)
                {
                    _alarmGroupNode.PriorityVariable = (string)txt.Value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer container if there is one, then lets the base class release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager Resources = new System.ComponentModel.ComponentResourceManager(typeof(Extended));
            this.txtAcknowledgeItem = new MelveLor.Development.EditControl.EditControl();
            this.txtPriortyItem = new MelveLor.Development.EditControl.EditControl();
            this.txtStateItem = new MelveLor.Development.EditControl.EditControl();
            this.txtDisableItem = new MelveLor.Development.EditControl.EditControl();
            this.btnPriortyItem = new System.Windows.Forms.Button();
            this.txtAcknowledgeItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.txtStateItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.txtDisableItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.lblPriortyItem = new System.Windows.Forms.Label();
            this.lblAcknowledgeItem = new System.Windows.Forms.Label();
            this.lblStateItem = new System.Windows.Forms.Label();
            this.lblDisableItem = new System.Windows.Forms.Label();
            this.btnAcknowledgeItem = new System.Windows.Forms.Button();
            this.btnStateItem = new System.Windows.Forms.Button();
            this.btnDisableItem = new System.Windows.Forms.Button();
            this.lblDisableItemBitNr = new System.Windows.Forms.Label();
            this.lblStateItemBitNr = new System.Windows.Forms.Label();
            this.lblAcknowledgeItemBitNr = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPriortyItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtAcknowledgeItem
            // 
            this.txtAcknowledgeItem.LimitMax = ((double)(255));
            this.txtAcknowledgeItem.Location = new System.Drawing.Point(130, 93);
            this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
            this.txtAcknowledgeItem.Size = new System.Drawing.Size(317, 20);
            this.txtAcknowledgeItem.TabIndex = 11;
            this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
            // 
            // txtPriortyItem
            // 
            this.txtPriortyItem.LimitMax = ((double)(255));
            this.txtPriortyItem.Location = new System.Drawing.Point(130, 138);
            this.txtPriortyItem.Name = "txtPriortyItem";
            this.txtPriortyItem.Size = new System.Drawing.Size(317, 20);
            this.txtPriortyItem.TabIndex = 16;
            this.txtPriortyItem.Text = "txtPriortyItem";
            // 
            // txtStateItem
            // 
            this.txtStateItem.LimitMax = ((double)(255));
            this.txtStateItem.Location = new System.Drawing.Point(130, 48);
            this.txtStateItem.Name = "txtStateItem";
            this.txtStateItem.Size = new System.Drawing.Size(317, 20);
            this.txtStateItem.TabIndex = 6;
            this.txtStateItem.Text = "txtStateItem";
            // 
            // txtDisableItem
            // 
            this.txtDisableItem.LimitMax = ((double)(255));
            this.txtDisableItem.Location = new System.Drawing.Point(130, 0);
            this.txtDisableItem.Name = "txtDisableItem";
            this.txtDisableItem.Size = new System.Drawing.Size(317, 20);
            this.txtDisableItem.TabIndex = 1;
            this.txtDisableItem.Text = "txtDisableItem";
            // 
            // btnPriortyItem
            // 
            this.btnPriortyItem.Image = ((System.Drawing.Image)(Resources.GetObject("btnPriortyItem.Image")));
            this.btnPriortyItem.Location = new System.Drawing.Point(450, 137);
            this.btnPriortyItem.Name = "btnPriortyItem";
            this.btnPriortyItem.Size = new System.Drawing.Size(22, 21);
            this.btnPriortyItem.TabIndex = 17;
            this.btnPriortyItem.Tag = "NO";
            // 
            // txtAcknowledgeItemBitNr
            // 
            this.txtAcknowledgeItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Numeric;
            this.txtAcknowledgeItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Value;
            this.txtAcknowledgeItemBitNr.LimitMax = ((double)(31));
            this.txtAcknowledgeItemBitNr.Location = new System.Drawing.Point(422, 113);
            this.txtAcknowledgeItemBitNr.MaxLength = 2;
            this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
            this.txtAcknowledgeItemBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtAcknowledgeItemBitNr.TabIndex = 14;
            this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
            // 
            // txtStateItemBitNr
            // 
            this.txtStateItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Numeric;
            this.txtStateItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Value;
            this.txtStateItemBitNr.LimitMax = ((double)(31));
            this.txtStateItemBitNr.Location = new System.Drawing.Point(422, 68);
            this.txtStateItemBitNr.MaxLength = 2;
            this.txtStateItemBitNr.Name = "txtStateItemBitNr";
            this.txtStateItemBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtStateItemBitNr.TabIndex = 9;
            this.txtStateItemBitNr.Text = "txtStateItemBitNr";
            // 
            // txtDisableItemBitNr
            // 
            this.txtDisableItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Numeric;
            this.txtDisableItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Value;
            this.txtDisableItemBitNr.LimitMax = ((double)(31));
            this.txtDisableItemBitNr.Location = new System.Drawing.Point(422, 20);
            this.txtDisableItemBitNr.MaxLength = 2;
            this.txtDisableItemBitNr.Name = "txtDisableItemBitNr";
            this.txtDisableItemBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtDisableItemBitNr.TabIndex = 4;
            this.txtDisableItemBitNr.Text = "txtDisableItemBitNr";
            // 
            // lblPriortyItem
            // 
            this.lblPriortyItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriortyItem.Location = new System.Drawing.Point(1, 138);
            this.lblPriortyItem.Name = "lblPriortyItem";
            this.lblPriortyItem.Size = new System.Drawing.Size(128, 16);
            this.lblPriortyItem.TabIndex = 15;
            this.lblPriortyItem.Text = "_Prioritätssvariable";
            this.lblPriortyItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAcknowledgeItem
            // 
            this.lblAcknowledgeItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcknowledgeItem.Location = new System.Drawing.Point(1, 93);
            this.lblAcknowledgeItem.Name = "lblAcknowledgeItem";
            this.lblAcknowledgeItem.Size = new System.Drawing.Size(128, 16);
            this.lblAcknowledgeItem.TabIndex = 10;
            this.lblAcknowledgeItem.Text = "_Quittirungsvariable";
            this.lblAcknowledgeItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStateItem
            // 
            this.lblStateItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStateItem.Location = new System.Drawing.Point(1, 49);
            this.lblStateItem.Name = "lblStateItem";
            this.lblStateItem.Size = new System.Drawing.Size(128, 16);
            this.lblStateItem.TabIndex = 5;
            this.lblStateItem.Text = "_Statusvariable";
            this.lblStateItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDisableItem
            // 
            this.lblDisableItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisableItem.Location = new System.Drawing.Point(1, 0);
            this.lblDisableItem.Name = "lblDisableItem";
            this.lblDisableItem.Size = new System.Drawing.Size(128, 16);
            this.lblDisableItem.TabIndex = 0;
            this.lblDisableItem.Text = "_Deaktivierungsvariable";
            this.lblDisableItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAcknowledgeItem
            // 
            this.btnAcknowledgeItem.Image = ((System.Drawing.Image)(Resources.GetObject("btnAcknowledgeItem.Image")));
            this.btnAcknowledgeItem.Location = new System.Drawing.Point(450, 92);
            this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
            this.btnAcknowledgeItem.Size = new System.Drawing.Size(22, 21);
            this.btnAcknowledgeItem.TabIndex = 12;
            this.btnAcknowledgeItem.Tag = "NO";
            // 
            // btnStateItem
            // 
            this.btnStateItem.Image = ((System.Drawing.Image)(Resources.GetObject("btnStateItem.Image")));
            this.btnStateItem.Location = new System.Drawing.Point(450, 47);
            this.btnStateItem.Name = "btnStateItem";
            this.btnStateItem.Size = new System.Drawing.Size(22, 21);
            this.btnStateItem.TabIndex = 7;
            this.btnStateItem.Tag = "NO";
            // 
            // btnDisableItem
            // 
            this.btnDisableItem.Image = ((System.Drawing.Image)(Resources.GetObject("btnDisableItem.Image")));
            this.btnDisableItem.Location = new System.Drawing.Point(450, 0);
            this.btnDisableItem.Name = "btnDisableItem";
            this.btnDisableItem.Size = new System.Drawing.Size(22, 21);
            this.btnDisableItem.TabIndex = 2;
            this.btnDisableItem.Tag = "NO";
            // 
            // lblDisableItemBitNr
            // 
            this.lblDisableItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisableItemBitNr.Location = new System.Drawing.Point(340, 21);
            this.lblDisableItemBitNr.Name = "lblDisableItemBitNr";
            this.lblDisableItemBitNr.Size = new System.Drawing.Size(81, 15);
            this.lblDisableItemBitNr.TabIndex = 3;
            this.lblDisableItemBitNr.Text = "_Bitnummer";
            this.lblDisableItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStateItemBitNr
            // 
            this.lblStateItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStateItemBitNr.Location = new System.Drawing.Point(340, 69);
            this.lblStateItemBitNr.Name = "lblStateItemBitNr";
            this.lblStateItemBitNr.Size = new System.Drawing.Size(81, 15);
            this.lblStateItemBitNr.TabIndex = 8;
            this.lblStateItemBitNr.Text = "_Bitnummer";
            this.lblStateItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAcknowledgeItemBitNr
            // 
            this.lblAcknowledgeItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcknowledgeItemBitNr.Location = new System.Drawing.Point(340, 114);
            this.lblAcknowledgeItemBitNr.Name = "lblAcknowledgeItemBitNr";
            this.lblAcknowledgeItemBitNr.Size = new System.Drawing.Size(81, 15);
            this.lblAcknowledgeItemBitNr.TabIndex = 13;
            this.lblAcknowledgeItemBitNr.Text = "_Bitnummer";
            this.lblAcknowledgeItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblAcknowledgeItemBitNr);
            this.Controls.Add(this.lblStateItemBitNr);
            this.Controls.Add(this.btnPriortyItem);
            this.Controls.Add(this.txtAcknowledgeItemBitNr);
            this.Controls.Add(this.txtStateItemBitNr);
            this.Controls.Add(this.txtDisableItemBitNr);
            this.Controls.Add(this.lblPriortyItem);
            this.Controls.Add(this.lblAcknowledgeItem);
            this.Controls.Add(this.lblStateItem);
            this.Controls.Add(this.lblDisableItem);
            this.Controls.Add(this.btnAcknowledgeItem);
            this.Controls.Add(this.txtAcknowledgeItem);
            this.Controls.Add(this.txtPriortyItem);
            this.Controls.Add(this.btnStateItem);
            this.Controls.Add(this.btnDisableItem);
            this.Controls.Add(this.lblDisableItemBitNr);
            this.Controls.Add(this.txtStateItem);
            this.Controls.Add(this.txtDisableItem);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(473, 160);
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPriortyItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
