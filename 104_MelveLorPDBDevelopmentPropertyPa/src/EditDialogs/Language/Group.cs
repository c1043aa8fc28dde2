/*
 * Edits the name of a language text group as a property page. Setting DataSource stores the node,
 * unhooks the name box's handlers, decides whether renaming is allowed, loads the name and then
 * rehooks the handlers. Each accepted edit is written to the node at once after the input checks
 * pass. SaveData, which runs when focus leaves the page, then commits the node with ApplyChanges.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using MelveLor.Development;
using C1.Win.C1FlexGrid;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Language
{
    /// <summary>
    /// Zusammenfassung für Group
    /// </summary>
    public class Group : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Null when DataSource received something other than a TextGroupNode; the name box
        /// handlers dereference it, so they are attached only while it is non-null.
        /// </summary>
        private TextGroupNode _textgroup;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Group()
        {
            // Der Aufruf ist für den Windows-Formular-Designer erforderlich.
            InitializeComponent();
            CreateEvents();
        }

        #region Event Handler

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            // Only the name box handlers are subscribed, so removing them is all the cleanup this
            // needs.
            DeleteGridRefreshEvents();
        }

        #endregion


        #region Dispose

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion


        #region Modify Controls

        /// <summary>
        /// Only the entry "Name" has an effect and any other entry is ignored. A later DataSource
        /// assignment recomputes Enabled in InitMe and overrides this.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string controlName in disableControls)
            {
                if (controlName == "Name")
                {
                    txtName.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Only "Name" is recognised. Unlike Enabled, Visible is not reset when DataSource is set
        /// again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string controlName in InvisibleControls)
            {
                if (controlName == "Name")
                {
                    txtName.Visible = false;
                }
            }
        }

        #endregion


        #region Caption				

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // The caption comes from the text resource with the key "grpStandard".
                return this.GetMyText("grpStandard");
            }
        }

        #endregion			


        #region DataSource

        public object DataSource
        {
            set
            {
                this._textgroup = value as TextGroupNode;
                // Unhooking before loading keeps the assignment of txtName.Value below from firing
                // TextBoxChanged and writing the value back into the node. Removing a handler that
                // is not subscribed does nothing, so repeated assignments never leave duplicate
                // subscriptions.
                this.DeleteGridRefreshEvents();
                if (this._textgroup != null)
                {
                    this.InitMe();

                    txtName.Value = CGlobal.GetStringValue(_textgroup.Name);

                    this.CreateGridRefreshEvents();
                }
            }
        }

        #endregion


        #region Apply Data

        /// <summary>
        /// The name was already stored by TextBoxChanged, so only the commit is left to do here.
        /// </summary>
        public void SaveData()
        {
            if (this._textgroup != null)
            {

                _textgroup.ApplyChanges();
            }
        }

        #endregion        
        
        
        #region Initialisierung

        /// <summary>
        /// Renaming needs the Rename flag and must not be in a plug-in config project. In plug-in
        /// projects the groups "InstanceTexts" and "InstanceTextsServer" also stay locked. For
        /// example, a plug-in group named "InstanceTexts" that has the Rename flag is disabled,
        /// while the same group outside a plug-in project is enabled.
        /// </summary>
        private void InitMe()
        {
            //
            // Name
            //
            txtName.Enabled = ((_textgroup.Functions & ProjectTypeFunctions.Rename) ==
                               ProjectTypeFunctions.Rename) &&
                              !_textgroup.Project.ProjectInfo.ProjectType.IsPlugInConfig() && (
                                  !_textgroup.Project.ProjectInfo.ProjectType.IsPlugIn() ||
                                  (_textgroup.Name != "InstanceTexts" && _textgroup.Name != "InstanceTextsServer"));
        }
        #endregion


        #region private Funktionen

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        #endregion


        #region Leave

        protected override void OnLeave(EventArgs e)
        {
            // Saving runs before the base handler, so leaving the page commits pending edits
            // first.
            this.SaveData();
            base.OnLeave(e);
        }

        #endregion


        #region Grid Refresh Events

        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtName.KeyPress += new KeyPressEventHandler(txtName_KeyPress);
            txtName.VerifyEditValue += new MelveLor.Development.EditControl.VerifyEditValueEventHandler(txtName_VerifyEditValue);
        }

        private void DeleteGridRefreshEvents()
        {
            // Removing works with a new delegate instance because delegates compare equal when
            // their target and method match.
            txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtName.KeyPress -= new KeyPressEventHandler(txtName_KeyPress);
            txtName.VerifyEditValue -= new MelveLor.Development.EditControl.VerifyEditValueEventHandler(txtName_VerifyEditValue);
        }

        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl c = sender as MelveLor.Development.EditControl.EditControl;
            if (c != null && c == txtName)
            {
                try
                {
                    // A value rejected by Global.IsInputAllowed is undone by putting back the
                    // value from before the edit.
                    if (Global.IsInputAllowed("Name", _textgroup.Table, c.Value, true))
                        _textgroup.Name = (string)c.Value;
                    else
                        c.Value = (string)e.PreviousValue;
                }
                catch (ConstraintException)
                {
                    // Setting Name can throw a ConstraintException. The user gets a message built
                    // from the rejected value, and the box is reverted.
                    MessageBox.Show(GTH.MessageDefinitionExists((string)c.Value), GTH.MessageDefinitionExistsCaption);
                    c.Value = (string)e.PreviousValue;
                }
            }
        }

        private void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the key as handled drops a character that the configuration's rules for
            // "Name" count as invalid.
            e.Handled = MelveLor.Development.CGlobal.HasStringInValidChars(_textgroup.Configuration, "Name", e.KeyChar);
        }

        private void txtName_VerifyEditValue(object sender, MelveLor.Development.EditControl.VerifyEditValueEventArgs e)
        {
            // Checks the whole edited string rather than a single keystroke and cancels the edit
            // if it contains invalid characters.
            e.Cancel = MelveLor.Development.CGlobal.HasStringInValidChars(this._textgroup.Configuration, "Name", (string)e.EditValue);
        }


        #endregion


        #region Component Designer generated code
        /// <summary> 
        /// Bereinigen der verwendeten Ressourcen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(85, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(341, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(0, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(84, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Group
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Group";
            this.Size = new System.Drawing.Size(426, 22);
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
