/*
 * Edits one structure-member row object. The DataSource setter detaches the change handlers, binds
 * the row, copies its default value and four flags into the controls, and then reattaches the
 * handlers. Each check box change is written straight back to the row. A new default value is
 * written only if Global.IsInputAllowed accepts it; otherwise the previous value is put back.
 * SaveData commits the row through ApplyChanges, and leaving the control calls it.
 */
using System;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        #region Declares

        /// <summary>
        /// The bound row, or null until DataSource receives an object of this type. The change
        /// handlers use it without a null check, so they are attached only while it is non-null.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject _struMember;

        /// <summary>
        /// Designer container; the Dispose override releases it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components; // erforderlich für Designer-Unterstützung

        private MelveLor.Development.Seperator sepExtended;
        private MelveLor.Development.Seperator sepOptions;
        private MelveLor.Development.EditControl.EditControl txtDefaultValue;
        private Label lblDefaultValue;
        private CheckBox chkClientIntern;
        private CheckBox chkPowerTags;
        private CheckBox chkLogging;
        private CheckBox chkOPCKernel;

        #endregion

        #region construction and destruction

        public Extended()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            InitTagProperties();

            //Events erzeugen
            CreateEvents();
        }

        // constructs all events for this control
        private void CreateEvents()
        {
        }

        // deletes events for this control
        private void DeleteEvents()
        {
            // This only detaches the grid refresh handlers. Removing handlers that were never
            // attached is harmless, so calling it twice is fine.
            DeleteGridRefreshEvents();
        }

        // dispose objects
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                //managed objekts

                //Events freigeben
                DeleteEvents();
            }
        }

        /// <summary>
        /// Only the name "DefaultValue" is recognised, and any other entry is skipped. Nothing here
        /// enables the field again later.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string cntrl in disableControls)
            {
                if (cntrl == "DefaultValue")
                    txtDefaultValue.Enabled = false;
            }
        }

        /// <summary>
        /// Same name matching as SetControlsDisabled, but this hides the default value field
        /// instead of disabling it.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string cntrl in InvisibleControls)
            {
                if (cntrl == "DefaultValue")
                    txtDefaultValue.Visible = false;
            }
        }
        #endregion

        #region Interface IPropertyDialog
        public string Caption
        {
            get
            {
                // The caption comes from the resource key "grpExtended", so it follows the
                // resource file and not the separator text set in the designer.
                return this.GetMyText("grpExtended");
            }
        }

        public object DataSource
        {
            // The handlers are removed first so that rebinding never stacks duplicates. The
            // controls are filled while detached so that loading a row does not write its own
            // values back. If the value is not a row object, the field becomes null, the controls
            // keep their old contents and stay unwired, and SaveData does nothing.
            set
            {
                //Events löschen, da sonst bei Init neue erzeugt worden ... raus !!!
                DeleteGridRefreshEvents();

                //rowobject konvertieren
                _struMember = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject;

                //Grid und EditFelder aktualisieren
                if (_struMember != null)
                {
                    //Felder refreshen
                    this.InitMe();

                    //Felder initiieren
                    this.txtDefaultValue.Value = _struMember.DefaultVal;
                    // Setting Checked here raises CheckedChanged, but CheckBoxChanged is not
                    // subscribed yet, so the row is left as it was.
                    this.chkClientIntern.Checked = _struMember.ClientIntern;
                    this.chkLogging.Checked = _struMember.Logging;
                    this.chkOPCKernel.Checked = _struMember.OPCKernel;
                    this.chkPowerTags.Checked = _struMember.PowerTags;

                    //Events erzeugen
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Commits through the row's ApplyChanges, and only when a row is bound.
        /// </summary>
        public void SaveData()
        {
            if (_struMember != null)
                _struMember.ApplyChanges();
        }

        // initializes control with additional props
        private void InitTagProperties()
        {
        }

        // initializes control
        private void InitMe()
        {
        }

        // returns text defined in resource file for the specific object name
        private string GetMyText(string name)
        {
            return base.GetText(name);
        }
        #endregion

        #region user eventhandling

        /// <summary>
        /// Saving on leave means each time focus moves away, edits made directly on the row are
        /// applied.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region Grid- und Wertänderungsevents
        // constructs grid refresh events
        private void CreateGridRefreshEvents()
        {
            // All four check boxes share one handler, and CheckBoxChanged tells them apart by
            // reference.
            this.chkClientIntern.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkLogging.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkOPCKernel.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkPowerTags.CheckedChanged += new EventHandler(CheckBoxChanged);

            this.txtDefaultValue.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        // deletes grid refresh events
        private void DeleteGridRefreshEvents()
        {
            // A new delegate still removes the earlier one, because delegates compare equal when
            // their target and method match.
            this.chkClientIntern.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkLogging.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkOPCKernel.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkPowerTags.CheckedChanged -= new EventHandler(CheckBoxChanged);

            this.txtDefaultValue.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        #endregion

        #region Den Ersatzwert setzen
        /// <summary>
        /// The handler checks the new value against the DefaultVal column rules for the row's
        /// table. Accepted text is stored on the row. Rejected text is replaced with
        /// e.PreviousValue, so the field reverts to the last accepted value.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl edit = sender as EditControl;

            if (edit != null)
            {
                if (edit == txtDefaultValue)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.StructMembers.DefaultVal.ClipboardName,
                        _struMember.Table, edit.Value, true))
                    {
                        _struMember.DefaultVal = (string)edit.Value;
                    }
                    else
                        edit.Value = (string)e.PreviousValue;
                }
            }
        }
        #endregion

        #region Checkbox-Änderung
        /// <summary>
        /// Each box maps to exactly one row flag. A sender that is not one of the four boxes
        /// changes nothing.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox cb = sender as System.Windows.Forms.CheckBox;

            if (cb != null)
            {
                if (cb == this.chkClientIntern)
                    _struMember.ClientIntern = cb.Checked;
                else if (cb == this.chkLogging)
                    _struMember.Logging = cb.Checked;
                else if (cb == this.chkOPCKernel)
                    _struMember.OPCKernel = cb.Checked;
                else if (cb == this.chkPowerTags)
                    _struMember.PowerTags = cb.Checked;
            }
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; DisposeObjects is not called from this
            // override.
            if( disposing )
            {
                if(components != null)
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.sepExtended = new MelveLor.Development.Seperator();
            this.sepOptions = new MelveLor.Development.Seperator();
            this.txtDefaultValue = new MelveLor.Development.EditControl.EditControl();
            this.lblDefaultValue = new System.Windows.Forms.Label();
            this.chkClientIntern = new System.Windows.Forms.CheckBox();
            this.chkPowerTags = new System.Windows.Forms.CheckBox();
            this.chkLogging = new System.Windows.Forms.CheckBox();
            this.chkOPCKernel = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // sepExtended
            // 
            this.sepExtended.Location = new System.Drawing.Point(0, 3);
            this.sepExtended.Name = "sepExtended";
            this.sepExtended.Size = new System.Drawing.Size(514, 13);
            this.sepExtended.TabIndex = 0;
            this.sepExtended.Text = "_Extended";
            // 
            // sepOptions
            // 
            this.sepOptions.Location = new System.Drawing.Point(0, 60);
            this.sepOptions.Name = "sepOptions";
            this.sepOptions.Size = new System.Drawing.Size(514, 13);
            this.sepOptions.TabIndex = 7;
            this.sepOptions.Text = "_Optionen";
            // 
            // txtDefaultValue
            // 
            this.txtDefaultValue.LimitMax = 255D;
            this.txtDefaultValue.Location = new System.Drawing.Point(117, 18);
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Size = new System.Drawing.Size(382, 20);
            this.txtDefaultValue.TabIndex = 6;
            this.txtDefaultValue.Text = "txtDefaultValue";
            // 
            // lblDefaultValue
            // 
            this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultValue.Location = new System.Drawing.Point(1, 19);
            this.lblDefaultValue.Name = "lblDefaultValue";
            this.lblDefaultValue.Size = new System.Drawing.Size(115, 16);
            this.lblDefaultValue.TabIndex = 5;
            this.lblDefaultValue.Text = "_Ersatztwert";
            this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkClientIntern
            // 
            this.chkClientIntern.AutoSize = true;
            this.chkClientIntern.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkClientIntern.Location = new System.Drawing.Point(117, 114);
            this.chkClientIntern.Name = "chkClientIntern";
            this.chkClientIntern.Size = new System.Drawing.Size(84, 17);
            this.chkClientIntern.TabIndex = 10;
            this.chkClientIntern.Text = "_Clientintern";
            this.chkClientIntern.UseVisualStyleBackColor = true;
            this.chkClientIntern.Visible = false;
            // 
            // chkPowerTags
            // 
            this.chkPowerTags.AutoSize = true;
            this.chkPowerTags.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkPowerTags.Location = new System.Drawing.Point(117, 97);
            this.chkPowerTags.Name = "chkPowerTags";
            this.chkPowerTags.Size = new System.Drawing.Size(319, 17);
            this.chkPowerTags.TabIndex = 9;
            this.chkPowerTags.Text = "_Elementauflösung zugunsten Powertagzählung unterdrücken";
            this.chkPowerTags.UseVisualStyleBackColor = true;
            // 
            // chkLogging
            // 
            this.chkLogging.AutoSize = true;
            this.chkLogging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkLogging.Location = new System.Drawing.Point(117, 80);
            this.chkLogging.Name = "chkLogging";
            this.chkLogging.Size = new System.Drawing.Size(259, 17);
            this.chkLogging.TabIndex = 8;
            this.chkLogging.Text = "_Wertänderungen im Protokollserver aufzeichnen";
            this.chkLogging.UseVisualStyleBackColor = true;
            // 
            // chkOPCKernel
            // 
            this.chkOPCKernel.AutoSize = true;
            this.chkOPCKernel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkOPCKernel.Location = new System.Drawing.Point(117, 113);
            this.chkOPCKernel.Name = "chkOPCKernel";
            this.chkOPCKernel.Size = new System.Drawing.Size(343, 17);
            this.chkOPCKernel.TabIndex = 95;
            this.chkOPCKernel.Text = "_Im VWOPC-Kernel nicht als öffentliches Item zur Verfügung stellen";
            this.chkOPCKernel.UseVisualStyleBackColor = true;
            this.chkOPCKernel.Visible = false;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkClientIntern);
            this.Controls.Add(this.chkPowerTags);
            this.Controls.Add(this.chkLogging);
            this.Controls.Add(this.chkOPCKernel);
            this.Controls.Add(this.txtDefaultValue);
            this.Controls.Add(this.lblDefaultValue);
            this.Controls.Add(this.sepExtended);
            this.Controls.Add(this.sepOptions);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(515, 153);
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
