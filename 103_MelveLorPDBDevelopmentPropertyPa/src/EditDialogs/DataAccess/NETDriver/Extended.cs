/*
 * A property page that edits two extended settings of a .NET driver channel. The first is a
 * diagnostic dialog flag, kept as a '-1' or '0' parameter in the Global section through the shared
 * DriverHelper instance. The second is an ignore-bad-quality flag held on the channel node itself.
 * Assigning DataSource binds a channel, fills the checkboxes, hooks the helper's default-values
 * event and the channel's virtual-state event, and saves when reading added defaults. Checkbox
 * changes write back at once, leaving the page applies the channel's changes, and disposing
 * detaches the handlers and disposes the helper instance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver
{
	/// <summary>
	/// Editdialog for extended driver settings
	/// </summary>
	public class Extended : MelveLor.Development.PropertyDialogBase, IPropertyDialog
	{
		#region private enum
		/// <summary>
		/// Expliziter Windows Stil für den Treiber
		/// </summary>
		private enum DriverWindowSytle : int 
		{
			/// <summary>
			/// Verstecktes Fenster
			/// </summary>
			InVisible = 0,

			/// <summary>
			/// Gezeigtes Fenster als icon
			/// </summary>
			Icon = 1,

			/// <summary>
			/// Gezeigtes Fenster
			/// </summary>
			Visible = 2,
            
			/// <summary>
			/// Die Debuginformationen
			/// </summary>
			DebugInfo =3,

			/// <summary>
			/// Start des Treibers muss Manuel durchgeführt werden
			/// </summary>
			ManualStart=4
		}
		#endregion

        #region private consts
        /// <summary>
        /// Section under which the diagnostic flag is stored; the string-path AddParameter and
        /// ReadParameter calls create it below the Configuration node when it is missing.
        /// </summary>
        private const string gcsSectionPath = "Global";
        #endregion

        #region private members

        /// <summary>
        /// Channel currently shown; the checkbox and virtual-state handlers that use it are only
        /// attached while it is non-null.
        /// </summary>
        private PropertyObjects.NetDRVChannelNode _drv = null;

		#endregion

		#region designer code
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkShowDiagnosticDialog;
		private System.Windows.Forms.CheckBox chkIgnorBadQualityValues;


		#endregion

		#region constructor / destructor
		public Extended()
		{
			InitializeComponent();
            CreateEvents();
        }

        /// <summary>
        /// Runs only on managed disposal: it removes the channel and checkbox handlers, then
        /// detaches from DriverHelper and disposes its shared instance, which clears
        /// DriverHelper.Instance for every other user as well.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
                DeleteManageData();
            }
        }

        
        // set/reset all events used in this control
        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteVirtualizationEvents();
            DeleteGridRefreshEvents();
        }

        #endregion

        private string GetMyText(string name)
		{
			return base.GetText(name);		
		}

		/// <summary>
		/// Registers the events of the driver helper
		/// </summary>
		private void InitMe()
		{
			// Hooks the default-values event of the current DriverHelper.Instance, so
			// DriverHelper.CreateInstance must have run before a channel is bound here.
			CreateManageData();
		}

		#region properties
		public string Caption
		{
			get
			{
				return GetMyText("grpExtended");
			}
		}

		public object DataSource
		{
			set
			{
                // Detaches the handler from the previous channel before the field is replaced, so
                // an old channel no longer switches this page. The checkbox handlers are removed
                // too, so filling in the checkboxes does not write the values back as user edits.
                DeleteEvents();
                _drv = value as NetDRVChannelNode;
				if (_drv != null)
				{
                    CreateVirtualizationEvents();

                    // Snapshot of the configuration text, compared below to detect whether reading
                    // with create set to true inserted the Global section or its default '0'
                    // attribute.
                    string newOuterXml = _drv.DriverConfiguration.InnerXml;
                    InitMe();

                    // A stored '-1' means checked; any other value, including the '0' created when
                    // the attribute is missing, leaves the box unchecked.
                    chkShowDiagnosticDialog.Checked = DriverHelper.Instance.ReadParameter(gcsSectionPath, chkShowDiagnosticDialog.Tag.ToString(), "0", true) == "-1" ? 
                                                      true : false;
                    chkIgnorBadQualityValues.Checked = _drv.IgnoreBadQualityValues;
                    
                    CreateGridRefreshEvents();
                    if (newOuterXml != _drv.DriverConfiguration.InnerXml)
                    {
                        // Write new default configuration
                        SaveData();
                    }

                    SetVirtualStates();
 
				}	 
			}
		}
		
		#endregion /properties

		#region methods

        public void SaveData()
        {
            if (_drv != null)
            {
                ((PropertyObjectBase)_drv).ApplyChanges();
            }
        }

		#region overridden events
		protected override void OnLeave(EventArgs e)
		{
			// Commits pending channel edits through ApplyChanges before the base handler runs.
			SaveData();		
			
			base.OnLeave(e);
		}
		#endregion

        #region virtual states
        private void SetVirtualStates()
        {
            if (_drv != null)
            {
                // The page is disabled while the channel is virtual, but only if the virtual
                // option is shown for the channel; otherwise it is enabled.
                Enabled = !_drv.IsVirtualVisible || !_drv.IsVirtual;
            }
        }

        private void _drv_VirtualChanged(object sender, EventArgs e)
        {
            SetVirtualStates();
        }

        private void CreateVirtualizationEvents()
        {
            if (_drv != null)
            {
                _drv.VirtualChanged += new EventHandler(_drv_VirtualChanged);
            }
        }

        private void DeleteVirtualizationEvents()
        {
            if (_drv != null)
            {
                // Removing a newly built delegate still matches the one added, because delegates
                // with the same target and method compare equal.
                _drv.VirtualChanged -= new EventHandler(_drv_VirtualChanged);
            }
        }
        #endregion    

        #region OnTextChanged / on button click
        private void CreateGridRefreshEvents()
        {
            chkShowDiagnosticDialog.CheckedChanged += new EventHandler(CheckBoxChanged);
			chkIgnorBadQualityValues.CheckedChanged += new EventHandler(CheckBoxChanged);
		}

        private void DeleteGridRefreshEvents()
        {
            chkShowDiagnosticDialog.CheckedChanged -= new EventHandler(CheckBoxChanged);
			chkIgnorBadQualityValues.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
		{
            CheckBox chk = sender as CheckBox;
            // The diagnostic flag is stored as text under the checkbox Tag 'ShowDiagnosticDialog',
            // '-1' for checked and '0' otherwise, replacing any existing value; the quality flag
            // goes straight to the channel property instead.
            if ( chk != null && chk == chkShowDiagnosticDialog)
            {
                DriverHelper.Instance.AddParameter(gcsSectionPath, chk.Tag.ToString(), chk.Checked ? "-1" : "0", true);                
            }
			//Ignor Bad Qualityvalues
            else if ( chk != null && chk == chkIgnorBadQualityValues)
            {
				_drv.IgnoreBadQualityValues = chk.Checked;					
            }
		}

        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(_manageData_SetDefaultValues);
        }

        private void DeleteManageData()
        {
            // Needed because DriverHelper.Dispose sets the static instance to null, so the helper
            // may already be gone.
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler (_manageData_SetDefaultValues);
                DriverHelper.Instance.Dispose();
            }
        }

        private void _manageData_SetDefaultValues(object sender, EventArgs e)
        {
            // Clearing the box raises CheckedChanged while the handlers are attached, so
            // CheckBoxChanged then writes '0' into the Global section.
            if (chkShowDiagnosticDialog.Checked)
            {
                chkShowDiagnosticDialog.Checked = false;
            }
        }
		#endregion


		#endregion /methods
        
		#region dispose
		/// <summary> 
		/// Verwendete Ressourcen nicht mehr,bereinigen.
		/// </summary>
		/// <param name="disposing">True wenn 'managed'-Ressourcen freigegeben werden sollen; andererseits False.</param>
		protected override void Dispose( bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            // Handlers and the helper are released after the designer components and before the
            // base class disposes.
            DisposeObjects(disposing);
            base.Dispose( disposing );
        }
		#endregion	
		
		#region Designer generated code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.chkShowDiagnosticDialog = new System.Windows.Forms.CheckBox();
            this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkShowDiagnosticDialog
            // 
            this.chkShowDiagnosticDialog.AutoSize = true;
            this.chkShowDiagnosticDialog.Location = new System.Drawing.Point(3, 0);
            this.chkShowDiagnosticDialog.Name = "chkShowDiagnosticDialog";
            this.chkShowDiagnosticDialog.Size = new System.Drawing.Size(139, 17);
            this.chkShowDiagnosticDialog.TabIndex = 2;
            this.chkShowDiagnosticDialog.Tag = "ShowDiagnosticDialog";
            this.chkShowDiagnosticDialog.Text = "_ShowDiagnosticDialog";
            this.chkShowDiagnosticDialog.UseVisualStyleBackColor = true;
            // 
            // chkIgnorBadQualityValues
            // 
            this.chkIgnorBadQualityValues.AutoSize = true;
            this.chkIgnorBadQualityValues.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(3, 21);
            this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
            this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
            this.chkIgnorBadQualityValues.TabIndex = 3;
            this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
            this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkIgnorBadQualityValues);
            this.Controls.Add(this.chkShowDiagnosticDialog);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(558, 208);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
