/*
 * Shows two check boxes that switch group and item tracing on or off for an OPC driver channel.
 * Their state is read from and written to the "Monitoring" section through the DriverHelper
 * singleton, with "-1" meaning on and "0" meaning off. Setting DataSource subscribes to the
 * helper's SetDefaultValues event and loads both boxes with change handlers detached. It then
 * reattaches the handlers and saves if the node's configuration XML changed meanwhile. Changes are
 * applied to the node on SaveData and whenever the control is left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
	/// <summary>
	///		Beschreibung für Traces.
	/// </summary>
	public class Traces : PropertyDialogBase, IPropertyDialog
	{
		private enum FileModus
		{
			Unlimited = 0,	// kein splitten
			Hour = 1,		// Stundenweise splitten
			Day = 2			// Tagesweise splitten
		}

		private DRVChannelNode _drv;
		/// <summary>
		/// Section shared by the reads in DataSource and the writes in CheckBoxChanged.
		/// </summary>
		private const string gcsSectionPath = "Monitoring";
		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl editControl1;
		private Label label1;
		private CheckBox chkItems;
		private CheckBox chkGroups;

		public Traces()
		{
			InitializeComponent ();
			CreateEvents ();
		}

		private void DisposeObjects (bool disposing)
		{
			if (disposing)
			{
				// Event handlers are removed before DeleteManageData, which also disposes the
				// helper instance.
				DeleteEvents ();
				DeleteManageData ();
			}
		}
		private void CreateEvents ()
		{
		}
		private void DeleteEvents ()
		{
			DeleteGridRefreshEvents ();
		}
		private void InitMe ()
		{
			CreateManageData ();
		}
		/// <summary>
		/// Gibt den Text des ResourceStrings mit dem Namen name zurück.
		/// </summary>
		/// <param name="name">Name des ResourceStrings ohne führenden '_'.</param>
		/// <returns>ResourceString-Text.</returns>
		private string GetMyText (string name)
		{
			return GetText (name);
		}

		//////////////////////////////////////////////////////////////////////
		#region IPropertyDialog Mitglieder
		public string Caption 
		{
			get
			{
				return GetMyText ("grpTraces");
			}
		}
		public object DataSource 
		{
			set
			{
				_drv = value as DRVChannelNode;
				if (_drv != null)
				{
					// Snapshot of the configuration, so a change caused by reading the parameters
					// can be detected below.
					string sOriginal = _drv.DriverConfiguration.InnerXml;

					InitMe ();

					// Handlers are detached so the programmatic assignments below don't fire
					// CheckBoxChanged and write the loaded values straight back.
					DeleteGridRefreshEvents ();

					// The parameter key is the box's Tag ("Groups"); only "-1" checks it, so the
					// default "0" or any other value leaves it unchecked.
					chkGroups.Checked = DriverHelper.Instance.ReadParameter (gcsSectionPath, chkGroups.Tag.ToString (), "0", true) == "-1" ? true : false;
					chkItems.Checked = DriverHelper.Instance.ReadParameter (gcsSectionPath, chkItems.Tag.ToString (), "0", true) == "-1" ? true : false;

					CreateGridRefreshEvents ();

					// If reading altered the XML, it is persisted at once instead of waiting for
					// OnLeave.
					if (sOriginal != _drv.DriverConfiguration.InnerXml)
					{
						SaveData ();
					}
				}
			}
		}
		public void SaveData ()
		{
			// Does nothing until a DRVChannelNode has been assigned.
			if (_drv != null)
			{
				((PropertyObjectBase)_drv).ApplyChanges ();
			}
		}

		#endregion

		//////////////////////////////////////////////////////////////////////
		#region Überschriebene Methoden

		protected override void OnLeave( EventArgs e )
		{
			// Changes are applied before the base class handles leaving.
			SaveData ();
			base.OnLeave (e);
		}
		#endregion
		//////////////////////////////////////////////////////////////////////
		#region Methoden
		/////////////////////////////////
		private void CreateGridRefreshEvents ()
		{
			chkGroups.CheckedChanged += new System.EventHandler (CheckBoxChanged);
			chkItems.CheckedChanged += new System.EventHandler (CheckBoxChanged);
		}
		private void DeleteGridRefreshEvents ()
		{
			chkGroups.CheckedChanged -= new System.EventHandler (CheckBoxChanged);
			chkItems.CheckedChanged -= new System.EventHandler (CheckBoxChanged);
		}
		private void CheckBoxChanged (object sender, System.EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if (chk != null)
			{
				// Stores "-1" for checked and "0" for unchecked under the box's Tag, the same key
				// DataSource reads.
				DriverHelper.Instance.AddParameter (gcsSectionPath, chk.Tag.ToString (), chk.Checked ? "-1" : "0", true);
			}
		}
		private void CreateManageData ()
		{
			DriverHelper.Instance.SetDefaultValues += new EventHandler (_manageData_SetDefaultValues);
		}
		private void DeleteManageData ()
		{
			if (DriverHelper.Instance != null)
			{
				DriverHelper.Instance.SetDefaultValues -= new EventHandler (_manageData_SetDefaultValues);
				DriverHelper.Instance.Dispose ();
			}
		}
		private void _manageData_SetDefaultValues (object sender, EventArgs e)
		{
			// Clearing a box fires CheckBoxChanged while handlers are attached, so a reset to
			// defaults also writes "0" for that key.
			if (chkGroups.Checked)
			{
				chkGroups.Checked = false;
			}
			if (chkItems.Checked)
			{
				chkItems.Checked = false;
			}
		}
		
		#endregion

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// Runs after the designer components are disposed and before the base disposal.
			DisposeObjects (disposing);
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
	}
}
