/*
 * A property page for one structure-member row object, editing its maximum, minimum and default
 * value plus four flags. Assigning DataSource detaches the change handlers, copies the row's
 * values into the controls, then attaches the handlers again. After that, each edit is written
 * straight into the row object by TextBoxChanged or CheckBoxChanged. SaveData, which also runs
 * when the page loses focus, then calls ApplyChanges on the row. A caller can lock or hide the
 * three value fields by key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
	public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		private MelveLor.Development.Seperator sepExtended;
		private MelveLor.Development.Seperator sepOptions;
		private System.Windows.Forms.Label		lblMaximum;
		private MelveLor.Development.EditControl.EditControl txtMaximum;
		private MelveLor.Development.EditControl.EditControl txtMinimal;
		private MelveLor.Development.EditControl.EditControl txtDefaultValue;
		private System.Windows.Forms.Label lblMinimum;
		private System.Windows.Forms.Label lblDefaultValue;
		private System.Windows.Forms.CheckBox chkClientIntern;
		private System.Windows.Forms.CheckBox chkPowerTags;
		private System.Windows.Forms.CheckBox chkLogging;
		private System.Windows.Forms.CheckBox chkOPCKernel;

		/// <summary>
		/// The row being edited. It stays null until DataSource receives an object of this type,
		/// and while it is null SaveData does nothing and no change handlers are attached.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject _struMember = null;
		private System.ComponentModel.IContainer components = null;

		public Extended()
		{
			// The controls must exist before anything else in the constructor touches them.
			InitializeComponent();
			InitTagProperties();
			CreateEvents();
		}

		#region Memberfunktionen
		// Creating Events
		private void CreateEvents()
		{
		}

		// Deleting Events
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		// Disposing objects
		private void DisposeObjects(bool disposing)
		{
			if( disposing )
				DeleteEvents();
		}

		#endregion

		/// <summary>
		/// Each string is matched against "DefaultValue", "Maximum" or "Minimal", and any other
		/// string is ignored. Only the edit boxes are disabled; their labels stay as they are.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string s in disableControls)
			{
				switch(s)
				{
					case "DefaultValue":
					{
						this.txtDefaultValue.Enabled = false;
						break;
					}
					case "Maximum":
					{
						this.txtMaximum.Enabled = false;
						break;
					}
					case "Minimal":
					{
						this.txtMinimal.Enabled = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Uses the same keys as SetControlsDisabled. Only the edit boxes are hidden, so their
		/// labels remain visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string s in InvisibleControls)
			{
				switch(s)
				{
					case "DefaultValue":
					{
						this.txtDefaultValue.Visible = false;
						break;
					}
					case "Maximum":
					{
						this.txtMaximum.Visible = false;
						break;
					}
					case "Minimal":
					{
						this.txtMinimal.Visible = false;
						break;
					}
				}
			}
		}


		#region IPropertyDialog Members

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
				// With `as`, any other type becomes null. The row reference is then cleared and
				// the controls keep their previous values with no handlers attached.
				_struMember = value as DataAccessStrucMembersRowObject;
				// Unsubscribing first stops repeated assignments from stacking handlers. It also
				// keeps the value assignments below from firing writes back into the row.
				DeleteGridRefreshEvents();
				if( _struMember != null )
				{
					InitMe();
					txtDefaultValue.Value = _struMember.DefaultVal;
					txtMaximum.Value = _struMember.MaxVal;
					txtMinimal.Value = _struMember.MinVal;
					chkClientIntern.Checked = _struMember.ClientIntern;
					chkLogging.Checked = _struMember.Logging;
					chkOPCKernel.Checked = _struMember.OPCKernel;
					chkPowerTags.Checked = _struMember.PowerTags;
					// Handlers are reattached only after every control holds the row's values.
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			// Edits are already in the row object, so this only asks it to apply them.
			if( _struMember != null )
				_struMember.ApplyChanges();
		}

		#endregion

		#region Methoden
		private void InitTagProperties()
		{
		}
		private void InitMe()
		{
		}
		// Texte holen
		private string GetMyText(string name)
		{
			return GetText(name);
		}
		#endregion
		#region Event Handler
		// Event Handler                       
		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page commits the pending edits before the base handling runs.
			SaveData();
			base.OnLeave (e);
		}	
		#endregion
		#region Grid Refresh Events
		private void CreateGridRefreshEvents()
		{
			chkClientIntern.CheckedChanged += new EventHandler(CheckBoxChanged);
			chkLogging.CheckedChanged += new EventHandler(CheckBoxChanged);
			chkOPCKernel.CheckedChanged += new EventHandler(CheckBoxChanged);
			chkPowerTags.CheckedChanged += new EventHandler(CheckBoxChanged);

			txtDefaultValue.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtMaximum.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtMinimal.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}
		private void DeleteGridRefreshEvents()
		{
			// Removing a delegate that was never added has no effect, so this is harmless on the
			// first DataSource assignment.
			chkClientIntern.CheckedChanged -= new EventHandler(CheckBoxChanged);
			chkLogging.CheckedChanged -= new EventHandler(CheckBoxChanged);
			chkOPCKernel.CheckedChanged -= new EventHandler(CheckBoxChanged);
			chkPowerTags.CheckedChanged -= new EventHandler(CheckBoxChanged);

			txtDefaultValue.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtMaximum.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtMinimal.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}

		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			EditControl ec = sender as EditControl;
			if( ec != null )
			{
				// The default value is taken as a string by cast. Maximum and minimum go through
				// GetNumericValue with 0 as its second argument.
				if( ec == txtDefaultValue )
					_struMember.DefaultVal = (string) ec.Value;
				else if( ec == txtMaximum )
					_struMember.MaxVal = MelveLor.Development.CGlobal.GetNumericValue(ec.Value, 0);
				else if( ec == txtMinimal )
					_struMember.MinVal = MelveLor.Development.CGlobal.GetNumericValue(ec.Value, 0);
			}
		}
		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if( cb != null )
			{
				// Each check box maps to exactly one flag on the row. The handler is attached only
				// while _struMember is non-null.
				if( cb == chkClientIntern )
					_struMember.ClientIntern = cb.Checked;
				else if( cb == chkLogging )
					_struMember.Logging = cb.Checked;
				else if( cb == chkOPCKernel )
					_struMember.OPCKernel = cb.Checked;
				else if( cb == chkPowerTags )
					_struMember.PowerTags = cb.Checked;
			}
		}

		#endregion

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

		#region Vom Designer generierter Code
		/// <summary>
		/// Maximum and minimum accept ±1.7976931348623157E+308, the full double range, in
		/// ReplaceIllegal mode, and the default value box has LimitMax 255. ClientIntern, Logging
		/// and OPCKernel start hidden, and nothing in this class shows them, so only PowerTags
		/// appears under the options separator.
		/// </summary>
		private void InitializeComponent()
		{
			this.sepExtended = new MelveLor.Development.Seperator();
			this.sepOptions = new MelveLor.Development.Seperator();
			this.lblMaximum = new System.Windows.Forms.Label();
			this.txtMaximum = new MelveLor.Development.EditControl.EditControl();
			this.txtMinimal = new MelveLor.Development.EditControl.EditControl();
			this.txtDefaultValue = new MelveLor.Development.EditControl.EditControl();
			this.lblMinimum = new System.Windows.Forms.Label();
			this.lblDefaultValue = new System.Windows.Forms.Label();
			this.chkClientIntern = new System.Windows.Forms.CheckBox();
			this.chkPowerTags = new System.Windows.Forms.CheckBox();
			this.chkLogging = new System.Windows.Forms.CheckBox();
			this.chkOPCKernel = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).BeginInit();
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
			this.sepOptions.Location = new System.Drawing.Point(0, 89);
			this.sepOptions.Name = "sepOptions";
			this.sepOptions.Size = new System.Drawing.Size(514, 13);
			this.sepOptions.TabIndex = 7;
			this.sepOptions.Text = "_Optionen";
			// 
			// lblMaximum
			// 
			this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaximum.Location = new System.Drawing.Point(1, 19);
			this.lblMaximum.Name = "lblMaximum";
			this.lblMaximum.Size = new System.Drawing.Size(115, 16);
			this.lblMaximum.TabIndex = 1;
			this.lblMaximum.Text = "_Maximalwert";
			this.lblMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtMaximum
			// 
			this.txtMaximum.DataType = MelveLor.Development.EditControl.DataTypes.PropertyDataAccess;
			this.txtMaximum.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.ReplaceIllegal;
			this.txtMaximum.LimitMax = 1.7976931348623157E+308D;
			this.txtMaximum.LimitMin = -1.7976931348623157E+308D;
			this.txtMaximum.Location = new System.Drawing.Point(117, 18);
			this.txtMaximum.Name = "txtMaximum";
			this.txtMaximum.Size = new System.Drawing.Size(382, 20);
			this.txtMaximum.TabIndex = 2;
			this.txtMaximum.Text = "txtMaximum";
			// 
			// txtMinimal
			// 
			this.txtMinimal.DataType = MelveLor.Development.EditControl.DataTypes.PropertyDataAccess;
			this.txtMinimal.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtMinimal.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.ReplaceIllegal;
			this.txtMinimal.LimitMax = 1.7976931348623157E+308D;
			this.txtMinimal.LimitMin = -1.7976931348623157E+308D;
			this.txtMinimal.Location = new System.Drawing.Point(117, 42);
			this.txtMinimal.Name = "txtMinimal";
			this.txtMinimal.Size = new System.Drawing.Size(382, 20);
			this.txtMinimal.TabIndex = 4;
			this.txtMinimal.Text = "txtMinimal";
			// 
			// txtDefaultValue
			// 
			this.txtDefaultValue.LimitMax = 255;
			this.txtDefaultValue.Location = new System.Drawing.Point(117, 66);
			this.txtDefaultValue.Name = "txtDefaultValue";
			this.txtDefaultValue.Size = new System.Drawing.Size(382, 20);
			this.txtDefaultValue.TabIndex = 6;
			this.txtDefaultValue.Text = "txtDefaultValue";
			// 
			// lblMinimum
			// 
			this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinimum.Location = new System.Drawing.Point(1, 43);
			this.lblMinimum.Name = "lblMinimum";
			this.lblMinimum.Size = new System.Drawing.Size(115, 16);
			this.lblMinimum.TabIndex = 3;
			this.lblMinimum.Text = "_Minimalwert";
			this.lblMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDefaultValue
			// 
			this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDefaultValue.Location = new System.Drawing.Point(1, 67);
			this.lblDefaultValue.Name = "lblDefaultValue";
			this.lblDefaultValue.Size = new System.Drawing.Size(115, 16);
			this.lblDefaultValue.TabIndex = 5;
			this.lblDefaultValue.Text = "_Ersatztwert";
			this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkClientIntern
			// 
			this.chkClientIntern.AutoSize = true;
			this.chkClientIntern.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkClientIntern.Location = new System.Drawing.Point(169, 42);
			this.chkClientIntern.Name = "chkClientIntern";
			this.chkClientIntern.Size = new System.Drawing.Size(84, 17);
			this.chkClientIntern.TabIndex = 10;
			this.chkClientIntern.Text = "_Clientintern";
			this.chkClientIntern.UseVisualStyleBackColor = true;
			this.chkClientIntern.Visible = false;
			// 
			// chkPowerTags
			// 
			this.chkPowerTags.AutoSize = true;
			this.chkPowerTags.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkPowerTags.Location = new System.Drawing.Point(117, 108);
			this.chkPowerTags.Name = "chkPowerTags";
			this.chkPowerTags.Size = new System.Drawing.Size(319, 17);
			this.chkPowerTags.TabIndex = 9;
			this.chkPowerTags.Text = "_Elementauflösung zugunsten Powertagzählung unterdrücken";
			this.chkPowerTags.UseVisualStyleBackColor = true;
			// 
			// chkLogging
			// 
			this.chkLogging.AutoSize = true;
			this.chkLogging.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkLogging.Location = new System.Drawing.Point(169, 20);
			this.chkLogging.Name = "chkLogging";
			this.chkLogging.Size = new System.Drawing.Size(259, 17);
			this.chkLogging.TabIndex = 8;
			this.chkLogging.Text = "_Wertänderungen im Protokollserver aufzeichnen";
			this.chkLogging.UseVisualStyleBackColor = true;
			this.chkLogging.Visible = false;
			// 
			// chkOPCKernel
			// 
			this.chkOPCKernel.AutoSize = true;
			this.chkOPCKernel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkOPCKernel.Location = new System.Drawing.Point(156, 45);
			this.chkOPCKernel.Name = "chkOPCKernel";
			this.chkOPCKernel.Size = new System.Drawing.Size(343, 17);
			this.chkOPCKernel.TabIndex = 95;
			this.chkOPCKernel.Text = "_Im VWOPC-Kernel nicht als öffentliches Item zur Verfügung stellen";
			this.chkOPCKernel.UseVisualStyleBackColor = true;
			this.chkOPCKernel.Visible = false;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkPowerTags);
			this.Controls.Add(this.lblMaximum);
			this.Controls.Add(this.txtMaximum);
			this.Controls.Add(this.txtMinimal);
			this.Controls.Add(this.txtDefaultValue);
			this.Controls.Add(this.lblMinimum);
			this.Controls.Add(this.lblDefaultValue);
			this.Controls.Add(this.sepExtended);
			this.Controls.Add(this.sepOptions);
			this.Controls.Add(this.chkClientIntern);
			this.Controls.Add(this.chkLogging);
			this.Controls.Add(this.chkOPCKernel);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(515, 153);
			((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
