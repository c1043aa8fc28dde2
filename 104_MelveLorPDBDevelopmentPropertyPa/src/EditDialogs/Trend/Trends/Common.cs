// ReSharper disable ConvertToUsingDeclaration
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Helper;

// ReSharper disable once CheckNamespace
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        // -------------------------------------------------------
        // --- Types
        // -------------------------------------------------------
        #region Types

        private enum TrendMode
        {
            Local,
            Remote
        }

        #endregion
        // -------------------------------------------------------
        // --- Declarations
        // -------------------------------------------------------
        #region Declarations
        
        private TrendDataRowObject _trend;

        // Init/Display State
        private bool m_bInitStarted = false;

        private System.ComponentModel.IContainer components = null;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtName;
        private MelveLor.Development.EditControl.EditControl txtTrendItem;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblTrendItem;
        private System.Windows.Forms.Button btnTrendItem;
        #endregion
        // -------------------------------------------------------
        // --- Constructor / Destructor
        // -------------------------------------------------------
        #region Constructor / Destructor

        public Common()
        {
            InitializeComponent();
            this.InitTagProperties();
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
            btnText.Click += SelectText;
            btnTrendItem.Click += SelectNumericItem;
        }

        private void DeleteEvents()
        {
            btnText.Click -= SelectText;
            btnTrendItem.Click -= SelectNumericItem;
            this.DeleteGridRefreshEvents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        // -------------------------------------------------------
        // --- Properties
        // -------------------------------------------------------
        #region Properties

#if !NET8_0_OR_GREATER
      new
#endif
        public string Caption
        { 
            get { return GetMyText("grpStandard"); } 
        }


        /// <summary>
        /// Das PropertyObject wird als Datenquelle bereitgestellt
        /// </summary>
        public object DataSource
        {
            set
            {
                this._trend = value as TrendDataRowObject;
                this.DeleteGridRefreshEvents();
                if (this._trend != null)
                {
                    this.m_bInitStarted = true;
                    this.InitMe();

                    // Name
                    this.txtName.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.Name);


                    this.txtText.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.LocalizedText);
                    this.txtText.ParamNames = MelveLor.Development.CGlobal.GetStringValue(this._trend.ParamNames);

                    this.txtComment.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.Comment);

                    this.chkEnabled.Checked = _trend.DefinitionActive;


                    this.txtTrendItem.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.TrendVar);



                    this.RestrictionSetParameter();
                    this.CreateGridRefreshEvents();
                    this.m_bInitStarted = false;
                }
            }
        }
        #endregion
        // -------------------------------------------------------
        // --- Methods
        // -------------------------------------------------------
        #region Methods
        /// <summary>
        /// Alle Änderungen in das Property-Objekt stellen
        /// </summary>
        public void SaveData()
        {
            if (_trend != null)
            {
                //Das Speichern übernimmt die Basisklasse
                _trend.ApplyChanges();
            }
        }


        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrlId in disableControls)
            {
                switch (ctrlId)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Text":
                        this.txtText.Enabled = false;
                        this.btnText.Enabled = false;
                        break;
                    case "TrendItem":
                        this.btnTrendItem.Enabled = false;
                        this.txtTrendItem.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrlId in InvisibleControls)
            {
                switch (ctrlId)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Text":
                        this.txtText.Visible = false;
                        this.btnText.Visible = false;
                        break;
                    case "TrendItem":
                        this.txtTrendItem.Visible = false;
                        this.btnTrendItem.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Initialisierung
        /// </summary>
        private void InitMe()
        {

        }

        private void InitTagProperties()
        {
            this.btnText.Tag = this.txtText;
            this.btnTrendItem.Tag = this.txtTrendItem;
        }


        /// <summary>
        /// Ermittelt einen Text aus der Ressource
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            return GetText(name);
        }


        private void SelectNumericItem(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                var ctrl = (MelveLor.Development.EditControl.EditControl) btn.Tag;

                var filter = ItemSelectionDialogFilter.GetFilter(this._trend.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.UserTag, this._trend.SystemType, this._trend.NodeType, true, GetClipboardName(btn));
                if (filter == null)
                {
                    filter = new ItemSelectionDialogSettings();
                    filter.ItemDataTypeFilter = ItemDataTypeFilter.All;
                }

                filter.Item = (string)ctrl.Value;
                ItemSelectionDialogSettings selectedItem = CommonDialogs.SelectItem(this._trend.Project.Communicator, filter);

                if (selectedItem != null)
                {
                    ctrl.Value = selectedItem.Item;
                }
            }


        }

        private string GetClipboardName(Button btn)
        {
            string result = "";
            if (btn == this.btnTrendItem)
            {
                result = "ItemTrend";
            }
            return result;
        }

        private void SelectText(object sender, EventArgs e)
        {

            var result = Global.SelectText((Button)sender, this._trend.Project.Communicator, this._trend.ParamNames);
            if (result != null)
            {
                this.txtText.Value = result.Text;
                this._trend.ParamNames = result.TextAttachedParameterInfos;
            }

        }
        
   
        #endregion

        // -------------------------------------------------------
        #region Event Handler 
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged += CheckBoxChanged;

            this.txtName.ValueChanged += TextBoxChanged;
            this.txtText.ValueChanged += TextBoxChanged;

            this.txtComment.ValueChanged += TextBoxChanged;


            this.txtTrendItem.ValueChanged += TextBoxChanged;
            this.txtText.KeyUp += TxtText_KeyUp;
            this.txtTrendItem.KeyUp += TxtTrendItem_KeyUp;

      
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged -= CheckBoxChanged;

            this.txtName.ValueChanged -= TextBoxChanged;
            this.txtText.ValueChanged -= TextBoxChanged;

            this.txtComment.ValueChanged -= TextBoxChanged;

            this.txtTrendItem.ValueChanged -= TextBoxChanged;
           
            this.txtText.KeyUp -= TxtText_KeyUp;
            this.txtTrendItem.KeyUp -= TxtTrendItem_KeyUp;
        }

      
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            var control = sender as MelveLor.Development.EditControl.EditControl;
            if (control != null)
            {
                if (control == this.txtName)
                {
                    try
                    {
                        if (Global.IsInputAllowed("Name", _trend.Table, control.Value, true) == true)
                        {
                            _trend.Name = (string)control.Value;
                        }
                        else
                        {
                            control.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)control.Value), GTH.MessageDefinitionExistsCaption);
                        control.Value = (string)e.PreviousValue;
                    }
                }
                else if (control == this.txtComment)
                {
                    _trend.Comment = (string)control.Value;
                }
                else if (control == this.txtText)
                {
                    if (Global.IsInputAllowed("Text", _trend.Table, control.Value, true) == true)
                    {
                        _trend.LocalizedText = (string)control.Value;
                    }
                    else
                    {
                        control.Value = (string)e.PreviousValue;
                    }
                }
                else if (control == this.txtTrendItem)
                {
                    _trend.TrendVar = (string)control.Value;
                }
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            var control = sender as CheckBox;
            if (control != null)
            {
                if (control == this.chkEnabled)
                {
                    this._trend.DefinitionActive = control.Checked;
                }
            }
        }

        private void TxtTrendItem_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToVariable(sender, e, _trend);
        }

        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToText(e, _trend, _trend.Name, _trend.LocalizedText, _trend.ParamNames);
        }

        #endregion
        // -------------------------------------------------------
        #region Restriction
        
        private void RestrictionSetParameter()
        {
            var restrictionHelper = RestrictionHelper.GetRestrictionHelper(_trend.Project.Communicator);
            if (restrictionHelper != null)
            {
                SetRestrictionControls(restrictionHelper, new Control[] { this.txtText, this.btnText }, "Text");
                SetRestrictionControls(restrictionHelper, new Control[] { this.txtTrendItem, this.btnTrendItem }, "ItemTrend");

                SetRestrictionControls(restrictionHelper, new Control[] { this.txtComment }, "Comment");
                SetRestrictionControls(restrictionHelper, new Control[] { this.chkEnabled }, "Enabled");
            }
        }

        private void SetRestrictionControls(RestrictionHelper restrictionHelper, Control[] controls, string clipboardName)
        {
            var settings = restrictionHelper?.GetItemParameter(SystemTypes.Development, NodeTypes.PDB_Trend, clipboardName);

            Global.SetControlsRestrictions(settings, controls, this._trend);
        }
        #endregion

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
            this.txtTrendItem = new MelveLor.Development.EditControl.EditControl();
            this.lblTrendItem = new System.Windows.Forms.Label();
            this.btnTrendItem = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTrendItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(108, 78);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(477, 20);
            this.txtComment.TabIndex = 9;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 80);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(105, 16);
            this.lblComment.TabIndex = 8;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(108, 102);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 10;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(587, 51);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 7;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(108, 52);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(477, 20);
            this.txtText.TabIndex = 6;
            this.txtText.Text = "txtText";
            // 
            // lblText
            // 
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 54);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(105, 16);
            this.lblText.TabIndex = 5;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(108, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(477, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(105, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrendItem
            // 
            this.txtTrendItem.LimitMax = 255D;
            this.txtTrendItem.Location = new System.Drawing.Point(108, 26);
            this.txtTrendItem.Name = "txtTrendItem";
            this.txtTrendItem.Size = new System.Drawing.Size(477, 20);
            this.txtTrendItem.TabIndex = 3;
            this.txtTrendItem.Text = "txtTrendItem";
            // 
            // lblTrendItem
            // 
            this.lblTrendItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTrendItem.Location = new System.Drawing.Point(1, 28);
            this.lblTrendItem.Name = "lblTrendItem";
            this.lblTrendItem.Size = new System.Drawing.Size(105, 16);
            this.lblTrendItem.TabIndex = 2;
            this.lblTrendItem.Text = "_Trendvariable";
            this.lblTrendItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTrendItem
            // 
            this.btnTrendItem.Image = Gifs.Find;
            this.btnTrendItem.Location = new System.Drawing.Point(587, 25);
            this.btnTrendItem.Name = "btnTrendItem";
            this.btnTrendItem.Size = new System.Drawing.Size(22, 21);
            this.btnTrendItem.TabIndex = 4;
            this.btnTrendItem.Tag = "NO";
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTrendItem);
            this.Controls.Add(this.txtTrendItem);
            this.Controls.Add(this.lblTrendItem);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(610, 131);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTrendItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
