using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#if NET48

#else
using Font = System.Drawing.Font;
#endif

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
//===========================================================================
{
    public class Extended : PropertyDialogBase, IPropertyDialog
    //-----------------------------------------------------
    {
        private AlarmSystemConfigurationNode _config;

        private enum SQLSecurityMode
        {
            UsernamePassword,
            WindowsNT
        }

        public Extended()
            //-----------------------------------------------------
            : base()
        {
            InitializeComponent();
            CreateEvents();

            InitTagProperties();
        }

        private void DisposeObjects(bool disposing)
            //-----------------------------------------------------
        {
            if (disposing)
            {
                DeleteEvents();
                if (_config != null)
                {
                    _config = null;
                }
            }
        }

        private void CreateEvents()
            //-----------------------------------------------------
        {
        }

        private void DeleteEvents()
            //-----------------------------------------------------
        {
            DeleteGridRefreshEvents();
        }

        internal void SetControlsInvisible(string[] disableControls)
            //-----------------------------------------------------
        {
            foreach (var s in disableControls)
            {
                switch (s)
                {
                    case "SystemAlarmPriority":
                        numSystemAlarmPriority.Visible = false;
                        break;
                    case "ResetAckVar":
                        chkResetAckVar.Visible = false;
                        break;
                }
            }
        }

        internal void SetControlsDisabled(string[] disableControls)
            //-----------------------------------------------------
        {
            foreach (var s in disableControls)
            {
                switch (s)
                {
                    case "SystemAlarmPriority":
                        numSystemAlarmPriority.Enabled = false;
                        break;
                    case "ResetAckVar":
                        chkResetAckVar.Enabled = false;
                        break;
                }
            }
        }
        #region interface IPropertyDialog
        //-----------------------------
        public string Caption
        {
            get
            {
                return GetMyText("grpExtended");
            }
        }

        public object DataSource
        {
            set
            {
                _config = value as AlarmSystemConfigurationNode;
                DeleteGridRefreshEvents();
                if (_config != null)
                {
                    InitMe();

                    chkResetAckVar.Checked = _config.ResetAcknowledgementVariable;
                    numSystemAlarmPriority.Value = _config.SystemAlarmPriority;

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }
        #endregion

        private void InitTagProperties()
            //-----------------------------
        {
        }

        private void InitMe()
            //-----------------------------
        {
        }

        private string GetMyText(string name)
            //-----------------
        {
            string s = base.GetText(name);
            return s;
        }

        protected override void OnLeave(EventArgs e)
            //-----------------
        {
            SaveData();
            base.OnLeave(e);
        }

        #region Events
        //------------
        private void CreateGridRefreshEvents()
            //-------------------------------
        {
            numSystemAlarmPriority.ValueChanged += TextBoxChanged;

            chkResetAckVar.CheckedChanged += CheckBoxChanged;
        }

        private void DeleteGridRefreshEvents()
            //-------------------------------
        {
            numSystemAlarmPriority.ValueChanged -= TextBoxChanged;

            chkResetAckVar.CheckedChanged -= CheckBoxChanged;
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
            //----------------------
        {
            EditControl ctl = sender as EditControl;
            if (ctl != null)
            {
                if (ctl == numSystemAlarmPriority)
                {
                    _config.SystemAlarmPriority = CGlobal.GetNumericValue(ctl.Value, 0);
                }
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
            //----------------------
        {
            CheckBox ctl = sender as CheckBox;
            if (ctl != null)
            {
                if (ctl == chkResetAckVar)
                {
                    _config.ResetAcknowledgementVariable = ctl.Checked;
                }
            }
        }
        #endregion
        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        //------------------------------------------
        private IContainer components;
        private EditControl numSystemAlarmPriority;
        private Seperator sepRuntime;
        private CheckBox chkResetAckVar;
        private Label lblSystemAlarmPriority;

        private void InitializeComponent()
            //--------------------
        {
            this.sepRuntime = new MelveLor.Development.Seperator();
            this.numSystemAlarmPriority = new MelveLor.Development.EditControl.EditControl();
            this.chkResetAckVar = new System.Windows.Forms.CheckBox();
            this.lblSystemAlarmPriority = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numSystemAlarmPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // sepRuntime
            // 
            this.sepRuntime.Location = new System.Drawing.Point(0, 4);
            this.sepRuntime.Name = "sepRuntime";
            this.sepRuntime.Size = new System.Drawing.Size(555, 13);
            this.sepRuntime.TabIndex = 0;
            this.sepRuntime.Text = "_Laufzeitverhalten";
            // 
            // numSystemAlarmPriority
            // 
            this.numSystemAlarmPriority.DataType = MelveLor.Development.EditControl.DataTypes.UInt;
            this.numSystemAlarmPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Range;
            this.numSystemAlarmPriority.LimitMax = 2147483647D;
            this.numSystemAlarmPriority.Location = new System.Drawing.Point(223, 41);
            this.numSystemAlarmPriority.MaxLength = 9;
            this.numSystemAlarmPriority.Name = "numSystemAlarmPriority";
            this.numSystemAlarmPriority.Size = new System.Drawing.Size(95, 20);
            this.numSystemAlarmPriority.TabIndex = 2;
            this.numSystemAlarmPriority.Text = "numSystemAlarmPriority";
            this.numSystemAlarmPriority.Visible = false;
            // 
            // chkResetAckVar
            // 
            this.chkResetAckVar.AutoSize = true;
            this.chkResetAckVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkResetAckVar.Location = new System.Drawing.Point(223, 18);
            this.chkResetAckVar.Name = "chkResetAckVar";
            this.chkResetAckVar.Size = new System.Drawing.Size(217, 17);
            this.chkResetAckVar.TabIndex = 3;
            this.chkResetAckVar.Text = "_Zurücksetzen der Quittierungsvariablen";
            this.chkResetAckVar.UseVisualStyleBackColor = true;
            // 
            // lblSystemAlarmPriority
            // 
            this.lblSystemAlarmPriority.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblSystemAlarmPriority.Location = new System.Drawing.Point(1, 44);
            this.lblSystemAlarmPriority.Name = "lblSystemAlarmPriority";
            this.lblSystemAlarmPriority.Size = new System.Drawing.Size(221, 13);
            this.lblSystemAlarmPriority.TabIndex = 1;
            this.lblSystemAlarmPriority.Text = "_Priorität der Systemalarme";
            this.lblSystemAlarmPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblSystemAlarmPriority.Visible = false;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numSystemAlarmPriority);
            this.Controls.Add(this.chkResetAckVar);
            this.Controls.Add(this.lblSystemAlarmPriority);
            this.Controls.Add(this.sepRuntime);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(557, 208);
            ((System.ComponentModel.ISupportInitialize)(this.numSystemAlarmPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
