/*
 * Shows five checkboxes whose Tag strings are keys in the driver configuration reached through the
 * shared DriverHelper instance, which stores "1" for checked and "0" otherwise. Setting DataSource
 * to a DRVChannelNode detaches the change handlers, loads each box from the configuration, then
 * reattaches them, so loading does not write values back. Changes reach the node only when
 * SaveData calls ApplyChanges, on leaving the page or when loading changed the configuration's
 * entry count. Disposing the page also disposes the shared helper.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
	/// <summary>
	/// Summary description for DataFormat.
	/// </summary>
	public class DataFormat : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Membervariablen

		/// <summary>
		/// The node being edited stays null until DataSource receives a DRVChannelNode, and
		/// SaveData does nothing while it is null.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DRVChannelNode _drv;
		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl editControl1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkMotorolaFormat;
		private System.Windows.Forms.CheckBox chkTexts;
		private System.Windows.Forms.CheckBox chkChangeLong;
		private System.Windows.Forms.CheckBox chkChangeFloat;
		private System.Windows.Forms.CheckBox chkFloatIEEE;

		#endregion

		#region Constructor + Disposing

		public DataFormat()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			CreateEvents();
		}

		/// <summary>
		/// setzt alle Objektvariablen und Verweise auf null
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			// Acts only on explicit disposal. It detaches the checkbox handlers and releases the
			// shared DriverHelper, after which DriverHelper.Instance is null for every page until
			// CreateInstance runs again.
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
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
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

		private void SetCheckBoxState(CheckBox checkbox)
		{
			bool status = false;

			// get the value of checkbox depending tag-name
			object objStatus = DriverHelper.Instance.ReadConfig(checkbox.Tag.ToString(), "0");
			// ReadConfig stores "0" for a missing key, so such a box starts unchecked. Only the
			// exact text "1" checks a box, and any other value or null leaves it unchecked.
			if (objStatus != null)
				if (objStatus.ToString() == "1")
					status = true;

			// set state
			checkbox.Checked = status;
		}

		/// <summary>
		/// Checked maps to "1", while Unchecked and Indeterminate both map to "0", which
		/// SetCheckBoxState reads back as unchecked.
		/// </summary>
		private string GetCheckBoxValue(CheckBox checkbox)
		{
			string sValue = "0";

			// set value depending checkbox-state
			if (checkbox.CheckState == CheckState.Checked)
				sValue = "1";

			return sValue;
		}

		#endregion

		#region IPropertyDialog Member

		public string Caption
		{
			get
			{
				return GetMyText("grpDataFormat");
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
           
				if (_drv != null)
				{
					int before = _drv.DriverConfiguration.Count;

					// Handlers are detached before the boxes are set, so setting Checked here does
					// not write the loaded values back and a repeated DataSource assignment does
					// not subscribe them twice.
					DeleteGridRefreshEvents();

					InitMe();

					foreach (Control control in Controls)
					{
						// The exact type is matched over direct children only, so a CheckBox
						// subclass or a box inside a container would not be loaded. All five boxes
						// sit directly on the page and carry the Tag that SetCheckBoxState needs.
						if (control.GetType() == typeof(CheckBox))
							SetCheckBoxState((CheckBox)control);
					}

					CreateGridRefreshEvents();

					// When the entry counts before and after loading differ, ApplyChanges runs at
					// once; an unchanged count leaves saving to OnLeave.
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
			// Leaving the page applies every checkbox change written so far to the node.
			SaveData();

			base.OnLeave(e);
		}

		#region weitere Eventhandler

		private void CreateGridRefreshEvents()
		{
			chkFloatIEEE.CheckedChanged     += new System.EventHandler(CheckBoxChanged);
			chkChangeFloat.CheckedChanged   += new System.EventHandler(CheckBoxChanged);
			chkChangeLong.CheckedChanged	  += new System.EventHandler(CheckBoxChanged);
			chkTexts.CheckedChanged			    += new System.EventHandler(CheckBoxChanged);
			chkMotorolaFormat.CheckedChanged += new System.EventHandler(CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			chkFloatIEEE.CheckedChanged		  -= new System.EventHandler(CheckBoxChanged);
			chkChangeFloat.CheckedChanged		-= new System.EventHandler(CheckBoxChanged);
			chkChangeLong.CheckedChanged		-= new System.EventHandler(CheckBoxChanged);
			chkTexts.CheckedChanged				  -= new System.EventHandler(CheckBoxChanged);
			chkMotorolaFormat.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
			// save states of checkboxes
			CheckBox chkChanged = sender as CheckBox;
			// Each click stores the box's new state under its Tag key. WriteConfig swallows any
			// exception from the dictionary, so a failed write goes unnoticed.
			if (chkChanged != null)
				DriverHelper.Instance.WriteConfig(chkChanged.Tag.ToString(), GetCheckBoxValue(chkChanged));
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
				// Dispose also clears the static Instance when this is the current helper, so this
				// call ends the helper for every other page too.
				DriverHelper.Instance.Dispose();
			}
		}

		private void _manageData_SetDefaultValues(object sender, EventArgs e)
		{
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			// Runs after the designer components are disposed and before the base class, and does
			// nothing unless disposing is true.
			DisposeObjects(disposing);

			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.editControl1 = new MelveLor.Development.EditControl.EditControl();
			this.label1 = new System.Windows.Forms.Label();
			this.chkMotorolaFormat = new System.Windows.Forms.CheckBox();
			this.chkTexts = new System.Windows.Forms.CheckBox();
			this.chkChangeLong = new System.Windows.Forms.CheckBox();
			this.chkChangeFloat = new System.Windows.Forms.CheckBox();
			this.chkFloatIEEE = new System.Windows.Forms.CheckBox();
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
			// chkMotorolaFormat
			// 
			this.chkMotorolaFormat.AutoSize = true;
			this.chkMotorolaFormat.Location = new System.Drawing.Point(3, 74);
			this.chkMotorolaFormat.Name = "chkMotorolaFormat";
			this.chkMotorolaFormat.Size = new System.Drawing.Size(157, 17);
			this.chkMotorolaFormat.TabIndex = 4;
			this.chkMotorolaFormat.Tag = "byte swapping";
			this.chkMotorolaFormat.Text = "_Motorrolaformatanpassung";
			this.chkMotorolaFormat.UseVisualStyleBackColor = true;
			// 
			// chkTexts
			// 
			this.chkTexts.AutoSize = true;
			this.chkTexts.Location = new System.Drawing.Point(3, 56);
			this.chkTexts.Name = "chkTexts";
			this.chkTexts.Size = new System.Drawing.Size(59, 17);
			this.chkTexts.TabIndex = 3;
			this.chkTexts.Tag = "text swapping";
			this.chkTexts.Text = "_Texte";
			this.chkTexts.UseVisualStyleBackColor = true;
			// 
			// chkChangeLong
			// 
			this.chkChangeLong.AutoSize = true;
			this.chkChangeLong.Location = new System.Drawing.Point(3, 38);
			this.chkChangeLong.Name = "chkChangeLong";
			this.chkChangeLong.Size = new System.Drawing.Size(140, 17);
			this.chkChangeLong.TabIndex = 2;
			this.chkChangeLong.Tag = "long swapping";
			this.chkChangeLong.Text = "_Worttausch Longworte";
			this.chkChangeLong.UseVisualStyleBackColor = true;
			// 
			// chkChangeFloat
			// 
			this.chkChangeFloat.AutoSize = true;
			this.chkChangeFloat.Location = new System.Drawing.Point(3, 20);
			this.chkChangeFloat.Name = "chkChangeFloat";
			this.chkChangeFloat.Size = new System.Drawing.Size(171, 17);
			this.chkChangeFloat.TabIndex = 1;
			this.chkChangeFloat.Tag = "float swapping";
			this.chkChangeFloat.Text = "_Worttausch Gleitkommawerte\t";
			this.chkChangeFloat.UseVisualStyleBackColor = true;
			// 
			// chkFloatIEEE
			// 
			this.chkFloatIEEE.AutoSize = true;
			this.chkFloatIEEE.Location = new System.Drawing.Point(3, 3);
			this.chkFloatIEEE.Name = "chkFloatIEEE";
			this.chkFloatIEEE.Size = new System.Drawing.Size(185, 17);
			this.chkFloatIEEE.TabIndex = 0;
			this.chkFloatIEEE.Tag = "float conversion";
			this.chkFloatIEEE.Text = "_Gleitkommakonvertierung (IEEE)";
			this.chkFloatIEEE.UseVisualStyleBackColor = true;
			// 
			// DataFormat
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkMotorolaFormat);
			this.Controls.Add(this.chkTexts);
			this.Controls.Add(this.chkChangeLong);
			this.Controls.Add(this.chkChangeFloat);
			this.Controls.Add(this.chkFloatIEEE);
			this.Name = "DataFormat";
			this.Size = new System.Drawing.Size(558, 208);
			((System.ComponentModel.ISupportInitialize)(this.editControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
