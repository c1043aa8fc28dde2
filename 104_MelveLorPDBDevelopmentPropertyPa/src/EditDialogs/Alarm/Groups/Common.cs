/*
 * Edits one alarm group node in a WinForms property page: its name, localized text with attached
 * parameter names, comment, enabled flag and icon. Setting DataSource binds the node, fills the
 * controls, applies the icon restriction and only then attaches the change handlers, so that each
 * later edit is written straight into the node. SaveData, which also runs when focus leaves the
 * page, calls ApplyChanges on the node. The two icon buttons find their picture box through their
 * Tag. The constructor must run InitializeComponent, CreateEvents and InitTagProperties in that
 * order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.SubControls;


using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


using MelveLor.Development.Restriction;
using MelveLor.Development.Helper;
using MelveLor.Development.RestrictionTexts;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups
{
    /// <summary>
    /// Das UserControl für die Alarmgruppen.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Das Alarmgruppen-Objekt.
        /// </summary>
        private AlarmGroupNode _alarmGroupNode;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These controls are created in InitializeComponent, so no method may touch them before
        /// the constructor has run it.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtName;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Button btnSymbolSearch;
        private System.Windows.Forms.Button btnDeleteSymbol;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.PictureBox picSymbol;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Label lblName;
        
        /// <summary>
        /// constructor
        /// </summary>
        public Common()
        {
            // InitializeComponent must come first, because the next two calls dereference the
            // controls. InitTagProperties must come after it, because the designer sets each
            // button Tag to the string "NO" and InitTagProperties replaces that with the target
            // control.
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
        }

        /// <summary>
        /// die Eventsverknüpfungen werden freigegeben
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeObjects(bool disposing)
        {
            // When disposing, this detaches both the button handlers and the value-change
            // handlers.
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// die Eventsverknüpfung wird hergestellt
        /// </summary>
        private void CreateEvents()
        {
            // The button handlers stay attached for the life of the control. The value-change
            // handlers are different: they are detached and reattached on every bind.
            this.btnSymbolSearch.Click += new EventHandler(this.btnSymbolSearch_Click);
            this.btnDeleteSymbol.Click += new EventHandler(this.btnDeleteSymbol_Click);
            btnText.Click += new EventHandler(SelectText);
        }

        /// <summary>
        /// diee Eventsverknüpfung wird geloescht
        /// </summary>
        private void DeleteEvents()
        {
            // Removing a freshly created delegate works because delegates compare equal when they
            // have the same target and method.
            this.btnSymbolSearch.Click -= new EventHandler(this.btnSymbolSearch_Click);
            this.btnDeleteSymbol.Click -= new EventHandler(this.btnDeleteSymbol_Click);
            btnText.Click -= new EventHandler(SelectText);
            // Events für die die CellValueChanged sind in einer eigenen Methode.
            DeleteGridRefreshEvents();
        }


        #region RestrictionsParamValue Methoden

        /// <summary>
        /// Funktion zum ausgrauen der Controls
        /// </summary>
        /// <returns></returns>
        internal void SetControlsDisabled(string[] disableControls)
        {
            //gegebenen Controls setzen enabled auf false
            foreach (string useControl in disableControls)
            {
                // Names are matched exactly, and unknown names are ignored. For example,
                // {"Name","Symbol"} disables txtName and picSymbol only. The symbol search and
                // delete buttons and the labels are not affected here.
                switch (useControl)
                {
                    case "Name":
                        txtName.Enabled = false;
                        break;

                    case "Text":
                        txtText.Enabled = false;
                        break;

                    case "Comment":
                        txtComment.Enabled = false;
                        break;

                    case "Symbol":
                        picSymbol.Enabled = false;
                        break;

                    case "Enabled":
                        chkEnabled.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Funktion zum ausblenden der Controls
        /// </summary>
        /// <returns></returns>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            //gegebenen Controls setzen visible auf false
            foreach (string invisible in InvisibleControls)
            {
                // Uses the same name set as SetControlsDisabled, but hides the controls instead of
                // disabling them. Labels and buttons stay visible.
                switch (invisible)
                {
                    case "Name":
                        txtName.Visible = false;
                        break;

                    case "Text":
                        txtText.Visible = false;
                        break;

                    case "Comment":
                        txtComment.Visible = false;
                        break;

                    case "Symbol":
                        picSymbol.Visible = false;
                        break;

                    case "Enabled":
                        chkEnabled.Visible = false;
                        break;
                }
            }
        } 

        #endregion

        #region IPropertyDialog Member

        /// <summary>
        /// der Caption der Reiterkarte
        /// </summary>
        public string Caption
        {
            // The tab caption is the text that GetText returns for the key "grpStandard".
            get { return GetMyText("grpStandard"); }
        }

        /// <summary>
        /// das DataSource Objekt
        /// </summary>
        public object DataSource
        {
            set
            {
                // Only an AlarmGroupNode binds the page; any other value leaves _alarmGroupNode
                // null and the controls keep what they showed before; the handlers below are
                // detached, as they would dereference null.
                _alarmGroupNode = value as AlarmGroupNode;
                // Detaching here means the value assignments below raise no TextBoxChanged or
                // CheckBoxChanged. Otherwise filling the controls would write back into the node
                // and run the name checks. Removing handlers that were never attached has no
                // effect.
                DeleteGridRefreshEvents();
                if (_alarmGroupNode != null)
                {
                    InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(_alarmGroupNode.Name);
                    this.txtText.Value = CGlobal.GetStringValue(_alarmGroupNode.LocalizedText);
                    // The parameter names travel with the text, so the text control receives both.
                    this.txtText.ParamNames = CGlobal.GetStringValue(_alarmGroupNode.ParamNames);
                    this.txtComment.Value = CGlobal.GetStringValue(_alarmGroupNode.Comment);

                    chkEnabled.Checked = _alarmGroupNode.Enabled;
                    // The stored icon bytes are turned into the image shown in picSymbol.
                    this.SetAcknowledgeImage(picSymbol, _alarmGroupNode.Icon);

                    //Restrictions holen und entsprechend setzen.
                    RestrictionSetParameter();

                    // Events für die die CellValueChanged sind in einer eigenen Methode.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Daten in die Funktion zurück speichern
        /// </summary>
        public void SaveData()
        {
            // Does nothing when no node is bound. Field edits have already been written into the
            // node by the handlers, so ApplyChanges is the only step left.
            if (_alarmGroupNode != null)
            {
                _alarmGroupNode.ApplyChanges();
            }
        }
        #endregion

        /// <summary>
        /// die Tagproperties der Controls werden mit ihren suggestiven Eigenschaften besetzt
        /// </summary>
        private void InitTagProperties()
        {
            // Text-Text
            btnText.Tag = this.txtText;
            // Startbild-Symbol
            this.btnSymbolSearch.Tag = this.picSymbol;
            // Startbild-Löschen
            this.btnDeleteSymbol.Tag = this.picSymbol;

        }

        /// <summary>
        /// Init Dialogbox
        /// </summary>
        private void InitMe()
        {
        }


        /// <summary>
        /// This is a thin wrapper that forwards the key to the inherited GetText.
        /// </summary>
        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// holt Bitmap Image vom picturebox oder vom DefaultImage
        /// </summary>
        /// <param name="pic">DietureBox</param>
        /// <param name="defaultimage"> DefaultImage</param>
        /// <returns></returns>
        private Bitmap GetBitmapImage(PictureBox pic, Image defaultimage)
        {
            // The picture box image takes priority, then the default image, and null is returned
            // when neither is set. The casts throw InvalidCastException if the image is not a
            // Bitmap.
            if (pic.Image != null)
            {
                return (Bitmap)pic.Image;
            }
            else if (defaultimage != null)
            {
                return (Bitmap)defaultimage;
            }
            else
                return null;
        }



        /// <summary>
        /// setzt Symbol von picturebox
        /// </summary>
        /// <param name="pic">DietureBox</param>
        /// <param name="byteArray">ImageByte[]</param>
        private void SetAcknowledgeImage(PictureBox pic, byte[] byteArray)
        {
            // A null picture box is ignored. The byte array is passed on unchanged, so a null
            // array is handed to GetImageFromByteArray as well.
            if (pic != null )
            {
                
                pic.Image = CEditDialogs.GetImageFromByteArray(byteArray);

            }
        }



        /// <summary>
        /// Daten für Symbol werden im Node gespeichert
        /// </summary>
        /// <param name="picturebox">PictureBox</param>
        /// <param name="byteArray">Symbol Filebytes oder null</param>
        private void SymbolHasChanged(PictureBox picturebox, byte[] byteArray)
        {
            // Only picSymbol maps to the node's Icon, and any other picture box is ignored.
            // Passing null stores no icon. This needs a bound node.
            if (picturebox == picSymbol)
            {
                _alarmGroupNode.Icon = byteArray;
            }
        }

        /// <summary>
        /// Event für SymbolSearchbutton
        /// </summary>
        /// <param name="sender">btnSymbolSearch</param>
        /// <param name="e">EventArg</param>
        private void btnSymbolSearch_Click(object sender, EventArgs e)
        {
            // When the dialog returns null, neither the picture nor the node is changed.
            byte[] imageByteArray = CEditDialogs.ShowFileToByteArrayDialog();

            if (imageByteArray != null)
            {
                Button btn = sender as Button;
                // The Tag is the picture box that InitTagProperties assigned. The cast to
                // PictureBox depends on that, because the designer's "NO" string would not cast.
                if (btn != null && btn.Tag != null)
                {
                    PictureBox mypic = (PictureBox)btn.Tag;
                    mypic.Image = CEditDialogs.GetImageFromByteArray(imageByteArray);
                    SymbolHasChanged(mypic, imageByteArray);
                }
            }
        }

        /// <summary>
        /// Event für EsymbolDeletebutton
        /// </summary>
        /// <param name="sender">btnDeleteSymbol</param>
        /// <param name="e">EventArg</param>
        private void btnDeleteSymbol_Click(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null & btn.Tag != null)
            {
                // Clears both the shown image and the picture box Tag, then records a null icon in
                // the node.
                PictureBox mypic = (PictureBox)btn.Tag;
                mypic.Image = null;
                mypic.Tag = null;
                SymbolHasChanged(mypic, null);
            }

        }

        /// <summary>
        /// Event für den Textauswahlbutton
        /// </summary>
        /// <param name="sender">btnText</param>
        /// <param name="e">EventArg</param>
        private void SelectText(object sender, EventArgs e)
        {
            // Opens the text selection with the project's communicator and the node's current
            // parameter names. A null result leaves both the text and the parameters as they were.
            Global.SelectTextResult selectResult = Global.SelectText((Button)sender, _alarmGroupNode.Project.Communicator, _alarmGroupNode.ParamNames);
            if (selectResult != null)
            {
                txtText.Value = selectResult.Text;
                // The parameter infos are written directly into the node; only the text goes
                // through txtText.
                _alarmGroupNode.ParamNames = selectResult.TextAttachedParameterInfos;
            }
        }

        /// <summary>
        /// Nachtrlger der Leave ueberschreibt, steuert die Speicherung der Controls-Daten
        /// </summary>
        /// <param name="e">an durchzureichende Argumente</param>
        protected override void OnLeave(EventArgs e)
        {
            // Pending data is committed before the base class raises the Leave event.
            SaveData();
            base.OnLeave(e);
        }

        #region Events die CellValueChanged sind

        /// <summary>
        /// die Eventsverknüpfung wird hergestellt
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            // All three edit controls share TextBoxChanged, which tells them apart by sender.
            // These handlers are attached only after a node is bound and filled.
            this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            this.txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
                        
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

            // A key release in the text field is forwarded to GoToText, together with the node.
            this.txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtText_KeyUp);
        }



        /// <summary>
        /// die Eventsverknüpfung wird geloescht
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            // This mirrors CreateGridRefreshEvents one for one. Keep both lists in step whenever a
            // handler is added, or a stale handler will survive a rebind.
            this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);


            this.txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            this.chkEnabled.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

            this.txtText.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtText_KeyUp);
        }


        /// <summary>
        /// Checkboeingaben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            // Only chkEnabled writes to the node; any other sender is ignored.
            CheckBox myCtrl = sender as CheckBox;


            if (myCtrl != null)
            {
                if (myCtrl == chkEnabled)
                {
                    _alarmGroupNode.Enabled = myCtrl.Checked;
                }
            }


        }


        /// <summary>
        /// Texteingabe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // Dispatches by sender. Name and Text are validated before they are written; Comment
            // is stored without a check.
            EditControl myCtrl = sender as EditControl;
            if (myCtrl != null)
            {
                if (myCtrl == txtName)
                {
                    try
                    {
                        // The name is checked against the node's Table. When it is rejected, the
                        // control is reset to PreviousValue from the event args and the node keeps
                        // its old name.
                        if (Global.IsInputAllowed("Name", _alarmGroupNode.Table, myCtrl.Value, true) == true)
                        {
                            _alarmGroupNode.Name = (string)myCtrl.Value;
                        }
                        else
                        {
                            myCtrl.Value = (string)(object)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        // A ConstraintException raised while the name is assigned is shown to the
                        // user with the name that was tried, and the control is then reset to the
                        // previous value.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)((EditControl)sender).Value), GTH.MessageDefinitionExistsCaption);
                        ((EditControl)sender).Value = (string)(object)e.PreviousValue;
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    if (myCtrl == txtText)
                    {
                        // Text uses the same IsInputAllowed check with the key "Text". It has no
                        // exception handling of its own.
                        if (Global.IsInputAllowed("Text", _alarmGroupNode.Table, myCtrl.Value, true) == true)
                        {
                            _alarmGroupNode.LocalizedText = (string)myCtrl.Value;
                        }
                        else
                        {
                            myCtrl.Value = (string)(object)e.PreviousValue;
                        }
                    }
                    else
                    {
                        if (myCtrl == txtComment)
                        {
                            // The comment is stored as entered, without a check.
                            _alarmGroupNode.Comment = (string)myCtrl.Value;
                        }
                    }
                }

            }

        }


        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            // Passes the node together with its current name, text and parameter names, read at
            // the moment the key is released.
            Global.GoToText(e, _alarmGroupNode, _alarmGroupNode.Name, _alarmGroupNode.LocalizedText, _alarmGroupNode.ParamNames);
        }


        #endregion

        /// <summary>
        /// holend Restriction und setzt entsprechend
        /// </summary>
        private void RestrictionSetParameter()
        {
            // The helper is obtained through the project's communicator. When it is null, the icon
            // buttons keep their current state.
            RestrictionHelper objrestrictionHelper = RestrictionHelper.GetRestrictionHelper(_alarmGroupNode.Project.Communicator);
            if (objrestrictionHelper != null)
            {
                // Looks up the restriction parameter for the alarm group icon in the alarm system.
                Parameter objparameter = objrestrictionHelper.GetGroupParameter(SystemTypes.AlarmSystem, NodeTypes.AlarmGroup, PDBNamesHelper.Instance.AlarmSystem.Group.Icon.ClipboardName);
                if (objparameter != null)
                {
                    //enabled setzen
                    if (btnDeleteSymbol.Enabled == true)
                    {
                        // This can only turn the buttons off: an enabled button takes the
                        // parameter's Enabled value, and a disabled one stays disabled. For
                        // example, if a node whose parameter is false disables both buttons, a
                        // later bind whose parameter is true does not enable them again, because
                        // nothing in this class sets them back to true.
                        btnDeleteSymbol.Enabled = objparameter.Enabled;
                    }
                    if (btnSymbolSearch.Enabled == true)
                    {
                        // Same rule for the search button as for the delete button above: it is
                        // only ever switched off.
                        btnSymbolSearch.Enabled = objparameter.Enabled;
                    }

                }
            }

        }



        #region Component Designer generated code

        /// <summary> 
        /// Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's container is released here. The base class disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnSymbolSearch = new System.Windows.Forms.Button();
            this.btnDeleteSymbol = new System.Windows.Forms.Button();
            this.btnText = new System.Windows.Forms.Button();
            this.picSymbol = new System.Windows.Forms.PictureBox();
            this.lblText = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(79, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(331, 20);
            this.txtName.TabIndex = 1;
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.Location = new System.Drawing.Point(79, 24);
            this.txtText.Name = "txtText";
            this.txtText.LimitMax = 255D;
            this.txtText.Size = new System.Drawing.Size(331, 20);
            this.txtText.TabIndex = 3;
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(79, 49);
            this.txtComment.Name = "txtComment";
            this.txtComment.LimitMax = 255D;
            this.txtComment.Size = new System.Drawing.Size(331, 20);
            this.txtComment.TabIndex = 6;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(79, 106);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 10;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnSymbolSearch
            // 
            this.btnSymbolSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSymbolSearch.Image")));
            this.btnSymbolSearch.Location = new System.Drawing.Point(104, 77);
            this.btnSymbolSearch.Name = "btnSymbolSearch";
            this.btnSymbolSearch.Size = new System.Drawing.Size(22, 21);
            this.btnSymbolSearch.TabIndex = 8;
            this.btnSymbolSearch.Tag = "NO";
            // 
            // btnDeleteSymbol
            // 
            this.btnDeleteSymbol.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Delete;
            this.btnDeleteSymbol.Location = new System.Drawing.Point(130, 77);
            this.btnDeleteSymbol.Name = "btnDeleteSymbol";
            this.btnDeleteSymbol.Size = new System.Drawing.Size(22, 21);
            this.btnDeleteSymbol.TabIndex = 9;
            this.btnDeleteSymbol.Tag = "NO";
            // 
            // btnText
            // 
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(413, 24);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // picSymbol
            // 
            this.picSymbol.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picSymbol.Location = new System.Drawing.Point(79, 78);
            this.picSymbol.Name = "picSymbol";
            this.picSymbol.Size = new System.Drawing.Size(20, 19);
            this.picSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSymbol.TabIndex = 54;
            this.picSymbol.TabStop = false;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 26);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(77, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 49);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(77, 16);
            this.lblComment.TabIndex = 5;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSymbol
            // 
            this.lblSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSymbol.Location = new System.Drawing.Point(1, 79);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(78, 16);
            this.lblSymbol.TabIndex = 7;
            this.lblSymbol.Text = "_Symbol";
            this.lblSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(77, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnSymbolSearch);
            this.Controls.Add(this.btnDeleteSymbol);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.picSymbol);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblSymbol);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(436, 122);
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
