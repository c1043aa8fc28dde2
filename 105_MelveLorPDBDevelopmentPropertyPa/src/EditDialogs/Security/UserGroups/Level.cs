/*
 * Edits one user-group level node on a property page. The Name, Text, Level and Comment controls
 * are filled from the node given to DataSource. Each later edit is written straight back to the
 * matching node property. Change handlers are detached while the controls are loaded and
 * reattached afterwards, so loading never writes back into the node. The text button opens a
 * localized-text picker for the Text control, and the picked text reaches the node through those
 * same handlers. SaveData, which also runs when the page loses focus, calls ApplyChanges on the
 * node.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.Development.Selection.Dialogs;
    using PDB.Development.PropertyPages.PropertyObjects;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class Level : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node the controls read from and write to. It is null until DataSource receives a
        /// UserGroupLevelNode, and is set back to null by any other value.
        /// </summary>
        private UserGroupLevelNode _userGroup;

        private IContainer components;
        private EditControl numLevel;
        private Button btnText;
        private Label lblLevel;
        private EditControl txtComment;
        private EditControl txtText;
        private Label lblComment;
        private Label lblText;
        private EditControl txtName;
        private Label lblName;

        /// <summary>
        /// InitTagProperties must run after InitializeComponent. The designer code sets btnText.Tag
        /// to the string "NO", and SelectText casts the tag to EditControl, so the tag has to be
        /// replaced with txtText first.
        /// </summary>
        public Level()
        {
            InitializeComponent();
            CreateEvents();

            InitTagProperties();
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
            btnText.Click += new System.EventHandler(SelectText);
        }

        /// <summary>
        /// Also removes the change handlers that DataSource attaches, so no control still calls
        /// into this page once it is torn down.
        /// </summary>
        private void DeleteEvents()
        {
            btnText.Click -= new System.EventHandler(SelectText);
            DeleteGridRefreshEvents();
        }

        #region Implementation of Property Dialog

        /// <summary>
        /// Names are matched exactly and case-sensitively, and unknown names are skipped. Only the
        /// edit controls are disabled; their labels and btnText stay as they are.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "Level":
                        numLevel.Enabled = false;
                        break;
                    case "Name":
                        txtName.Enabled = false;
                        break;
                    case "Text":
                        txtText.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "Level":
                        numLevel.Visible = false;
                        break;
                    case "Name":
                        txtName.Visible = false;
                        break;
                    case "Text":
                        txtText.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        public string Caption
        {
            get { return GetMyText(@"grpStandard"); }
        }

        /// <summary>
        /// Handlers are removed before the controls are loaded, because setting each Value would
        /// otherwise fire TextBoxChanged and write the loaded value back into the node. With a null
        /// or wrongly typed value, the handlers stay detached and the controls keep their previous
        /// contents.
        /// </summary>
        public object DataSource
        {
            set
            {
                _userGroup = value as UserGroupLevelNode;
                DeleteGridRefreshEvents();

                if (_userGroup != null)
                {
                    InitMe();

                    txtName.Value = CGlobal.GetStringValue(_userGroup.Name);
                    txtText.Value = CGlobal.GetStringValue(_userGroup.LocalizedText);
                    txtText.ParamNames = CGlobal.GetStringValue(_userGroup.ParamNames);
                    numLevel.Value = _userGroup.Level;
                    txtComment.Value = CGlobal.GetStringValue(_userGroup.Comment);

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_userGroup != null)
            {
                _userGroup.ApplyChanges();
            }
        }

        #endregion

        #region Overridden event handler methods

        /// <summary>
        /// Leaving the page commits whatever the handlers have already written into the node.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        private void InitTagProperties()
        {
            btnText.Tag = txtText;
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// The picker starts from the control's current text and parameter names. Assigning the
        /// result to Value and ParamNames raises the control's change events, which then update the
        /// node.
        /// </summary>
        private void SelectText(object sender, System.EventArgs e)
        {
            Button b = (Button)sender;
            if ((b != null) & (b.Tag != null))
            {
                EditControl edc = (EditControl)b.Tag;

                CommonDialogs.LocalizedTextInfo textInfo = CommonDialogs.SelectLocalizedText(_userGroup.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)edc.Value, edc.ParamNames), edc.Font);
                if (textInfo != null)
                {
                    edc.Value = textInfo.Text;
                    edc.ParamNames = textInfo.Paramnames;
                }
            }
        }

        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtText.ParamNamesChanged += new EventHandler(ParamNamesChanged);
            txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numLevel.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Removing a delegate that was never added does nothing in C#, so this can run before
        /// every load and again on teardown.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtText.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
            txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numLevel.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// A new name first has to pass Global.IsInputAllowed for the node's table. Otherwise the
        /// control is reset to e.PreviousValue and the node keeps its old name. A
        /// ConstraintException while assigning the name shows the definition-exists message and
        /// also restores the previous text.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl edcSender = sender as EditControl;
            if (edcSender != null)
            {
                if (edcSender == txtName)
                {
                    try
                    {
                        if (Global.IsInputAllowed(@"Name", _userGroup.Table, edcSender.Value, true))
                        {
                            _userGroup.Name = (string)edcSender.Value;
                        }
                        else
                            edcSender.Value = (string)e.PreviousValue;
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)edcSender.Value), GTH.MessageDefinitionExistsCaption);
                        edcSender.Value = (string)e.PreviousValue;
                    }
                }
                else if (edcSender == txtText)
                    _userGroup.LocalizedText = (string)edcSender.Value;
                else if (edcSender == txtComment)
                    _userGroup.Comment = (string)edcSender.Value;
                else if (edcSender == numLevel)
                    _userGroup.Level = CGlobal.GetNumericValue(edcSender.Value, 0);
            }
        }

        private void ParamNamesChanged(object sender, EventArgs e)
        {
            EditControl edcSender = sender as EditControl;
            if (edcSender != null)
                if (edcSender == txtText)
                    _userGroup.ParamNames = edcSender.ParamNames;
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
        /// numLevel only accepts integers from its minimum up to 2147483647, the largest Int32. The
        /// three text controls are limited to 255.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Level));
            this.numLevel = new EditControl();
            this.btnText = new Button();
            this.lblLevel = new Label();
            this.txtComment = new EditControl();
            this.txtText = new EditControl();
            this.lblComment = new Label();
            this.lblText = new Label();
            this.txtName = new EditControl();
            this.lblName = new Label();
            ((ISupportInitialize)(this.numLevel)).BeginInit();
            ((ISupportInitialize)(this.txtComment)).BeginInit();
            ((ISupportInitialize)(this.txtText)).BeginInit();
            ((ISupportInitialize)(this.txtName)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numLevel
            // 
            this.numLevel.DataType = DataTypes.Integer;
            this.numLevel.LimitCheck = LimitCheckMode.MinMax;
            this.numLevel.LimitMax = 2147483647D;
            this.numLevel.Location = new Point(77, 54);
            this.numLevel.Name = "numLevel";
            this.numLevel.Size = new Size(113, 20);
            this.numLevel.TabIndex = 6;
            this.numLevel.Text = "numLevel";
            // 
            // btnText
            // 
            this.btnText.Image = ((Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new Point(420, 26);
            this.btnText.Name = "btnText";
            this.btnText.Size = new Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // lblLevel
            // 
            this.lblLevel.ForeColor = SystemColors.ControlText;
            this.lblLevel.Location = new Point(3, 55);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new Size(74, 16);
            this.lblLevel.TabIndex = 5;
            this.lblLevel.Text = "_Level";
            this.lblLevel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = SystemColors.ControlText;
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new Point(78, 81);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new Size(364, 20);
            this.txtComment.TabIndex = 8;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.ForeColor = SystemColors.ControlText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new Point(78, 27);
            this.txtText.Name = "txtText";
            this.txtText.Size = new Size(340, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = SystemColors.ControlText;
            this.lblComment.Location = new Point(3, 81);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new Size(74, 16);
            this.lblComment.TabIndex = 7;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = SystemColors.ControlText;
            this.lblText.Location = new Point(3, 28);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(74, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = SystemColors.ControlText;
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new Point(78, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(364, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = SystemColors.ControlText;
            this.lblName.Location = new Point(3, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(74, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Level
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.numLevel);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.lblLevel);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Level";
            this.Size = new Size(443, 103);
            ((ISupportInitialize)(this.numLevel)).EndInit();
            ((ISupportInitialize)(this.txtComment)).EndInit();
            ((ISupportInitialize)(this.txtText)).EndInit();
            ((ISupportInitialize)(this.txtName)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
