using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
    {
    public class Extended2 : PropertyDialogBase, IPropertyDialog
        { 
        #region Fields 
        private DataAccessItemRowObject _item;
        #endregion //Fields

        #region Properties 
        public string Caption 
            { 
            get
                {
                return GetMyText("grpExtended2");
                }
            }

        public object DataSource
            {
            set
                {
                _item = value as DataAccessItemRowObject;
                DeleteGridRefreshEvents();
                if(_item != null)
                    {
                    InitMe();
                    this.chkOPCKernel.Checked = _item.OPCKernel;
                    this.chkLogging.Checked = _item.Logging;
                    this.chkPowerTags.Checked = _item.PowerTags;
                    this.chkClientIntern.Checked = _item.ClientIntern;
                    this.chkSendFromStart.Checked = _item.SendOnStartup;
                    this.chkSendFromCancel.Checked = _item.SendOnCancel;
                    this.chkSendFromExit.Checked = _item.SendOnExit;
                    this.chkInsertItem.Checked = _item.InsertIntoItem;
                    this.chkSendToOPCServer.Checked = _item.SendToOPCServer;
                    this.txtDefaultValue.Value = CGlobal.GetStringValue(_item.DefaultVal);
                    this.TryToSetAllowedControls();
					this.TryToControlDefaultMode();
                    CreateGridRefreshEvents();
                    }
                }
            }
        #endregion //Properties 
      
      #region Contructors
        /// <summary>
        /// Default Contructor
        /// </summary>
        public Extended2()  
            : base() 
            { 
            InitializeComponent();
            this.InitTagProperties();
            this.CreateEvents();
            } 
      #endregion //Constructors 

        #region Event Handling
        #region Constructor/Destructor Handling
        private void CreateEvents()
            {
            this.chkSendFromStart.CheckedChanged += new EventHandler(SendFromTo);
            this.chkSendFromCancel.CheckedChanged += new EventHandler(SendFromTo);
            this.chkSendFromExit.CheckedChanged += new EventHandler(SendFromTo);
            }

        private void DeleteEvents()
            {
            this.chkSendFromStart.CheckedChanged -= new EventHandler(SendFromTo);
            this.chkSendFromCancel.CheckedChanged -= new EventHandler(SendFromTo);
            this.chkSendFromExit.CheckedChanged -= new EventHandler(SendFromTo);
            DeleteGridRefreshEvents();
            }

        private void DisposeObjects(bool disposing)
            {
            if(disposing)
                {
                this.DeleteEvents();
                }
            }
        #endregion //Constructor/Destructor Handling

        private void SendFromTo(object sender, EventArgs e)
            {
            this.TryToControlDefaultMode();
            }

        protected override void OnLeave(EventArgs e)
            {
            this.SaveData();
            base.OnLeave(e);
            }

        #region GridRefresh
        private void CreateGridRefreshEvents()
            {
            this.txtDefaultValue.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.chkClientIntern.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkInsertItem.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkLogging.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkOPCKernel.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkPowerTags.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendFromCancel.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendFromExit.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendFromStart.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendToOPCServer.CheckedChanged += new EventHandler(CheckBoxChanged);
            }

        private void DeleteGridRefreshEvents()
            {
            this.txtDefaultValue.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.chkClientIntern.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkInsertItem.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkLogging.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkOPCKernel.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkPowerTags.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendFromCancel.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendFromExit.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendFromStart.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendToOPCServer.CheckedChanged -= new EventHandler(CheckBoxChanged);
            }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
            {
            EditControl box = sender as EditControl;
            if(box != null && box == this.txtDefaultValue)
                {
                if(Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.DefaultVal.ClipboardName, 
                  _item.Table, box.Value, true)) 
                    {  
                    _item.DefaultVal = (string)box.Value;
                    } 
                else         
                    {
                    // restore old value
                    box.Value = (string)e.PreviousValue;
                    }
                }
            }
        /// <summary>
        /// Event-Handler for the CheckBox controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxChanged(object sender, EventArgs e) 
            {
            CheckBox box = sender as CheckBox;
            if(box != null)
                {
                if(box == chkOPCKernel)
                    {
                    // Flag Kernel
                    _item.OPCKernel = box.Checked;
                    }
                else if(box == chkLogging)
                    {
                    // Flag Logging
                    _item.Logging = box.Checked;
                    }
                else if(box == chkPowerTags)
                    {
                    // Flag PowerTags
                    _item.PowerTags = box.Checked;
                    }
                else if(box == chkClientIntern)
                    {
                    // ClientIntern
                    _item.ClientIntern = box.Checked;
                    }
                else if(box == chkSendFromStart)
                    {
                    // Send from Start
                    _item.SendOnStartup = box.Checked;
                    }
                else if(box == chkSendFromCancel)
                    {
                    // Send from Cancel
                    _item.SendOnCancel = box.Checked;
                    }
                else if(box == chkSendFromExit)
                    {
                    // Send from exit
                    _item.SendOnExit = box.Checked;
                    }
                else if(box == chkInsertItem)
                    {
                    // Insert into item
                    _item.InsertIntoItem = box.Checked;
                    }
				else if(box == this.chkSendToOPCServer)
                    {
                    // Send to OPCServer
                    _item.SendToOPCServer = box.Checked;
                    }
                }
            }
        #endregion //GridRefresh
        #endregion //Event Handling

        private string GetMyText(string name)
            {
            return base.GetText(name);
            }

        private void InitTagProperties()
            {
            }

        private void InitMe()
            {
            }

        void TryToSaveDefaultMode()
            {
            bool defaultModusError = false;

            if((chkSendFromStart.Checked | chkSendFromCancel.Checked | chkSendFromExit.Checked) == true)
                {
                if((chkSendToOPCServer.Checked | chkInsertItem.Checked) == true)
                    {
                    _item.SendOnStartup = chkSendFromStart.Checked;
                    _item.SendOnCancel = chkSendFromCancel.Checked;
                    _item.SendOnExit = chkSendFromExit.Checked;
                    _item.InsertIntoItem = chkInsertItem.Checked;
                    _item.SendToOPCServer = chkSendToOPCServer.Checked;
                    _item.DefaultVal = (string)this.txtDefaultValue.Value;
                    }
                else
                    {
                    defaultModusError = true;
                    }
                }
            else
                {
                defaultModusError = true;
                }

            if(defaultModusError == true)
                {
                // Send from Start
                _item.SendOnStartup = false;
                // Send from Cancel
                _item.SendOnCancel = false;
                // Send from exit
                _item.SendOnExit = false;
                // Insert into item
                _item.InsertIntoItem = false;
                // Send to OPCServer
                _item.SendToOPCServer = false;
                // Default Value
                _item.DefaultVal = "0";
                }
            }
        void TryToControlDefaultMode()
            {
            if((chkSendFromStart.Checked | chkSendFromCancel.Checked | chkSendFromExit.Checked) == true)
                {
                this.EnableDefaultMode(true);
                }
            else
                {
                this.EnableDefaultMode(false);
                }
            }
        void EnableDefaultMode(bool enable)
            {
            this.chkInsertItem.Enabled = enable;
            if(_item.NodeType == NodeTypes.OPC_Msg)
                {
                this.chkSendToOPCServer.Enabled = false;
                }
            else
                {
                this.chkSendToOPCServer.Enabled = enable;
                }
            }

        public void SaveData()
            {
            if(_item != null)
                _item.ApplyChanges();
            }
        #region Enable/Disable
        internal void SetControlsDisabled(string[] disableControls)
            {
            foreach(string groupControlName in disableControls)
                {
                switch(groupControlName)
                    {
                    case "DefaultValueModus":
                        break;

                    case "DefaultValue":
                        this.txtDefaultValue.Enabled = false;
                        break;

                    case "Options":
                        break;

                    default:
                        break;
                    }
                }
            }
        internal void SetControlsInvisible(string[] InvisibleControls)
            {
            foreach(string groupControlName in InvisibleControls)
                {
                switch(groupControlName)
                    {
                    case "DefaultValueModus":
                        break;

                    case "DefaultValue":
                        this.txtDefaultValue.Visible = false;
                        break;

                    case "Options":
                        break;

                    case "SimulationParameter":
                        break;

                    default:
                        break;
                    }
                }
            }
        #endregion //Enable/Disable
        #region TryFunction
        /// <summary>
        /// Internal try the allowed to Controlls
        /// </summary>
        private void TryToSetAllowedControls()
            {
            if(_item != null)
                {
                switch(_item.NodeType)
                    {
                    case NodeTypes.Var:
                    case NodeTypes.Comm:
                    case NodeTypes.OPCNT_Msg:
                        {
                        // ClientIntern
                        if(this.chkClientIntern.Enabled)
                            this.chkClientIntern.Enabled = false;
                        // Send from cancel
                        if(!this.chkSendFromCancel.Enabled)
                            this.chkSendFromCancel.Enabled = true;
                        // Send to server
                        if(!this.chkSendToOPCServer.Enabled)
                            this.chkSendToOPCServer.Enabled = true;
                        }
                        break;

                    case NodeTypes.OPC_Msg:
                        {
                        // ClientIntern
                        if(!this.chkClientIntern.Enabled)
                            this.chkClientIntern.Enabled = true;
                        // Send from cancel
                        if(this.chkSendFromCancel.Enabled)
                            this.chkSendFromCancel.Enabled = false;
                        // Send to server
                        if(this.chkSendToOPCServer.Enabled)
                            this.chkSendToOPCServer.Enabled = false;
                        }
                        break;

                    default:
                        break;
                    }
                }
            }
        #endregion TryFunction
        #region IDisposable Override
        protected override void Dispose(bool disposing)
            {
            if(disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }
        #endregion //IDisposable Override
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.chkSendFromExit = new System.Windows.Forms.CheckBox();
            this.chkSendFromCancel = new System.Windows.Forms.CheckBox();
            this.chkSendFromStart = new System.Windows.Forms.CheckBox();
            this.chkSendToOPCServer = new System.Windows.Forms.CheckBox();
            this.chkInsertItem = new System.Windows.Forms.CheckBox();
            this.txtDefaultValue = new MelveLor.Development.EditControl.EditControl();
            this.lblDefaultValue = new System.Windows.Forms.Label();
            this.chkClientIntern = new System.Windows.Forms.CheckBox();
            this.chkPowerTags = new System.Windows.Forms.CheckBox();
            this.chkLogging = new System.Windows.Forms.CheckBox();
            this.chkOPCKernel = new System.Windows.Forms.CheckBox();
            this.sepDefaultMode = new MelveLor.Development.Seperator();
            this.sepOptions = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSendFromExit
            // 
            this.chkSendFromExit.AutoSize = true;
            this.chkSendFromExit.ForeColor = SystemColors.ControlText;
            this.chkSendFromExit.Location = new System.Drawing.Point(11, 145);
            this.chkSendFromExit.Name = "chkSendFromExit";
            this.chkSendFromExit.Size = new System.Drawing.Size(139, 17);
            this.chkSendFromExit.TabIndex = 8;
            this.chkSendFromExit.Text = "_Beim Be&enden senden";
            this.chkSendFromExit.UseVisualStyleBackColor = true;
            // 
            // chkSendFromCancel
            // 
            this.chkSendFromCancel.AutoSize = true;
            this.chkSendFromCancel.ForeColor = SystemColors.ControlText;
            this.chkSendFromCancel.Location = new System.Drawing.Point(11, 128);
            this.chkSendFromCancel.Name = "chkSendFromCancel";
            this.chkSendFromCancel.Size = new System.Drawing.Size(204, 17);
            this.chkSendFromCancel.TabIndex = 7;
            this.chkSendFromCancel.Text = "_Bei &Kommunikationsabbruch senden";
            this.chkSendFromCancel.UseVisualStyleBackColor = true;
            // 
            // chkSendFromStart
            // 
            this.chkSendFromStart.AutoSize = true;
            this.chkSendFromStart.ForeColor = SystemColors.ControlText;
            this.chkSendFromStart.Location = new System.Drawing.Point(11, 111);
            this.chkSendFromStart.Name = "chkSendFromStart";
            this.chkSendFromStart.Size = new System.Drawing.Size(118, 17);
            this.chkSendFromStart.TabIndex = 6;
            this.chkSendFromStart.Text = "_Beim &Start senden";
            this.chkSendFromStart.UseVisualStyleBackColor = true;
            // 
            // chkSendToOPCServer
            // 
            this.chkSendToOPCServer.AutoSize = true;
            this.chkSendToOPCServer.ForeColor = SystemColors.ControlText;
            this.chkSendToOPCServer.Location = new System.Drawing.Point(271, 127);
            this.chkSendToOPCServer.Name = "chkSendToOPCServer";
            this.chkSendToOPCServer.Size = new System.Drawing.Size(187, 17);
            this.chkSendToOPCServer.TabIndex = 10;
            this.chkSendToOPCServer.Text = "_An den Quell-&OPCServer senden";
            this.chkSendToOPCServer.UseVisualStyleBackColor = true;
            // 
            // chkInsertItem
            // 
            this.chkInsertItem.AutoSize = true;
            this.chkInsertItem.ForeColor = SystemColors.ControlText;
            this.chkInsertItem.Location = new System.Drawing.Point(271, 110);
            this.chkInsertItem.Name = "chkInsertItem";
            this.chkInsertItem.Size = new System.Drawing.Size(111, 17);
            this.chkInsertItem.TabIndex = 9;
            this.chkInsertItem.Text = "_In Item eintragen";
            this.chkInsertItem.UseVisualStyleBackColor = true;
            // 
            // txtDefaultValue
            // 
            this.txtDefaultValue.LimitMax = 255D;
            this.txtDefaultValue.Location = new System.Drawing.Point(271, 165);
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Size = new System.Drawing.Size(307, 20);
            this.txtDefaultValue.TabIndex = 12;
            this.txtDefaultValue.Text = "txtDefaultValue";
            // 
            // lblDefaultValue
            // 
            this.lblDefaultValue.AutoSize = true;
            this.lblDefaultValue.ForeColor = SystemColors.ControlText;
            this.lblDefaultValue.Location = new System.Drawing.Point(268, 149);
            this.lblDefaultValue.Name = "lblDefaultValue";
            this.lblDefaultValue.Size = new System.Drawing.Size(65, 13);
            this.lblDefaultValue.TabIndex = 11;
            this.lblDefaultValue.Text = "_Ersatztwert";
            this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkClientIntern
            // 
            this.chkClientIntern.AutoSize = true;
            this.chkClientIntern.ForeColor = SystemColors.ControlText;
            this.chkClientIntern.Location = new System.Drawing.Point(11, 70);
            this.chkClientIntern.Name = "chkClientIntern";
            this.chkClientIntern.Size = new System.Drawing.Size(84, 17);
            this.chkClientIntern.TabIndex = 4;
            this.chkClientIntern.Text = "_Clientintern";
            this.chkClientIntern.UseVisualStyleBackColor = true;
            // 
            // chkPowerTags
            // 
            this.chkPowerTags.AutoSize = true;
            this.chkPowerTags.ForeColor = SystemColors.ControlText;
            this.chkPowerTags.Location = new System.Drawing.Point(11, 53);
            this.chkPowerTags.Name = "chkPowerTags";
            this.chkPowerTags.Size = new System.Drawing.Size(319, 17);
            this.chkPowerTags.TabIndex = 3;
            this.chkPowerTags.Text = "_Elementauflösung zugunsten Powertagzählung unterdrücken";
            this.chkPowerTags.UseVisualStyleBackColor = true;
            // 
            // chkLogging
            // 
            this.chkLogging.AutoSize = true;
            this.chkLogging.ForeColor = SystemColors.ControlText;
            this.chkLogging.Location = new System.Drawing.Point(11, 36);
            this.chkLogging.Name = "chkLogging";
            this.chkLogging.Size = new System.Drawing.Size(259, 17);
            this.chkLogging.TabIndex = 2;
            this.chkLogging.Text = "_Wertänderungen im Protokollserver aufzeichnen";
            this.chkLogging.UseVisualStyleBackColor = true;
            // 
            // chkOPCKernel
            // 
            this.chkOPCKernel.AutoSize = true;
            this.chkOPCKernel.ForeColor = SystemColors.ControlText;
            this.chkOPCKernel.Location = new System.Drawing.Point(11, 19);
            this.chkOPCKernel.Name = "chkOPCKernel";
            this.chkOPCKernel.Size = new System.Drawing.Size(343, 17);
            this.chkOPCKernel.TabIndex = 1;
            this.chkOPCKernel.Text = "_Im VWOPC-Kernel nicht als öffentliches Item zur Verfügung stellen";
            this.chkOPCKernel.UseVisualStyleBackColor = true;
            // 
            // sepDefaultMode
            // 
            this.sepDefaultMode.Location = new System.Drawing.Point(0, 92);
            this.sepDefaultMode.Name = "sepDefaultMode";
            this.sepDefaultMode.Size = new System.Drawing.Size(581, 13);
            this.sepDefaultMode.TabIndex = 5;
            this.sepDefaultMode.Text = "_Defaultmode";
            // 
            // sepOptions
            // 
            this.sepOptions.Location = new System.Drawing.Point(0, 0);
            this.sepOptions.Name = "sepOptions";
            this.sepOptions.Size = new System.Drawing.Size(578, 13);
            this.sepOptions.TabIndex = 0;
            this.sepOptions.Text = "_Optionen";
            // 
            // Extended2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepDefaultMode);
            this.Controls.Add(this.chkSendFromExit);
            this.Controls.Add(this.chkSendFromCancel);
            this.Controls.Add(this.chkSendFromStart);
            this.Controls.Add(this.chkSendToOPCServer);
            this.Controls.Add(this.chkInsertItem);
            this.Controls.Add(this.txtDefaultValue);
            this.Controls.Add(this.lblDefaultValue);
            this.Controls.Add(this.sepOptions);
            this.Controls.Add(this.chkClientIntern);
            this.Controls.Add(this.chkPowerTags);
            this.Controls.Add(this.chkLogging);
            this.Controls.Add(this.chkOPCKernel);
            this.Name = "Extended2";
            this.Size = new System.Drawing.Size(581, 187);
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            }
        #endregion //Component Designer generated code
        #region private Fields
        private IContainer components;
        private Seperator sepDefaultMode;
        private CheckBox chkSendFromExit;
        private CheckBox chkSendFromCancel;
        private CheckBox chkSendFromStart;
        private CheckBox chkSendToOPCServer;
        private CheckBox chkInsertItem;
        private EditControl txtDefaultValue;
        private Label lblDefaultValue;
        private Seperator sepOptions;
        private CheckBox chkClientIntern;
        private CheckBox chkPowerTags;
        private CheckBox chkLogging;
        private CheckBox chkOPCKernel;
        #endregion
        }
    }
