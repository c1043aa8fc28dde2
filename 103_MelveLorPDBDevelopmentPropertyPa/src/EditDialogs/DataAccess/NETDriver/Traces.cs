using System;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Cryptography;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver
{
	/// <summary>
	/// Summary description for Trace.
	/// </summary>
	public class Traces : PropertyDialogBase, IPropertyDialog
	{
		#region Private Data

		PropertyPages.PropertyObjects.NetDRVChannelNode _drv;

		#endregion

		#region Enum

		private enum FileModus
		{
			Unlimited,
			Hour,
			Day
		};

		#endregion Enum

		#region Const. 

		const string gcsSectionPath = "Monitoring";

		#endregion Const. 

		#region IDisposable Members

		private void DisposeObjects(bool disposing)
		{
			// check the 'disposing' because we do not want this to run during garbage collection 
			if(disposing)	// only free if this is really cleanup 
			{
				DeleteVirtualizationEvents();
				DeleteEvents();
				DeleteManageData();
			}
		}

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			DisposeObjects(disposing);	// release my objects

			base.Dispose( disposing );
		}
		#endregion
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.editControl1 = new MelveLor.Development.EditControl.EditControl();
			this.label1 = new System.Windows.Forms.Label();
			this.chkItems = new System.Windows.Forms.CheckBox();
			this.chkGroups = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.editControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// editControl1
			// 
			this.editControl1.Location = new System.Drawing.Point(155, 6);
			this.editControl1.Name = "editControl1";
			this.editControl1.Size = new System.Drawing.Size(185, 20);
			this.editControl1.TabIndex = 22;
			this.editControl1.Text = "editControl1";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(151, 16);
			this.label1.TabIndex = 21;
			this.label1.Text = "_Aktuelle Treiberversion";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkItems
			// 
			this.chkItems.AutoSize = true;
			this.chkItems.Location = new System.Drawing.Point(3, 18);
			this.chkItems.Name = "chkItems";
			this.chkItems.Size = new System.Drawing.Size(57, 17);
			this.chkItems.TabIndex = 1;
			this.chkItems.Tag = "Items";
			this.chkItems.Text = "_Items";
			this.chkItems.UseVisualStyleBackColor = true;
			// 
			// chkGroups
			// 
			this.chkGroups.AutoSize = true;
			this.chkGroups.Location = new System.Drawing.Point(3, 0);
			this.chkGroups.Name = "chkGroups";
			this.chkGroups.Size = new System.Drawing.Size(66, 17);
			this.chkGroups.TabIndex = 0;
			this.chkGroups.Tag = "Groups";
			this.chkGroups.Text = "_Groups";
			this.chkGroups.UseVisualStyleBackColor = true;
			// 
			// Traces
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkItems);
			this.Controls.Add(this.chkGroups);
			this.Name = "Traces";
			this.Size = new System.Drawing.Size(558, 208);
			((System.ComponentModel.ISupportInitialize)(this.editControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region Constructor / Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public Traces()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			CreateEvents();
		}

		#endregion

		#region IPropertyDialog - Interface

		/// <summary>
		/// Private helper for avoiding duplicate code. 
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		/// <summary>
		/// Returns the Caption in the Property Dialog.
		/// </summary>
		public string Caption
		{
			get
			{
				return GetMyText("grpTraces");
			}
		}

		private EditControl editControl1;
		private Label label1;
		private CheckBox chkItems;
		private CheckBox chkGroups;

		/// <summary>
		/// Provides the PropertyDialog with the selected Object.
		/// </summary>
		public object DataSource
		{
			set
			{
				// Unhook from the previous node before replacing it. Without this, the old node's
				// VirtualChanged event would still enable or disable this page.
				DeleteVirtualizationEvents();
				_drv = value as PropertyPages.PropertyObjects.NetDRVChannelNode;
				if(_drv != null)
				{
					CreateVirtualizationEvents();
					// Take a snapshot of the configuration XML before reading. Reading parameters
					// can change it, for example by adding missing defaults, and the page saves
					// only if the XML really differs afterwards.
					string xmlOrig = _drv.DriverConfiguration.InnerXml;
					InitMe();
					// Detach the change handlers while the boxes are loaded. Otherwise setting
					// Checked would at once write the same value back through AddParameter.
					DeleteGridRefreshEvents();
					// The stored value "-1" means on. Any other value, including the default "0"
					// used when the entry is missing, leaves the box unchecked.
					chkGroups.Checked = DriverHelper.Instance.ReadParameter(gcsSectionPath, chkGroups.Tag.ToString(), "0", true) == "-1" ? true : false;
					chkItems.Checked = DriverHelper.Instance.ReadParameter(gcsSectionPath, chkItems.Tag.ToString(), "0", true) == "-1" ? true : false;
					// Reattach only after both boxes hold the stored state, so that only user
					// edits are written.
					CreateGridRefreshEvents();
					if(xmlOrig  != _drv.DriverConfiguration.InnerXml)
						SaveData();
					SetVirtualStates();
				}
			}
		}

		/// <summary>
		/// Saves the entered Data.
		/// </summary>
		public void SaveData()
		{
			if (_drv != null)
				_drv.ApplyChanges();
		}
		
		/// <summary>
		/// Saves the entered Data when leaving the Control.
		/// </summary>
		protected override void OnLeave( System.EventArgs e )
		{
			// Changes are applied whenever focus leaves the page, so no explicit save step is
			// needed.
			SaveData();
			base.OnLeave(e);
		}
		#region _refresh

		private void CreateGridRefreshEvents()
		{
			this.chkGroups.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
			this.chkItems.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.chkGroups.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
			this.chkItems.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if(chk != null)
				DriverHelper.Instance.AddParameter(gcsSectionPath, chk.Tag.ToString(),  chk.Checked ? "-1" : "0", true);
		}

		#endregion _refresh

		#region _virtualization
		private void SetVirtualStates()
		{
			// The page is locked only when virtualization applies to the node. Otherwise it is
			// enabled, so a lock from an earlier virtual channel does not remain.
			if(_drv != null)
				base.Enabled = !_drv.IsVirtualVisible || ! _drv.IsVirtual;
		}

		private void _drv_VirtualChanged(object sender, System.EventArgs e)
		{
			SetVirtualStates();
		}

		private void CreateVirtualizationEvents()
		{
			if(_drv != null)
			{
				_drv.VirtualChanged += new System.EventHandler(this._drv_VirtualChanged);
			}
		}
		private void DeleteVirtualizationEvents()
		{
			if(_drv != null)
			{
				_drv.VirtualChanged -= new System.EventHandler(this._drv_VirtualChanged);
			}
		}
		#endregion _virtualization
		#endregion

		#region Code

		#region _events

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#endregion

		private void InitMe()
		{
			CreateManageData();
		}

		#region _ini
		private void CreateManageData()
		{
			DriverHelper.Instance.SetDefaultValues += new System.EventHandler( this._manageData_SetDefaultValues );
		}

		private void DeleteManageData()
		{
			if(DriverHelper.Instance != null)
			{
				DriverHelper.Instance.SetDefaultValues -= new System.EventHandler( this._manageData_SetDefaultValues );
				// This disposes the shared DriverHelper instance as well as detaching the handler.
				DriverHelper.Instance.Dispose();
			}
		}


		// wird von Manage ausgelöst, wenn Default-Werte gesetzt werden sollen.
		private void _manageData_SetDefaultValues( object sender, System.EventArgs e )
		{

			// If the change handlers are attached, clearing a box also writes "0" for that
			// parameter.
			if(chkGroups.Checked)
				chkGroups.Checked = false;
			if(chkItems.Checked)
				chkItems.Checked = false;
		}

		#endregion _ini

		#endregion
	}
}
