/*
 * Edits the customer and key strings of a LicenseInformationNode in two edit boxes. Setting
 * DataSource copies both node values into the boxes with the change handlers detached, then
 * reattaches the handlers. As a result, only later user edits reach TextBoxChanged, which writes
 * the edited box's value straight back into the node. Leaving the control calls SaveData, which
 * asks the node to apply its changes, and disposal detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	public class LicenseSpecific : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Node being edited. It stays null until DataSource receives a LicenseInformationNode, and
		/// SaveData does nothing while it is null.
		/// </summary>
		LicenseInformationNode _licenseInformationNode = null;
		private System.ComponentModel.IContainer components = null;
		private EditControl txtLicenseCustomer;
		private Label lblLicenseCustomer;
		private Label lblLicenseKey;
		private EditControl txtLicenseKey;
		private List<ToolTip> listToolTips = new List<ToolTip>();
		

		//-----------------------------------------------------------------------------------
		public LicenseSpecific()
		{
			InitializeComponent();  
			CreateEvents();
		}
		//-----------------------------------------------------------------------------------
		private void DisposeObjects(bool disposing)
		{
			if ( disposing )
			{
				DeleteEvents();
			}
		}
		//-----------------------------------------------------------------------------------
		private void CreateEvents()
		{
		}
		//-----------------------------------------------------------------------------------
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#region IPropertyDialog Members

		#region Properties


		// Caption
		public string Caption
		{
			get
			{
				// The caption is not stored; it is looked up through the base class text lookup
				// under the key grpSpecific each time it is read.
				return this.GetMyText("grpSpecific");
			}
		}

		public object DataSource
		{
			set
			{
				// A value of any other type makes this null, and then the boxes keep their old
				// contents and the handlers stay as they were.
				_licenseInformationNode = value as LicenseInformationNode;

				if ( _licenseInformationNode != null )
				{
					// The handlers are removed first so that assigning Value below does not feed
					// the loaded values back into the node as edits.
					DeleteGridRefreshEvents();

					txtLicenseCustomer.Value	                    = CGlobal.GetStringValue(_licenseInformationNode.LicenseCustomer);
					txtLicenseKey.Value	                            = CGlobal.GetStringValue(_licenseInformationNode.LicenseKey);

					CreateGridRefreshEvents();				

				}
			}
		}
		#endregion

		public void SaveData()
		{
			if ( _licenseInformationNode != null )
				_licenseInformationNode.ApplyChanges();
		}
		#endregion

		#region internal Methods

		/// <summary>
		/// Entries are matched by exact, case-sensitive name, and unknown names are skipped. Only
		/// the edit boxes are disabled; their labels stay enabled.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach ( string control in disableControls )
			{
				switch ( control )
				{
					case "LicenseKey":
                        txtLicenseKey.Enabled = false;
						break;

                    case "LicenseCustomer":
                        txtLicenseCustomer.Enabled = false;
                        break;
				}
			}
		}

		/// <summary>
		/// Only the edit box for each matching name is hidden; the label beside it stays visible,
		/// and unmatched names are ignored.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach ( string control in InvisibleControls )
			{
				switch ( control )
				{
					case "LicenseKey":
                        txtLicenseKey.Visible = false;
						break;

					case "LicenseCustomer":
						txtLicenseCustomer.Visible	= false;
						break;
				}
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Saving on leave commits the edits made here whenever focus moves away from this page,
		/// even without an explicit save.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();

			base.OnLeave(e);
		}

		#endregion

		#region private Methods


		/// <summary>
		/// Gets the text for the specified key from the base class
		/// </summary>
		/// <param name="name">Object name whose text to read from the lanuage dlls</param>
		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		private void CreateGridRefreshEvents()
		{
			txtLicenseCustomer.ValueChanged				        += new ValueChangedEventHandler(TextBoxChanged);
            txtLicenseKey.ValueChanged						    += new ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			// Removing with a new delegate works because delegates with the same target and method
			// compare equal. Removing one that was never added leaves the event unchanged.
			txtLicenseCustomer.ValueChanged				        -= new ValueChangedEventHandler(TextBoxChanged);
			txtLicenseKey.ValueChanged						    -= new ValueChangedEventHandler(TextBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl textbox = sender as EditControl;
			if ( textbox != null )
			{
				// The sender is compared by reference to pick the node property to update, and the
				// box's Value is cast to string.
				if ( textbox == txtLicenseCustomer )
					_licenseInformationNode.LicenseCustomer = (string)txtLicenseCustomer.Value;
				else if ( textbox == txtLicenseKey )
					_licenseInformationNode.LicenseKey = (string)txtLicenseKey.Value;
			}
		}
 
		#endregion

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// The handlers are detached after the container is disposed but before the base class
			// disposes the control itself.
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		/// <summary>
		/// Both boxes start at x 101, just right of the 99-pixel-wide labels. The second box starts
		/// at y 28 and ends at 48, inside the 51-pixel height of the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtLicenseCustomer = new EditControl();
			this.lblLicenseCustomer = new Label();
			this.lblLicenseKey = new Label();
			this.txtLicenseKey = new EditControl();
			((System.ComponentModel.ISupportInitialize)(this.txtLicenseCustomer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLicenseKey)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtLicenseCustomer
			// 
			this.txtLicenseCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtLicenseCustomer.LimitMax = 255;
			this.txtLicenseCustomer.Location = new System.Drawing.Point(101, 0);
			this.txtLicenseCustomer.Name = "txtLicenseCustomer";
			this.txtLicenseCustomer.Size = new System.Drawing.Size(368, 20);
			this.txtLicenseCustomer.TabIndex = 1;
			this.txtLicenseCustomer.Text = "txtLicenseCustomer";
			// 
			// lblLicenseCustomer
			// 
			this.lblLicenseCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLicenseCustomer.Location = new System.Drawing.Point(1, 1);
			this.lblLicenseCustomer.Name = "lblLicenseCustomer";
			this.lblLicenseCustomer.Size = new System.Drawing.Size(99, 16);
			this.lblLicenseCustomer.TabIndex = 0;
			this.lblLicenseCustomer.Text = "_Lizenznehmer";
			this.lblLicenseCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblLicenseKey
			// 
			this.lblLicenseKey.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLicenseKey.Location = new System.Drawing.Point(1, 29);
			this.lblLicenseKey.Name = "lblLicenseKey";
			this.lblLicenseKey.Size = new System.Drawing.Size(99, 16);
			this.lblLicenseKey.TabIndex = 7;
			this.lblLicenseKey.Text = "_Lizenzschlüssel";
			this.lblLicenseKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtLicensekey
			// 
			this.txtLicenseKey.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtLicenseKey.LimitMax = 255;
			this.txtLicenseKey.Location = new System.Drawing.Point(101, 28);
			this.txtLicenseKey.Name = "txtLicenseKey";
			this.txtLicenseKey.Size = new System.Drawing.Size(368, 20);
			this.txtLicenseKey.TabIndex = 8;
			this.txtLicenseKey.Text = "txtLicenseKey";
			// 
			// LicenseSpecific
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtLicenseCustomer);
			this.Controls.Add(this.lblLicenseCustomer);
			this.Controls.Add(this.txtLicenseKey);
			this.Controls.Add(this.lblLicenseKey);
			this.Name = "LicenseSpecific";
			this.Size = new System.Drawing.Size(472, 51);
			((System.ComponentModel.ISupportInitialize)(this.txtLicenseCustomer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLicenseKey)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

 		#endregion


		}
}
