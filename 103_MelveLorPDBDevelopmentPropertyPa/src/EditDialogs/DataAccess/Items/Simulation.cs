/*
 * A WinForms property-page control that edits the simulation function of a data access item row.
 * Assigning DataSource casts the value to DataAccessItemRowObject; on success, it fills the
 * function combo box from the enumeration values configured under "SimulationFunction". SaveData
 * writes the selected value back to the row, marks the row changed and applies the changes. It
 * also runs whenever focus leaves the control. Callers can disable or hide the function combo by
 * passing control names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
	public class Simulation : PropertyDialogBase, IPropertyDialog
	{
		#region _Members_

		/// <summary>
		/// Set only through DataSource, and null when the assigned value was not a
		/// DataAccessItemRowObject, in which case SaveData does nothing.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject			_item;

		private System.ComponentModel.IContainer components;
		private C1.Win.C1FlexGrid.C1FlexGrid grdText;
		private System.Windows.Forms.ComboBox cboSimulationFunction;
		private System.Windows.Forms.Label lblSimulationFunction;
		private System.Windows.Forms.Label lblSimulationParameter;

		#endregion _Members_

		public Simulation()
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
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		public string Caption
		{
			// The caption is looked up under the key "grpSimulation" through the base class's
			// GetText.
			get { return GetMyText("grpSimulation"); }
		}

		public object DataSource
		{
			set
			{
				// 'as' gives null for null or other types instead of throwing, so the combo then
				// keeps whatever entries it already had.
				_item = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject;

				if (_item != null)
				{
					InitMe();
				}
			}
		}

		public void SaveData()
		{
			if (_item != null)
			{
				// The chosen function goes into the item's SimulationFunction column before the
				// changes are applied; with nothing chosen the stored function stays.
				if (cboSimulationFunction.SelectedIndex >= 0)
				{
					_item.DataRow["SimulationFunction"] = ComboBoxItemInt32.GetComboBoxValue(cboSimulationFunction);
					_item.DataRowHasChanged();
				}
				// Called even when nothing is selected, so the item's ApplyChanges runs on every
				// save with a bound item.
				_item.ApplyChanges();
			}
		}

		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string sControlNameToDisable in disableControls)
			{
				switch (sControlNameToDisable)
				{
					case "SimulationFunction":
						cboSimulationFunction.Enabled = false;
						break;
					case "SimulationParameter":
						break;
				};
			}
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string sControlNameToDisable in InvisibleControls)
			{
				switch (sControlNameToDisable)
				{
					case "SimulationFunction":
						cboSimulationFunction.Visible = false;
						break;
					case "SimulationParameter":
						break;
				};
			}
		}

		private void InitTagProperties()
		{
		}

		private void InitMe()
		{
			FillSimulationFunctions();
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		private void FillSimulationFunctions()
		{
			// Needs _item set and a "SimulationFunction" entry in its Configuration; InitMe
			// reaches this only after DataSource's null check.
			MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(cboSimulationFunction, _item.Configuration["SimulationFunction"].EnumerationValues.ToArray());
		}

		private void FillSimulationParameters()
		{
			// Wird noch nicht unterstützt/verwendet!
		}

		protected override void OnLeave(EventArgs e)
		{
			// Saving before the base handler commits the current selection each time focus leaves
			// the control.
			SaveData();
			base.OnLeave(e);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.grdText = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.cboSimulationFunction = new System.Windows.Forms.ComboBox();
			this.lblSimulationFunction = new System.Windows.Forms.Label();
			this.lblSimulationParameter = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.grdText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// grdText
			// 
			this.grdText.AutoResize = false;
			this.grdText.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:20;}\t1{Caption:\"_Parameter\";}\t2{Caption:\"_Wert\";}\t";
			this.grdText.Location = new System.Drawing.Point(0, 57);
			this.grdText.Name = "grdText";
			this.grdText.Rows.Count = 1;
			this.grdText.Rows.DefaultSize = 17;
			this.grdText.Size = new System.Drawing.Size(347, 123);
			this.grdText.TabIndex = 3;
			// 
			// cboSimulationFunction
			// 
			this.cboSimulationFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSimulationFunction.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboSimulationFunction.FormattingEnabled = true;
			this.cboSimulationFunction.Location = new System.Drawing.Point(0, 19);
			this.cboSimulationFunction.Name = "cboSimulationFunction";
			this.cboSimulationFunction.Size = new System.Drawing.Size(347, 21);
			this.cboSimulationFunction.TabIndex = 1;
			// 
			// lblSimulationFunction
			// 
			this.lblSimulationFunction.AutoSize = true;
			this.lblSimulationFunction.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSimulationFunction.Location = new System.Drawing.Point(0, 3);
			this.lblSimulationFunction.Name = "lblSimulationFunction";
			this.lblSimulationFunction.Size = new System.Drawing.Size(54, 13);
			this.lblSimulationFunction.TabIndex = 0;
			this.lblSimulationFunction.Text = "_Funktion";
			this.lblSimulationFunction.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// lblSimulationParameter
			// 
			this.lblSimulationParameter.AutoSize = true;
			this.lblSimulationParameter.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSimulationParameter.Location = new System.Drawing.Point(0, 41);
			this.lblSimulationParameter.Name = "lblSimulationParameter";
			this.lblSimulationParameter.Size = new System.Drawing.Size(61, 13);
			this.lblSimulationParameter.TabIndex = 2;
			this.lblSimulationParameter.Text = "_Parameter";
			this.lblSimulationParameter.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// Simulation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grdText);
			this.Controls.Add(this.cboSimulationFunction);
			this.Controls.Add(this.lblSimulationFunction);
			this.Controls.Add(this.lblSimulationParameter);
			this.Name = "Simulation";
			this.Size = new System.Drawing.Size(349, 182);
			((System.ComponentModel.ISupportInitialize)(this.grdText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
