/*
 * A property page that edits an ArchiveNode's name, localized text and its parameter names, and
 * comment, through three EditControls. Assigning DataSource fills the controls, and only then
 * hooks their change events. From that point each accepted edit is written straight into the node,
 * and a rejected edit puts the control back to its previous value. SaveData, which also runs when
 * focus leaves the page, calls ApplyChanges on the node. The search button opens a localized-text
 * picker, and its result is written back into the text field.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Archives
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It stays null until DataSource receives an ArchiveNode, and the
        /// event handlers read it without checking.
        /// </summary>
        ArchiveNode _archiveNode = null;
        private IContainer components;
        private EditControl txtName;
        private EditControl txtText;
        private EditControl txtComment;
        private Label lblComment;
        private CheckBox chkEnabled;
        private Button btnText;
        private Label lblText;
        private Label lblName;

        public Common() : base()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which sets btnText.Tag to a string.
            // SelectText casts Tag to EditControl, so leaving that string in place would make the
            // cast fail.
            InitTagProperties();
            CreateEvents();
        }

        #region ControlsDisabling
        /// <summary>
        /// Known names switch off their control, and unknown names fall through the default case,
        /// so {"Name", "Foo"} disables only txtName. This method only ever sets Enabled to false.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string item in disableControls)
            {
                switch (item)
                {
                    case "Name":
                        txtName.Enabled = false;
                        break;
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "Text":
                        txtText.Enabled = false;
                        break;
                    case "Enabled":
                        chkEnabled.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Follows the same name matching as SetControlsDisabled. Unknown names are ignored, and
        /// repeated names simply hide the same control again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string item in InvisibleControls)
            {
                switch (item)
                {
                    case "Name":
                        txtName.Visible = false;
                        break;
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "Text":
                        txtText.Visible = false;
                        break;
                    case "Enabled":
                        chkEnabled.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Unhooks the button and change handlers when disposing is true.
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
            btnText.Click += new EventHandler(SelectText);
        }
        private void DeleteEvents()
        {
            btnText.Click -= new EventHandler(SelectText);
            DeleteGridRefreshEvents();
        }

        #region IPropertyDialog Members

        public string Caption
        {
            get
            {
                return (GetMyText("grpStandard"));
            }
        }



        public object DataSource
        {
            set
            {
                // Any value that is not an ArchiveNode becomes null. The controls then keep their
                // old contents, and the change handlers stay unhooked.
                _archiveNode = value as ArchiveNode;
                // The handlers are detached first so that filling the controls below does not fire
                // TextBoxChanged and write the values back into the node. It also stops the
                // handlers being attached twice when DataSource is set again. Removing a handler
                // that was never added does nothing.
                DeleteGridRefreshEvents();
                if (_archiveNode != null)
                {
                    InitMe();
                    this.txtName.Value = CGlobal.GetStringValue(_archiveNode.Name);
                    this.txtComment.Value = CGlobal.GetStringValue(_archiveNode.Comment);
                    this.txtText.Value = CGlobal.GetStringValue(_archiveNode.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(_archiveNode.ParamNames);

                    // Change tracking is switched on only after every control holds the node's
                    // current values.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Edits have already been copied into the node field by field, so this only commits them.
        /// It does nothing while no node is loaded.
        /// </summary>
        public void SaveData()
        {
            if (_archiveNode != null)
            {
                _archiveNode.ApplyChanges();
            }
        }
        #endregion

        private void InitTagProperties()
        {
            this.btnText.Tag = txtText;
        }
        private void InitMe()
        {
      
        }
        private string GetMyText(string name)
        {
            return (GetText(name));
        }

        /// <summary>
        /// The button's Tag names the EditControl it serves, set in InitTagProperties.
        /// </summary>
        private void SelectText(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            if ((btn != null) & (btn.Tag != null))
            {
                EditControl txt = (EditControl)btn.Tag;

                // The picker is seeded with the field's current text and parameter names. If it
                // returns null, the field is left unchanged.
                LocalizedTextInfo info = CommonDialogs.SelectLocalizedText(_archiveNode.Project.Communicator, new LocalizedTextInfo((string)txt.Value, txt.ParamNames), txt.Font);
                if (info != null)
                {
                    // Setting Value and ParamNames raises the control's change events, which then
                    // copy the chosen text into the node.
                    txt.Value = info.Text;
                    txt.ParamNames = info.Paramnames;
                }
            }
        }

        #region Overridden DialogBase methods

        protected override void OnLeave(EventArgs e)
        {
            // apply changes before leaving
            this.SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Hooks the handlers that write edits into the node. KeyUp on the text field is also
        /// hooked, so key presses there can be passed on to Global.GoToText.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtText.ParamNamesChanged += new System.EventHandler(this.ParamNamesChanged);
            txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtText.KeyUp += new KeyEventHandler(this.TxtText_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtText.ParamNamesChanged -= new System.EventHandler(this.ParamNamesChanged);
            txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtText.KeyUp -= new KeyEventHandler(this.TxtText_KeyUp);
        }

        /// <summary>
        /// Works out which field changed by comparing the sender to each control. Each new value is
        /// checked with Global.IsInputAllowed against the node's table, using a clipboard name for
        /// that column. If the check fails, the control gets e.PreviousValue back, so the node is
        /// never given a rejected value.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl txt = sender as EditControl;
            if (txt != null)
            {
                if (txt == txtName)
                {
                    try
                    {
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Archive.Name.ClipboardName, _archiveNode.Table, txt.Value, true))
                        {
                            _archiveNode.Name = (string)txt.Value;
                        }
                        else
                        {
                            txt.Value = (string)e.PreviousValue;
                        }

                    }
                    catch (ConstraintException) 
                    {
                        // Renaming can throw ConstraintException from the node's table. In that
                        // case the user is told that the name already exists, and the field
                        // reverts to its previous name.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)txt.Value), GTH.MessageDefinitionExistsCaption);
                        txt.Value = (string)e.PreviousValue;
                    }
                }
                else if (txt == txtText)
                {
                    if (Global.IsInputAllowed(Global.GetTextClipBoardName(_archiveNode.Project.Communicator), _archiveNode.Table, txt.Value, true))
                    {
                        _archiveNode.LocalizedText = (string)txt.Value;
                    }
                    else
                    {
                        txt.Value = (string)e.PreviousValue;
                    }
                }
                else if (txt == txtComment)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Archive.Comment.ClipboardName, _archiveNode.Table, txt.Value, true))
                    {
                        _archiveNode.Comment = (string)txt.Value;
                    }
                    else
                    {
                        txt.Value = (string)e.PreviousValue;
                    }
                }
            }
        }

        /// <summary>
        /// Only txtText carries parameter names, so changes from any other sender are ignored.
        /// </summary>
        private void ParamNamesChanged(object sender, System.EventArgs e)
        {
            EditControl txt = sender as EditControl;
            if (txt != null)
            {
                if (txt == txtText)
                {
                    _archiveNode.ParamNames = (string)txt.ParamNames;
                }

            }
        }

        /// <summary>
        /// Passes every key release in the text field, together with the node's current name, text
        /// and parameters, to Global.GoToText.
        /// </summary>
        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToText(e, _archiveNode, _archiveNode.Name, _archiveNode.LocalizedText, _archiveNode.ParamNames);
        }

        #endregion

        /// <summary>
        /// Disposes the designer container and then the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// chkEnabled is created hidden and nothing here binds it to the node. The "NO" tag on
        /// btnText is replaced later by InitTagProperties.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnText = new System.Windows.Forms.Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblText = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(91, 53);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(380, 20);
            this.txtComment.TabIndex = 6;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 53);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(89, 16);
            this.lblComment.TabIndex = 5;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(91, 77);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 7;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.Visible = false;
            // 
            // btnText
            // 
            this.btnText.Image = MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(449, 26);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(91, 26);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(355, 20);
            this.txtText.TabIndex = 3;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 27);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(89, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(91, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(380, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(89, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(473, 74);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
