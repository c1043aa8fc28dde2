/*
 * Edits a list of trace entries, each kept in the driver configuration under DataTracing0,
 * DataTracing1, … as "address;offset;count". Grid row i matches key DataTracing(i-1), because row
 * 0 is the header. Setting DataSource fills the grid from consecutive keys and stops at the first
 * missing number. Adding or deleting rows removes every DataTracing-prefixed key and rewrites the
 * list from the grid, renumbering from 0, while a cell edit rewrites only its own row's key.
 * Changes reach the node through SaveData on leaving the page, and disposing the page disposes the
 * shared DriverHelper.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
	/// <summary>
	/// Summary description for DataTrace.
	/// </summary>
	public class DataTrace : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Membervariablen
		/// <summary>
		/// This is the prefix of the numbered trace keys; a key equal to the bare prefix is not
		/// treated as a trace entry.
		/// </summary>
		private const string mcsDataTracing = "DataTracing";

		/// <summary>
		/// The refresh and edit paths dereference this node, so they must run only after DataSource
		/// has set it.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DRVChannelNode _drv;
		private System.ComponentModel.IContainer components = null;
		private MelveLor.Development.EditControl.EditControl editControl1;
		private System.Windows.Forms.Label label1;
		private Button btnDeleteDataTrace;
		private Button btnAddDataTrace;
		private C1.Win.C1FlexGrid.C1FlexGrid grdTracesData;

		#endregion

		#region Constructor + Disposing

		public DataTrace()
		{
			InitializeComponent();

			((C1.Win.C1FlexGrid.C1FlexGridBase)this.grdTracesData).Cols["colItemAdress"].Caption = GetText("colItemAdress");
			((C1.Win.C1FlexGrid.C1FlexGridBase)this.grdTracesData).Cols["colByteOffset"].Caption = GetText("colByteOffset");
			((C1.Win.C1FlexGrid.C1FlexGridBase)this.grdTracesData).Cols["colByteCount"].Caption = GetText("colByteCount");

			// The button handlers are attached once here, whereas the grid's AfterEdit handler is
			// attached only when DataSource receives a node.
			CreateEvents();
		}

		/// <summary>
		/// setzt alle Objektvariablen und Verweise auf null
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{

				DeleteEvents();
				DeleteManageData();
			}
		}
		#endregion

		#region Mein Code

		private void CreateEvents()
		{
			btnAddDataTrace.Click		+= new System.EventHandler(btnAddDataTrace_Click);
			btnDeleteDataTrace.Click	+= new System.EventHandler(btnDeleteDataTrace_Click);
		}

		private void DeleteEvents()
		{
			btnAddDataTrace.Click		-= new System.EventHandler(btnAddDataTrace_Click);
			btnDeleteDataTrace.Click	-= new System.EventHandler(btnDeleteDataTrace_Click);
		
			DeleteGridRefreshEvents();
		}
		#endregion

		#region weitere Eventhandler
		private void btnAddDataTrace_Click(object sender, EventArgs e)
		{
			// add new row
			Row row = this.grdTracesData.Rows.Add();
			
			// set default values
			this.grdTracesData.SetData(row.Index, "colItemAdress", "Adresse");
			// Once RefreshAllDataTraces writes it, a new row is stored as "Adresse;0;0".
			this.grdTracesData.SetData(row.Index, "colByteOffset", (int)0);
			this.grdTracesData.SetData(row.Index, "colByteCount", (int)0);

			// The whole list is rewritten, so with n data rows the new last row gets key
			// DataTracing(n-1).
			RefreshAllDataTraces();

			// set current position to new row
			this.grdTracesData.Row = this.grdTracesData.Rows.Count - 1;
		}

		/// <summary>
		/// Walks from the last row down to row 1, so removals do not shift rows still to be checked
		/// and header row 0 is never touched. The rewrite then renumbers the remaining rows; for
		/// example, with rows 1–3 and row 2 selected, old row 3 becomes DataTracing1.
		/// </summary>
		private void btnDeleteDataTrace_Click(object sender, EventArgs e)
		{
			// delete all selected rows
			for (int i = this.grdTracesData.Rows.Count - 1; i > 0; i--)
				if (this.grdTracesData.Rows[i].Selected == true)
					this.grdTracesData.Rows.Remove(i);

			RefreshAllDataTraces();
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		/// <summary>
		/// initialisiert die benoetigten Daten, Objekte
		/// </summary>
		private void InitMe()
		{
			CreateManageData();
		}

		private void RefreshAllDataTraces()
		{
			// delete all DataTrace-entries
			List<string> _liItemToDelete = new List<string>();
			// Keys are collected first and removed afterwards, so the dictionary is not changed
			// while its keys are enumerated. Removal goes through the node's DriverConfiguration
			// directly, while the writes below go through DriverHelper.Instance.
			foreach(string sKey in _drv.DriverConfiguration.Keys)
				if ((sKey.Length > DataTrace.mcsDataTracing.Length) && (sKey.Substring(0, mcsDataTracing.Length) == DataTrace.mcsDataTracing))
					_liItemToDelete.Add(sKey);
			for(int i = 0; i < _liItemToDelete.Count; i++)
				_drv.DriverConfiguration.Remove(_liItemToDelete[i]);

			// write new list to driver configuration
			for (int i = 1; i < this.grdTracesData.Rows.Count; i++)
			{
				// Convert.ToString turns an empty cell into an empty string, so a row of blank
				// cells is stored as ";;", and the integer 0 becomes "0".
				string sAdress = Convert.ToString(this.grdTracesData.GetData(i, "colItemAdress"));
				if (sAdress == null)
					sAdress = "";

				string sOffset = Convert.ToString(this.grdTracesData.GetData(i, "colByteOffset"));
				if (sOffset == null)
					sOffset = "";

				string sCount = Convert.ToString(this.grdTracesData.GetData(i, "colByteCount"));
				if (sCount == null)
					sCount = "";


				// write to config, this is a string-array in vw-style (LIST OF STRING)
				DriverHelper.Instance.WriteConfig(DataTrace.mcsDataTracing + (i - 1).ToString(), sAdress + ";" + sOffset + ";" + sCount);
			}
		}

		private void SetDataTraces()
		{
			// Redraw is switched off during the refill and its previous value is restored in
			// finally, even if reading throws.
			bool redraw = this.grdTracesData.Redraw;

			this.grdTracesData.Redraw = false;

			// clear grid
			try
			{
				// Keeps header row 0 and removes every data row; when only the header exists, the
				// count to remove is 0.
				this.grdTracesData.Rows.RemoveRange(1, this.grdTracesData.Rows.Count - 1);

				// read all entries from driver-configuration starting by entry DataTrace0
				for (int step = 0; step < 1000000; step++)
				{
					String sKey = DataTrace.mcsDataTracing + step.ToString();
					// Reading stops at the first missing number. With DataTracing0 and
					// DataTracing2 but no DataTracing1, only the first entry is shown.
					if (!_drv.DriverConfiguration.ContainsKey(sKey))
						break;
					// The cast throws unless the stored value is a string. The value is split on
					// every ';', so an address containing ';' yields more than three parts.
					string[] sValues = ((string)_drv.DriverConfiguration[sKey]).Split(";".ToCharArray());
					// Each key gets its row, so row i stays at key i-1 for the edit handler; a
					// value that does not split into exactly three fields leaves its row empty.
					Row row = this.grdTracesData.Rows.Add();
					if (sValues.Length == 3)
					{
						this.grdTracesData.SetData(row.Index, "colItemAdress", sValues[0]);
						this.grdTracesData.SetData(row.Index, "colByteOffset", sValues[1]);
						this.grdTracesData.SetData(row.Index, "colByteCount", sValues[2]);
					}
				}
			}
			finally
			{
				this.grdTracesData.Redraw = redraw;
			}
		}
		#endregion

		#region IPropertyDialog Member
		public string Caption
		{
			get
			{
				return GetMyText("grpDataTrace");
			}
		}

		/// <summary>
		/// Anzeige eines PropertyObjects und füllen in Controls
		/// </summary>
		public object DataSource
		{
			set
			{
				_drv = value as DRVChannelNode;
				// AfterEdit is detached before the null check, so cell edits are not recorded
				// while no node is set. It is reattached only after the grid has been refilled
				// from a node.
				DeleteGridRefreshEvents();
           
				if (_drv != null)
				{
					int before = _drv.DriverConfiguration.Count;

					InitMe();

					SetDataTraces();

					CreateGridRefreshEvents();

					// When the entry counts before and after loading differ, ApplyChanges runs at
					// once; otherwise saving waits for OnLeave.
					if (before != _drv.DriverConfiguration.Count)
						SaveData();
				}
			}
		}


		/// <summary>
		/// Sichert die Daten aus den Controls im PropertyObject
		/// </summary>
		public void SaveData()
		{
			if (_drv != null)
			{
				_drv.ApplyChanges();
			}
		}
		#endregion

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page applies all trace writes made since the last save.
			SaveData();

			base.OnLeave(e);
		}

		#region weitere Eventhandler

		private void CreateGridRefreshEvents()
		{
			this.grdTracesData.AfterEdit		+= new RowColEventHandler(grdTracesData_AfterEdit);
		}

		private void DeleteGridRefreshEvents()
		{
			this.grdTracesData.AfterEdit		-= new RowColEventHandler(grdTracesData_AfterEdit);
		}

		private void grdTracesData_AfterEdit(object sender, RowColEventArgs e)
		{
			// Row 1 maps to DataTracing0, so editing row 3 writes DataTracing2. A row whose key is
			// missing is left unwritten.
			String sKey = DataTrace.mcsDataTracing + (e.Row - 1).ToString();
			if (!_drv.DriverConfiguration.ContainsKey(sKey))
				return;
			string sAdress = Convert.ToString(this.grdTracesData.GetData(e.Row, "colItemAdress"));
			if (sAdress == null)
				sAdress = "";

			string sOffset = Convert.ToString(this.grdTracesData.GetData(e.Row, "colByteOffset"));
			if (sOffset == null)
				sOffset = "";

			string sCount = Convert.ToString(this.grdTracesData.GetData(e.Row, "colByteCount"));
			if (sCount == null)
				sCount = "";

			// write changed entry to config
			DriverHelper.Instance.WriteConfig(sKey, sAdress + ";" + sOffset + ";" + sCount);
		}

		#endregion

		#region DriverHelper-Eventhandling

		private void CreateManageData()
		{
			DriverHelper.Instance.SetDefaultValues	+= new EventHandler(_manageData_SetDefaultValues);
		}

		private void DeleteManageData()
		{
			if (DriverHelper.Instance != null)
			{
				DriverHelper.Instance.SetDefaultValues	-= new EventHandler(_manageData_SetDefaultValues);
				// Disposing here also resets the shared Instance to null, which affects every page
				// that uses DriverHelper.
				DriverHelper.Instance.Dispose();
			}
		}

		private void _manageData_SetDefaultValues(object sender, EventArgs e)
		{
		}
		#endregion

		#region Component Designer generated code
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

			DisposeObjects(disposing);

			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTrace));
			this.editControl1 = new MelveLor.Development.EditControl.EditControl();
			this.label1 = new System.Windows.Forms.Label();
			this.btnDeleteDataTrace = new System.Windows.Forms.Button();
			this.btnAddDataTrace = new System.Windows.Forms.Button();
			this.grdTracesData = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.editControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grdTracesData)).BeginInit();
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
			// btnDeleteDataTrace
			// 
			this.btnDeleteDataTrace.Location = new System.Drawing.Point(475, 182);
			this.btnDeleteDataTrace.Name = "btnDeleteDataTrace";
			this.btnDeleteDataTrace.Size = new System.Drawing.Size(74, 23);
			this.btnDeleteDataTrace.TabIndex = 2;
			this.btnDeleteDataTrace.Text = "_Löschen";
			this.btnDeleteDataTrace.UseVisualStyleBackColor = true;
			// 
			// btnAddDataTrace
			// 
			this.btnAddDataTrace.Location = new System.Drawing.Point(395, 182);
			this.btnAddDataTrace.Name = "btnAddDataTrace";
			this.btnAddDataTrace.Size = new System.Drawing.Size(74, 23);
			this.btnAddDataTrace.TabIndex = 1;
			this.btnAddDataTrace.Text = "_Neu";
			this.btnAddDataTrace.UseVisualStyleBackColor = true;
			// 
			// grdTracesData
			// 
			this.grdTracesData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grdTracesData.ColumnInfo = resources.GetString("grdTracesData.ColumnInfo");
			this.grdTracesData.Location = new System.Drawing.Point(0, 0);
			this.grdTracesData.Name = "grdTracesData";
			this.grdTracesData.Rows.Count = 1;
			this.grdTracesData.Rows.DefaultSize = 17;
			this.grdTracesData.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.grdTracesData.Size = new System.Drawing.Size(558, 179);
			this.grdTracesData.TabIndex = 0;
			// 
			// DataTrace
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnDeleteDataTrace);
			this.Controls.Add(this.btnAddDataTrace);
			this.Controls.Add(this.grdTracesData);
			this.Name = "DataTrace";
			this.Size = new System.Drawing.Size(558, 208);
			((System.ComponentModel.ISupportInitialize)(this.editControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grdTracesData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
