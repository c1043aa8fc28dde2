/*
 * Edits the blink cycle, the alarm line toggle cycle and the top-alarm toggle flag of a
 * RuntimeConfigurationNode on a WinForms property page. Assigning DataSource first copies the
 * node's values into two EditControl fields and a check box, and only then hooks the change
 * handlers, so loading never writes back into the node. After that, TextBoxChanged or
 * CheckBoxChanged writes each user edit straight into the node. SaveData, which also runs when
 * focus leaves the page, calls ApplyChanges on the node. Host code can disable or hide the two
 * numeric fields by string key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node currently shown. It is null until DataSource receives a RuntimeConfigurationNode,
        /// and any other value resets it to null, which turns SaveData into a no-op.
        /// </summary>
        RuntimeConfigurationNode _runtimeConfigurationNode = null;

        private IContainer components = null;
        private MelveLor.Development.EditControl.EditControl numBlinkCycle;
        private Seperator sepEmploymentTimes;
        private MelveLor.Development.EditControl.EditControl numToggleAlarmLineCycle;
        private Label lblBlinkCycle;
        private Label lblToggleAlarmLineCycle;
        private Label lblToggleAlarmLineCycleUnit;
        private Label lblBlinkCycleUnit;
        private CheckBox chkTopAlarmToggleNormal;

        public Common()
        {
            InitializeComponent();
            CreateEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                //delete events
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
        /// Keys are matched exactly and only "BlinkCycle" and "ToggleAlarmLineCycle" are known; any
        /// other string is skipped. The labels beside the fields stay enabled. A null array throws
        /// as soon as the foreach starts.
        /// </summary>
        internal void SetControlsDisabled(String[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "BlinkCycle":
                        numBlinkCycle.Enabled = false;
                        break;
                    case "ToggleAlarmLineCycle":
                        numToggleAlarmLineCycle.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled; hiding a field leaves its caption label and
        /// unit label visible.
        /// </summary>
        internal void SetControlsInvisible(String[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    case "BlinkCycle":
                        numBlinkCycle.Visible = false;
                        break;
                    case "ToggleAlarmLineCycle":
                        numToggleAlarmLineCycle.Visible = false;
                        break;
                }
            }
        }

        public String Caption
        {
            get
            {
                return base.GetText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                _runtimeConfigurationNode = value as RuntimeConfigurationNode;
                // Handlers are removed before the controls are filled so that the assignments
                // below do not fire TextBoxChanged or CheckBoxChanged and write the values just
                // read back into the node. Removing a handler that was never added does nothing,
                // so this is harmless on the first call.
                DeleteGridRefreshEvents();
                // For a null or wrongly typed value the controls keep their old contents and no
                // handlers are attached, so later edits are not recorded.
                if (_runtimeConfigurationNode != null)
                {
                    numToggleAlarmLineCycle.Value = _runtimeConfigurationNode.ToggleAlarmLineCycle;
                    numBlinkCycle.Value = _runtimeConfigurationNode.BlinkCycle;
                    // The check box shows the inverse of TopAlarmToggleNormal, so a node value of
                    // false appears checked; CheckBoxChanged inverts again on the way back.
                    chkTopAlarmToggleNormal.Checked = !_runtimeConfigurationNode.TopAlarmToggleNormal;

                    // Handlers are added only after loading and always after the removal above, so
                    // each control carries at most one subscription.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// This is the only place ApplyChanges is called; the change handlers merely set node
        /// properties.
        /// </summary>
        public void SaveData()
        {
            if (_runtimeConfigurationNode != null)
            {
                _runtimeConfigurationNode.ApplyChanges();
            }
        }

        private void CreateGridRefreshEvents()
        {
            numToggleAlarmLineCycle.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numBlinkCycle.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            chkTopAlarmToggleNormal.CheckedChanged += new EventHandler(CheckBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            numToggleAlarmLineCycle.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numBlinkCycle.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            chkTopAlarmToggleNormal.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        /// <summary>
        /// Both numeric fields share this handler and are told apart by reference, and Value passes
        /// through Convert.ToInt32 before it is stored. _runtimeConfigurationNode is used without a
        /// null check, which holds because the handler is only attached after a node was bound.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl ec = sender as MelveLor.Development.EditControl.EditControl;

            if (ec != null)
            {
                if (ec == numToggleAlarmLineCycle)
                {
                    _runtimeConfigurationNode.ToggleAlarmLineCycle = Convert.ToInt32(ec.Value);
                }
                if (ec == numBlinkCycle)
                {
                    _runtimeConfigurationNode.BlinkCycle = Convert.ToInt32(ec.Value);
                }
            }
        }
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            if (cb != null)
            {
                if (cb == chkTopAlarmToggleNormal)
                {
                    _runtimeConfigurationNode.TopAlarmToggleNormal = !chkTopAlarmToggleNormal.Checked;
                }
            }
        }

        /// <summary>
        /// Saving on leave commits pending edits whenever focus moves off the page, without an
        /// explicit save by the host.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout places the blink field at y 29, labelled in ms, and the alarm line field
        /// at y 55, labelled in s; both are Int32 with LimitMax 65536. BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout bracket the property assignments so that initialisation and
        /// layout are batched.
        /// </summary>
        private void InitializeComponent()
        {
            this.numBlinkCycle = new MelveLor.Development.EditControl.EditControl();
            this.numToggleAlarmLineCycle = new MelveLor.Development.EditControl.EditControl();
            this.lblBlinkCycle = new Label();
            this.lblToggleAlarmLineCycle = new Label();
            this.sepEmploymentTimes = new Seperator();
            this.lblToggleAlarmLineCycleUnit = new Label();
            this.lblBlinkCycleUnit = new Label();
            this.chkTopAlarmToggleNormal = new CheckBox();
            ((ISupportInitialize)(this.numBlinkCycle)).BeginInit();
            ((ISupportInitialize)(this.numToggleAlarmLineCycle)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numBlinkCycle
            // 
            this.numBlinkCycle.DataType = DataTypes.Int32;
            this.numBlinkCycle.LimitCheck = LimitCheckMode.ShowMessage;
            this.numBlinkCycle.LimitMax = 65536D;
            this.numBlinkCycle.Location = new Point(194, 29);
            this.numBlinkCycle.Name = "numBlinkCycle";
            this.numBlinkCycle.Size = new Size(88, 20);
            this.numBlinkCycle.TabIndex = 3;
            this.numBlinkCycle.Text = "numBlinkCycle";
            // 
            // numToggleAlarmLineCycle
            // 
            this.numToggleAlarmLineCycle.DataType = DataTypes.Int32;
            this.numToggleAlarmLineCycle.LimitCheck = LimitCheckMode.Correct;
            this.numToggleAlarmLineCycle.LimitMax = 65536D;
            this.numToggleAlarmLineCycle.Location = new Point(194, 55);
            this.numToggleAlarmLineCycle.Name = "numToggleAlarmLineCycle";
            this.numToggleAlarmLineCycle.Size = new Size(88, 20);
            this.numToggleAlarmLineCycle.TabIndex = 5;
            this.numToggleAlarmLineCycle.Text = "numToggleAlarmLineCycle";
            // 
            // lblBlinkCycle
            // 
            this.lblBlinkCycle.Location = new Point(50, 30);
            this.lblBlinkCycle.Name = "lblBlinkCycle";
            this.lblBlinkCycle.Size = new Size(144, 17);
            this.lblBlinkCycle.TabIndex = 1;
            this.lblBlinkCycle.Text = "_Hauptzyklus blinken";
            this.lblBlinkCycle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblToggleAlarmLineCycle
            // 
            this.lblToggleAlarmLineCycle.Location = new Point(50, 58);
            this.lblToggleAlarmLineCycle.Name = "lblToggleAlarmLineCycle";
            this.lblToggleAlarmLineCycle.Size = new Size(144, 17);
            this.lblToggleAlarmLineCycle.TabIndex = 4;
            this.lblToggleAlarmLineCycle.Text = "_Hauptzyklus Alarmline";
            this.lblToggleAlarmLineCycle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // sepEmploymentTimes
            // 
            this.sepEmploymentTimes.Location = new Point(3, 1);
            this.sepEmploymentTimes.Name = "sepEmploymentTimes";
            this.sepEmploymentTimes.Size = new Size(612, 13);
            this.sepEmploymentTimes.TabIndex = 0;
            this.sepEmploymentTimes.TabStop = false;
            this.sepEmploymentTimes.Text = "_Einstellungs Zeiten";
            // 
            // lblToggleAlarmLineCycleUnit
            // 
            this.lblToggleAlarmLineCycleUnit.AutoSize = true;
            this.lblToggleAlarmLineCycleUnit.Location = new Point(284, 59);
            this.lblToggleAlarmLineCycleUnit.Name = "lblToggleAlarmLineCycleUnit";
            this.lblToggleAlarmLineCycleUnit.Size = new Size(18, 13);
            this.lblToggleAlarmLineCycleUnit.TabIndex = 26;
            this.lblToggleAlarmLineCycleUnit.Text = "[s]";
            this.lblToggleAlarmLineCycleUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBlinkCycleUnit
            // 
            this.lblBlinkCycleUnit.AutoSize = true;
            this.lblBlinkCycleUnit.Location = new Point(284, 34);
            this.lblBlinkCycleUnit.Name = "lblBlinkCycleUnit";
            this.lblBlinkCycleUnit.Size = new Size(26, 13);
            this.lblBlinkCycleUnit.TabIndex = 25;
            this.lblBlinkCycleUnit.Text = "[ms]";
            this.lblBlinkCycleUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // chkTopAlarmToggleNormal
            // 
            this.chkTopAlarmToggleNormal.Location = new Point(194, 81);
            this.chkTopAlarmToggleNormal.Name = "chkTopAlarmToggleNormal";
            this.chkTopAlarmToggleNormal.Size = new Size(230, 18);
            this.chkTopAlarmToggleNormal.TabIndex = 27;
            this.chkTopAlarmToggleNormal.Text = "_Wichtigster Alarm bleibt länger stehen";
            this.chkTopAlarmToggleNormal.UseVisualStyleBackColor = true;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkTopAlarmToggleNormal);
            this.Controls.Add(this.lblToggleAlarmLineCycle);
            this.Controls.Add(this.lblBlinkCycle);
            this.Controls.Add(this.numToggleAlarmLineCycle);
            this.Controls.Add(this.sepEmploymentTimes);
            this.Controls.Add(this.numBlinkCycle);
            this.Controls.Add(this.lblToggleAlarmLineCycleUnit);
            this.Controls.Add(this.lblBlinkCycleUnit);
            this.Name = "Common";
            this.Size = new Size(600, 208);
            ((ISupportInitialize)(this.numBlinkCycle)).EndInit();
            ((ISupportInitialize)(this.numToggleAlarmLineCycle)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
