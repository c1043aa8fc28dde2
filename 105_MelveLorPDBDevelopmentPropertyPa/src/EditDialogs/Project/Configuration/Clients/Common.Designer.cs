using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        private ClientConfigurationNode _client;

        private IContainer components;

        private EditControl numToggleAlarmLineCycle;

        private EditControl numBlinkCycle;

        private EditControl numConnectionTimeout;

        private EditControl numRPCTimeOut;

        private RadioButton rdbClientTypeRead;

        private Seperator sepClientType;

        private RadioButton rdbClientTypeFull;

        private Label lblToggleAlarmLineCycleUnit;

        private Seperator sepEmploymentTimes;

        private Label lblBlinkCycleUnit;

        private CheckBox chkDisableF10;

        private Seperator sepKeyBoard;

        private Label lblToggleAlarmLineCycle;

        private CheckBox chkDisableF1;

        private Label lblBlinkCycle;

        private Seperator sepTimeOutWatch;

        private CheckBox chkTimeOutWatch;

        private Label lblConnectionTimeout;

        private Label lblRPCTimeOutUnit;

        private Label lblConnectionTimeoutUnit;

        private Label lblRPCTimeOut;

        private CheckBox chkCountAttemptByReconnectOnStart;

        private EditControl numCountAttemptByReconnectOnStart;

        private CheckBox chkMaxReconnect;

        private EditControl numMaxReconnect;

        private Seperator sepCountAttemptByReconnectOnStart;

        private CheckBox chkReconnectOnError;

        private Seperator seperator2;

        private Label lblCountAttemptByReconnectOnStart;

        private Label lblMaxReconnect;

        private CheckBox chkTopAlarmToggleNormal;

        public string Caption
        {
            get
            {
                return GetMyText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                this._client = (value as ClientConfigurationNode);
                this.DeleteGridRefreshEvents();
                if (this._client != null)
                {
                    this.InitMe();
                    if (this._client.RPCTimeOut == 0 || this._client.ConnectionTimeout == 0)
                    {
                        this.chkTimeOutWatch.Checked = false;
                    }
                    else
                    {
                        this.chkTimeOutWatch.Checked = true;
                        this.numConnectionTimeout.Value = this._client.ConnectionTimeout / 1000;
                        this.numRPCTimeOut.Value = this._client.RPCTimeOut / 1000;
                    }
                    if (this._client.MaxReconnect == -1)
                    {
                        this.chkMaxReconnect.Checked = true;
                    }
                    else
                    {
                        this.chkMaxReconnect.Checked = false;
                    }
                    this.EnableReconnectOnError(this._client.ReconnectOnError);
                    this.chkReconnectOnError.Checked = this._client.ReconnectOnError;
                    this.numMaxReconnect.Value = this._client.MaxReconnect;
                    this.chkDisableF1.Checked = this._client.EatsF1;
                    this.chkDisableF10.Checked = this._client.EatsF10;
                    this.numBlinkCycle.Value = this._client.BlinkCycle;
                    this.numToggleAlarmLineCycle.Value = this._client.ToggleAlarmLineCycle;
                    if (this._client.ClientType == 0)
                    {
                        this.rdbClientTypeFull.Checked = true;
                    }
                    else
                    {
                        this.rdbClientTypeFull.Checked = false;
                    }
                    this.rdbClientTypeRead.Checked = !this.rdbClientTypeFull.Checked;
                    if (this._client.ConnectionAttempts == -1)
                    {
                        this.chkCountAttemptByReconnectOnStart.Checked = true;
                    }
                    else
                    {
                        this.chkCountAttemptByReconnectOnStart.Checked = false;
                    }
                    this.EnableCountAttemptByReconnectOnStart(this.chkCountAttemptByReconnectOnStart.Checked);
                    this.numCountAttemptByReconnectOnStart.Enabled = !this.chkCountAttemptByReconnectOnStart.Checked;
                    this.numCountAttemptByReconnectOnStart.Value = this._client.ConnectionAttempts;
                    this.chkTopAlarmToggleNormal.Checked = !this._client.TopAlarmToggleNormal;
                    this.CreateGridRefreshEvents();
                }
            }
        }

        public Common()
        {
            this.InitializeComponent();
            this.CreateEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                this.DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            this.chkTimeOutWatch.CheckedChanged += this.chkTimeOutWatch_CheckedChanged;
            this.chkReconnectOnError.CheckedChanged += this.chkReconnectOnError_CheckedChanged;
            this.chkMaxReconnect.CheckedChanged += this.chkMaxReconnect_CheckedChanged;
            this.chkCountAttemptByReconnectOnStart.CheckedChanged += this.chkCountAttemptByReconnectOnStart_CheckedChanged;
        }

        private void DeleteEvents()
        {
            this.chkTimeOutWatch.CheckedChanged -= this.chkTimeOutWatch_CheckedChanged;
            this.chkReconnectOnError.CheckedChanged -= this.chkReconnectOnError_CheckedChanged;
            this.chkMaxReconnect.CheckedChanged -= this.chkMaxReconnect_CheckedChanged;
            this.chkCountAttemptByReconnectOnStart.CheckedChanged -= this.chkCountAttemptByReconnectOnStart_CheckedChanged;
            this.DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string controlName in disableControls)
            {
                if (controlName == "TimeOutWatch")
                {
                    this.chkTimeOutWatch.Enabled = false;
                }
                else
                {
                    if (controlName == "ConnectionTimeout")
                    {
                        this.numConnectionTimeout.Enabled = false;
                    }
                    else
                    {
                        if (controlName == "RPCTimeOut")
                        {
                            this.numRPCTimeOut.Enabled = false;
                        }
                        else
                        {
                            if (controlName == "ReconnectOnError")
                            {
                                this.chkReconnectOnError.Enabled = false;
                            }
                            else
                            {
                                if (controlName == "MaxReconnect")
                                {
                                    this.numMaxReconnect.Enabled = false;
                                    this.chkMaxReconnect.Enabled = false;
                                }
                                else
                                {
                                    if (controlName == "DisableF1")
                                    {
                                        this.chkDisableF1.Enabled = false;
                                    }
                                    else
                                    {
                                        if (controlName == "DisableF10")
                                        {
                                            this.chkDisableF10.Enabled = false;
                                        }
                                        else
                                        {
                                            if (controlName == "BlinkCycle")
                                            {
                                                this.numBlinkCycle.Enabled = false;
                                            }
                                            else
                                            {
                                                if (controlName == "ToggleAlarmLineCycle")
                                                {
                                                    this.numToggleAlarmLineCycle.Enabled = false;
                                                }
                                                else
                                                {
                                                    if (controlName == "ClientTypeFull")
                                                    {
                                                        this.rdbClientTypeFull.Enabled = false;
                                                    }
                                                    else
                                                    {
                                                        if (controlName == "ClientTypeRead")
                                                        {
                                                            this.rdbClientTypeRead.Enabled = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string controlName in InvisibleControls)
            {
                if (controlName == "TimeOutWatch")
                {
                    this.chkTimeOutWatch.Visible = false;
                }
                else
                {
                    if (controlName == "ConnectionTimeout")
                    {
                        this.numConnectionTimeout.Visible = false;
                    }
                    else
                    {
                        if (controlName == "RPCTimeOut")
                        {
                            this.numRPCTimeOut.Visible = false;
                        }
                        else
                        {
                            if (controlName == "ReconnectOnError")
                            {
                                this.chkReconnectOnError.Visible = false;
                            }
                            else
                            {
                                if (controlName == "MaxReconnect")
                                {
                                    this.numMaxReconnect.Visible = false;
                                    this.chkMaxReconnect.Visible = false;
                                }
                                else
                                {
                                    if (controlName == "DisableF1")
                                    {
                                        this.chkDisableF1.Visible = false;
                                    }
                                    else
                                    {
                                        if (controlName == "DisableF10")
                                        {
                                            this.chkDisableF10.Visible = false;
                                        }
                                        else
                                        {
                                            if (controlName == "BlinkCycle")
                                            {
                                                this.numBlinkCycle.Visible = false;
                                            }
                                            else
                                            {
                                                if (controlName == "ToggleAlarmLineCycle")
                                                {
                                                    this.numToggleAlarmLineCycle.Visible = false;
                                                }
                                                else
                                                {
                                                    if (controlName == "ClientTypeFull")
                                                    {
                                                        this.rdbClientTypeFull.Visible = false;
                                                    }
                                                    else
                                                    {
                                                        if (controlName == "ClientTypeRead")
                                                        {
                                                            this.rdbClientTypeRead.Visible = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void SaveData()
        {
            if (this._client != null)
            {
                this._client.ApplyChanges();
            }
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private void chkCountAttemptByReconnectOnStart_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableCountAttemptByReconnectOnStart(this.chkCountAttemptByReconnectOnStart.Checked);
        }

        private void EnableCountAttemptByReconnectOnStart(bool enable)
        {
            this.numCountAttemptByReconnectOnStart.Enabled = !enable;
            if (enable)
            {
                this.numCountAttemptByReconnectOnStart.Value = -1;
            }
            else
            {
                this.numCountAttemptByReconnectOnStart.Value = 1;
            }
        }

        private void chkMaxReconnect_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableMaxReconnect(this.chkMaxReconnect.Checked);
        }

        private void EnableMaxReconnect(bool enable)
        {
            this.numMaxReconnect.Enabled = !enable;
            if (enable)
            {
                this.numMaxReconnect.Value = -1;
            }
            else
            {
                this.numMaxReconnect.Value = 3;
            }
        }

        private void chkReconnectOnError_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableReconnectOnError(this.chkReconnectOnError.Checked);
        }

        private void EnableReconnectOnError(bool enable)
        {
            this.chkMaxReconnect.Enabled = enable;
            if (enable)
            {
                this.numMaxReconnect.Enabled = !this.chkMaxReconnect.Checked;
            }
            else
            {
                this.numMaxReconnect.Enabled = enable;
            }
        }

        private void chkTimeOutWatch_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableTimeOutWatch(this.chkTimeOutWatch.Checked);
        }

        private void EnableTimeOutWatch(bool enable)
        {
            this.numConnectionTimeout.Enabled = enable;
            this.numRPCTimeOut.Enabled = enable;
            if (!enable)
            {
                this.numConnectionTimeout.Value = 0;
                this.numRPCTimeOut.Value = 0;
            }
            else
            {
                if ((int)this.numConnectionTimeout.Value == 0)
                {
                    this.numConnectionTimeout.Value = 60;
                }
                if ((int)this.numRPCTimeOut.Value == 0)
                {
                    this.numRPCTimeOut.Value = 20;
                }
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            this.chkDisableF1.CheckedChanged += this.CheckBoxChanged;
            this.chkDisableF10.CheckedChanged += this.CheckBoxChanged;
            this.chkMaxReconnect.CheckedChanged += this.CheckBoxChanged;
            this.chkReconnectOnError.CheckedChanged += this.CheckBoxChanged;
            this.chkTimeOutWatch.CheckedChanged += this.CheckBoxChanged;
            this.chkTopAlarmToggleNormal.CheckedChanged += this.CheckBoxChanged;
            this.numBlinkCycle.ValueChanged += this.TextBoxChanged;
            this.numConnectionTimeout.ValueChanged += this.TextBoxChanged;
            this.numMaxReconnect.ValueChanged += this.TextBoxChanged;
            this.numRPCTimeOut.ValueChanged += this.TextBoxChanged;
            this.numToggleAlarmLineCycle.ValueChanged += this.TextBoxChanged;
            this.numCountAttemptByReconnectOnStart.ValueChanged += this.TextBoxChanged;
            this.rdbClientTypeFull.CheckedChanged += this.OptionButtonChanged;
            this.rdbClientTypeRead.CheckedChanged += this.OptionButtonChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkDisableF1.CheckedChanged -= this.CheckBoxChanged;
            this.chkDisableF10.CheckedChanged -= this.CheckBoxChanged;
            this.chkMaxReconnect.CheckedChanged -= this.CheckBoxChanged;
            this.chkReconnectOnError.CheckedChanged -= this.CheckBoxChanged;
            this.chkTimeOutWatch.CheckedChanged -= this.CheckBoxChanged;
            this.chkTopAlarmToggleNormal.CheckedChanged -= this.CheckBoxChanged;
            this.numBlinkCycle.ValueChanged -= this.TextBoxChanged;
            this.numConnectionTimeout.ValueChanged -= this.TextBoxChanged;
            this.numMaxReconnect.ValueChanged -= this.TextBoxChanged;
            this.numRPCTimeOut.ValueChanged -= this.TextBoxChanged;
            this.numToggleAlarmLineCycle.ValueChanged -= this.TextBoxChanged;
            this.numCountAttemptByReconnectOnStart.ValueChanged -= this.TextBoxChanged;
            this.rdbClientTypeFull.CheckedChanged -= this.OptionButtonChanged;
            this.rdbClientTypeRead.CheckedChanged -= this.OptionButtonChanged;
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;
            if (editControl != null)
            {
                if (editControl == this.numBlinkCycle)
                {
                    this._client.BlinkCycle = CGlobal.GetNumericValue(editControl.Value, 0);
                }
                else
                {
                    if (editControl == this.numConnectionTimeout)
                    {
                        this._client.ConnectionTimeout = 1000 * CGlobal.GetNumericValue(editControl.Value, 0);
                    }
                    else
                    {
                        if (editControl == this.numRPCTimeOut)
                        {
                            this._client.RPCTimeOut = 1000 * CGlobal.GetNumericValue(editControl.Value, 0);
                        }
                        else
                        {
                            if (editControl == this.numMaxReconnect)
                            {
                                this._client.MaxReconnect = CGlobal.GetNumericValue(editControl.Value, 0);
                            }
                            else
                            {
                                if (editControl == this.numToggleAlarmLineCycle)
                                {
                                    this._client.ToggleAlarmLineCycle = CGlobal.GetNumericValue(editControl.Value, 0);
                                }
                                else
                                {
                                    if (editControl == this.numCountAttemptByReconnectOnStart)
                                    {
                                        this._client.ConnectionAttempts = CGlobal.GetNumericValue(editControl.Value, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OptionButtonChanged(object sender, EventArgs e)
        {
            if (this.rdbClientTypeFull.Checked)
            {
                this._client.ClientType = 0;
            }
            else
            {
                this._client.ClientType = 1;
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox == this.chkDisableF1)
                {
                    this._client.EatsF1 = checkBox.Checked;
                }
                else
                {
                    if (checkBox == this.chkDisableF10)
                    {
                        this._client.EatsF10 = checkBox.Checked;
                    }
                    else
                    {
                        if (checkBox == this.chkReconnectOnError)
                        {
                            this._client.ReconnectOnError = checkBox.Checked;
                        }
                        else
                        {
                            if (checkBox == this.chkTopAlarmToggleNormal)
                            {
                                this._client.TopAlarmToggleNormal = !checkBox.Checked;
                            }
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rdbClientTypeRead = new RadioButton();
            this.rdbClientTypeFull = new RadioButton();
            this.lblToggleAlarmLineCycleUnit = new Label();
            this.lblBlinkCycleUnit = new Label();
            this.chkDisableF10 = new CheckBox();
            this.numToggleAlarmLineCycle = new EditControl();
            this.lblToggleAlarmLineCycle = new Label();
            this.chkDisableF1 = new CheckBox();
            this.numBlinkCycle = new EditControl();
            this.lblBlinkCycle = new Label();
            this.chkTimeOutWatch = new CheckBox();
            this.lblConnectionTimeout = new Label();
            this.lblRPCTimeOutUnit = new Label();
            this.numConnectionTimeout = new EditControl();
            this.numRPCTimeOut = new EditControl();
            this.lblConnectionTimeoutUnit = new Label();
            this.lblRPCTimeOut = new Label();
            this.sepClientType = new Seperator();
            this.sepEmploymentTimes = new Seperator();
            this.sepKeyBoard = new Seperator();
            this.sepTimeOutWatch = new Seperator();
            this.chkCountAttemptByReconnectOnStart = new CheckBox();
            this.numCountAttemptByReconnectOnStart = new EditControl();
            this.chkMaxReconnect = new CheckBox();
            this.numMaxReconnect = new EditControl();
            this.sepCountAttemptByReconnectOnStart = new Seperator();
            this.chkReconnectOnError = new CheckBox();
            this.seperator2 = new Seperator();
            this.lblCountAttemptByReconnectOnStart = new Label();
            this.lblMaxReconnect = new Label();
            this.chkTopAlarmToggleNormal = new CheckBox();
            ((ISupportInitialize)this.numToggleAlarmLineCycle).BeginInit();
            ((ISupportInitialize)this.numBlinkCycle).BeginInit();
            ((ISupportInitialize)this.numConnectionTimeout).BeginInit();
            ((ISupportInitialize)this.numRPCTimeOut).BeginInit();
            ((ISupportInitialize)this.numCountAttemptByReconnectOnStart).BeginInit();
            ((ISupportInitialize)this.numMaxReconnect).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            base.SuspendLayout();
            this.rdbClientTypeRead.AutoSize = true;
            this.rdbClientTypeRead.Location = new Point(407, 77);
            this.rdbClientTypeRead.Name = "rdbClientTypeRead";
            this.rdbClientTypeRead.Size = new Size(137, 17);
            this.rdbClientTypeRead.TabIndex = 16;
            this.rdbClientTypeRead.TabStop = true;
            this.rdbClientTypeRead.Text = "_viewer- nur Lesezugriff";
            this.rdbClientTypeRead.UseVisualStyleBackColor = true;
            this.rdbClientTypeFull.AutoSize = true;
            this.rdbClientTypeFull.Location = new Point(407, 95);
            this.rdbClientTypeFull.Name = "rdbClientTypeFull";
            this.rdbClientTypeFull.Size = new Size(110, 17);
            this.rdbClientTypeFull.TabIndex = 17;
            this.rdbClientTypeFull.TabStop = true;
            this.rdbClientTypeFull.Text = "_vollwertige Client";
            this.rdbClientTypeFull.UseVisualStyleBackColor = true;
            this.lblToggleAlarmLineCycleUnit.AutoSize = true;
            this.lblToggleAlarmLineCycleUnit.Location = new Point(560, 163);
            this.lblToggleAlarmLineCycleUnit.Name = "lblToggleAlarmLineCycleUnit";
            this.lblToggleAlarmLineCycleUnit.Size = new Size(18, 13);
            this.lblToggleAlarmLineCycleUnit.TabIndex = 24;
            this.lblToggleAlarmLineCycleUnit.Text = "[s]";
            this.lblToggleAlarmLineCycleUnit.TextAlign = ContentAlignment.MiddleLeft;
            this.lblBlinkCycleUnit.AutoSize = true;
            this.lblBlinkCycleUnit.Location = new Point(560, 137);
            this.lblBlinkCycleUnit.Name = "lblBlinkCycleUnit";
            this.lblBlinkCycleUnit.Size = new Size(26, 13);
            this.lblBlinkCycleUnit.TabIndex = 21;
            this.lblBlinkCycleUnit.Text = "[ms]";
            this.lblBlinkCycleUnit.TextAlign = ContentAlignment.MiddleLeft;
            this.chkDisableF10.AutoSize = true;
            this.chkDisableF10.Location = new Point(407, 42);
            this.chkDisableF10.Name = "chkDisableF10";
            this.chkDisableF10.Size = new Size(122, 17);
            this.chkDisableF10.TabIndex = 14;
            this.chkDisableF10.Text = "_Funktionstaste F10";
            this.chkDisableF10.UseVisualStyleBackColor = true;
            this.numToggleAlarmLineCycle.DataType = DataTypes.dtInt32;
            this.numToggleAlarmLineCycle.LimitCheck = LimitCheckMode.Continue;
            this.numToggleAlarmLineCycle.LimitMax = 2147483647.0;
            this.numToggleAlarmLineCycle.Location = new Point(484, 160);
            this.numToggleAlarmLineCycle.Name = "numToggleAlarmLineCycle";
            this.numToggleAlarmLineCycle.Size = new Size(74, 20);
            this.numToggleAlarmLineCycle.TabIndex = 23;
            this.numToggleAlarmLineCycle.Text = "numToggleAlarmLineCycle";
            this.lblToggleAlarmLineCycle.Location = new Point(341, 160);
            this.lblToggleAlarmLineCycle.Name = "lblToggleAlarmLineCycle";
            this.lblToggleAlarmLineCycle.Size = new Size(142, 17);
            this.lblToggleAlarmLineCycle.TabIndex = 22;
            this.lblToggleAlarmLineCycle.Text = "_Hauptzyklus AlarmLine";
            this.lblToggleAlarmLineCycle.TextAlign = ContentAlignment.MiddleRight;
            this.chkDisableF1.AutoSize = true;
            this.chkDisableF1.Location = new Point(407, 22);
            this.chkDisableF1.Name = "chkDisableF1";
            this.chkDisableF1.Size = new Size(116, 17);
            this.chkDisableF1.TabIndex = 13;
            this.chkDisableF1.Text = "_Funktionstaste F1";
            this.chkDisableF1.UseVisualStyleBackColor = true;
            this.numBlinkCycle.DataType = DataTypes.dtInt32;
            this.numBlinkCycle.LimitCheck = LimitCheckMode.Continue;
            this.numBlinkCycle.LimitMax = 2147483647.0;
            this.numBlinkCycle.Location = new Point(484, 134);
            this.numBlinkCycle.Name = "numBlinkCycle";
            this.numBlinkCycle.Size = new Size(74, 20);
            this.numBlinkCycle.TabIndex = 20;
            this.numBlinkCycle.Text = "numBlinkCycle";
            this.lblBlinkCycle.Location = new Point(341, 135);
            this.lblBlinkCycle.Name = "lblBlinkCycle";
            this.lblBlinkCycle.Size = new Size(142, 17);
            this.lblBlinkCycle.TabIndex = 19;
            this.lblBlinkCycle.Text = "_Hauptzyklus Blinken";
            this.lblBlinkCycle.TextAlign = ContentAlignment.MiddleRight;
            this.chkTimeOutWatch.AutoSize = true;
            this.chkTimeOutWatch.Location = new Point(1, -1);
            this.chkTimeOutWatch.Name = "chkTimeOutWatch";
            this.chkTimeOutWatch.Size = new Size(128, 17);
            this.chkTimeOutWatch.TabIndex = 1;
            this.chkTimeOutWatch.Text = "_keine Überwachung";
            this.chkTimeOutWatch.UseVisualStyleBackColor = true;
            this.lblConnectionTimeout.Location = new Point(1, 19);
            this.lblConnectionTimeout.Name = "lblConnectionTimeout";
            this.lblConnectionTimeout.Size = new Size(183, 17);
            this.lblConnectionTimeout.TabIndex = 2;
            this.lblConnectionTimeout.Text = "_Verbindungsaufbau";
            this.lblConnectionTimeout.TextAlign = ContentAlignment.MiddleRight;
            this.lblRPCTimeOutUnit.AutoSize = true;
            this.lblRPCTimeOutUnit.Location = new Point(261, 49);
            this.lblRPCTimeOutUnit.Name = "lblRPCTimeOutUnit";
            this.lblRPCTimeOutUnit.Size = new Size(18, 13);
            this.lblRPCTimeOutUnit.TabIndex = 7;
            this.lblRPCTimeOutUnit.Text = "[s]";
            this.lblRPCTimeOutUnit.TextAlign = ContentAlignment.MiddleLeft;
            this.numConnectionTimeout.DataType = DataTypes.dtInt32;
            this.numConnectionTimeout.LimitCheck = LimitCheckMode.Continue;
            this.numConnectionTimeout.LimitMax = 2147483647.0;
            this.numConnectionTimeout.Location = new Point(185, 19);
            this.numConnectionTimeout.Name = "numConnectionTimeout";
            this.numConnectionTimeout.Size = new Size(74, 20);
            this.numConnectionTimeout.TabIndex = 3;
            this.numConnectionTimeout.Text = "numConnectionTimeout";
            this.numRPCTimeOut.DataType = DataTypes.dtInt32;
            this.numRPCTimeOut.LimitCheck = LimitCheckMode.Continue;
            this.numRPCTimeOut.LimitMax = 2147483647.0;
            this.numRPCTimeOut.Location = new Point(185, 45);
            this.numRPCTimeOut.Name = "numRPCTimeOut";
            this.numRPCTimeOut.Size = new Size(74, 20);
            this.numRPCTimeOut.TabIndex = 6;
            this.numRPCTimeOut.Text = "numRPCTimeOut";
            this.lblConnectionTimeoutUnit.AutoSize = true;
            this.lblConnectionTimeoutUnit.Location = new Point(261, 23);
            this.lblConnectionTimeoutUnit.Name = "lblConnectionTimeoutUnit";
            this.lblConnectionTimeoutUnit.Size = new Size(18, 13);
            this.lblConnectionTimeoutUnit.TabIndex = 4;
            this.lblConnectionTimeoutUnit.Text = "[s]";
            this.lblConnectionTimeoutUnit.TextAlign = ContentAlignment.MiddleLeft;
            this.lblRPCTimeOut.Location = new Point(1, 45);
            this.lblRPCTimeOut.Name = "lblRPCTimeOut";
            this.lblRPCTimeOut.Size = new Size(183, 17);
            this.lblRPCTimeOut.TabIndex = 5;
            this.lblRPCTimeOut.Text = "_Aufrufe bei bestehender Verbindung";
            this.lblRPCTimeOut.TextAlign = ContentAlignment.MiddleRight;
            this.sepClientType.Location = new Point(319, 65);
            this.sepClientType.Name = "sepClientType";
            this.sepClientType.Size = new Size(290, 13);
            this.sepClientType.TabIndex = 15;
            this.sepClientType.TabStop = false;
            this.sepClientType.Text = "_Typ des Clients";
            this.sepEmploymentTimes.Location = new Point(319, 119);
            this.sepEmploymentTimes.Name = "sepEmploymentTimes";
            this.sepEmploymentTimes.Size = new Size(290, 13);
            this.sepEmploymentTimes.TabIndex = 18;
            this.sepEmploymentTimes.TabStop = false;
            this.sepEmploymentTimes.Text = "_Einstellungen Zeiten";
            this.sepKeyBoard.Location = new Point(319, 1);
            this.sepKeyBoard.Name = "sepKeyBoard";
            this.sepKeyBoard.Size = new Size(290, 13);
            this.sepKeyBoard.TabIndex = 12;
            this.sepKeyBoard.TabStop = false;
            this.sepKeyBoard.Text = "_Unterdrückung der Standard Funktion von:";
            this.sepTimeOutWatch.Location = new Point(1, 1);
            this.sepTimeOutWatch.Name = "sepTimeOutWatch";
            this.sepTimeOutWatch.Size = new Size(304, 13);
            this.sepTimeOutWatch.TabIndex = 0;
            this.sepTimeOutWatch.TabStop = false;
            this.sepTimeOutWatch.Text = "_TimeOut Überwachung";
            this.chkCountAttemptByReconnectOnStart.AutoSize = true;
            this.chkCountAttemptByReconnectOnStart.Location = new Point(93, 182);
            this.chkCountAttemptByReconnectOnStart.Name = "chkCountAttemptByReconnectOnStart";
            this.chkCountAttemptByReconnectOnStart.Size = new Size(80, 17);
            this.chkCountAttemptByReconnectOnStart.TabIndex = 35;
            this.chkCountAttemptByReconnectOnStart.Text = "_Unendlich";
            this.chkCountAttemptByReconnectOnStart.TextAlign = ContentAlignment.MiddleRight;
            this.chkCountAttemptByReconnectOnStart.UseVisualStyleBackColor = true;
            this.numCountAttemptByReconnectOnStart.DataType = DataTypes.dtInt32;
            this.numCountAttemptByReconnectOnStart.LimitCheck = LimitCheckMode.Continue;
            this.numCountAttemptByReconnectOnStart.LimitMax = 2147483647.0;
            this.numCountAttemptByReconnectOnStart.LimitMin = -1.0;
            this.numCountAttemptByReconnectOnStart.Location = new Point(183, 181);
            this.numCountAttemptByReconnectOnStart.Name = "numCountAttemptByReconnectOnStart";
            this.numCountAttemptByReconnectOnStart.Size = new Size(74, 20);
            this.numCountAttemptByReconnectOnStart.TabIndex = 36;
            this.numCountAttemptByReconnectOnStart.Text = "numCountAttemptByReconnectOnStart";
            this.chkMaxReconnect.AutoSize = true;
            this.chkMaxReconnect.Location = new Point(93, 114);
            this.chkMaxReconnect.Name = "chkMaxReconnect";
            this.chkMaxReconnect.Size = new Size(80, 17);
            this.chkMaxReconnect.TabIndex = 32;
            this.chkMaxReconnect.Text = "_Unendlich";
            this.chkMaxReconnect.TextAlign = ContentAlignment.MiddleRight;
            this.chkMaxReconnect.UseVisualStyleBackColor = true;
            this.numMaxReconnect.DataType = DataTypes.dtInt32;
            this.numMaxReconnect.LimitCheck = LimitCheckMode.Continue;
            this.numMaxReconnect.LimitMax = 2147483647.0;
            this.numMaxReconnect.LimitMin = -1.0;
            this.numMaxReconnect.Location = new Point(183, 113);
            this.numMaxReconnect.Name = "numMaxReconnect";
            this.numMaxReconnect.Size = new Size(74, 20);
            this.numMaxReconnect.TabIndex = 34;
            this.numMaxReconnect.Text = "numMaxReconnect";
            this.sepCountAttemptByReconnectOnStart.Location = new Point(-5, 162);
            this.sepCountAttemptByReconnectOnStart.Name = "sepCountAttemptByReconnectOnStart";
            this.sepCountAttemptByReconnectOnStart.Size = new Size(310, 14);
            this.sepCountAttemptByReconnectOnStart.TabIndex = 37;
            this.sepCountAttemptByReconnectOnStart.TabStop = false;
            this.sepCountAttemptByReconnectOnStart.Text = "_Anzahl wieder Verbindungsversuche beim Start";
            this.chkReconnectOnError.AutoSize = true;
            this.chkReconnectOnError.Location = new Point(1, 92);
            this.chkReconnectOnError.Name = "chkReconnectOnError";
            this.chkReconnectOnError.Size = new Size(172, 17);
            this.chkReconnectOnError.TabIndex = 31;
            this.chkReconnectOnError.Text = "_Wiederverbinden nach Fehler";
            this.chkReconnectOnError.UseVisualStyleBackColor = true;
            this.seperator2.Location = new Point(108, 93);
            this.seperator2.Name = "seperator2";
            this.seperator2.Size = new Size(195, 14);
            this.seperator2.TabIndex = 39;
            this.seperator2.TabStop = false;
            this.lblCountAttemptByReconnectOnStart.Location = new Point(258, 183);
            this.lblCountAttemptByReconnectOnStart.Name = "lblCountAttemptByReconnectOnStart";
            this.lblCountAttemptByReconnectOnStart.Size = new Size(53, 16);
            this.lblCountAttemptByReconnectOnStart.TabIndex = 38;
            this.lblCountAttemptByReconnectOnStart.Text = "Versuche";
            this.lblCountAttemptByReconnectOnStart.TextAlign = ContentAlignment.MiddleLeft;
            this.lblMaxReconnect.Location = new Point(258, 114);
            this.lblMaxReconnect.Name = "lblMaxReconnect";
            this.lblMaxReconnect.Size = new Size(53, 16);
            this.lblMaxReconnect.TabIndex = 33;
            this.lblMaxReconnect.Text = "Versuche";
            this.lblMaxReconnect.TextAlign = ContentAlignment.MiddleLeft;
            this.chkTopAlarmToggleNormal.Location = new Point(387, 185);
            this.chkTopAlarmToggleNormal.Name = "chkTopAlarmToggleNormal";
            this.chkTopAlarmToggleNormal.Size = new Size(220, 18);
            this.chkTopAlarmToggleNormal.TabIndex = 40;
            this.chkTopAlarmToggleNormal.Text = "_Wichtigster Alarm bleibt länger stehen";
            this.chkTopAlarmToggleNormal.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.chkTopAlarmToggleNormal);
            base.Controls.Add(this.chkCountAttemptByReconnectOnStart);
            base.Controls.Add(this.numCountAttemptByReconnectOnStart);
            base.Controls.Add(this.chkMaxReconnect);
            base.Controls.Add(this.numMaxReconnect);
            base.Controls.Add(this.sepCountAttemptByReconnectOnStart);
            base.Controls.Add(this.chkReconnectOnError);
            base.Controls.Add(this.seperator2);
            base.Controls.Add(this.lblCountAttemptByReconnectOnStart);
            base.Controls.Add(this.lblMaxReconnect);
            base.Controls.Add(this.rdbClientTypeRead);
            base.Controls.Add(this.sepClientType);
            base.Controls.Add(this.rdbClientTypeFull);
            base.Controls.Add(this.lblToggleAlarmLineCycleUnit);
            base.Controls.Add(this.sepEmploymentTimes);
            base.Controls.Add(this.lblBlinkCycleUnit);
            base.Controls.Add(this.chkDisableF10);
            base.Controls.Add(this.numToggleAlarmLineCycle);
            base.Controls.Add(this.sepKeyBoard);
            base.Controls.Add(this.lblToggleAlarmLineCycle);
            base.Controls.Add(this.chkDisableF1);
            base.Controls.Add(this.numBlinkCycle);
            base.Controls.Add(this.lblBlinkCycle);
            base.Controls.Add(this.chkTimeOutWatch);
            base.Controls.Add(this.lblConnectionTimeout);
            base.Controls.Add(this.lblRPCTimeOutUnit);
            base.Controls.Add(this.numConnectionTimeout);
            base.Controls.Add(this.numRPCTimeOut);
            base.Controls.Add(this.lblConnectionTimeoutUnit);
            base.Controls.Add(this.lblRPCTimeOut);
            base.Controls.Add(this.sepTimeOutWatch);
            base.Name = "Common";
            base.Size = new Size(610, 206);
            ((ISupportInitialize)this.numToggleAlarmLineCycle).EndInit();
            ((ISupportInitialize)this.numBlinkCycle).EndInit();
            ((ISupportInitialize)this.numConnectionTimeout).EndInit();
            ((ISupportInitialize)this.numRPCTimeOut).EndInit();
            ((ISupportInitialize)this.numCountAttemptByReconnectOnStart).EndInit();
            ((ISupportInitialize)this.numMaxReconnect).EndInit();
            ((ISupportInitialize)this).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
