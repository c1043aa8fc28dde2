/*
 * Edits one supervision row object on a property page. Setting DataSource copies the row's fields
 * into the editors, and the change handlers then write each edit straight back into the row.
 * SaveData commits those changes through ApplyChanges and runs whenever focus leaves the control.
 * The change handlers are detached while fields are loaded, so filling the editors never writes
 * back into the row. The watch and output buttons open an item selection dialog; each button's Tag
 * names the edit control that receives the chosen item.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using EditControl = MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Supervision.Items
{
    /// <summary>
    /// dialog to datafield "Supervision" definitions 
    /// </summary>
    public class Common :  PropertyDialogBase, IPropertyDialog
    {

        #region private members

        /// <summary>
        /// Row being edited, or null until DataSource receives a SupervisionDataRowObject. The
        /// change handlers use it without a null check, which holds only because they are attached
        /// just when this is non-null.
        /// </summary>
        SupervisionDataRowObject _supervision = null;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// init dialog
        /// </summary>
        public Common()
        {
            // Must run first: CreateEvents and InitTagProperties both reach the designer-created
            // buttons and edit controls.
            InitializeComponent();

            // events für Eingabeobjekte
            CreateEvents();
            #region setup control layout/control definitions
            // welche Buttons wo verwenden
            InitTagProperties();
            #endregion

        }

        void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // buttonevents
                DeleteEvents();
            }
        }

        /// <summary>
        /// registriere Ereignisse der Steuerelemente
        /// Buttons, die Dialoge aufrufen
        /// </summary>
        void CreateEvents()
        {
            // The output button is wired to SelectIntegerItem and the watch button to
            // SelectNumericItem; each handler finds its target field through the button's Tag.
            btnOutputItem.Click += new EventHandler(SelectIntegerItem);
            btnWatchItem.Click += new EventHandler(SelectNumericItem);
         }

        /// <summary>
        /// lösche Ereignisse der Steuerelemente
        /// Buttons, die Dialoge aufrufen
        /// </summary>
        void DeleteEvents()
        {
            btnOutputItem.Click -= new EventHandler(SelectIntegerItem);
            btnWatchItem.Click -= new EventHandler(SelectNumericItem);

            // Also detaches the change and KeyUp handlers, so no edit control still points back
            // into this instance.
            DeleteGridRefreshEvents();
        }
        #endregion
        #region properties
        /// <summary>
        /// receive dialog caption from parent, for using as tabpage title
        /// </summary>
        public string Caption
        {
            // Returns the translated text for the key "grpStandard", looked up through GetText.
            get { return GetMyText("grpStandard"); }
        }

        /// <summary>
        /// set datasource for user control
        /// </summary>
        public object DataSource
        {
            set
            {
                // Any other type, or null, leaves _supervision null; the handlers then stay
                // detached and the editors keep their earlier values.
                _supervision = value as SupervisionDataRowObject;
                // Ereignisse solange abschalten
                DeleteGridRefreshEvents();
                if (_supervision != null)
                {
                    txtName.Value = CGlobal.GetStringValue(_supervision.Name);
                    txtWatchItem.Value = CGlobal.GetStringValue(_supervision.DefSupervise);
                    txtOutputItem.Value = CGlobal.GetStringValue(_supervision.VarSet);
                    // Copied directly without CGlobal conversion, unlike the string fields; the
                    // editor caps this value at 31.
                    numOutputItemBitNr.Value = _supervision.VarSetBitNo;
                    txtComment.Value = CGlobal.GetStringValue(_supervision.Comment);
                    chkEnabled.Checked = _supervision.Enabled;

                    // Ereignisse wieder aktivieren
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// save out data
        /// </summary>
        public void SaveData()
        {
            if (_supervision != null)
            {
                // Does nothing while no row is set, so leaving an empty page is harmless.
                _supervision.ApplyChanges();
            }
        }
        #endregion 

        #region methods

        /// <summary>
        /// Steuerelement deaktivieren
        /// </summary>
        /// <param name="disableControls"></param>
        internal void SetControlsDisabled(String[] disableControls)
        {
            // Names are matched exactly and case-sensitively. Unknown names are skipped, and
            // nothing here turns a control back on.
            foreach (String control in disableControls)
            {
                switch (control)
                {
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "WatchItem":
                        txtWatchItem.Enabled = false;
                        break;
                    case "Enabled":
                        chkEnabled.Enabled = false;
                        break;
                    case "Name":
                        txtName.Enabled = false;
                        break;
                    case "OutputItem":
                        txtOutputItem.Enabled = false;
                        break;
                    case "OutputItemBitNr":
                        numOutputItemBitNr.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Steuerelement ausblenden
        /// </summary>
        /// <param name="InvisibleControls"></param>
        internal void SetControlsInvisible(String[] InvisibleControls)
        {
             // Each recognised key hides one control and anything else is ignored. The checkbox is
             // hidden through the key "Visible", not "Enabled".
             foreach (String control in InvisibleControls)
            {
                switch (control)
                {
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "WatchItem":
                        txtWatchItem.Visible = false;
                        break;
                    case "Visible":
                        chkEnabled.Visible = false;
                        break;
                    case "Name":
                        txtName.Visible = false;
                        break;
                    case "OutputItem":
                        txtOutputItem.Visible = false;
                        break;
                    case "OutputItemBitNr":
                        numOutputItemBitNr.Visible = false;
                        break;
                }
            }
       }
        /// <summary>
        /// save out data
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            // Commits before the base handler runs, so edits made on this page reach the row
            // whenever focus moves elsewhere.
            SaveData();
            base.OnLeave(e);
        }
        /// <summary>
        /// assign necessary objects to button tag properties
        ///	reading properties from tag as <see cref="T:InfoPropertyDialogBase"/>
        /// </summary>
        void InitTagProperties()
        {
            btnOutputItem.Tag = txtOutputItem;
            btnWatchItem.Tag = txtWatchItem;
        }


        void InitMe()
        {
        }

        /// <summary>
        /// Funktion zum Anzeigen en des übertragenen Spaltennamens nach uebersetzten Dialogtexten
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// Wert für ganze Zahlen holen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectIntegerItem(Object sender, EventArgs e)
        {
            // A sender that is not a Button fails this cast, so the handler is meant only for the
            // Click events wired in CreateEvents.
            Button btn = (Button)sender;

            if (btn != null && (btn.Tag != null))
            {

                // At this point Tag holds the EditControl placed there by InitTagProperties.
                EditControl.EditControl txtCtrl = (EditControl.EditControl)btn.Tag;
                ItemSelectionDialogSettings settings;

                // Both picker handlers need a row to be set; with no DataSource, sup is null and
                // no selection dialog is opened.
                SupervisionDataRowObject sup = (SupervisionDataRowObject)_supervision;
                if (sup == null)
                {
                    return;
                }

                // The picker is filtered by the row's project type, system type and node type,
                // with every provider allowed. The last argument passes the per-button clipboard
                // name from GetClipboardName.
                settings =
                  ItemSelectionDialogFilter.GetFilter(sup.Project.ProjectInfo.ProjectType,
                       ItemSelectionDialogFilter.ProviderType.All,
                       sup.SystemType,
                       sup.NodeType,
                       true,
                      GetClipboardName(btn));

                // Seeds the dialog with the field's current text so the picker can start from the
                // current value.
                settings.Item = (String)txtCtrl.Value;
                settings = CommonDialogs.SelectItem(sup.Project.Communicator, settings);
                // A null result leaves the field unchanged. Otherwise setting Value raises
                // ValueChanged, and TextBoxChanged copies the chosen item into the row.
                if (settings != null)
                {
                    txtCtrl.Value = settings.Item;
                }
            }
        }

        /// <summary>
        /// Wert für reelle Zahlen holen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectNumericItem(Object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            if (btn != null && (btn.Tag != null))
            {
                // Same flow as SelectIntegerItem, applied to the watch field through the watch
                // button's Tag.
                EditControl.EditControl txtCtrl = (EditControl.EditControl)btn.Tag;
                ItemSelectionDialogSettings settings;

                SupervisionDataRowObject sup = (SupervisionDataRowObject)_supervision;
                if (sup == null)
                {
                    return;
                }

                settings =
                  ItemSelectionDialogFilter.GetFilter(sup.Project.ProjectInfo.ProjectType,
                    ItemSelectionDialogFilter.ProviderType.All,
                    sup.SystemType,
                    sup.NodeType,
                    true,
                      GetClipboardName(btn));

                settings.Item = (String)txtCtrl.Value;
                settings = CommonDialogs.SelectItem(sup.Project.Communicator, settings);
                if (settings != null)
                {
                    txtCtrl.Value = settings.Item;
                }
            }
        }

        /// <summary>
        /// Liefert den Clipboard Namen in Abhängigkeit vom aufrufenden Button
        /// </summary>
        /// <param name="btn"></param>
        /// <returns></returns>
        private String GetClipboardName(Button btn)
        {
            String name = "";

            // Example: btnWatchItem gives "ItemSupervision" and btnOutputItem gives "ItemOutput".
            // Any other button falls through both tests and returns the empty string.
            if (btn == btnWatchItem)
            {
                name = "ItemSupervision";
            }
            if (btn == btnOutputItem)
            {
                name = "ItemOutput";
            }
            return name;
        }
        #endregion

        #region eventhändling

        /// <summary>
        /// registriere Ereignisse der Steuerelemente
        /// für Aktionen, die Tabelle aktualisieren
        /// </summary>
        void CreateGridRefreshEvents()
        {
            chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
            // The bit-number editor is an EditControl, not a NumericUpDown, so it shares
            // TextBoxChanged with the text fields.
            numOutputItemBitNr.ValueChanged += new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtName.ValueChanged += new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtOutputItem.ValueChanged += new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtWatchItem.ValueChanged += new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtComment.ValueChanged += new EditControl.ValueChangedEventHandler(TextBoxChanged);

            // bei direkter Eingabe KeyUp
            txtOutputItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
            txtWatchItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
        }
        /// <summary>
        /// lösche Ereignisse der Steuerelemente
        /// für Aktionen, die Tabelle aktualisieren
        /// </summary>
        void DeleteGridRefreshEvents()
        {
            // Mirrors CreateGridRefreshEvents handler for handler; any handler added there must
            // also be removed here.
            chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
            numOutputItemBitNr.ValueChanged -= new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtName.ValueChanged -= new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtOutputItem.ValueChanged -= new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtWatchItem.ValueChanged -= new EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtComment.ValueChanged -= new EditControl.ValueChangedEventHandler(TextBoxChanged);

            // bei direkter Eingabe KeyUp
            txtOutputItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
            txtWatchItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
        }

        /// <summary>
        /// takes values from editcontrol fields
        /// looks for which button send it
        /// and what kind of edit control being passed.
        /// -now assigns value to where belongs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TextBoxChanged(Object sender, EditControl.ValueChangedEventArgs e)
        {
            EditControl.EditControl txtCtrl = sender as EditControl.EditControl;
            if (txtCtrl != null)
            {
                // Dispatches on the sender's identity, so each field writes only its own column of
                // the row.
                if (txtCtrl == txtName)
                {

                    try
                    {
                        // The new name is checked against the row's table first. A rejected name
                        // restores e.PreviousValue, so the row never holds it.
                        if (Global.IsInputAllowed("Name", _supervision.Table, txtCtrl.Value, true))
                        {
                            _supervision.Name = (String)txtCtrl.Value;

                        }
                        else
                        {
                            // falsche Eingabe, soll rücksetzen
                            txtCtrl.Value = (String)e.PreviousValue;
                        }

                    }
                    catch (ConstraintException)
                    {
                        // Raised when assigning Name breaks a table constraint; the user is shown
                        // a "definition exists" message and the field is restored to its previous
                        // value.
                        MessageBox.Show(GTH.MessageDefinitionExists((String)txtCtrl.Value), GTH.MessageDefinitionExistsCaption);
                        txtCtrl.Value = (String)e.PreviousValue;

                    }
                }
                else if (txtCtrl == txtWatchItem)
                {
                    _supervision.DefSupervise = (String)txtCtrl.Value;
                }
                else if (txtCtrl == txtComment)
                {
                    _supervision.Comment = (String)txtCtrl.Value;
                }

                else if (txtCtrl == txtOutputItem)
                {
                    _supervision.VarSet = (String)txtCtrl.Value;
                }

                else if (txtCtrl == numOutputItemBitNr)
                {
                    // Converted with a fallback of 0, so input that is empty or not numeric stores
                    // bit 0.
                    _supervision.VarSetBitNo = CGlobal.GetNumericValue(txtCtrl.Value, 0);
                }
            }
        }

        /// <summary>
        /// the checkbox has been changed, update datarow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CheckBoxChanged(Object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkEnabled)
                {
                    // Only chkEnabled is handled; any other checkbox wired here would be ignored.
                    _supervision.Enabled = chk.Checked;
                }
            }
        }

        /// <summary>
        /// Sprung zu Variable über KeyUp Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Forwards the key event together with the current row; the key handling itself
            // happens inside GoToVariable.
            Global.GoToVariable(sender, e, _supervision);
        }
        #endregion

        #region general to do with visual studio
        /// <summary>
        /// singal that dialog closed, clean things up
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases only designer components. The control event handlers are removed separately
            // by DeleteEvents.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.numOutputItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.lblWatchItem = new System.Windows.Forms.Label();
            this.btnWatchItem = new System.Windows.Forms.Button();
            this.txtWatchItem = new MelveLor.Development.EditControl.EditControl();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblOutputItem = new System.Windows.Forms.Label();
            this.btnOutputItem = new System.Windows.Forms.Button();
            this.lblOutputItemBitNr = new System.Windows.Forms.Label();
            this.txtOutputItem = new MelveLor.Development.EditControl.EditControl();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numOutputItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWatchItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numOutputItemBitNr
            // 
            this.numOutputItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numOutputItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numOutputItemBitNr.LimitMax = 31D;
            this.numOutputItemBitNr.Location = new System.Drawing.Point(473, 70);
            this.numOutputItemBitNr.Name = "numOutputItemBitNr";
            this.numOutputItemBitNr.Size = new System.Drawing.Size(31, 20);
            this.numOutputItemBitNr.TabIndex = 9;
            this.numOutputItemBitNr.Text = "numOutputItemBitNr";
            // 
            // lblWatchItem
            // 
            this.lblWatchItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWatchItem.Location = new System.Drawing.Point(1, 27);
            this.lblWatchItem.Name = "lblWatchItem";
            this.lblWatchItem.Size = new System.Drawing.Size(122, 16);
            this.lblWatchItem.TabIndex = 2;
            this.lblWatchItem.Text = "_Überwachungsvariable";
            this.lblWatchItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnWatchItem
            // 
            this.btnWatchItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnWatchItem.Location = new System.Drawing.Point(506, 24);
            this.btnWatchItem.Name = "btnWatchItem";
            this.btnWatchItem.Size = new System.Drawing.Size(22, 21);
            this.btnWatchItem.TabIndex = 4;
            this.btnWatchItem.Tag = "NO";
            // 
            // txtWatchItem
            // 
            this.txtWatchItem.LimitMax = 255D;
            this.txtWatchItem.Location = new System.Drawing.Point(124, 25);
            this.txtWatchItem.Name = "txtWatchItem";
            this.txtWatchItem.Size = new System.Drawing.Size(380, 20);
            this.txtWatchItem.TabIndex = 3;
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(124, 95);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(380, 20);
            this.txtComment.TabIndex = 11;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 96);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(122, 16);
            this.lblComment.TabIndex = 10;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(125, 120);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 12;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // lblOutputItem
            // 
            this.lblOutputItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOutputItem.Location = new System.Drawing.Point(1, 50);
            this.lblOutputItem.Name = "lblOutputItem";
            this.lblOutputItem.Size = new System.Drawing.Size(122, 16);
            this.lblOutputItem.TabIndex = 5;
            this.lblOutputItem.Text = "_Ausgangsvariable";
            this.lblOutputItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOutputItem
            // 
            this.btnOutputItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnOutputItem.Location = new System.Drawing.Point(506, 49);
            this.btnOutputItem.Name = "btnOutputItem";
            this.btnOutputItem.Size = new System.Drawing.Size(22, 21);
            this.btnOutputItem.TabIndex = 7;
            this.btnOutputItem.Tag = "NO";
            // 
            // lblOutputItemBitNr
            // 
            this.lblOutputItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOutputItemBitNr.Location = new System.Drawing.Point(356, 71);
            this.lblOutputItemBitNr.Name = "lblOutputItemBitNr";
            this.lblOutputItemBitNr.Size = new System.Drawing.Size(116, 16);
            this.lblOutputItemBitNr.TabIndex = 8;
            this.lblOutputItemBitNr.Text = "_Bit Nummer";
            this.lblOutputItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOutputItem
            // 
            this.txtOutputItem.LimitMax = 255D;
            this.txtOutputItem.Location = new System.Drawing.Point(124, 50);
            this.txtOutputItem.Name = "txtOutputItem";
            this.txtOutputItem.Size = new System.Drawing.Size(380, 20);
            this.txtOutputItem.TabIndex = 6;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(124, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(380, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(122, 17);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numOutputItemBitNr);
            this.Controls.Add(this.lblWatchItem);
            this.Controls.Add(this.btnWatchItem);
            this.Controls.Add(this.txtWatchItem);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.lblOutputItem);
            this.Controls.Add(this.btnOutputItem);
            this.Controls.Add(this.lblOutputItemBitNr);
            this.Controls.Add(this.txtOutputItem);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(529, 136);
            ((System.ComponentModel.ISupportInitialize)(this.numOutputItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWatchItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        // --------- Variable Declaration ---------

        private System.ComponentModel.IContainer components = null;
        private MelveLor.Development.EditControl.EditControl txtOutputItem;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        /// <summary>
        /// Configured in InitializeComponent as an integer EditControl with limit checking and an
        /// upper limit of 31.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numOutputItemBitNr;
        private MelveLor.Development.EditControl.EditControl txtWatchItem;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.Label lblWatchItem;
        private System.Windows.Forms.Button btnWatchItem;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Label lblOutputItem;
        private System.Windows.Forms.Button btnOutputItem;
        private System.Windows.Forms.Label lblOutputItemBitNr;
        #endregion general to do with visual studio

    }
}
