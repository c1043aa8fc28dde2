/*
 * Edits an alarm row's extended fields: a state item and its bit number, an acknowledge item and
 * its bit number, and two parameters. Assigning DataSource copies the row's values into the edit
 * controls and then hooks ValueChanged handlers, so each later edit writes straight into the row.
 * SaveData commits the row's changes and is called whenever the panel loses focus. The browse
 * buttons open selection dialogs and find the edit control they fill through their Tag. Callers
 * can also disable or hide edit controls by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.Selection;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
    #region Class
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Row being edited, set only through DataSource; null until then. The browse handlers read
        /// _alarm.Project, so they need DataSource to be assigned first.
        /// </summary>
        private AlarmDataRowObject _alarm = null;

        #region Controls
        private IContainer components = null;
        private EditControl txtStateItem;
        private EditControl txtAcknowledgeItem;
        private EditControl txtParameter1;
        private EditControl txtStateItemBitNr;
        private EditControl txtParameter2;
        private EditControl txtAcknowledgeItemBitNr;
        private Label lblAcknowledgeItem;
        private Label lblParameter2;
        private Button btnAcknowledgeItem;
        private Button btnStateItem;
        private Button btnParameter1;
        private Label lblStateBitNr;
        private Label lblAcknowledgeBitNr;
        private Label lblParameter1;
        private Label lblStateItem;
        #endregion Controls

        #region Constructors
        public Extended()
            : base()
        {
            // Order matters: InitializeComponent creates the controls that CreateEvents hooks, and
            // InitTagProperties must run after it because the designer sets each button's Tag to
            // the string "NO".
            this.InitializeComponent();
            this.CreateEvents();
            this.InitTagProperties();
        }
        #endregion

        #region Destrutors
        /// <summary>
        /// Unhooks the click handlers and the value-change handlers when disposing is true; with
        /// false it does nothing.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
                this.DeleteEvents();
        }

        /// <summary>
        /// Disposes the designer's component container before the base class releases the control
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }
        #endregion Destrutors

        #region FormEvents
        private void CreateEvents()
        {
            // Both item buttons share one handler, which finds its target edit control through the
            // button's Tag rather than through sender identity.
            btnAcknowledgeItem.Click += new EventHandler(this.SelectIntegerItem);
            btnStateItem.Click += new EventHandler(this.SelectIntegerItem);
            btnParameter1.Click += new EventHandler(this.SelectParameter1);
        }
        private void DeleteEvents()
        {
            // Removing a freshly built delegate works because delegates compare equal when they
            // have the same target and method.
            btnAcknowledgeItem.Click -= new EventHandler(this.SelectIntegerItem);
            btnStateItem.Click -= new EventHandler(this.SelectIntegerItem);
            btnParameter1.Click -= new EventHandler(this.SelectParameter1);

            // Also unhooks the value-change handlers so that edits after teardown no longer reach
            // the row.
            this.DeleteGridRefreshEvents();
        }
        #endregion FormEvents

        #region ClassFunctions


        #region Interface
        /// <summary>
        /// Names are the edit control names without the "txt" prefix; unknown names are ignored,
        /// and labels and browse buttons stay enabled. A null array throws in the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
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
                    case "Parameter2":
                        this.txtParameter2.Enabled = false;
                        break;
                    case "Parameter1":
                        this.txtParameter1.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same names as SetControlsDisabled, but hides the edit controls instead; their
        /// labels and browse buttons remain visible.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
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
                    case "Parameter2":
                        this.txtParameter2.Visible = false;
                        break;
                    case "Parameter1":
                        this.txtParameter1.Visible = false;
                        break;
                }
            }
        }


        #endregion Interface

        #endregion ClassFunctions

        #region LocalClassFunctions
        private void InitTagProperties()
        {
            // The click handlers cast Tag to EditControl, so without these assignments the
            // designer's "NO" string would cause an invalid cast.
            this.btnAcknowledgeItem.Tag = this.txtAcknowledgeItem;
            this.btnParameter1.Tag = this.txtParameter1;
            this.btnStateItem.Tag = this.txtStateItem;
        }
        private void InitMe()
        {
        }
        /// <summary>
        /// Resolves a localized text through the base class; Caption uses it with the key
        /// "grpExtended".
        /// </summary>
        private string GetMyText(string name)
        {
            return (base.GetText(name));
        }
        #endregion LocalClassFunctions

        #region Events
        private void SelectParameter1(object sender, System.EventArgs e)
        {
            Button button = (Button) sender;
			if ((button != null) && (button.Tag != null))
			{
				EditControl edit = (EditControl) button.Tag;
				CommonDialogs.TextInfo textInfo;
				
				// Opens the hint text picker with the current value preselected.
				textInfo = CommonDialogs.SelectText(_alarm.Project.Communicator, (string) edit.Value, DialogTextTypes.Hint, false);
				// A cancelled dialog or an empty name leaves the edit value unchanged.
				if ((textInfo != null) && (textInfo.TextName != null) && (textInfo.TextName.Length > 0))
				{
					// A text outside any group is stored by its bare name; otherwise it becomes a
					// reference, e.g. group "Alarms" and name "Overflow" give "@Alarms.Overflow".
					if (textInfo.TextGroup == "")
						edit.Value = textInfo.TextName;
					else
						edit.Value = "@" + textInfo.TextGroup + "." + textInfo.TextName;
				}
			}
		} //SelectParameter1

        private void SelectIntegerItem(object sender, System.EventArgs e)
        {
            Button button = (Button)sender;

            if ((button != null) && (button.Tag != null))
            {
                EditControl edit = (EditControl)button.Tag;
                // Restricts the picker to integer or bool variables of any complexity,
                // preselecting the current text.
                ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
                settings.ItemComplexFilter = ItemComplexFilter.Any;
                settings.ItemDataTypeFilter = ItemDataTypeFilter.Integers | ItemDataTypeFilter.Bool;
                settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.Variables;
                settings.Item = (string) edit.Value;

                // A null result means the dialog was cancelled. Otherwise, setting edit.Value
                // raises ValueChanged, and TextBoxChanged then copies the item into the row if
                // handlers are hooked.
                settings = CommonDialogs.SelectItem(_alarm.Project.Communicator, settings);
                if (settings != null)
                {
                    edit.Value = settings.Item;
                }
            }
        } //SelectIntegerItem

        #endregion

        #region Leave
        /// <summary>
        /// Saves whenever focus leaves the panel, so changes are applied without an explicit save
        /// call.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region TextBoxChanged

        /// <summary>
        /// Hooked only at the end of the DataSource setter, after the controls are filled, so
        /// loading values does not write them back into the row.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
				        this.txtParameter1.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        this.txtAcknowledgeItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        this.txtStateItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        this.txtAcknowledgeItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        this.txtStateItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        this.txtParameter2.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }
        private void DeleteGridRefreshEvents()
        {
				        this.txtParameter1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        this.txtAcknowledgeItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        this.txtStateItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        this.txtAcknowledgeItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        this.txtStateItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        this.txtParameter2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Maps each edit control to one row field.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;

            if (editControl != null)
            {
                // Item and parameter texts are copied as strings. Parameter2 and both bit numbers
                // go through CGlobal.GetNumericValue with 0 as the default.
                if (editControl == this.txtParameter1)
                    this._alarm.Parameter1 = (string) editControl.Value;
            else if (editControl == this.txtAcknowledgeItem)
            this._alarm.VarAck = (string) editControl.Value;
        else if (editControl == this.txtStateItem)
                    this._alarm.VarState = (string) editControl.Value;
                else if (editControl == this.txtParameter2)
                    this._alarm.Parameter2 = CGlobal.GetNumericValue(editControl.Value, 0);

        else if (editControl == this.txtAcknowledgeItemBitNr)
                    this._alarm.VarAckBitno = CGlobal.GetNumericValue(editControl.Value, 0);
                
                else if (editControl == this.txtStateItemBitNr)
            this._alarm.VarStateBitNo = CGlobal.GetNumericValue(editControl.Value, 0);

            }
        }
        #endregion

        #region Interface
        #region Caption
        public string Caption
        {
            get
            {
                return (GetMyText("grpExtended"));
            }
        }
        #endregion

        #region DataSource
        public object DataSource
        {
            set
            {
                // A value that is not an AlarmDataRowObject yields null, and then the handlers
                // stay unhooked and the controls keep their previous contents.
                this._alarm = value as AlarmDataRowObject;
                //Reentrancy-protection
                this.DeleteGridRefreshEvents();
                if (this._alarm != null)
                {
                    this.InitMe();
                    // String fields pass through CGlobal.GetStringValue; numeric fields are
                    // assigned to the controls directly.
                    this.txtStateItem.Value = CGlobal.GetStringValue(this._alarm.VarState);
                    this.txtStateItemBitNr.Value = this._alarm.VarStateBitNo;
                    this.txtAcknowledgeItem.Value = CGlobal.GetStringValue(this._alarm.VarAck);
                    this.txtAcknowledgeItemBitNr.Value = this._alarm.VarAckBitno;

                    this.txtParameter1.Value = CGlobal.GetStringValue(this._alarm.Parameter1);
                    this.txtParameter2.Value = this._alarm.Parameter2;



                    this.CreateGridRefreshEvents();
                    //End reentrancy-protection
                }
            }
        }
        #endregion

        #region SaveData
        /// <summary>
        /// Commits the edits that TextBoxChanged wrote into the row; it does nothing when no row is
        /// set.
        /// </summary>
        public void SaveData()
        {
            if (this._alarm != null)
                this._alarm.ApplyChanges();
        }
        #endregion
        #endregion Interface

        #region Designer
        /// <summary>
        /// Text fields allow 255 characters. Both bit number fields are integers with an upper
        /// limit of 31, and Parameter2 is an integer capped at Int32.MaxValue. Each button's Tag
        /// "NO" is replaced later by InitTagProperties.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Extended));
            this.txtParameter1 = new EditControl();
            this.txtStateItem = new EditControl();
            this.txtAcknowledgeItem = new EditControl();
            this.txtParameter2 = new EditControl();
            this.txtAcknowledgeItemBitNr = new EditControl();
            this.txtStateItemBitNr = new EditControl();
            this.lblAcknowledgeItem = new Label();
            this.lblParameter2 = new Label();
            this.btnAcknowledgeItem = new Button();
            this.btnStateItem = new Button();
            this.btnParameter1 = new Button();
            this.lblStateBitNr = new Label();
            this.lblAcknowledgeBitNr = new Label();
            this.lblParameter1 = new Label();
            this.lblStateItem = new Label();
            ((ISupportInitialize)this.txtParameter1).BeginInit();
            ((ISupportInitialize)this.txtStateItem).BeginInit();
            ((ISupportInitialize)this.txtAcknowledgeItem).BeginInit();
            ((ISupportInitialize)this.txtParameter2).BeginInit();
            ((ISupportInitialize)this.txtAcknowledgeItemBitNr).BeginInit();
            ((ISupportInitialize)this.txtStateItemBitNr).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // txtParameter1
            // 
            this.txtParameter1.LimitMax = 255D;
            this.txtParameter1.Location = new Point(111, 0);
            this.txtParameter1.Name = "txtParameter1";
            this.txtParameter1.Size = new Size(338, 20);
            this.txtParameter1.TabIndex = 1;
            // 
            // txtStateItem
            // 
            this.txtStateItem.LimitMax = 255D;
            this.txtStateItem.Location = new Point(111, 52);
            this.txtStateItem.Name = "txtStateItem";
            this.txtStateItem.Size = new Size(338, 20);
            this.txtStateItem.TabIndex = 6;
            // 
            // txtAcknowledgeItem
            // 
            this.txtAcknowledgeItem.LimitMax = 255D;
            this.txtAcknowledgeItem.Location = new Point(111, 98);
            this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
            this.txtAcknowledgeItem.Size = new Size(338, 20);
            this.txtAcknowledgeItem.TabIndex = 11;
            // 
            // txtParameter2
            // 
            this.txtParameter2.DataType = DataTypes.Integer;
            this.txtParameter2.LimitCheck = LimitCheckMode.Limits;
            this.txtParameter2.LimitMax = 2147483647D;
            this.txtParameter2.Location = new Point(111, 26);
            this.txtParameter2.Name = "txtParameter2";
            this.txtParameter2.Size = new Size(91, 20);
            this.txtParameter2.TabIndex = 4;
            this.txtParameter2.Text = "txtParameter2";
            // 
            // txtAcknowledgeItemBitNr
            // 
            this.txtAcknowledgeItemBitNr.DataType = DataTypes.Integer;
            this.txtAcknowledgeItemBitNr.LimitCheck = LimitCheckMode.Limits;
            this.txtAcknowledgeItemBitNr.LimitMax = 31D;
            this.txtAcknowledgeItemBitNr.Location = new Point(424, 118);
            this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
            this.txtAcknowledgeItemBitNr.Size = new Size(25, 20);
            this.txtAcknowledgeItemBitNr.TabIndex = 14;
            this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
            // 
            // txtStateItemBitNr
            // 
            this.txtStateItemBitNr.DataType = DataTypes.Integer;
            this.txtStateItemBitNr.LimitCheck = LimitCheckMode.Limits;
            this.txtStateItemBitNr.LimitMax = 31D;
            this.txtStateItemBitNr.Location = new Point(424, 72);
            this.txtStateItemBitNr.Name = "txtStateItemBitNr";
            this.txtStateItemBitNr.Size = new Size(25, 20);
            this.txtStateItemBitNr.TabIndex = 9;
            this.txtStateItemBitNr.Text = "txtStateItemBitNr";
            // 
            // lblAcknowledgeItem
            // 
            this.lblAcknowledgeItem.ForeColor = SystemColors.ControlText;
            this.lblAcknowledgeItem.Location = new Point(1, 99);
            this.lblAcknowledgeItem.Name = "lblAcknowledgeItem";
            this.lblAcknowledgeItem.Size = new Size(109, 16);
            this.lblAcknowledgeItem.TabIndex = 10;
            this.lblAcknowledgeItem.Text = "_Quittirungsvariable";
            this.lblAcknowledgeItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblParameter2
            // 
            this.lblParameter2.ForeColor = SystemColors.ControlText;
            this.lblParameter2.Location = new Point(1, 27);
            this.lblParameter2.Name = "lblParameter2";
            this.lblParameter2.Size = new Size(109, 16);
            this.lblParameter2.TabIndex = 3;
            this.lblParameter2.Text = "_Parameter2";
            this.lblParameter2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnAcknowledgeItem
            // 
            this.btnAcknowledgeItem.Image = (Image)resources.GetObject("btnAcknowledgeItem.Image");
            this.btnAcknowledgeItem.Location = new Point(452, 98);
            this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
            this.btnAcknowledgeItem.Size = new Size(22, 21);
            this.btnAcknowledgeItem.TabIndex = 12;
            this.btnAcknowledgeItem.Tag = "NO";
            // 
            // btnStateItem
            // 
            this.btnStateItem.Image = (Image)resources.GetObject("btnStateItem.Image");
            this.btnStateItem.Location = new Point(452, 52);
            this.btnStateItem.Name = "btnStateItem";
            this.btnStateItem.Size = new Size(22, 21);
            this.btnStateItem.TabIndex = 7;
            this.btnStateItem.Tag = "NO";
            // 
            // btnParameter1
            // 
            this.btnParameter1.Image = (Image)resources.GetObject("btnParameter1.Image");
            this.btnParameter1.Location = new Point(452, 0);
            this.btnParameter1.Name = "btnParameter1";
            this.btnParameter1.Size = new Size(22, 21);
            this.btnParameter1.TabIndex = 2;
            this.btnParameter1.Tag = "NO";
            // 
            // lblStateBitNr
            // 
            this.lblStateBitNr.ForeColor = SystemColors.ControlText;
            this.lblStateBitNr.Location = new Point(343, 75);
            this.lblStateBitNr.Name = "lblStateBitNr";
            this.lblStateBitNr.Size = new Size(80, 13);
            this.lblStateBitNr.TabIndex = 8;
            this.lblStateBitNr.Text = "_BitNr";
            this.lblStateBitNr.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblAcknowledgeBitNr
            // 
            this.lblAcknowledgeBitNr.ForeColor = SystemColors.ControlText;
            this.lblAcknowledgeBitNr.Location = new Point(343, 122);
            this.lblAcknowledgeBitNr.Name = "lblAcknowledgeBitNr";
            this.lblAcknowledgeBitNr.Size = new Size(80, 13);
            this.lblAcknowledgeBitNr.TabIndex = 13;
            this.lblAcknowledgeBitNr.Text = "_BitNr";
            this.lblAcknowledgeBitNr.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblParameter1
            // 
            this.lblParameter1.ForeColor = SystemColors.ControlText;
            this.lblParameter1.Location = new Point(1, 2);
            this.lblParameter1.Name = "lblParameter1";
            this.lblParameter1.Size = new Size(109, 16);
            this.lblParameter1.TabIndex = 0;
            this.lblParameter1.Text = "_Parameter1";
            this.lblParameter1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblStateItem
            // 
            this.lblStateItem.ForeColor = SystemColors.ControlText;
            this.lblStateItem.Location = new Point(1, 53);
            this.lblStateItem.Name = "lblStateItem";
            this.lblStateItem.Size = new Size(109, 16);
            this.lblStateItem.TabIndex = 5;
            this.lblStateItem.Text = "_Statusvariable";
            this.lblStateItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtParameter2);
            this.Controls.Add(this.txtParameter1);
            this.Controls.Add(this.txtAcknowledgeItemBitNr);
            this.Controls.Add(this.lblAcknowledgeItem);
            this.Controls.Add(this.lblParameter2);
            this.Controls.Add(this.btnAcknowledgeItem);
            this.Controls.Add(this.txtStateItemBitNr);
            this.Controls.Add(this.btnStateItem);
            this.Controls.Add(this.btnParameter1);
            this.Controls.Add(this.txtStateItem);
            this.Controls.Add(this.lblStateBitNr);
            this.Controls.Add(this.txtAcknowledgeItem);
            this.Controls.Add(this.lblAcknowledgeBitNr);
            this.Controls.Add(this.lblParameter1);
            this.Controls.Add(this.lblStateItem);
            this.Name = "Extended";
            this.Size = new Size(475, 139);
            ((ISupportInitialize)this.txtParameter1).EndInit();
            ((ISupportInitialize)this.txtStateItem).EndInit();
            ((ISupportInitialize)this.txtAcknowledgeItem).EndInit();
            ((ISupportInitialize)this.txtParameter2).EndInit();
            ((ISupportInitialize)this.txtAcknowledgeItemBitNr).EndInit();
            ((ISupportInitialize)this.txtStateItemBitNr).EndInit();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer
    }
    #endregion Class
}
