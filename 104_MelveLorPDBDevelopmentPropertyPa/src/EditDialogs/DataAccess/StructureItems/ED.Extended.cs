/*
 * Edits the extended settings of one structure member row: a default value and four option flags,
 * shown in a WinForms property page. Assigning DataSource loads the member's values into the
 * controls and only then attaches handlers, so each later edit writes straight into the member.
 * The member's DataTypeChanged event keeps the power-tag checkbox enabled only while the member's
 * data type is not a struct. SaveData, also run when the page loses focus, commits the edits by
 * calling ApplyChanges on the member.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.EditControl.STD;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.PropertyPages.TypeInfo;
using MelveLor.PDBServices;
using MelveLor.PDB.Development.PropertyPages.BitManipulator;
using MelveLor.PDB;
using MelveLor.PDB.GlobDef;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// The member being edited, or null until DataSource receives a
        /// DataAccessStrucMembersRowObject. Assigning any other value sets this to null; the
        /// controls then keep their old values and no handlers are attached.
        /// </summary>
        private DataAccessStrucMembersRowObject _struMember;
        
        #region control definition

        private MelveLor.Development.Seperator sepExtended;
        private MelveLor.Development.Seperator sepOptions;

        private System.ComponentModel.IContainer components;
        #endregion
        private MelveLor.Development.EditControl.EditControl txtDefaultValue;
        private Label lblDefaultValue;
        private CheckBox chkClientIntern;
        private CheckBox chkPowerTags;
        private CheckBox chkLogging;
        private CheckBox chkOPCKernel;



        #region constructor / destructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public Extended()
        {
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        private void CreateEvents()
        {
             
        }

        /// <summary>
        /// Detaches the control handlers and, if a member is set, its DataTypeChanged handler.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// dispose all objects, created internal
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeObjects(bool disposing)
        {
            // With disposing false, nothing is detached.
            if (disposing)
            {
                DeleteEvents();
            }
        }
        /// <summary>
        /// Only the name "DefaultValue" is matched, case-sensitively, and other names are ignored.
        /// For example, {"DefaultValue", "Other"} disables just txtDefaultValue. The array must not
        /// be null, since foreach over null throws.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string DisControl in disableControls)
            {
                switch (DisControl)
                {
                    case "DefaultValue":
                        txtDefaultValue.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// This works like SetControlsDisabled but hides the control instead. Only "DefaultValue"
        /// has an effect.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string DisControl in InvisibleControls)
            {
                switch (DisControl)
                {
                    case "DefaultValue":
                        txtDefaultValue.Visible = false;
                        break;
                }
            }
        }
       #endregion
       #region interface
        /// <summary>
        /// The caption is looked up by the key "grpExtended" through the base class's GetText.
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText(@"grpExtended");
            }
        }

		public object DataSource
		{
			set
			{
				// Handlers are detached before the controls are filled, so that loading the
				// values does not fire CheckBoxChanged or TextBoxChanged and write them
				// straight back into the member. Detaching first also keeps a second
				// assignment of the same member from stacking duplicate handlers. Running
				// before the cast, it also detaches DataTypeChanged from the previous member,
				// if any, before it is attached to the new one.
				DeleteGridRefreshEvents();
				this._struMember=value as DataAccessStrucMembersRowObject;
                if (this._struMember != null)
                {
					InitMe();

                    this.txtDefaultValue.Value = this._struMember.DefaultVal;
                    this.chkClientIntern.Checked = this._struMember.ClientIntern;
                    this.chkLogging.Checked = this._struMember.Logging;
                    this.chkOPCKernel.Checked = this._struMember.OPCKernel;
                    this.chkPowerTags.Checked = this._struMember.PowerTags;
                    // A struct-typed member gets a disabled PowerTags box, but its checked state
                    // is still loaded from the member.
                    this.chkPowerTags.Enabled = !this._struMember.IsDataTypeStruct;

                    // Handlers are attached only after every control holds the member's value, and
                    // only when a member exists, because CreateGridRefreshEvents subscribes to an
                    // event on _struMember.
                    CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// The handlers have already written each edit into the member, so this only commits them.
		/// With no member set, it does nothing.
		/// </summary>
		public void SaveData()
		{
            if (this._struMember != null)
            {
                this._struMember.ApplyChanges();
            }			

		}
		#endregion
		#region private method
        private void InitTagProperties()
        {
        }


        private void InitMe()
        {           
        }
		private string GetMyText(string name)
		{
            return GetText(name);
		}

        /// <summary>
        /// Pending edits are committed when focus leaves the page, before the base class handles
        /// the event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }

		#endregion


        /// <summary>
        /// This must run only while _struMember is non-null, since its last line subscribes to the
        /// member's event.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkClientIntern.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkLogging.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkOPCKernel.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkPowerTags.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.txtDefaultValue.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            _struMember.DataTypeChanged += new EventHandler(_struMember_DataTypeChanged);
        }
        /// <summary>
        /// Removing a newly created delegate still works, because delegate removal matches on
        /// target and method. Removing a handler that is not attached does nothing, so calling this
        /// before any attach or twice in a row does no harm. The null check covers the first
        /// DataSource assignment, when no member exists yet.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkClientIntern.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkLogging.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkOPCKernel.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkPowerTags.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.txtDefaultValue.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            if (_struMember != null)
                _struMember.DataTypeChanged -= new EventHandler(_struMember_DataTypeChanged);
        }
        /// <summary>
        /// The sender check limits writes to the default-value control. The cast requires Value to
        /// hold a string or null.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {            
            EditControl tBox = sender as EditControl;
            if (tBox != null && tBox == txtDefaultValue)
            {
                this._struMember.DefaultVal = (string) tBox.Value;
            }  
        }

        /// <summary>
        /// Each checkbox maps to one flag on the member, copied from its current Checked state.
        /// Other senders are ignored.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                if (chkBox == chkClientIntern)
                {
                    _struMember.ClientIntern = chkBox.Checked;
                }
                else if (chkBox == chkLogging)
                {
                    _struMember.Logging = chkBox.Checked;
                }
                else if (chkBox == chkOPCKernel)
                {
                    _struMember.OPCKernel = chkBox.Checked;
                }
                else if (chkBox == chkPowerTags)
                {
                    _struMember.PowerTags = chkBox.Checked;
                }
            }
        }
        /// <summary>
        /// Keeps the enabled state in step when the member's data type changes after it was loaded.
        /// This runs only while the handler is attached.
        /// </summary>
        private void _struMember_DataTypeChanged(object sender, EventArgs e)
        {
            chkPowerTags.Enabled = !this._struMember.IsDataTypeStruct;
        }
		#region Dispose
        /// <summary>
        /// clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

		#endregion

		#region component designer generated code

        /// <summary>
        /// chkClientIntern and chkOPCKernel are created hidden, so only the logging and power-tag
        /// options are visible by default. Their checked states are still loaded from the member.
        /// txtDefaultValue gets a LimitMax of 255.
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
            this.sepOptions.TabIndex = 3;
            this.sepOptions.Text = "_Optionen";
            // 
            // txtDefaultValue
            // 
            this.txtDefaultValue.LimitMax = 255;
            this.txtDefaultValue.Location = new System.Drawing.Point(117, 18);
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Size = new System.Drawing.Size(382, 20);
            this.txtDefaultValue.TabIndex = 2;
            this.txtDefaultValue.Text = "txtDefaultValue";
            // 
            // lblDefaultValue
            // 
            this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultValue.Location = new System.Drawing.Point(1, 19);
            this.lblDefaultValue.Name = "lblDefaultValue";
            this.lblDefaultValue.Size = new System.Drawing.Size(115, 16);
            this.lblDefaultValue.TabIndex = 1;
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
            this.chkClientIntern.TabIndex = 7;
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
            this.chkPowerTags.TabIndex = 6;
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
            this.chkLogging.TabIndex = 5;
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
            this.chkOPCKernel.TabIndex = 0;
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
