/*
 * Lets the user edit a user group right node: its name, localized text with attached parameter
 * names, comment, and a checklist of rights. Binding follows a fixed order: change handlers are
 * detached, the rights list is built or resynchronised, the fields are loaded, and the handlers
 * are reattached. After that, each edit is written straight into the node. Name changes that raise
 * ConstraintException are reverted with a message, and text changes are reverted when
 * Global.IsInputAllowed rejects them. The text button and the text box's key handler hand the
 * node's text and parameter names to Global helpers for choosing or navigating to a text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
    public class Right : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The bound node. When it is null, no handlers are attached, so the handlers below can
        /// assume it is set.
        /// </summary>
        private UserGroupRightNode _userGroup;
        private IContainer components;
        private EditControl txtName;
        private EditControl txtComment;
        private EditControl txtText;
        private Button btnText;
        private CheckedListBox lstRights;
        private Label lblRights;
        private Label lblComment;
        private Label lblText;
        private Label lblName;

        public Right()
        {
            InitializeComponent();

            // The button click handler is attached once for the control's lifetime, unlike the
            // value handlers, which are reattached on every DataSource assignment.
            CreateEvents();

            // This must follow InitializeComponent, which sets btnText.Tag to a string that this
            // call replaces.
            InitTagProperties();

            // The list is emptied so that the first InitMe call sees zero items and builds it.
            lstRights.Items.Clear();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            this.btnText.Click += new EventHandler(SelectText);
        }

        private void DeleteEvents()
        {
            this.btnText.Click -= new EventHandler(SelectText);

            DeleteGridRefreshEvents();
        }
        /// <summary>
        /// Only the four keys "Name", "Text", "Rights" and "Comment" are recognised, and unknown
        /// keys are ignored. Controls are only ever disabled here, never re-enabled.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string item in disableControls)
            {
                switch (item)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Text":
                        this.txtText.Enabled = false;
                        break;
                    //Werden die Rechte disabled, kann man sie nicht ändern
                    case "Rights":
                        this.lstRights.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Same keys as SetControlsDisabled; only the edit controls are hidden, and their labels
        /// remain visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string item in InvisibleControls)
            {
                switch (item)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Text":
                        this.txtText.Visible = false;
                        break;
                    //Werden die Rechte invisible, kann man sie nicht ändern
                    case "Rights":
                        this.lstRights.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }
        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        public object DataSource
        {
            set
            {
                this._userGroup = value as UserGroupRightNode;
                // Detaching first stops the loads below, and InitMe's check changes, from writing
                // back into the node.
                DeleteGridRefreshEvents();
                if (this._userGroup != null)
                {
                    InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(this._userGroup.Name);
                    this.txtText.Value = CGlobal.GetStringValue(this._userGroup.LocalizedText);
                    // The node's parameter names travel with the text box alongside its text.
                    this.txtText.ParamNames = CGlobal.GetStringValue(this._userGroup.ParamNames);
                    this.txtComment.Value = CGlobal.GetStringValue(this._userGroup.Comment);

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (this._userGroup != null)
            {
                this._userGroup.ApplyChanges();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        private void InitTagProperties()
        {
            // in TAG von Button steht eine TextBox, im die als Ergebnis das markierten Text gesetzt werden soll
            this.btnText.Tag = this.txtText;
        }

        private void InitMe()
        {
            // On the first call, each right is added with its Connected state. On later calls the
            // list is not rebuilt: only check marks change, for items whose text equals a right's
            // name. For example, if the list holds "Read" and "Write" and the new node has only
            // Read connected, Read becomes checked and Write unchecked. A right whose name is not
            // already in the list is not added.
            GroupToElementsConnections rightList = _userGroup.Rights;
            if (lstRights.Items.Count == 0)
            {
                //Hier fill die Rights in die _lstRights.CheckedListBox ein
                foreach (GroupToElementConnection item in rightList)
                {
                    lstRights.Items.Add(item.Name, item.Connected);
                }
            }
            else
            {
                //Hier check die Rights in der _lstRights.CheckedListBox an (Rights/Not Rights)
                foreach (GroupToElementConnection item in rightList)
                {
                    for (int i = 0; i < lstRights.Items.Count; i++)
                    {
                        // Matching is by display text, so every item with the same name gets that
                        // right's state.
                        if ((lstRights.Items[i].ToString() == item.Name) &&
                            (lstRights.GetItemChecked(i) != item.Connected))
                        {
                            lstRights.SetItemChecked(i, item.Connected);
                        }
                    }
                }
            }

        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void SelectText(object sender, EventArgs e)
        {
            // The button is passed with its Tag pointing at txtText, together with the project's
            // communicator and the current parameter names. A null result leaves the text and the
            // parameter names unchanged.
            Global.SelectTextResult result = Global.SelectText((Button)sender, _userGroup.Project.Communicator, _userGroup.ParamNames);

            if (result != null)
            {
               this.txtText.Value = result.Text;
               // The parameter names go directly into the node rather than through a change
               // handler.
               _userGroup.ParamNames = result.TextAttachedParameterInfos;
            }
        }

        /// <summary>
        /// Every subscription here has a matching removal in DeleteGridRefreshEvents.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.lstRights.ItemCheck += new ItemCheckEventHandler(RightsChanged);
            this.txtText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.lstRights.ItemCheck -= new ItemCheckEventHandler(RightsChanged);
            this.txtText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl textBox = sender as EditControl;
            if (textBox != null)
            {
                if (textBox == this.txtName)
                {
                    try
                    {
                        // Assigning Name can throw ConstraintException. In that case the user sees
                        // a message and the box gets back the value carried in the event
                        // arguments.
                        this._userGroup.Name = (string)textBox.Value;
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
                        textBox.Value = (string)e.PreviousValue;
                    }
                }
                else if (textBox == this.txtText)
                {
                    // The value is checked against the "Text" column of the node's table; rejected
                    // input restores the previous value.
                    if (Global.IsInputAllowed("Text", this._userGroup.Table, textBox.Value, true))
                    {
                        this._userGroup.LocalizedText = (string)textBox.Value;
                    }
                    else
                    {
                        textBox.Value = (string)e.PreviousValue;
                    }
                }
                else if (textBox == this.txtComment)
                {
                    this._userGroup.Comment = (string)textBox.Value;
                }
            }
        }

        private void RightsChanged(object sender, ItemCheckEventArgs e)
        {
            int eventIndexOfItem = e.Index;
            if (eventIndexOfItem > -1)
            {
                string value = lstRights.Items[eventIndexOfItem].ToString();
                // ItemCheck is raised before the check state changes, so the new state comes from
                // e.NewValue rather than from the list. Indeterminate counts as not connected.
                CheckState checkState = e.NewValue;
                foreach (GroupToElementConnection item in _userGroup.Rights)
                {
                    if (item.Name == value)
                    {
                        item.Connected = (checkState == CheckState.Checked);
                        // Only the first right with a matching name is updated.
                        break;
                    }
                }
            }
        }

        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release in the text box is forwarded to Global.GoToText with the node's
            // name, text and parameter names.
            Global.GoToText(e, this._userGroup, this._userGroup.Name, this._userGroup.LocalizedText, this._userGroup.ParamNames);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Right));
            this.btnText = new System.Windows.Forms.Button();
            this.lstRights = new CheckedListBox();
            this.lblRights = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnText
            // 
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(402, 25);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // lstRights
            // 
            this.lstRights.CheckOnClick = true;
            this.lstRights.FormattingEnabled = true;
            this.lstRights.IntegralHeight = false;
            this.lstRights.Location = new System.Drawing.Point(83, 52);
            this.lstRights.Name = "lstRights";
            this.lstRights.Size = new System.Drawing.Size(341, 102);
            this.lstRights.TabIndex = 6;
            // 
            // lblRights
            // 
            this.lblRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRights.Location = new System.Drawing.Point(1, 53);
            this.lblRights.Name = "lblRights";
            this.lblRights.Size = new System.Drawing.Size(81, 16);
            this.lblRights.TabIndex = 5;
            this.lblRights.Text = "_Rechte";
            this.lblRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255;
            this.txtComment.Location = new System.Drawing.Point(83, 160);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(341, 20);
            this.txtComment.TabIndex = 8;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtText.LimitMax = 255;
            this.txtText.Location = new System.Drawing.Point(83, 26);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(317, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 163);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(81, 16);
            this.lblComment.TabIndex = 7;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 27);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(81, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255;
            this.txtName.Location = new System.Drawing.Point(83, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(341, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(81, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Right
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.lstRights);
            this.Controls.Add(this.lblRights);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Right";
            this.Size = new System.Drawing.Size(426, 182);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
