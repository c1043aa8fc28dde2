using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#if NET48

#else
using Font = System.Drawing.Font;
#endif

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes
//================================================================
{
    public class Common : PropertyDialogBase, IPropertyDialog
    //-----------------------------------------------------
    {
        private AlarmClassesDataRowObject _alarmClass;

        public Common() : base()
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
                DeleteGridRefreshEvents();
            }
        }

        private void CreateEvents()
            //-------------------------
        {
            btnText.Click += SelectText;
        }

        private void DeleteEvents()
            //-------------------------
        {
            btnText.Click -= SelectText;
        }

        internal void SetControlsDisabled(string[] disableControls)
            //-----------------------------------------------------
        {
            foreach (var s in disableControls)
            {
                switch (s)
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
                    case "AcknowledgeType":
                        cboAcknowledgeType.Enabled = false;
                        break;
                    case "Save":
                        chkSave.Enabled = false;
                        break;
                    case "SingleAcknowledge":
                        chkSingleAcknowledge.Enabled = false;
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] disableControls)
            //-----------------------------------------------------
        {
            foreach (var s in disableControls)
            {
                switch (s)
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
                    case "AcknowledgeType":
                        cboAcknowledgeType.Visible = false;
                        break;
                    case "Save":
                        chkSave.Visible = false;
                        break;
                    case "SingleAcknowledge":
                        chkSingleAcknowledge.Visible = false;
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
                return GetMyText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                _alarmClass = value as AlarmClassesDataRowObject;
                DeleteGridRefreshEvents();
                if (_alarmClass != null)
                {
                    InitMe();

                    txtName.Value = CGlobal.GetStringValue(_alarmClass.Name);
                    txtComment.Value = CGlobal.GetStringValue(_alarmClass.Comment);

                    cboAcknowledgeType.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAcknowledgeType, _alarmClass.Acknowledge);
                    chkSingleAcknowledge.Checked = _alarmClass.SingleQuit;
                    chkSave.Checked = _alarmClass.Save;
                    txtText.Value = CGlobal.GetStringValue(_alarmClass.Text);
                    txtText.ParamNames = CGlobal.GetStringValue(_alarmClass.ParamNames);

                    CreateGridRefreshEvents();
                }
            }
        }
        public void SaveData()
        {
            if (_alarmClass != null)
            {
                _alarmClass.ApplyChanges();
            }
        }
        #endregion
        private void InitTagProperties()
            //-----------------------------
        {
            btnText.Tag = txtText;
        }

        private void InitMe()
            //-----------------------------
        {
            FillAcknowledgeTypes();
        }

        private string GetMyText(string name)
            //-----------------
        {
            string s = base.GetText(name);
            return s;
        }

        private void FillAcknowledgeTypes() 
            //----------------------------
        {
            if (cboAcknowledgeType.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboAcknowledgeType, _alarmClass.Configuration["Acknowledge"].EnumerationValues.ToArray());
            }
        }

        private void SelectText(object sender, EventArgs e)
            //--------------------------------------
        {
            Button btn = (Button)sender;
            if (btn != null & btn.Tag != null)
            {
                EditControl ctl = (EditControl)btn.Tag;
                string paramNames = ctl.ParamNames;
                var text = CommonDialogs.SelectLocalizedText(_alarmClass.Project.Communicator,
                                                             new CommonDialogs.LocalizedTextInfo((string)ctl.Value, paramNames),
                                                             ctl.Font);
                if (text != null)
                {
                    ctl.Value = text.Text;
                    ctl.ParamNames = text.Paramnames;
                }
            }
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
            chkSave.CheckedChanged += CheckBoxChanged;
            chkSingleAcknowledge.CheckedChanged += CheckBoxChanged;
            cboAcknowledgeType.SelectedIndexChanged += ComboBoxChanged;
            txtComment.ValueChanged += TextBoxChanged;
            txtName.ValueChanged += TextBoxChanged;
            txtText.ValueChanged += TextBoxChanged;
            txtText.ParamNamesChanged += ParamNamesChanged;
        }

        private void DeleteGridRefreshEvents()
            //-------------------------------
        {
            chkSave.CheckedChanged -= CheckBoxChanged;
            chkSingleAcknowledge.CheckedChanged -= CheckBoxChanged;
            cboAcknowledgeType.SelectedIndexChanged -= ComboBoxChanged;
            txtComment.ValueChanged -= TextBoxChanged;
            txtName.ValueChanged -= TextBoxChanged;
            txtText.ValueChanged -= TextBoxChanged;
            txtText.ParamNamesChanged -= ParamNamesChanged;
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
            //----------------------
        {
            EditControl ctl = sender as EditControl;
            if (ctl != null)
            {
                if (ctl == txtName)
                {
                    try
                    {
                        if (Global.IsInputAllowed("Name", _alarmClass.Table, ctl.Value, true))
                        {
                            _alarmClass.Name = (string)ctl.Value;
                        }
                        else
                        {
                            ctl.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)ctl.Value), GTH.MessageDefinitionExistsCaption);
                        ctl.Value = (string)e.PreviousValue;
                    }
                }
                else if (ctl == txtText)
                {
                    _alarmClass.Text = (string)ctl.Value;
                }
                else if (ctl == txtComment)
                {
                    _alarmClass.Comment = (string)ctl.Value;
                }
            }
        }

        private void ParamNamesChanged(object sender, EventArgs e)
            //-------------------------------------
        {
            EditControl ctl = sender as EditControl;
            if (ctl != null)
            {
                if (ctl == txtText)
                {
                    _alarmClass.ParamNames = ctl.ParamNames;
                }
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
            //----------------------
        {
            CheckBox ctl = sender as CheckBox;
            if (ctl != null)
            {
                if (ctl == chkSave)
                {
                    _alarmClass.Save = ctl.Checked;
                }
                else if (ctl == chkSingleAcknowledge)
                {
                    _alarmClass.SingleQuit = ctl.Checked;
                }
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e)
            //----------------------
        {
            ComboBox ctl = sender as ComboBox;
            if (ctl != null)
            {
                _alarmClass.Acknowledge = ComboBoxItemInt32.GetComboBoxValue(ctl);
            }
        }
        #endregion
        #region IDisposable
        //---------------
        protected override void Dispose(bool disposing)
            //---------------------------------------------------------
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
        private EditControl txtText;
        private EditControl txtComment;
        private EditControl txtName;
        private ComboBox cboAcknowledgeType;
        private Label lblAcknowledgeType;
        private CheckBox chkSave;
        private CheckBox chkSingleAcknowledge;
        private Button btnText;
        private Label lblText;
        private Label lblComment;
        private Label lblName;

        private void InitializeComponent()
            //---------------------
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.cboAcknowledgeType = new System.Windows.Forms.ComboBox();
            this.lblAcknowledgeType = new System.Windows.Forms.Label();
            this.chkSave = new System.Windows.Forms.CheckBox();
            this.chkSingleAcknowledge = new System.Windows.Forms.CheckBox();
            this.btnText = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(102, 1);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(339, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(102, 25);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(314, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(102, 145);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(339, 20);
            this.txtComment.TabIndex = 10;
            this.txtComment.Text = "txtComment";
            // 
            // cboAcknowledgeType
            // 
            this.cboAcknowledgeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcknowledgeType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAcknowledgeType.FormattingEnabled = true;
            this.cboAcknowledgeType.Location = new System.Drawing.Point(102, 49);
            this.cboAcknowledgeType.Name = "cboAcknowledgeType";
            this.cboAcknowledgeType.Size = new System.Drawing.Size(314, 21);
            this.cboAcknowledgeType.TabIndex = 6;
            // 
            // lblAcknowledgeType
            // 
            this.lblAcknowledgeType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcknowledgeType.Location = new System.Drawing.Point(1, 50);
            this.lblAcknowledgeType.Name = "lblAcknowledgeType";
            this.lblAcknowledgeType.Size = new System.Drawing.Size(100, 16);
            this.lblAcknowledgeType.TabIndex = 5;
            this.lblAcknowledgeType.Text = "_Quittierung";
            this.lblAcknowledgeType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSave
            // 
            this.chkSave.AutoSize = true;
            this.chkSave.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSave.Location = new System.Drawing.Point(102, 96);
            this.chkSave.Name = "chkSave";
            this.chkSave.Size = new System.Drawing.Size(80, 17);
            this.chkSave.TabIndex = 8;
            this.chkSave.Text = "_Speichern";
            this.chkSave.UseVisualStyleBackColor = true;
            // 
            // chkSingleAcknowledge
            // 
            this.chkSingleAcknowledge.AutoSize = true;
            this.chkSingleAcknowledge.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSingleAcknowledge.Location = new System.Drawing.Point(102, 76);
            this.chkSingleAcknowledge.Name = "chkSingleAcknowledge";
            this.chkSingleAcknowledge.Size = new System.Drawing.Size(127, 17);
            this.chkSingleAcknowledge.TabIndex = 7;
            this.chkSingleAcknowledge.Text = "_Einzelquittierpflichtig";
            this.chkSingleAcknowledge.UseVisualStyleBackColor = true;
            // 
            // btnText
            // 
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(419, 24);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 26);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(100, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 146);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(100, 16);
            this.lblComment.TabIndex = 9;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(100, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboAcknowledgeType);
            this.Controls.Add(this.lblAcknowledgeType);
            this.Controls.Add(this.chkSave);
            this.Controls.Add(this.chkSingleAcknowledge);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(443, 167);
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
