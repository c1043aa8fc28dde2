/*
 * A property page that edits one flag of a TrendConfigurationNode, whether to bypass the Windows
 * write cache, through a single checkbox. Setting DataSource loads the flag, and only then hooks
 * CheckedChanged. From then on each toggle is copied straight into the node. SaveData, which also
 * runs on OnLeave, calls ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Configurations
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        TrendConfigurationNode _configNode = null;
        private IContainer components;
        private CheckBox chkBypassWindowsCashe;
        private Seperator sepFileMode;

        public Common() : base()
        {
            InitializeComponent();
            CreateEvents();
        }

        #region ControlsDisabling
        /// <summary>
        /// Both methods accept the same arguments as the archive page, but they ignore every name
        /// because this page has no matching controls.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
        }
        #endregion

        private void DisposeObjects(bool disposing)
        {

            if (disposing)
            {
                DeleteEvents();
            }
        }
        private void CreateEvents()
        {
        }
        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        #region IPropertyDialog Members

        public string Caption
        {
            get
            {
                return (GetText("grpCommon"));
            }
        }

        public object DataSource
        {
            set
            {
                _configNode = value as TrendConfigurationNode;
                // The handler is detached before the checkbox is set, so that loading the value
                // does not write it back into the node.
                DeleteGridRefreshEvents();
                if (_configNode != null)
                {
                    InitMe();
                    chkBypassWindowsCashe.Checked = _configNode.BypassWindowsCashe;
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Unlike the archive page, this does not check for a null node, so calling it before a
        /// node is loaded throws NullReferenceException.
        /// </summary>
        public void SaveData()
        {
            _configNode.ApplyChanges();
        }

        #endregion

        private void CreateGridRefreshEvents()
        {
            chkBypassWindowsCashe.CheckedChanged += new System.EventHandler(CheckBoxCheckedChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            chkBypassWindowsCashe.CheckedChanged -= new System.EventHandler(CheckBoxCheckedChanged);
        }

        /// <summary>
        /// Copies the new checked state into the node only when the sender is the bypass checkbox.
        /// </summary>
        private void CheckBoxCheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox dtp = sender as CheckBox;
            if (dtp != null)
            {
                if (dtp == chkBypassWindowsCashe)
                {
                    _configNode.BypassWindowsCashe = dtp.Checked;
                }
            }
        }
        private void InitMe()
        {
           
        }

        #region Overridden DialogBase methods

        protected override void OnLeave(EventArgs e)
        {
            // apply changes before leaving
            this.SaveData();
            base.OnLeave(e);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Also unhooks the CheckedChanged handler through DisposeObjects before the base class
            // is disposed.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkBypassWindowsCashe = new System.Windows.Forms.CheckBox();
            this.sepFileMode = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkBypassWindowsCashe
            // 
            this.chkBypassWindowsCashe.AutoSize = true;
            this.chkBypassWindowsCashe.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkBypassWindowsCashe.Location = new System.Drawing.Point(106, 22);
            this.chkBypassWindowsCashe.Name = "chkBypassWindowsCashe";
            this.chkBypassWindowsCashe.Size = new System.Drawing.Size(192, 17);
            this.chkBypassWindowsCashe.TabIndex = 6;
            this.chkBypassWindowsCashe.Text = "_Windows Schreibcache umgehen";
            this.chkBypassWindowsCashe.UseVisualStyleBackColor = true;
            // 
            // sepFileMode
            // 
            this.sepFileMode.Location = new System.Drawing.Point(0, 3);
            this.sepFileMode.Name = "sepFileMode";
            this.sepFileMode.Size = new System.Drawing.Size(597, 13);
            this.sepFileMode.TabIndex = 5;
            this.sepFileMode.Text = "_Dateimodus";
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepFileMode);
            this.Controls.Add(this.chkBypassWindowsCashe);
            this.Name = "Configuration";
            this.Size = new System.Drawing.Size(600, 213);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
