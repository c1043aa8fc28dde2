/*
 * Edits the runtime settings of a logging configuration node: whether the user name is saved, the
 * text used when no user is logged on, and whether initial values and process value changes are
 * logged. Assigning DataSource copies the node's values into the controls while the write-back
 * handlers are detached, then reattaches them so each later edit goes straight into the node.
 * Leaving the control calls SaveData, which commits the node's edits through ApplyChanges.
 */
#pragma warning disable 1591
using CGlobal = MelveLor.Development.CGlobal;
using MelveLor.Development;
using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations
{
	public class RuntimeSettings : PropertyDialogBase, IPropertyDialog
	{
        /// <summary>
        /// Bound node; null until DataSource gets a LoggingSystemConfigurationNode, and read by
        /// every write-back handler.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode _config = null;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTextForNotLoggedUser;
		private MelveLor.Development.EditControl.EditControl txtTextForNotLoggedUser;
		private System.Windows.Forms.CheckBox chkCptNameInDbName;
		private System.Windows.Forms.CheckBox chkDontLogInitialValues;
		private MelveLor.Development.Seperator sepUserManagement;
		private MelveLor.Development.Seperator sepVariableSystem;
		private System.Windows.Forms.CheckBox chkDontLogProcessValues;

		/// <summary>
		/// CreateEvents and InitTagProperties are empty, so the controls write nothing back until a
		/// data source is bound.
		/// </summary>
		public RuntimeSettings()
		{
            InitializeComponent();
			CreateEvents();
            InitTagProperties();
		}

		private void DisposeObjects(bool disposing)
		{
			if(disposing)
			{
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
		}

        private void DeleteEvents()
        {
		}

		#region Mouse- / Menuclick Events

		/// <summary>
		/// Only the name TextForNotLoggedUser is recognised, compared exactly; other names are
		/// ignored, and the label beside the box stays visible.
		/// </summary>
		internal void SetControlsInvisible(string[] invisibleControls)
		{
            foreach (string control in invisibleControls)
			{
                if (control == "TextForNotLoggedUser")
				{
                    txtTextForNotLoggedUser.Visible = false;
				}
			}
		}

		/// <summary>
		/// The same single name is recognised; the check boxes can't be disabled this way.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
            foreach (string control in disableControls)
			{
                if (control == "TextForNotLoggedUser")
				{
                    txtTextForNotLoggedUser.Enabled = false;
				}
			}
		}

        #endregion
        #region EventHandling

        #endregion
        #region Property

        public string Caption
		{
			get
			{
				return GetMyText("grpRuntimeSettings");
			}
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		public object DataSource
		{
			set
            {
                _config = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode;
                // Handlers are detached before the null check, so a value of another type leaves
                // the controls showing old values while edits go nowhere.
                DeleteGridRefreshEvents();
				if(_config != null)
				{
					InitMe();

                    // chkCptNameInDbName holds SaveUsername; loading runs with the handlers
                    // detached, so these assignments aren't written back.
                    this.chkCptNameInDbName.Checked = _config.SaveUsername;
                    this.chkDontLogInitialValues.Checked = _config.DontLogInitialValues;
                    this.txtTextForNotLoggedUser.Value = MelveLor.Development.CGlobal.GetStringValue(_config.TextForNoUserLoggedOn);
                    this.chkDontLogProcessValues.Checked = _config.DontLogProcessValues;

                    CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if(_config != null)
			{
                _config.ApplyChanges();
			}
		}

		#endregion
		#region Init Contols
		
		private void InitTagProperties()
		{
		}

		private void InitMe()
		{
		}

		#endregion
		#region Attribute

		#endregion
		#region Methods
		
		#endregion
		#region Overrides

		/// <summary>
		/// Leaving the control commits pending edits to the node.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}

		private void CreateGridRefreshEvents()
		{
            txtTextForNotLoggedUser.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            chkDontLogInitialValues.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            chkCptNameInDbName.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            chkDontLogProcessValues.CheckedChanged += new System.EventHandler(CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
            // Removal order differs from the add order, which doesn't matter because each handler
            // is removed by its own delegate.
            txtTextForNotLoggedUser.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            chkCptNameInDbName.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            chkDontLogInitialValues.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            chkDontLogProcessValues.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
		}

 		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl control = sender as MelveLor.Development.EditControl.EditControl;
			if(control != null) 
			{
                if (control == txtTextForNotLoggedUser)
				{
                    // The value is taken with an as-cast, so a non-string value is stored as null.
                    _config.TextForNoUserLoggedOn = control.Value as string;
					return;
				}
			}
		}

        /// <summary>
        /// Maps the three check boxes to their three node properties by reference comparison,
        /// returning after the first match.
        /// </summary>
        private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox box = sender as CheckBox;
			if(box != null) 
			{
                if (box == chkCptNameInDbName)
				{
                    _config.SaveUsername = box.Checked;
					return;
				}
                if (box == chkDontLogInitialValues)
				{
                    _config.DontLogInitialValues = box.Checked;
					return;
				}
                if (box == chkDontLogProcessValues)
				{
                    _config.DontLogProcessValues = box.Checked;
					return;
				}
			}
		}

        /// <summary>
        /// Designer components are disposed first, then the empty DeleteEvents runs via
        /// DisposeObjects, then the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		/// <summary>
		/// The two separators split the layout into a user-management section at the top and a
		/// variables section below it.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTextForNotLoggedUser = new System.Windows.Forms.Label();
            this.txtTextForNotLoggedUser = new MelveLor.Development.EditControl.EditControl();
            this.chkCptNameInDbName = new System.Windows.Forms.CheckBox();
            this.chkDontLogInitialValues = new System.Windows.Forms.CheckBox();
            this.sepUserManagement = new MelveLor.Development.Seperator();
            this.sepVariableSystem = new MelveLor.Development.Seperator();
            this.chkDontLogProcessValues = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextForNotLoggedUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTextForNotLoggedUser
            // 
            this.lblTextForNotLoggedUser.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblTextForNotLoggedUser.Location = new System.Drawing.Point(21, 46);
            this.lblTextForNotLoggedUser.Name = "lblTextForNotLoggedUser";
            this.lblTextForNotLoggedUser.Size = new System.Drawing.Size(187, 16);
            this.lblTextForNotLoggedUser.TabIndex = 2;
            this.lblTextForNotLoggedUser.Text = "_Text für \'kein Benutzer angemeldet\'";
            this.lblTextForNotLoggedUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTextForNotLoggedUser
            // 
            this.txtTextForNotLoggedUser.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTextForNotLoggedUser.LimitMax = 255D;
            this.txtTextForNotLoggedUser.Location = new System.Drawing.Point(210, 45);
            this.txtTextForNotLoggedUser.Name = "txtTextForNotLoggedUser";
            this.txtTextForNotLoggedUser.Size = new System.Drawing.Size(243, 20);
            this.txtTextForNotLoggedUser.TabIndex = 3;
            this.txtTextForNotLoggedUser.Text = "txtTextForNotLoggedUser";
            // 
            // chkCptNameInDbName
            // 
            this.chkCptNameInDbName.AutoSize = true;
            this.chkCptNameInDbName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkCptNameInDbName.Location = new System.Drawing.Point(210, 22);
            this.chkCptNameInDbName.Name = "chkCptNameInDbName";
            this.chkCptNameInDbName.Size = new System.Drawing.Size(155, 17);
            this.chkCptNameInDbName.TabIndex = 1;
            this.chkCptNameInDbName.Text = "_Benutzernamen speichern";
            this.chkCptNameInDbName.UseVisualStyleBackColor = true;
            // 
            // chkDontLogInitialValues
            // 
            this.chkDontLogInitialValues.AutoSize = true;
            this.chkDontLogInitialValues.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkDontLogInitialValues.Location = new System.Drawing.Point(210, 122);
            this.chkDontLogInitialValues.Name = "chkDontLogInitialValues";
            this.chkDontLogInitialValues.Size = new System.Drawing.Size(169, 17);
            this.chkDontLogInitialValues.TabIndex = 5;
            this.chkDontLogInitialValues.Text = "_Initialwerte nicht aufzeichnen";
            this.chkDontLogInitialValues.UseVisualStyleBackColor = true;
            // 
            // sepUserManagement
            // 
            this.sepUserManagement.Location = new System.Drawing.Point(0, 3);
            this.sepUserManagement.Name = "sepUserManagement";
            this.sepUserManagement.Size = new System.Drawing.Size(555, 13);
            this.sepUserManagement.TabIndex = 0;
            this.sepUserManagement.Text = "_Benutzerverwaltung";
            // 
            // sepVariableSystem
            // 
            this.sepVariableSystem.Location = new System.Drawing.Point(0, 103);
            this.sepVariableSystem.Name = "sepVariableSystem";
            this.sepVariableSystem.Size = new System.Drawing.Size(555, 13);
            this.sepVariableSystem.TabIndex = 4;
            this.sepVariableSystem.Text = "_Variablen";
            // 
            // chkDontLogProcessValues
            // 
            this.chkDontLogProcessValues.AutoSize = true;
            this.chkDontLogProcessValues.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkDontLogProcessValues.Location = new System.Drawing.Point(210, 141);
            this.chkDontLogProcessValues.Name = "chkDontLogProcessValues";
            this.chkDontLogProcessValues.Size = new System.Drawing.Size(333, 17);
            this.chkDontLogProcessValues.TabIndex = 6;
            this.chkDontLogProcessValues.Text = "_Variablenänderungen aus dem Prozess (SPS) nicht aufzeichnen";
            this.chkDontLogProcessValues.UseVisualStyleBackColor = true;
            // 
            // RuntimeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkDontLogProcessValues);
            this.Controls.Add(this.sepVariableSystem);
            this.Controls.Add(this.sepUserManagement);
            this.Controls.Add(this.chkDontLogInitialValues);
            this.Controls.Add(this.txtTextForNotLoggedUser);
            this.Controls.Add(this.chkCptNameInDbName);
            this.Controls.Add(this.lblTextForNotLoggedUser);
            this.Name = "RuntimeSettings";
            this.Size = new System.Drawing.Size(567, 174);
            ((System.ComponentModel.ISupportInitialize)(this.txtTextForNotLoggedUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		#region Properties

		#endregion
		#region "Exportierte Objekte"

		#endregion
		#region "Schnittstellen-Methoden aus Basisklassen" 
		#endregion
	}
}
#pragma warning restore 1591
