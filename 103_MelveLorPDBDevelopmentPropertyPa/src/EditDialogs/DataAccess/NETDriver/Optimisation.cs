/*
 * A property page that edits two startup options of a .NET driver channel, both held as boolean
 * properties on the channel node: skip reading start values synchronously, and start the channel
 * suspended. Assigning DataSource binds the channel, fills the checkboxes with their handlers
 * detached, reattaches them, and subscribes to the channel's virtual-state event before setting
 * the page's enabled state. Each checkbox change writes straight to the channel, and leaving the
 * page calls ApplyChanges. The configuration methods can disable or hide the first checkbox by
 * name.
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
	/// Editdialog for optimisation settings
	/// </summary>
	public class Optimisation : MelveLor.Development.PropertyDialogBase, IPropertyDialog
	{
		#region private member
        /// <summary>
        /// Channel being edited; the checkbox handlers that write to it are only attached while it
        /// is non-null.
        /// </summary>
        private PropertyObjects.NetDRVChannelNode _drv = null;
		#endregion 

		#region designer code
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkDontReadInitValuesSynchron;
		private System.Windows.Forms.CheckBox chkStartSuspended;
		#endregion

		#region constructor / destructor
		public Optimisation()
		{
			InitializeComponent();
			InitTagProperties();
            CreateEvents();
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

        private void DisposeObjects(bool disposing)
        {
            // deactivate all events
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion
		
		#region SetControls

		//Disable the control if configure determine work strictly
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Only the name 'DontReadInitValuesSynchron' has an effect; other names are ignored,
			// and the start-suspended box is never disabled here.
			foreach(string s in disableControls)
			{
				//Read the initial values synchron note 
				if(s =="DontReadInitValuesSynchron")
				{
					chkDontReadInitValuesSynchron.Enabled = false;
				}
			}
		}


		//Invisible the control if configure determine work strictly
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Matches the same single name as SetControlsDisabled but hides the checkbox instead
			// of disabling it; unknown names are skipped.
			foreach(string s in InvisibleControls)
			{
				//Optimierung controls
                if (s == "DontReadInitValuesSynchron")
                {
                    chkDontReadInitValuesSynchron.Visible = false;
                }
			}
		}

		#endregion
		#region properties
		public string Caption
		{
			get
			{
				return GetMyText("grpOptimize");
			}
		}

		public object DataSource
		{
			set
			{
				_drv = value as NetDRVChannelNode;
				// Removing the checkbox handlers before setting Checked keeps the fill from
				// writing the values back to the channel; they are reattached only for a non-null
				// channel.
				DeleteGridRefreshEvents();
				if (_drv != null)
				{
                    CreateVirtualizationEvents();
                    InitMe();
					chkDontReadInitValuesSynchron.Checked = _drv.DontReadStartValuesSynchronous;
					chkStartSuspended.Checked = _drv.StartSuspended;
                    CreateGridRefreshEvents();
                    // Evaluated after binding so the enabled state reflects the channel just
                    // assigned.
                    SetVirtualStates();
				}	 
			}
		}
		#endregion
		
		#region methods

        public void SaveData()
        {
            if (_drv != null)
            {
                ((PropertyObjectBase)_drv).ApplyChanges();
            }
        }

		private void InitTagProperties()
		{
		}

		private void InitMe()
		{
		}

		private string GetMyText(string name)
		{
			return base.GetText(name);		
		}

		#region overridden events
		protected override void OnLeave(EventArgs e)
		{
			SaveData();		
			
			base.OnLeave(e);
		}
		#endregion
		
		#region virtual states
		private void SetVirtualStates()
		{
			if (_drv != null)
			{
				// The page is disabled for a virtual channel, but only when the virtual option is
				// shown for the channel; otherwise it is enabled.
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
                // Unsubscribing with a new delegate instance matches the one added, because
                // delegates with the same target and method are equal.
                _drv.VirtualChanged -= new EventHandler(_drv_VirtualChanged);
            }
        }
        #endregion    

		#region OnTextChanged / on button click
        private void CreateGridRefreshEvents()
        {
            chkDontReadInitValuesSynchron.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkStartSuspended.CheckedChanged += new EventHandler(CheckBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            chkDontReadInitValuesSynchron.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkStartSuspended.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
            if ( chk != null && chk == chkDontReadInitValuesSynchron)
            {
				// Each toggle writes directly to the channel property; SaveData commits it when
				// the page is left.
				_drv.DontReadStartValuesSynchronous = chk.Checked;
            }
            else if ( chk != null && chk == chkStartSuspended)
            {
				_drv.StartSuspended = chk.Checked;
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
			// Removes the channel and checkbox handlers after the designer components are
			// released.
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
            this.chkDontReadInitValuesSynchron = new System.Windows.Forms.CheckBox();
            this.chkStartSuspended = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkDontReadInitValuesSynchron
            // 
            this.chkDontReadInitValuesSynchron.AutoSize = true;
            this.chkDontReadInitValuesSynchron.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkDontReadInitValuesSynchron.Location = new System.Drawing.Point(3, 0);
            this.chkDontReadInitValuesSynchron.Name = "chkDontReadInitValuesSynchron";
            this.chkDontReadInitValuesSynchron.Size = new System.Drawing.Size(194, 17);
            this.chkDontReadInitValuesSynchron.TabIndex = 0;
            this.chkDontReadInitValuesSynchron.Text = "_Startwerte synchron nicht einlesen";
            this.chkDontReadInitValuesSynchron.UseVisualStyleBackColor = true;
            // 
            // chkStartSuspended
            // 
            this.chkStartSuspended.AutoSize = true;
            this.chkStartSuspended.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkStartSuspended.Location = new System.Drawing.Point(3, 19);
            this.chkStartSuspended.Name = "chkStartSuspended";
            this.chkStartSuspended.Size = new System.Drawing.Size(146, 17);
            this.chkStartSuspended.TabIndex = 1;
            this.chkStartSuspended.Text = "_Kanal deaktiviert starten";
            this.chkStartSuspended.UseVisualStyleBackColor = true;
            // 
            // Optimisation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkStartSuspended);
            this.Controls.Add(this.chkDontReadInitValuesSynchron);
            this.MaximumSize = new System.Drawing.Size(610, 210);
            this.Name = "Optimisation";
            this.Size = new System.Drawing.Size(610, 210);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
