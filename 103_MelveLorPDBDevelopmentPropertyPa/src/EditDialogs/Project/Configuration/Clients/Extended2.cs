/*
 * Two WinForms property pages that edit the event-view and event-log settings of a
 * ClientConfigurationNode. Setting DataSource first detaches the change handlers, then fills the
 * combo boxes and loads the node's values into the controls, then re-attaches the handlers. After
 * that, each user edit is written straight into the node, and SaveData, which also runs when the
 * page loses focus, calls ApplyChanges on it. Extended2WPF runs the same logic with a different
 * layout: its window-related controls are hidden and the log-file group is moved to the top.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using MelveLor.PDB.Development;
    using MelveLor.PDB.Development.PropertyPages;
    using MelveLor.PDB.Collections;
    using MelveLor.Development;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

    /// <summary>
    /// Property page for all event settings of a client node: window position, top-most,
    /// deactivate, log size, log file name and clear-at-start.
    /// </summary>
    public class Extended2 : MelveLor.Development.PropertyDialogBase, IPropertyDialog
    {
        #region Members
        /// <summary>
        /// Node being edited, set only through DataSource. It is null when DataSource received
        /// anything other than a ClientConfigurationNode, and then nothing is loaded, bound or
        /// saved.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode _client;
        #endregion

        #region Constructor, Init, Dispose and System-Objects
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cboWindowPosition;
        private System.Windows.Forms.CheckBox chkWindowTopMost;
        private System.Windows.Forms.Label lblWindowPosition;
        private System.Windows.Forms.ComboBox cboLogFileSize;
        private System.Windows.Forms.Label lblLogFileSize;
        private System.Windows.Forms.CheckBox chkWindowDeactivate;
        private System.Windows.Forms.CheckBox chkDeleteLogFileByStart;
        private System.Windows.Forms.Label lblLogFileName;
        private MelveLor.Development.EditControl.EditControl txtLogFileName;
        private MelveLor.Development.Seperator sepEventWindow;
        private MelveLor.Development.Seperator sepLogFile;

        public Extended2()
        {
            // This call is required by the Windows.Forms DevelopmentTool.
            this.InitializeComponent(); 

            CreateEvents();
            ResizeMe();
        }

        #region Dispose
        /// <summary>
        /// Called from Dispose after the designer components are released; detaching the handlers
        /// stops the controls from writing into the node during teardown.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Objekte löschen
                DeleteEvents();
            }
        }
        #endregion

        void CreateEvents()
        {
        }

        /// <summary>
        /// Only the grid refresh handlers need undoing here, because CreateEvents attaches nothing.
        /// </summary>
        void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }
        #endregion

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string str in disableControls)
            {
                switch (str)
                {
                    case "Diaplay":
                        break;
                    case "File":
                        break;
                }

            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string str in InvisibleControls)
            {
                switch (str)
                {
                    case "Diaplay":
                        break;
                    case "File":
                        break;
                }

            }
        }

        #region IPropertyDialog Members
        /// <summary>
        /// The caption text is looked up by resource key through GetText; Extended2WPF uses the
        /// same key, so both pages show the same caption.
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText("grpExtended2");
            }
        }

        /// <summary>
        /// Write-only binding point. It can be set again with another node, which rebinds the page
        /// without stacking extra handlers.
        /// </summary>
        public object DataSource
        {
            set
            {
                // daten übernehmen
                this._client = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode;
                // Handlers must be off while values are loaded; otherwise setting SelectedIndex or
                // Checked below would fire them and write the just-read values back into the node,
                // or into the previous node if one was bound.
                this.DeleteGridRefreshEvents();
                // For a null or foreign value the controls keep whatever they last showed and stay
                // unbound.
                if (this._client != null)
                {
                    // The combo boxes must hold their items before the index lookups below, which
                    // search those items for the stored value.
                    this.InitMe();

                    // The two-argument GetComboBoxValue result is used as SelectedIndex, so it
                    // maps a stored integer such as EventLogMaxSize to the position of the
                    // matching item.
                    this.cboLogFileSize.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboLogFileSize, _client.EventLogMaxSize);
                    this.cboWindowPosition.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboWindowPosition, _client.EventViewPosition);
                    // EventViewTopmost is an integer, and any nonzero value shows as checked: a
                    // stored 2 appears checked, and toggling the box twice writes back 1, not 2.
                    this.chkWindowTopMost.Checked = Convert.ToBoolean(_client.EventViewTopmost);
                    this.chkDeleteLogFileByStart.Checked = _client.EventLogClear;
                    this.txtLogFileName.Value = _client.EventLogFile;
                    this.chkWindowDeactivate.Checked = _client.EventViewDisabled;

                    // Attached last so that only edits the user makes from here on reach the node.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The handlers have already copied every edit into the node, so saving means only
        /// committing it with ApplyChanges; nothing is read from the controls here.
        /// </summary>
        public void SaveData()
        {
            // geänderte Daten holen
            if (this._client != null)
            {
                this._client.ApplyChanges();
            }
        }

        #endregion

        /// <summary>
        /// Builds the value-and-text pairs for both combo boxes; the integers here are exactly what
        /// the handlers write into the node and what DataSource searches for.
        /// </summary>
        void InitMe()
        {
            // Nine window positions, values 0 through 8, each with its own localized text key.
            EnumerationValue[] windowPositions = new EnumerationValue[] {
							new EnumerationValue((int)0, GetText("window.Position.Enum.0")),
							new EnumerationValue((int)1, GetText("window.Position.Enum.1")),
							new EnumerationValue((int)2, GetText("window.Position.Enum.2")),
							new EnumerationValue((int)3, GetText("window.Position.Enum.3")),
							new EnumerationValue((int)4, GetText("window.Position.Enum.4")),
							new EnumerationValue((int)5, GetText("window.Position.Enum.5")),
							new EnumerationValue((int)6, GetText("window.Position.Enum.6")),
							new EnumerationValue((int)7, GetText("window.Position.Enum.7")),
							new EnumerationValue((int)8, GetText("window.Position.Enum.8"))
															   };
            ComboBoxItemInt32.FillComboBoxEnums(this.cboWindowPosition, windowPositions);

            // The log size combo offers exactly these four integers; offering another size means
            // adding an entry with a matching text key here.
            EnumerationValue[] logFileSizes = new EnumerationValue[] {
							new EnumerationValue((int)32767, GetText("logFiles.Size.Enum.0")),
							new EnumerationValue((int)131072, GetText("logFiles.Size.Enum.1")),
							new EnumerationValue((int)524288, GetText("logFiles.Size.Enum.2")),
							new EnumerationValue((int)1457664, GetText("logFiles.Size.Enum.3"))
														   };
            ComboBoxItemInt32.FillComboBoxEnums(this.cboLogFileSize, logFileSizes);
        }

        void ResizeMe()
        {
        }

        #region sonstige Funktionen
        /// <summary>
        /// Thin wrapper so the caption lookup goes through one place.
        /// </summary>
        string GetMyText(string name)
        {
            return GetText(name);
        }
        #endregion

        /// <summary>
        /// Saving runs before base.OnLeave raises the Leave event, so Leave subscribers see a node
        /// whose changes are already applied.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }


        #region GridRefreshEvents
        /// <summary>
        /// One handler per control kind; each handler tells its controls apart by comparing the
        /// sender's reference against the fields.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.cboLogFileSize.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.cboWindowPosition.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.chkWindowTopMost.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkDeleteLogFileByStart.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkWindowDeactivate.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            // The edit control raises its own ValueChanged event type, so it gets a separate
            // handler.
            this.txtLogFileName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Removing a delegate that is not attached does nothing, so this can run before the first
        /// attach and on every DataSource set.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.cboLogFileSize.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.cboWindowPosition.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.chkWindowTopMost.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkDeleteLogFileByStart.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkWindowDeactivate.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.txtLogFileName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Any edit control other than txtLogFileName is ignored.
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl editControl = sender as MelveLor.Development.EditControl.EditControl;
            if (editControl != null)
            {
                if (this.txtLogFileName == editControl)
                {
                    // The control's Value is turned into a string by CGlobal.GetStringValue before
                    // it is stored as the log file name.
                    _client.EventLogFile = CGlobal.GetStringValue(editControl.Value);
                }
                
            }
        }

        /// <summary>
        /// The one-argument GetComboBoxValue reads the integer of the selected item, for example
        /// the stored log size, rather than its index.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            if (cbo != null)
            {
                if (this.cboLogFileSize == cbo)
                    this._client.EventLogMaxSize = ComboBoxItemInt32.GetComboBoxValue(cbo);
                else if (this.cboWindowPosition == cbo)
                    this._client.EventViewPosition = ComboBoxItemInt32.GetComboBoxValue(cbo);
            }
        }

        /// <summary>
        /// Each checkbox maps to one node property; the top-most flag is stored as the integer 1 or
        /// 0, the other two as booleans.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkWindowTopMost)
                {
                    this._client.EventViewTopmost = chk.Checked ? 1 : 0;
                }
                else if (chk == this.chkWindowDeactivate)
                {
                    this._client.EventViewDisabled = chk.Checked;
                }
                else if (chk == this.chkDeleteLogFileByStart)
                {              
                    this._client.EventLogClear = chk.Checked;
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Teardown order: release the designer components, detach the node handlers, then let
            // the base class dispose the controls.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // Runs for both disposing and finalizing calls, but DisposeObjects acts only when
            // disposing is true.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboWindowPosition = new System.Windows.Forms.ComboBox();
            this.chkWindowTopMost = new System.Windows.Forms.CheckBox();
            this.lblWindowPosition = new System.Windows.Forms.Label();
            this.cboLogFileSize = new System.Windows.Forms.ComboBox();
            this.lblLogFileSize = new System.Windows.Forms.Label();
            this.chkWindowDeactivate = new System.Windows.Forms.CheckBox();
            this.chkDeleteLogFileByStart = new System.Windows.Forms.CheckBox();
            this.lblLogFileName = new System.Windows.Forms.Label();
            this.txtLogFileName = new MelveLor.Development.EditControl.EditControl();
            this.sepEventWindow = new MelveLor.Development.Seperator();
            this.sepLogFile = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboWindowPosition
            // 
            this.cboWindowPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWindowPosition.FormattingEnabled = true;
            this.cboWindowPosition.Location = new System.Drawing.Point(185, 17);
            this.cboWindowPosition.Name = "cboWindowPosition";
            this.cboWindowPosition.Size = new System.Drawing.Size(230, 21);
            this.cboWindowPosition.TabIndex = 2;
            // 
            // chkWindowTopMost
            // 
            this.chkWindowTopMost.Location = new System.Drawing.Point(185, 43);
            this.chkWindowTopMost.Name = "chkWindowTopMost";
            this.chkWindowTopMost.Size = new System.Drawing.Size(230, 18);
            this.chkWindowTopMost.TabIndex = 3;
            this.chkWindowTopMost.Text = "Immer im Vordergrund";
            this.chkWindowTopMost.UseVisualStyleBackColor = true;
            // 
            // lblWindowPosition
            // 
            this.lblWindowPosition.Location = new System.Drawing.Point(-13, 16);
            this.lblWindowPosition.Name = "lblWindowPosition";
            this.lblWindowPosition.Size = new System.Drawing.Size(195, 21);
            this.lblWindowPosition.TabIndex = 4;
            this.lblWindowPosition.Text = "_Fensterposition";
            this.lblWindowPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboLogFileSize
            // 
            this.cboLogFileSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLogFileSize.FormattingEnabled = true;
            this.cboLogFileSize.Location = new System.Drawing.Point(185, 106);
            this.cboLogFileSize.Name = "cboLogFileSize";
            this.cboLogFileSize.Size = new System.Drawing.Size(230, 21);
            this.cboLogFileSize.TabIndex = 5;
            // 
            // lblLogFileSize
            // 
            this.lblLogFileSize.Location = new System.Drawing.Point(-13, 106);
            this.lblLogFileSize.Name = "lblLogFileSize";
            this.lblLogFileSize.Size = new System.Drawing.Size(195, 21);
            this.lblLogFileSize.TabIndex = 6;
            this.lblLogFileSize.Text = "_Größe";
            this.lblLogFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkWindowDeactivate
            // 
            this.chkWindowDeactivate.Location = new System.Drawing.Point(185, 63);
            this.chkWindowDeactivate.Name = "chkWindowDeactivate";
            this.chkWindowDeactivate.Size = new System.Drawing.Size(230, 18);
            this.chkWindowDeactivate.TabIndex = 7;
            this.chkWindowDeactivate.Text = "_Deaktivieren";
            this.chkWindowDeactivate.UseVisualStyleBackColor = true;
            // 
            // chkDeleteLogFileByStart
            // 
            this.chkDeleteLogFileByStart.Location = new System.Drawing.Point(185, 159);
            this.chkDeleteLogFileByStart.Name = "chkDeleteLogFileByStart";
            this.chkDeleteLogFileByStart.Size = new System.Drawing.Size(230, 18);
            this.chkDeleteLogFileByStart.TabIndex = 8;
            this.chkDeleteLogFileByStart.Text = "_Beim Start löschen";
            this.chkDeleteLogFileByStart.UseVisualStyleBackColor = true;
            // 
            // lblLogFileName
            // 
            this.lblLogFileName.Location = new System.Drawing.Point(-13, 131);
            this.lblLogFileName.Name = "lblLogFileName";
            this.lblLogFileName.Size = new System.Drawing.Size(195, 21);
            this.lblLogFileName.TabIndex = 9;
            this.lblLogFileName.Text = "_Name";
            this.lblLogFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.LimitMax = 255D;
            this.txtLogFileName.Location = new System.Drawing.Point(185, 133);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(230, 20);
            this.txtLogFileName.TabIndex = 10;
            this.txtLogFileName.Text = "txtLogFileName";
            // 
            // sepEventWindow
            // 
            this.sepEventWindow.Location = new System.Drawing.Point(3, 3);
            this.sepEventWindow.Name = "sepEventWindow";
            this.sepEventWindow.Size = new System.Drawing.Size(536, 13);
            this.sepEventWindow.TabIndex = 11;
            this.sepEventWindow.TabStop = false;
            this.sepEventWindow.Text = "_Ereignisanzeige";
            // 
            // sepLogFile
            // 
            this.sepLogFile.Location = new System.Drawing.Point(3, 92);
            this.sepLogFile.Name = "sepLogFile";
            this.sepLogFile.Size = new System.Drawing.Size(536, 13);
            this.sepLogFile.TabIndex = 12;
            this.sepLogFile.TabStop = false;
            this.sepLogFile.Text = "_Logdatei";
            // 
            // Extended2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepLogFile);
            this.Controls.Add(this.sepEventWindow);
            this.Controls.Add(this.txtLogFileName);
            this.Controls.Add(this.lblLogFileName);
            this.Controls.Add(this.chkDeleteLogFileByStart);
            this.Controls.Add(this.chkWindowDeactivate);
            this.Controls.Add(this.lblLogFileSize);
            this.Controls.Add(this.cboLogFileSize);
            this.Controls.Add(this.lblWindowPosition);
            this.Controls.Add(this.chkWindowTopMost);
            this.Controls.Add(this.cboWindowPosition);
            this.Name = "Extended2";
            this.Size = new System.Drawing.Size(588, 189);
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Same data flow as Extended2, but the designer hides the window position combo, the top-most
    /// and deactivate checkboxes, their label and the event-window separator, so only the log file
    /// group is usable.
    /// </summary>
    public class Extended2WPF : MelveLor.Development.PropertyDialogBase, IPropertyDialog
    {
        #region Members
        /// <summary>
        /// Node being edited; the same null rules as in Extended2 apply.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode _client;
        #endregion

        #region Constructor, Init, Dispose and System-Objects
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cboWindowPosition;
        private System.Windows.Forms.CheckBox chkWindowTopMost;
        private System.Windows.Forms.Label lblWindowPosition;
        private System.Windows.Forms.ComboBox cboLogFileSize;
        private System.Windows.Forms.Label lblLogFileSize;
        private System.Windows.Forms.CheckBox chkWindowDeactivate;
        private System.Windows.Forms.CheckBox chkDeleteLogFileByStart;
        private System.Windows.Forms.Label lblLogFileName;
        private MelveLor.Development.EditControl.EditControl txtLogFileName;
        private MelveLor.Development.Seperator sepEventWindow;
        private MelveLor.Development.Seperator sepLogFile;

        public Extended2WPF()
        {
            // This call is required by the Windows.Forms DevelopmentTool.
            this.InitializeComponent();

            CreateEvents();
            ResizeMe();
        }

        #region Dispose
        /// <summary>
        /// Detaches the change handlers during disposal so the hidden and visible controls stop
        /// writing into the node.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Objekte löschen
                DeleteEvents();
            }
        }
        #endregion

        void CreateEvents()
        {
        }

        void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }
        #endregion

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string str in disableControls)
            {
                switch (str)
                {
                    case "Diaplay":
                        break;
                    case "File":
                        break;
                }

            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string str in InvisibleControls)
            {
                switch (str)
                {
                    case "Diaplay":
                        break;
                    case "File":
                        break;
                }

            }
        }

        #region IPropertyDialog Members
        /// <summary>
        /// Shares the "grpExtended2" text key with Extended2.
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText("grpExtended2");
            }
        }

        /// <summary>
        /// Rebinding follows the same detach, load, re-attach order as in Extended2.
        /// </summary>
        public object DataSource
        {
            set
            {
                // daten übernehmen
                this._client = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode;
                // Detaching first keeps the load below from echoing values back into the node.
                this.DeleteGridRefreshEvents();
                if (this._client != null)
                {
                    this.InitMe();

                    // Hidden controls are still filled and loaded here; because the user cannot
                    // reach them, their node values stay as loaded.
                    this.cboLogFileSize.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboLogFileSize, _client.EventLogMaxSize);
                    this.cboWindowPosition.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboWindowPosition, _client.EventViewPosition);
                    // A nonzero stored integer shows as checked, even though this checkbox is
                    // hidden on this page.
                    this.chkWindowTopMost.Checked = Convert.ToBoolean(_client.EventViewTopmost);
                    this.chkDeleteLogFileByStart.Checked = _client.EventLogClear;
                    this.txtLogFileName.Value = _client.EventLogFile;
                    this.chkWindowDeactivate.Checked = _client.EventViewDisabled;

                    // Only edits made after this point are copied into the node.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Commits the edits the handlers have already written; without a bound node it does
        /// nothing.
        /// </summary>
        public void SaveData()
        {
            // geänderte Daten holen
            if (this._client != null)
            {
                this._client.ApplyChanges();
            }
        }
        #endregion

        /// <summary>
        /// Fills both combo boxes, including the hidden window position list, so the index lookups
        /// in DataSource find their items.
        /// </summary>
        void InitMe()
        {
            EnumerationValue[] windowPositions = new EnumerationValue[] {
							new EnumerationValue((int)0, GetText("window.Position.Enum.0")),
							new EnumerationValue((int)1, GetText("window.Position.Enum.1")),
							new EnumerationValue((int)2, GetText("window.Position.Enum.2")),
							new EnumerationValue((int)3, GetText("window.Position.Enum.3")),
							new EnumerationValue((int)4, GetText("window.Position.Enum.4")),
							new EnumerationValue((int)5, GetText("window.Position.Enum.5")),
							new EnumerationValue((int)6, GetText("window.Position.Enum.6")),
							new EnumerationValue((int)7, GetText("window.Position.Enum.7")),
							new EnumerationValue((int)8, GetText("window.Position.Enum.8"))
															   };
            ComboBoxItemInt32.FillComboBoxEnums(this.cboWindowPosition, windowPositions);

            EnumerationValue[] logFileSizes = new EnumerationValue[] {
							new EnumerationValue((int)32767, GetText("logFiles.Size.Enum.0")),
							new EnumerationValue((int)131072, GetText("logFiles.Size.Enum.1")),
							new EnumerationValue((int)524288, GetText("logFiles.Size.Enum.2")),
							new EnumerationValue((int)1457664, GetText("logFiles.Size.Enum.3"))
														   };
            // Log size items match those of Extended2, so a size saved on either page is found on
            // the other.
            ComboBoxItemInt32.FillComboBoxEnums(this.cboLogFileSize, logFileSizes);
        }

        void ResizeMe()
        {
        }

        #region sonstige Funktionen
        string GetMyText(string name)
        {
            return GetText(name);
        }
        #endregion

        /// <summary>
        /// Commits the node before the Leave event reaches other subscribers.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }


        #region GridRefreshEvents
        /// <summary>
        /// Hidden controls are subscribed as well; their handlers fire only if their values change
        /// after binding.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.cboLogFileSize.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.cboWindowPosition.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.chkWindowTopMost.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkDeleteLogFileByStart.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkWindowDeactivate.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.txtLogFileName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Safe to call repeatedly or before any attach, since removing an absent delegate does
        /// nothing.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.cboLogFileSize.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.cboWindowPosition.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.chkWindowTopMost.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkDeleteLogFileByStart.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkWindowDeactivate.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.txtLogFileName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Writes the log file name into the node on every value change of txtLogFileName.
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl editControl = sender as MelveLor.Development.EditControl.EditControl;
            if (editControl != null)
            {
                if (this.txtLogFileName == editControl)
                {
                    _client.EventLogFile = CGlobal.GetStringValue(editControl.Value);
                }

            }
        }

        /// <summary>
        /// Stores the selected item's integer, not its index, in the matching node property.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            if (cbo != null)
            {
                if (this.cboLogFileSize == cbo)
                    this._client.EventLogMaxSize = ComboBoxItemInt32.GetComboBoxValue(cbo);
                else if (this.cboWindowPosition == cbo)
                    this._client.EventViewPosition = ComboBoxItemInt32.GetComboBoxValue(cbo);
            }
        }

        /// <summary>
        /// Only chkDeleteLogFileByStart is visible on this page; the other two branches still map
        /// their boxes to the node.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkWindowTopMost)
                {
                    // The top-most flag stays an integer: checked stores 1, unchecked stores 0.
                    this._client.EventViewTopmost = chk.Checked ? 1 : 0;
                }
                else if (chk == this.chkWindowDeactivate)
                {
                    this._client.EventViewDisabled = chk.Checked;
                }
                else if (chk == this.chkDeleteLogFileByStart)
                {
                    this._client.EventLogClear = chk.Checked;
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the components first, then detaches the handlers through DisposeObjects,
            // then disposes the base.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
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
            this.cboWindowPosition = new System.Windows.Forms.ComboBox();
            this.chkWindowTopMost = new System.Windows.Forms.CheckBox();
            this.lblWindowPosition = new System.Windows.Forms.Label();
            this.cboLogFileSize = new System.Windows.Forms.ComboBox();
            this.lblLogFileSize = new System.Windows.Forms.Label();
            this.chkWindowDeactivate = new System.Windows.Forms.CheckBox();
            this.chkDeleteLogFileByStart = new System.Windows.Forms.CheckBox();
            this.lblLogFileName = new System.Windows.Forms.Label();
            this.txtLogFileName = new MelveLor.Development.EditControl.EditControl();
            this.sepEventWindow = new MelveLor.Development.Seperator();
            this.sepLogFile = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboWindowPosition
            // 
            this.cboWindowPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWindowPosition.FormattingEnabled = true;
            this.cboWindowPosition.Location = new System.Drawing.Point(185, 109);
            this.cboWindowPosition.Name = "cboWindowPosition";
            this.cboWindowPosition.Size = new System.Drawing.Size(230, 21);
            this.cboWindowPosition.TabIndex = 2;
            this.cboWindowPosition.Visible = false;
            // 
            // chkWindowTopMost
            // 
            this.chkWindowTopMost.Location = new System.Drawing.Point(185, 135);
            this.chkWindowTopMost.Name = "chkWindowTopMost";
            this.chkWindowTopMost.Size = new System.Drawing.Size(230, 18);
            this.chkWindowTopMost.TabIndex = 3;
            this.chkWindowTopMost.Text = "Immer im Vordergrund";
            this.chkWindowTopMost.UseVisualStyleBackColor = true;
            this.chkWindowTopMost.Visible = false;
            // 
            // lblWindowPosition
            // 
            this.lblWindowPosition.Location = new System.Drawing.Point(-13, 108);
            this.lblWindowPosition.Name = "lblWindowPosition";
            this.lblWindowPosition.Size = new System.Drawing.Size(195, 21);
            this.lblWindowPosition.TabIndex = 4;
            this.lblWindowPosition.Text = "_Fensterposition";
            this.lblWindowPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblWindowPosition.Visible = false;
            // 
            // cboLogFileSize
            // 
            this.cboLogFileSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLogFileSize.FormattingEnabled = true;
            this.cboLogFileSize.Location = new System.Drawing.Point(185, 18);
            this.cboLogFileSize.Name = "cboLogFileSize";
            this.cboLogFileSize.Size = new System.Drawing.Size(230, 21);
            this.cboLogFileSize.TabIndex = 5;
            // 
            // lblLogFileSize
            // 
            this.lblLogFileSize.Location = new System.Drawing.Point(-13, 18);
            this.lblLogFileSize.Name = "lblLogFileSize";
            this.lblLogFileSize.Size = new System.Drawing.Size(195, 21);
            this.lblLogFileSize.TabIndex = 6;
            this.lblLogFileSize.Text = "_Größe";
            this.lblLogFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkWindowDeactivate
            // 
            this.chkWindowDeactivate.Location = new System.Drawing.Point(185, 155);
            this.chkWindowDeactivate.Name = "chkWindowDeactivate";
            this.chkWindowDeactivate.Size = new System.Drawing.Size(230, 18);
            this.chkWindowDeactivate.TabIndex = 7;
            this.chkWindowDeactivate.Text = "_Deaktivieren";
            this.chkWindowDeactivate.UseVisualStyleBackColor = true;
            this.chkWindowDeactivate.Visible = false;
            // 
            // chkDeleteLogFileByStart
            // 
            this.chkDeleteLogFileByStart.Location = new System.Drawing.Point(185, 71);
            this.chkDeleteLogFileByStart.Name = "chkDeleteLogFileByStart";
            this.chkDeleteLogFileByStart.Size = new System.Drawing.Size(230, 18);
            this.chkDeleteLogFileByStart.TabIndex = 8;
            this.chkDeleteLogFileByStart.Text = "_Beim Start löschen";
            this.chkDeleteLogFileByStart.UseVisualStyleBackColor = true;
            // 
            // lblLogFileName
            // 
            this.lblLogFileName.Location = new System.Drawing.Point(-13, 43);
            this.lblLogFileName.Name = "lblLogFileName";
            this.lblLogFileName.Size = new System.Drawing.Size(195, 21);
            this.lblLogFileName.TabIndex = 9;
            this.lblLogFileName.Text = "_Name";
            this.lblLogFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.LimitMax = 255D;
            this.txtLogFileName.Location = new System.Drawing.Point(185, 45);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(230, 20);
            this.txtLogFileName.TabIndex = 10;
            this.txtLogFileName.Text = "txtLogFileName";
            // 
            // sepEventWindow
            // 
            this.sepEventWindow.Location = new System.Drawing.Point(3, 95);
            this.sepEventWindow.Name = "sepEventWindow";
            this.sepEventWindow.Size = new System.Drawing.Size(536, 13);
            this.sepEventWindow.TabIndex = 11;
            this.sepEventWindow.TabStop = false;
            this.sepEventWindow.Text = "_Ereignisanzeige";
            this.sepEventWindow.Visible = false;
            // 
            // sepLogFile
            // 
            this.sepLogFile.Location = new System.Drawing.Point(3, 4);
            this.sepLogFile.Name = "sepLogFile";
            this.sepLogFile.Size = new System.Drawing.Size(536, 13);
            this.sepLogFile.TabIndex = 12;
            this.sepLogFile.TabStop = false;
            this.sepLogFile.Text = "_Logdatei";
            // 
            // Extended2WPF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepLogFile);
            this.Controls.Add(this.sepEventWindow);
            this.Controls.Add(this.txtLogFileName);
            this.Controls.Add(this.lblLogFileName);
            this.Controls.Add(this.chkDeleteLogFileByStart);
            this.Controls.Add(this.chkWindowDeactivate);
            this.Controls.Add(this.lblLogFileSize);
            this.Controls.Add(this.cboLogFileSize);
            this.Controls.Add(this.lblWindowPosition);
            this.Controls.Add(this.chkWindowTopMost);
            this.Controls.Add(this.cboWindowPosition);
            this.Name = "Extended2WPF";
            this.Size = new System.Drawing.Size(588, 189);
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
