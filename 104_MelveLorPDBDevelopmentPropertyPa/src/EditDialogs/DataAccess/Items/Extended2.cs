/*
 * Shows and edits the option flags, the default-mode flags and the default value of a
 * DataAccessItemRowObject. Setting DataSource loads every checkbox and the default-value editor
 * from the item. It then applies the node-type rules, then the default-mode rules, and only then
 * attaches the handlers. Those handlers write each change into the item and keep the power-tags
 * box in step with the item's data type. A second, permanent set of handlers on the three
 * send-trigger boxes re-evaluates which target boxes are enabled. Leaving the page commits the
 * item through ApplyChanges.
 */
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB.ProtokollObject;
using MelveLor.Development;
using MelveLor.PDB.Development.EditDialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
	/// <summary>
	/// Zusammenfassung für Extended2.
	/// </summary>
    public class Extended2 : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// Item being edited. It is null before the first DataSource assignment, or after an
        /// assignment of a value of another type; SendFromTo relies on that null check.
        /// </summary>
        private DataAccessItemRowObject _item;

		public Extended2()
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designers
			//
			InitializeComponent();

			InitTagProperties();
            // The send-trigger handlers are attached once, for the control's whole lifetime,
            // independent of DataSource. They fire during loading too, because _item is already
            // assigned when the send checkboxes are set.
            CreateEvents();
            
        }

        
        #region Events
        void CreateEvents()
        {
            this.chkSendFromStart.CheckedChanged += new EventHandler(SendFromTo);
            this.chkSendFromCancel.CheckedChanged += new EventHandler(SendFromTo);
            this.chkSendFromExit.CheckedChanged += new EventHandler(SendFromTo);
        }

        void DeleteEvents()
        {
            this.chkSendFromStart.CheckedChanged -= new EventHandler(SendFromTo);
            this.chkSendFromCancel.CheckedChanged -= new EventHandler(SendFromTo);
            this.chkSendFromExit.CheckedChanged -= new EventHandler(SendFromTo);

            DeleteGridRefreshEvents();
        }

        void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion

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
                // Handlers are detached first so loading the checkboxes does not write values
                // back into the item; this also detaches DataTypeChanged from the previous item,
                // if any, before it is attached to the new one.
                DeleteGridRefreshEvents();
                this._item = value as DataAccessItemRowObject;
                if (this._item != null)
                {
                    InitMe();

					chkLogging.Checked = this._item.Logging;
                    chkPowerTags.Checked = this._item.PowerTags;
                    // Power-tags suppression cannot be changed for struct data types;
                    // _item_DataTypeChanged keeps this rule current afterwards.
                    chkPowerTags.Enabled = !this._item.IsDataTypeStruct;
                    chkClientIntern.Checked = this._item.ClientIntern;
                    chkSendFromStart.Checked = this._item.SendOnStartup;
                    chkSendFromCancel.Checked = this._item.SendOnCancel;
                    chkSendFromExit.Checked = this._item.SendOnExit;
                    chkInsertItem.Checked = this._item.InsertIntoItem;
                    chkSendToOPCServer.Checked = this._item.SendToOPCServer;

                    this.txtDefaultValue.Value = MelveLor.Development.CGlobal.GetStringValue(this._item.DefaultVal);

                    ///// Deklarationspattern
                    ///// - Je Nach Konfiguration auf sinnvolle Felder disablen/enablen
                    TryToSetAllowedControls();
                    // Needed even though SendFromTo fires during loading, since CheckedChanged
                    // only fires when a value actually changes. It must follow
                    // TryToSetAllowedControls, because it overrides the send-to-server state set
                    // there. Example: a hardware tag with no send trigger checked is first
                    // enabled, then disabled by EnableDefaultMode(false).
                    TryToControlDefaultMode();

                    // Also subscribes to the item's DataTypeChanged; the earlier item is
                    // unsubscribed when DataSource is set again.
                    CreateGridRefreshEvents();
                }
            }
        }
        #endregion

        #region Methods
        public void SaveData()
        {
            if (this._item != null)
            {
                ((MelveLor.Development.PropertyObjectBase)this._item).ApplyChanges();
            }
        }

        /// <summary>
        /// Only "DefaultValue" has an effect. "DefaultValueModus" and "Options" are accepted but
        /// behave like unknown names.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string disableControl in disableControls)
			{
				switch(disableControl)
				{
					case "DefaultValueModus":
						break;
					case "DefaultValue":
						this.txtDefaultValue.Enabled = false;
						break;
					case "Options":
						break;
					//-undefiniert
					default:
						break;
				}
			}
		}

		/// <summary>
		/// As in SetControlsDisabled, only "DefaultValue" changes anything; the other listed names,
		/// including "SimulationParameter", are no-ops.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string InvisibleControl in InvisibleControls)
			{
				switch(InvisibleControl)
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
					//-undefiniert
					default:
						break;
				}
			}
			
		}

		/// <summary>
		/// Hardware tags, tag containers and symbolic tags lock the client-internal box and allow
		/// send-on-cancel and send-to-server. Variable tags do the reverse. Other node types keep
		/// the current states. Only enabled states change; checked states are left as loaded.
		/// </summary>
		void TryToSetAllowedControls()
        {
			if (this._item != null)
            {
                switch (((MelveLor.Development.PropertyObjectBase)this._item).NodeType)
                {
                    case NodeTypes.HARDWARE_TAG:
                    case NodeTypes.HARDWARE_TAG_CONTAINER:
                    case NodeTypes.SYMBOLIC_TAG:
                        {
                            #region AlbaraTag
                            if (this.chkClientIntern.Enabled == true)
                            {
                                this.chkClientIntern.Enabled = false;
                            }

                            if (this.chkSendFromCancel.Enabled == false)
                            {
                                this.chkSendFromCancel.Enabled = true;
                            }

                            if (this.chkSendToOPCServer.Enabled == false)
                            {
                                this.chkSendToOPCServer.Enabled = true;
                            }

                            #endregion
                        }
                        break;
					case NodeTypes.VARIABLE_TAG:
                        {
                            #region AblaraBeyondTag

                            if (this.chkClientIntern.Enabled == false)
                            {
                                this.chkClientIntern.Enabled = true;
                            }

                            if (this.chkSendFromCancel.Enabled == true)
                            {
                                this.chkSendFromCancel.Enabled = false;
                            }

                            if (this.chkSendToOPCServer.Enabled == true)
                            {
                                this.chkSendToOPCServer.Enabled = false;
                            }

                            #endregion
                        }
                        break;
                }
            }
        }

        string GetMyText(string name)
        {
            return	GetText(name);
        }


        void InitTagProperties()
        {
        }

        void InitMe()
        {
        }

        /// <summary>
        /// The non-short-circuit | evaluates all three comparisons, which gives the same result as
        /// ||. Default mode is on when any send trigger is checked.
        /// </summary>
        void TryToControlDefaultMode()
        {
            if (this.chkSendFromStart.Checked == true | this.chkSendFromCancel.Checked == true | this.chkSendFromExit.Checked == true)
            {
                EnableDefaultMode(true);
            }
            else
            {
                EnableDefaultMode(false);
            }
        }

        /// <summary>
        /// For variable tags, send-to-server stays disabled whatever enable is. For example,
        /// EnableDefaultMode(true) on a variable tag enables only the insert-into-item box.
        /// </summary>
        void EnableDefaultMode(bool enable)
        {
            this.chkInsertItem.Enabled = enable;
            if (((MelveLor.Development.PropertyObjectBase)this._item).NodeType == NodeTypes.VARIABLE_TAG)
            {
                this.chkSendToOPCServer.Enabled = false;
            }
            else
            {
                this.chkSendToOPCServer.Enabled = enable;
            }
        }

        /// <summary>
        /// Writes the five default-mode flags and the default value only when at least one send
        /// trigger and at least one target (server or item) are checked. Every other combination
        /// resets all five flags to false and DefaultVal to "0". Example: start checked but neither
        /// target checked leads to the reset.
        /// </summary>
        void TryToSaveDefaultMode()
        {
            bool bError = false;
            ///Checkt ob Defaultmode einen Haken hat und ob er an oder aus sein soll
            if(this.chkSendFromStart.Checked == true | this.chkSendFromCancel.Checked == true | this.chkSendFromExit.Checked == true){
                ///Checkt ob einer der beiden Optionen mit "eintragen) gewählt wurden
                if (this.chkSendToOPCServer.Checked == true | this.chkInsertItem.Checked == true)
                {
                    this._item.SendOnStartup = this.chkSendFromStart.Checked;
                    this._item.SendOnCancel = this.chkSendFromCancel.Checked;
                    this._item.SendOnExit = this.chkSendFromExit.Checked;
                    this._item.InsertIntoItem = this.chkInsertItem.Checked;
                    this._item.SendToOPCServer = this.chkSendToOPCServer.Checked;
                    // The editor value is cast to string, as in TextBoxChanged.
                    this._item.DefaultVal = (string)this.txtDefaultValue.Value;
                }
                else
                {
                    bError = true;
                }
            }
            else
            {
                bError = true;
            }

            if (bError == true)
            {
                this._item.SendOnStartup = false;
                this._item.SendOnCancel = false;
                this._item.SendOnExit = false;
                this._item.InsertIntoItem = false;
                this._item.SendToOPCServer = false;
                this._item.DefaultVal = "0";
            }
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// The null guard matters because this handler is live from the constructor on, and
        /// EnableDefaultMode dereferences _item.
        /// </summary>
        void SendFromTo(object sender, System.EventArgs e)
        {
            if (this._item != null)
            {
                TryToControlDefaultMode();
            }
        }

        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region GridRefresh-Events
        void CreateGridRefreshEvents()
        {
            txtDefaultValue.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            this.chkClientIntern.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkInsertItem.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkLogging.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkPowerTags.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendFromCancel.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendFromExit.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendFromStart.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSendToOPCServer.CheckedChanged += new EventHandler(CheckBoxChanged);

            this._item.DataTypeChanged += new EventHandler(_item_DataTypeChanged);

        }

        void DeleteGridRefreshEvents()
        {
            this.txtDefaultValue.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            this.chkClientIntern.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkInsertItem.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkLogging.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkPowerTags.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendFromCancel.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendFromExit.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendFromStart.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSendToOPCServer.CheckedChanged -= new EventHandler(CheckBoxChanged);

            // The guard covers the first assignment, when no item exists yet, and the case where
            // the last DataSource value was not a DataAccessItemRowObject.
            if (this._item != null)
                this._item.DataTypeChanged -= new EventHandler(_item_DataTypeChanged);
        }

        void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            var txtBox = sender as MelveLor.Development.EditControl.EditControl;
            if (txtBox != null)
            {
                if (txtBox == this.txtDefaultValue)
                {
                    this._item.DefaultVal = (string)txtBox.Value;
                }
            }
        }

        /// <summary>
        /// Each toggle is written to its matching item field at once. The combination rule of
        /// TryToSaveDefaultMode is not applied on this path, so a send trigger can be stored with
        /// no target checked.
        /// </summary>
        void CheckBoxChanged(object sender, EventArgs e)
        {
            var chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                if (chkBox == this.chkLogging)
                {
                    this._item.Logging = chkBox.Checked;
                }
                else if (chkBox == this.chkPowerTags)
                {
                    this._item.PowerTags = chkBox.Checked;
                }
                else if (chkBox == this.chkClientIntern)
                {
                    this._item.ClientIntern = chkBox.Checked;
                }
                else if (chkBox == this.chkSendFromStart)
                {
                    this._item.SendOnStartup = chkBox.Checked;
                }
                else if (chkBox == this.chkSendFromCancel)
                {
                    this._item.SendOnCancel = chkBox.Checked;
                }
                else if (chkBox == this.chkSendFromExit)
                {
                    this._item.SendOnExit = chkBox.Checked;
                }
                else if (chkBox == this.chkInsertItem)
                {
                    this._item.InsertIntoItem = chkBox.Checked;
                }
                else if (chkBox == this.chkSendToOPCServer)
                {
                    this._item.SendToOPCServer = chkBox.Checked;
                }
            }
        }

        /// <summary>
        /// Runs whenever the item reports a new data type while it is shown. Only the enabled state
        /// follows; the stored PowerTags value is not cleared.
        /// </summary>
        void _item_DataTypeChanged(object sender, EventArgs e)
        {
            this.chkPowerTags.Enabled = !this._item.IsDataTypeStruct;
        }
        #endregion

        #region Designer-Code
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.Seperator sepDefaultMode;
        private System.Windows.Forms.CheckBox chkSendFromExit;
        private System.Windows.Forms.CheckBox chkSendFromCancel;
        private System.Windows.Forms.CheckBox chkSendFromStart;
        private System.Windows.Forms.CheckBox chkSendToOPCServer;
        private System.Windows.Forms.CheckBox chkInsertItem;
        private MelveLor.Development.EditControl.EditControl txtDefaultValue;
        private System.Windows.Forms.Label lblDefaultValue;
        private MelveLor.Development.Seperator sepOptions;
        private System.Windows.Forms.CheckBox chkClientIntern;
        private System.Windows.Forms.CheckBox chkPowerTags;
        private System.Windows.Forms.CheckBox chkLogging;

        #region FormDispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.  
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
            this.sepDefaultMode = new MelveLor.Development.Seperator();
            this.sepOptions = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSendFromExit
            // 
            this.chkSendFromExit.AutoSize = true;
            this.chkSendFromExit.ForeColor = System.Drawing.SystemColors.ControlText;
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
            this.chkSendFromCancel.ForeColor = System.Drawing.SystemColors.ControlText;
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
            this.chkSendFromStart.ForeColor = System.Drawing.SystemColors.ControlText;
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
            this.chkSendToOPCServer.ForeColor = System.Drawing.SystemColors.ControlText;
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
            this.chkInsertItem.ForeColor = System.Drawing.SystemColors.ControlText;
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
            this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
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
            this.chkClientIntern.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkClientIntern.Location = new System.Drawing.Point(11, 53);
            this.chkClientIntern.Name = "chkClientIntern";
            this.chkClientIntern.Size = new System.Drawing.Size(84, 17);
            this.chkClientIntern.TabIndex = 4;
            this.chkClientIntern.Text = "_Clientintern";
            this.chkClientIntern.UseVisualStyleBackColor = true;
            // 
            // chkPowerTags
            // 
            this.chkPowerTags.AutoSize = true;
            this.chkPowerTags.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkPowerTags.Location = new System.Drawing.Point(11, 36);
            this.chkPowerTags.Name = "chkPowerTags";
            this.chkPowerTags.Size = new System.Drawing.Size(319, 17);
            this.chkPowerTags.TabIndex = 3;
            this.chkPowerTags.Text = "_Elementauflösung zugunsten Powertagzählung unterdrücken";
            this.chkPowerTags.UseVisualStyleBackColor = true;
            // 
            // chkLogging
            // 
            this.chkLogging.AutoSize = true;
            this.chkLogging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkLogging.Location = new System.Drawing.Point(11, 19);
            this.chkLogging.Name = "chkLogging";
            this.chkLogging.Size = new System.Drawing.Size(259, 17);
            this.chkLogging.TabIndex = 2;
            this.chkLogging.Text = "_Wertänderungen im Protokollserver aufzeichnen";
            this.chkLogging.UseVisualStyleBackColor = true;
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
            this.Name = "Extended2";
            this.Size = new System.Drawing.Size(581, 187);
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
