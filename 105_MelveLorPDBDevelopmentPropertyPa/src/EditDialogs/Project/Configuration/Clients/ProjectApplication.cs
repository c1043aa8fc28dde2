/*
 * A Windows Forms property page that shows one client configuration node's settings and writes
 * each user edit straight back into that node. Setting DataSource detaches the change handlers,
 * copies the node's values into the controls, then reattaches the handlers. From then on, the
 * three handlers (checkbox, numeric, radio) route each edit to the matching node property.
 * SaveData asks the node to apply its changes, and it also runs whenever the page loses focus. On
 * dispose the handlers are detached again.
 */
using System;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public class ProjectApplication : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// The node under edit. It is null until DataSource receives a ClientConfigurationNode, and
        /// while it is null SaveData does nothing.
        /// </summary>
        private ClientConfigurationNode _client;

        #region My-Property-Dialog-Standards

        public ProjectApplication()
        {
            InitializeComponent();

            // CreateEvents attaches nothing, so the controls stay unwired until DataSource is
            // given a node.
            CreateEvents();
        }

        /// <summary>
        /// Called from Dispose after the designer components are released; it detaches the change
        /// handlers only on the disposing path.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Matches each name against six fixed keys, and unknown names are ignored.
        /// chkTopAlarmToggleNormal has no key, so it cannot be disabled here. Nothing in this class
        /// re-enables a control, and a null array throws when enumerated.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "DisableF1":
                        this.chkDisableF1.Enabled = false;
                        break;

                    case "DisableF10":
                        this.chkDisableF10.Enabled = false;
                        break;

                    case "BlinkCycle":
                        this.numBlinkCycle.Enabled = false;
                        break;

                    case "ToggleAlarmLineCycle":
                        this.numToggleAlarmLineCycle.Enabled = false;
                        break;

                    case "ClientTypeFull":
                        this.rdbClientTypeFull.Enabled = false;
                        break;

                    case "ClientTypeRead":
                        this.rdbClientTypeRead.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same six keys as SetControlsDisabled, so chkTopAlarmToggleNormal cannot be
        /// hidden either. Hidden controls are never made visible again by this class.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "DisableF1":
                        this.chkDisableF1.Visible = false;
                        break;

                    case "DisableF10":
                        this.chkDisableF10.Visible = false;
                        break;

                    case "BlinkCycle":
                        this.numBlinkCycle.Visible = false;
                        break;

                    case "ToggleAlarmLineCycle":
                        this.numToggleAlarmLineCycle.Visible = false;
                        break;

                    case "ClientTypeFull":
                        this.rdbClientTypeFull.Visible = false;
                        break;

                    case "ClientTypeRead":
                        this.rdbClientTypeRead.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region My-Property-Dialog-Interface

        public string Caption
        {
            get
            {
                return this.GetMyText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                // The as-cast turns any value that is not a ClientConfigurationNode, or null, into
                // null.
                _client = value as ClientConfigurationNode;
                // Handlers come off before the controls are filled from the node, so setting
                // Checked and Value below does not write straight back into the node; they go
                // back on at the end of the block below.
                DeleteGridRefreshEvents();

                // With no node the handlers stay detached. The controls keep their previous
                // values, and edits reach no node.
                if (_client != null)
                {
                    InitMe();

                    this.chkDisableF1.Checked = _client.EatsF1;
                    this.chkDisableF10.Checked = _client.EatsF10;
                    this.numBlinkCycle.Value = _client.BlinkCycle;
                    this.numToggleAlarmLineCycle.Value = _client.ToggleAlarmLineCycle;
                    // Only ClientType 0 selects the full client. Any other value, such as 1 or 7,
                    // selects read-only.
                    if (_client.ClientType == 0)
                    {
                        this.rdbClientTypeFull.Checked = true;
                    }
                    else
                    {
                        this.rdbClientTypeFull.Checked = false;
                    }
                    // Both radio buttons are set explicitly so they always show exactly one
                    // choice, whatever the grouping does.
                    this.rdbClientTypeRead.Checked = !this.rdbClientTypeFull.Checked;

                    // The checkbox shows the inverse of the node flag: TopAlarmToggleNormal true
                    // leaves the box unchecked. CheckBoxChanged inverts the value back when
                    // writing.
                    this.chkTopAlarmToggleNormal.Checked = !_client.TopAlarmToggleNormal;

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_client != null)
            {
                _client.ApplyChanges();
            }
        }

        private void InitMe()
        {
        }

        #endregion

        #region Utilities

        private string GetMyText(string name)
        {
            return this.GetText(name);
        }

        #endregion

        #region Event-Handling

        /// <summary>
        /// Leaving the page commits the node's changes before the base class raises Leave, so no
        /// explicit save is needed when switching pages.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();

            base.OnLeave(e);
        }

        /// <summary>
        /// Only DataSource calls this, and always after DeleteGridRefreshEvents, so each handler is
        /// attached at most once per control.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkDisableF1.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkDisableF10.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkTopAlarmToggleNormal.CheckedChanged += new EventHandler(this.CheckBoxChanged);

            this.numBlinkCycle.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numToggleAlarmLineCycle.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

            this.rdbClientTypeFull.CheckedChanged += new EventHandler(this.OptionButtonChanged);
            this.rdbClientTypeRead.CheckedChanged += new EventHandler(this.OptionButtonChanged);
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this can run before the first
        /// attach and again on dispose. Removal works with a new delegate because delegates with
        /// the same target and method compare equal.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkDisableF1.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkDisableF10.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkTopAlarmToggleNormal.CheckedChanged -= new EventHandler(this.CheckBoxChanged);

            this.numBlinkCycle.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numToggleAlarmLineCycle.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            this.rdbClientTypeFull.CheckedChanged -= new EventHandler(this.OptionButtonChanged);
            this.rdbClientTypeRead.CheckedChanged -= new EventHandler(this.OptionButtonChanged);
        }

        /// <summary>
        /// The sender's identity picks which node property to set. The entered value goes through
        /// CGlobal.GetNumericValue with 0 as its second argument.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;
            if (editControl != null)
            {
                if (editControl == this.numBlinkCycle)
                {
                    _client.BlinkCycle = MelveLor.Development.CGlobal.GetNumericValue(editControl.Value, 0);
                }
                else if (editControl == this.numToggleAlarmLineCycle)
                {
                    _client.ToggleAlarmLineCycle = MelveLor.Development.CGlobal.GetNumericValue(editControl.Value, 0);
                }
            }
        }

        /// <summary>
        /// The client type is read from rdbClientTypeFull rather than from the sender, so this
        /// handler serves both buttons. When the selection switches, both buttons raise
        /// CheckedChanged, and each call writes the same final value.
        /// </summary>
        private void OptionButtonChanged(object sender, EventArgs e)
        {
            if(rdbClientTypeFull.Checked)
            {
                _client.ClientType = 0;
            }
            else
            {
                _client.ClientType = 1;
            }
        }

        /// <summary>
        /// Dispatches on which checkbox raised the event. The top-alarm box is stored inverted,
        /// mirroring how DataSource fills it.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkDisableF1)
                {
                    _client.EatsF1 = chk.Checked;
                }
                else if (chk == this.chkDisableF10)
                {
                    _client.EatsF10 = chk.Checked;
                }
                else if (chk == this.chkTopAlarmToggleNormal)
                {
                    _client.TopAlarmToggleNormal = !chk.Checked;
                }
            }
        }


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases the designer container, then detaches the change handlers, then lets the base
        /// class dispose.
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

            DisposeObjects(disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls. Both numeric inputs take Int32 values, check only their
        /// lower limit, and have LimitMax set to Int32.MaxValue.
        /// </summary>
        private void InitializeComponent()
        {
            this.rdbClientTypeRead = new System.Windows.Forms.RadioButton();
            this.rdbClientTypeFull = new System.Windows.Forms.RadioButton();
            this.lblToggleAlarmLineCycleUnit = new System.Windows.Forms.Label();
            this.lblBlinkCycleUnit = new System.Windows.Forms.Label();
            this.chkDisableF10 = new System.Windows.Forms.CheckBox();
            this.numToggleAlarmLineCycle = new MelveLor.Development.EditControl.EditControl();
            this.lblToggleAlarmLineCycle = new System.Windows.Forms.Label();
            this.chkDisableF1 = new System.Windows.Forms.CheckBox();
            this.numBlinkCycle = new MelveLor.Development.EditControl.EditControl();
            this.lblBlinkCycle = new System.Windows.Forms.Label();
            this.sepClientType = new MelveLor.Development.Seperator();
            this.sepEmploymentTimes = new MelveLor.Development.Seperator();
            this.sepKeyBoard = new MelveLor.Development.Seperator();
            this.chkTopAlarmToggleNormal = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numToggleAlarmLineCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlinkCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rdbClientTypeRead
            // 
            this.rdbClientTypeRead.AutoSize = true;
            this.rdbClientTypeRead.Location = new System.Drawing.Point(241, 67);
            this.rdbClientTypeRead.Name = "rdbClientTypeRead";
            this.rdbClientTypeRead.Size = new System.Drawing.Size(137, 17);
            this.rdbClientTypeRead.TabIndex = 16;
            this.rdbClientTypeRead.TabStop = true;
            this.rdbClientTypeRead.Text = "_viewer- nur Lesezugriff";
            this.rdbClientTypeRead.UseVisualStyleBackColor = true;
            // 
            // rdbClientTypeFull
            // 
            this.rdbClientTypeFull.AutoSize = true;
            this.rdbClientTypeFull.Location = new System.Drawing.Point(241, 85);
            this.rdbClientTypeFull.Name = "rdbClientTypeFull";
            this.rdbClientTypeFull.Size = new System.Drawing.Size(110, 17);
            this.rdbClientTypeFull.TabIndex = 17;
            this.rdbClientTypeFull.TabStop = true;
            this.rdbClientTypeFull.Text = "_vollwertige Client";
            this.rdbClientTypeFull.UseVisualStyleBackColor = true;
            // 
            // lblToggleAlarmLineCycleUnit
            // 
            this.lblToggleAlarmLineCycleUnit.AutoSize = true;
            this.lblToggleAlarmLineCycleUnit.Location = new System.Drawing.Point(316, 155);
            this.lblToggleAlarmLineCycleUnit.Name = "lblToggleAlarmLineCycleUnit";
            this.lblToggleAlarmLineCycleUnit.Size = new System.Drawing.Size(18, 13);
            this.lblToggleAlarmLineCycleUnit.TabIndex = 24;
            this.lblToggleAlarmLineCycleUnit.Text = "[s]";
            this.lblToggleAlarmLineCycleUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBlinkCycleUnit
            // 
            this.lblBlinkCycleUnit.AutoSize = true;
            this.lblBlinkCycleUnit.Location = new System.Drawing.Point(316, 129);
            this.lblBlinkCycleUnit.Name = "lblBlinkCycleUnit";
            this.lblBlinkCycleUnit.Size = new System.Drawing.Size(26, 13);
            this.lblBlinkCycleUnit.TabIndex = 21;
            this.lblBlinkCycleUnit.Text = "[ms]";
            this.lblBlinkCycleUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkDisableF10
            // 
            this.chkDisableF10.AutoSize = true;
            this.chkDisableF10.Location = new System.Drawing.Point(241, 34);
            this.chkDisableF10.Name = "chkDisableF10";
            this.chkDisableF10.Size = new System.Drawing.Size(122, 17);
            this.chkDisableF10.TabIndex = 14;
            this.chkDisableF10.Text = "_Funktionstaste F10";
            this.chkDisableF10.UseVisualStyleBackColor = true;
            // 
            // numToggleAlarmLineCycle
            // 
            this.numToggleAlarmLineCycle.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numToggleAlarmLineCycle.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Low;
            this.numToggleAlarmLineCycle.LimitMax = 2147483647D;
            this.numToggleAlarmLineCycle.Location = new System.Drawing.Point(241, 152);
            this.numToggleAlarmLineCycle.Name = "numToggleAlarmLineCycle";
            this.numToggleAlarmLineCycle.Size = new System.Drawing.Size(74, 20);
            this.numToggleAlarmLineCycle.TabIndex = 23;
            this.numToggleAlarmLineCycle.Text = "numToggleAlarmLineCycle";
            // 
            // lblToggleAlarmLineCycle
            // 
            this.lblToggleAlarmLineCycle.Location = new System.Drawing.Point(97, 152);
            this.lblToggleAlarmLineCycle.Name = "lblToggleAlarmLineCycle";
            this.lblToggleAlarmLineCycle.Size = new System.Drawing.Size(142, 17);
            this.lblToggleAlarmLineCycle.TabIndex = 22;
            this.lblToggleAlarmLineCycle.Text = "_Hauptzyklus AlarmLine";
            this.lblToggleAlarmLineCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkDisableF1
            // 
            this.chkDisableF1.AutoSize = true;
            this.chkDisableF1.Location = new System.Drawing.Point(241, 14);
            this.chkDisableF1.Name = "chkDisableF1";
            this.chkDisableF1.Size = new System.Drawing.Size(116, 17);
            this.chkDisableF1.TabIndex = 13;
            this.chkDisableF1.Text = "_Funktionstaste F1";
            this.chkDisableF1.UseVisualStyleBackColor = true;
            // 
            // numBlinkCycle
            // 
            this.numBlinkCycle.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numBlinkCycle.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Low;
            this.numBlinkCycle.LimitMax = 2147483647D;
            this.numBlinkCycle.Location = new System.Drawing.Point(241, 126);
            this.numBlinkCycle.Name = "numBlinkCycle";
            this.numBlinkCycle.Size = new System.Drawing.Size(74, 20);
            this.numBlinkCycle.TabIndex = 20;
            this.numBlinkCycle.Text = "numBlinkCycle";
            // 
            // lblBlinkCycle
            // 
            this.lblBlinkCycle.Location = new System.Drawing.Point(97, 127);
            this.lblBlinkCycle.Name = "lblBlinkCycle";
            this.lblBlinkCycle.Size = new System.Drawing.Size(142, 17);
            this.lblBlinkCycle.TabIndex = 19;
            this.lblBlinkCycle.Text = "_Hauptzyklus Blinken";
            this.lblBlinkCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sepClientType
            // 
            this.sepClientType.Location = new System.Drawing.Point(0, 55);
            this.sepClientType.Name = "sepClientType";
            this.sepClientType.Size = new System.Drawing.Size(609, 13);
            this.sepClientType.TabIndex = 15;
            this.sepClientType.TabStop = false;
            this.sepClientType.Text = "_Typ des Clients";
            // 
            // sepEmploymentTimes
            // 
            this.sepEmploymentTimes.Location = new System.Drawing.Point(0, 108);
            this.sepEmploymentTimes.Name = "sepEmploymentTimes";
            this.sepEmploymentTimes.Size = new System.Drawing.Size(609, 13);
            this.sepEmploymentTimes.TabIndex = 18;
            this.sepEmploymentTimes.TabStop = false;
            this.sepEmploymentTimes.Text = "_Einstellungen Zeiten";
            // 
            // sepKeyBoard
            // 
            this.sepKeyBoard.Location = new System.Drawing.Point(0, 1);
            this.sepKeyBoard.Name = "sepKeyBoard";
            this.sepKeyBoard.Size = new System.Drawing.Size(607, 13);
            this.sepKeyBoard.TabIndex = 12;
            this.sepKeyBoard.TabStop = false;
            this.sepKeyBoard.Text = "_Unterdrückung der Standard Funktion von:";
            // 
            // chkTopAlarmToggleNormal
            // 
            this.chkTopAlarmToggleNormal.Location = new System.Drawing.Point(241, 178);
            this.chkTopAlarmToggleNormal.Name = "chkTopAlarmToggleNormal";
            this.chkTopAlarmToggleNormal.Size = new System.Drawing.Size(220, 18);
            this.chkTopAlarmToggleNormal.TabIndex = 31;
            this.chkTopAlarmToggleNormal.Text = "_Wichtigster Alarm bleibt länger stehen";
            this.chkTopAlarmToggleNormal.UseVisualStyleBackColor = true;
            // 
            // ProjectApplication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkTopAlarmToggleNormal);
            this.Controls.Add(this.rdbClientTypeRead);
            this.Controls.Add(this.rdbClientTypeFull);
            this.Controls.Add(this.lblToggleAlarmLineCycleUnit);
            this.Controls.Add(this.lblBlinkCycleUnit);
            this.Controls.Add(this.chkDisableF10);
            this.Controls.Add(this.numToggleAlarmLineCycle);
            this.Controls.Add(this.lblToggleAlarmLineCycle);
            this.Controls.Add(this.chkDisableF1);
            this.Controls.Add(this.numBlinkCycle);
            this.Controls.Add(this.lblBlinkCycle);
            this.Controls.Add(this.sepKeyBoard);
            this.Controls.Add(this.sepClientType);
            this.Controls.Add(this.sepEmploymentTimes);
            this.Name = "ProjectApplication";
            this.Size = new System.Drawing.Size(610, 195);
            ((System.ComponentModel.ISupportInitialize)(this.numToggleAlarmLineCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlinkCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The numeric inputs for the two cycle times. Their unit labels show milliseconds for the
        /// blink cycle and seconds for the alarm-line cycle.
        /// </summary>
        private EditControl numToggleAlarmLineCycle;
        private EditControl numBlinkCycle;
        private RadioButton rdbClientTypeRead;
        private MelveLor.Development.Seperator sepClientType;
        private RadioButton rdbClientTypeFull;
        private Label lblToggleAlarmLineCycleUnit;
        private MelveLor.Development.Seperator sepEmploymentTimes;
        private Label lblBlinkCycleUnit;
        private CheckBox chkDisableF10;
        private MelveLor.Development.Seperator sepKeyBoard;
        private Label lblToggleAlarmLineCycle;
        private CheckBox chkDisableF1;
        private Label lblBlinkCycle;
        private CheckBox chkTopAlarmToggleNormal;

        #endregion
    }
}
