/*
 * Binds one checkbox to the SampleInactiveItems flag of an OPC UA channel node. Assigning
 * DataSource detaches the change handler, copies the node's flag into the checkbox and then
 * reattaches the handler, so later clicks write straight into the node. Leaving the page calls
 * ApplyChanges on the node to commit the edit.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using MelveLor.Development;
	using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
	using C1.Win.C1FlexGrid;

	/// <summary>
	/// Property page for the optimisation settings of an OPC UA channel.
	/// </summary>
    public class Optimisation : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Node being edited. It stays null unless DataSource receives an OPCUAChannelNode, and
		/// while it is null no handler is attached and SaveData does nothing.
		/// </summary>
		private OPCUAChannelNode _opc = null;

		#region Controls and Components definition
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private CheckBox chkSampleInactiveItems;
		#endregion

		public Optimisation()
		{
			InitializeComponent();
			InitTagProperties();
			CreateEvents();
		}

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				this.DeleteEvents();
			}
		}

        internal void SetControlsDisabled(string[] disableControls)
        {
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
        }

		/// <summary>
		/// Text for Page Header
		/// </summary>
		public string Caption
		{
			get{return GetMyText("grpOptimize");}
		}

		public object DataSource
		{
			set
			{
				_opc = value as OPCUAChannelNode;
				// Detaching first keeps repeated DataSource assignments from stacking a second
				// handler, which would make each click write twice. Removing a freshly created
				// delegate works because delegates compare by target and method.
				DeleteGridRefreshEvents();
				if(_opc != null)
				{
					InitMe();
                    // Loaded while the handler is detached, so showing the stored value does not
                    // write it back into the node.
                    chkSampleInactiveItems.Checked = _opc.SampleInactiveItems;
					CreateGridRefreshEvents();
                }
			}
		}

		public void SaveData()
		{
			if(_opc != null) 
				_opc.ApplyChanges();
		}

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

		#region events
		protected override void OnLeave(EventArgs e)
		{
			// Commits the node's changes whenever focus leaves the page, so edits reach
			// ApplyChanges without an explicit save.
			SaveData();
			base.OnLeave(e);
		}
		#endregion

		#region Grid Refresh
		/// <summary>
		/// Anmelden der Events für Grid-Refresh
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			chkSampleInactiveItems.CheckedChanged += new EventHandler(CheckBoxChanged);
		}

		/// <summary>
		/// Abmelden der Events für Grid-Refresh
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			chkSampleInactiveItems.CheckedChanged -= new EventHandler(CheckBoxChanged);
		}

		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if (cb != null)
			{
				// The reference check limits this handler to the one checkbox, even if other
				// controls are attached to it later.
				if(cb == chkSampleInactiveItems)
					_opc.SampleInactiveItems = cb.Checked;
			}
		}
		#endregion Grid Refresh

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.chkSampleInactiveItems = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSampleInactiveItems
            // 
            this.chkSampleInactiveItems.AutoSize = true;
            this.chkSampleInactiveItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSampleInactiveItems.Location = new System.Drawing.Point(3, 3);
            this.chkSampleInactiveItems.Name = "chkSampleInactiveItems";
            this.chkSampleInactiveItems.Size = new System.Drawing.Size(218, 17);
            this.chkSampleInactiveItems.TabIndex = 0;
            this.chkSampleInactiveItems.Text = "_Variablen beim deaktivieren weiterlesen";
            this.chkSampleInactiveItems.UseVisualStyleBackColor = true;
            // 
            // Optimisation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkSampleInactiveItems);
            this.MaximumSize = new System.Drawing.Size(610, 210);
            this.Name = "Optimisation";
            this.Size = new System.Drawing.Size(541, 204);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code

        #endregion Windows Form Designer generated code
    }
}
