/*
 * Shows and edits the common settings of one OPC channel node. Assigning DataSource loads the
 * node's values into the edit controls and rebuilds the shared DriverHelper from the node's OPC
 * configuration. Only after that does it hook the change handlers, which write each edit straight
 * back to the node. The three search buttons fill fields from selection dialogs, and picking a
 * different OPC server may clear the driver configuration and save at once. ApplyChanges also runs
 * whenever focus leaves the page, and handlers are unhooked when the data source is reassigned and
 * when the page is disposed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Helper;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
	/// <summary>
	/// Property page with the common settings of an OPC channel.
	/// </summary>
	public class Common : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Channel node being edited; it stays null until DataSource receives an OPCChannelNode,
		/// and the click and change handlers expect it to be set.
		/// </summary>
		private OPCChannelNode _opc;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private Label lblName;
		private EditControl txtName;
		private EditControl txtOPCServerName;
		private Label lblOPCServerName;
		private EditControl txtDescription;
		private Label lblDescription;
		private EditControl txtComment;
		private Label lblComment;
		private CheckBox chkEnabled;
		private Button btnOPCServerName;
		private EditControl txtSeparator;
		private Label lblSeparator;
		private Button btnBrowserProperties;
		private EditControl txtBrowserProperties;
		private Label lblBrowserProperties;
		private Button btnSelectBrowser;
		private EditControl txtBrowser;
		private Label lblBrowser;
		private EditControl txtComputerName;
		private Label lblComputerName;
	
		#region public properties - interface System.IDataSource
		/// <summary>
		/// Controls must exist before CreateEvents hooks the buttons; the field change handlers are
		/// not hooked here but only once a node is bound in DataSource.
		/// </summary>
		public Common()
		{
			InitializeComponent();
			InitTagProperties();
			CreateEvents();
		}
      /// <summary>
      /// Initialisiert die Eventbehandlung
      /// </summary>
      private void CreateEvents()
      {
         // Button handlers stay hooked for the page's whole lifetime, unlike the field handlers,
         // which are rehooked on every DataSource assignment.
         btnOPCServerName.Click += new EventHandler(btnOPCServerName_Click);
         btnSelectBrowser.Click += new EventHandler(btnSelectBrowser_Click);
         btnBrowserProperties.Click += new EventHandler(btnBrowserProperties_Click);
      }
      /// <summary>
      /// Beendet die Eventbehandlung
      /// </summary>
      private void DeleteEvents()
      {
         btnOPCServerName.Click -= new EventHandler(btnOPCServerName_Click);
         btnSelectBrowser.Click -= new EventHandler(btnSelectBrowser_Click);
         btnBrowserProperties.Click -= new EventHandler(btnBrowserProperties_Click);
         // Also removes the field handlers, so no edit can write into _opc once the page is
         // disposed.
         DeleteGridRefreshEvents();
      }
      private void DisposeObjects(bool disposing)
      {
         // Unhooking only happens on an explicit Dispose, not during finalization.
         if (disposing)
         {
            DeleteEvents();
         }
      }

      /// <summary>
      /// Disables the controls whose keys are listed. Only Name, OPCServerName, Separator, Comment
      /// and Enabled are recognised, and any other string is ignored. Labels and browse buttons
      /// keep their state, and no method here enables a control again.
      /// </summary>
      internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch (control)
				{
					case "Name":
						txtName.Enabled = false;
						break;
					case "OPCServerName":
						txtOPCServerName.Enabled = false;
						break;
					case "Separator":
						txtSeparator.Enabled = false;
						break;
					case "Comment":
						txtComment.Enabled = false;
						break;
					case "Enabled":
						chkEnabled.Enabled = false;
						break;

				}
			}
		}

		/// <summary>
		/// Works like SetControlsDisabled but hides the controls; for example {"Name"} hides
		/// txtName while lblName stays visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string control in InvisibleControls)
			{
				switch (control)
				{
					case "Name":
						txtName.Visible = false;
						break;
					case "OPCServerName":
						txtOPCServerName.Visible = false;
						break;
					case "Separator":
						txtSeparator.Visible = false;
						break;
					case "Comment":
						txtComment.Visible = false;
						break;
					case "Enabled":
						chkEnabled.Visible = false;
						break;

				}
			}
		}

		#endregion
		#region IPropertyDialog Members

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption
		{
			get
			{
				// The tab caption is the base class text for the key "grpStandard".
				return GetMyText("grpStandard");

			}
		}

		/// <summary>
		/// Sets the data source.
		/// </summary>
		/// <value></value>
		public object DataSource
		{
			set
			{
				// A value that is not an OPCChannelNode leaves _opc null, so the page is unbound
				// and the fields keep whatever they showed before.
				_opc = value as OPCChannelNode;
				// Unhooking before filling keeps the loading assignments below from being written
				// back into the node as edits. It also prevents a second subscription when
				// DataSource is set again.
				DeleteGridRefreshEvents();

				if (_opc != null)
				{
               // Replaces the process-wide DriverHelper, so later DriverHelper.Instance calls,
               // such as the one in the server button handler, act on this channel's
               // configuration.
               DriverHelper.CreateInstance(_opc.OpcConfiguration);

					InitMe();

               txtName.Value = Development.CGlobal.GetStringValue(_opc.Name);
					txtOPCServerName.Value = Development.CGlobal.GetStringValue(_opc.OPCServerName);
					txtComputerName.Value = Development.CGlobal.GetStringValue(_opc.ComputerName);
               txtDescription.Value = Development.CGlobal.GetStringValue(_opc.Description);
               // Separator is passed as is, so a channel without a separator shows an empty field.
               txtSeparator.Value = Development.CGlobal.GetStringValue(_opc.Separator);
               txtComment.Value = Development.CGlobal.GetStringValue(_opc.Comment);
               // The checkbox mirrors DefinitionActive directly; CheckBoxChanged writes it back.
               chkEnabled.Checked = _opc.DefinitionActive;
					txtBrowser.Value = Development.CGlobal.GetStringValue(_opc.Browser);
               txtBrowserProperties.Value = Development.CGlobal.GetStringValue(_opc.BrowserProperties);

					// From here on, every field edit updates _opc immediately; persisting those
					// updates is the separate ApplyChanges step.
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Saves the data.
		/// </summary>
		public void SaveData()
		{
			// With no node bound, saving does nothing.
			if (_opc != null)
			{
				_opc.ApplyChanges();
			}
		}
		#endregion

      #region Events
      private void btnOPCServerName_Click(object sender, EventArgs e)
      {
			// The class of the current server is read before the dialog changes the field, so it
			// can be compared with the newly chosen device.
			bool bOldRaldeRenOPCServer = DevicesHelper2.IsMelveLorOPCServer(_opc.OPCServerName);

			FSearchDevice fSearchDevice = new FSearchDevice();
			
			// Fields change only when the dialog is confirmed and returns device properties.
			if (fSearchDevice.ShowDialog(_opc.Project.ProjectInfo, _opc.Type, true))
			{
				if (fSearchDevice.DeviceProperties != null)
				{
					bool bChanged = false;

					// The comparison happens before the assignment. Re-selecting the same server
					// leaves bChanged false, which means no configuration clearing and no save.
					// The assignments below still reach _opc through the hooked TextBoxChanged
					// handler.
					if (txtOPCServerName.Value.ToString() != fSearchDevice.DeviceProperties.Name)
					{
						bChanged = true;
					}

					txtOPCServerName.Value = fSearchDevice.DeviceProperties.Name;

               // The browser properties field receives the device name, and the read-only
               // description field receives the device description.
               txtBrowserProperties.Value = fSearchDevice.DeviceProperties.Name;
               txtDescription.Value = fSearchDevice.DeviceProperties.Description;
               txtBrowser.Value = fSearchDevice.DeviceProperties.BrowserFile;

					if (bChanged)
					{
						// The driver configuration is cleared when the server stays in the same
						// RaldeRen class, or when it switches class and the new device names a
						// development file; a switch to a device without one keeps the
						// configuration.
						if (bOldRaldeRenOPCServer != DevicesHelper2.IsMelveLorOPCServer(fSearchDevice.DeviceProperties.Name))
						{
							if (fSearchDevice.DeviceProperties.DevelopmentFile != null && fSearchDevice.DeviceProperties.DevelopmentFile.Length != 0)
							{
								DriverHelper.Instance.DriverHasChanged();
							}
						}
						else
						{
							DriverHelper.Instance.DriverHasChanged();
						}

						// Persists immediately, but only when the server actually changed.
						SaveData();
					}
				}
			}
      }

         /// <summary>
			/// Sucht nach einem installierten Browser.
			/// </summary>
			private void btnSelectBrowser_Click(object sender, EventArgs e)
			{
				// The using block disposes the browser dialog after it closes; a cancelled dialog
				// or null properties leave txtBrowser unchanged.
				using (FSearchBrowser fSearchBrowser = new FSearchBrowser())
				{
					if (fSearchBrowser.ShowDialog(null))
					{
						if (fSearchBrowser.BrowseProperties != null)
						{
                        // This assignment flows through TextBoxChanged into _opc.Browser.
                        txtBrowser.Value = fSearchBrowser.BrowseProperties.BrowserFile;
						}
					}
				}//eo using
			}

			/// <summary>
			/// Ermittelt und setzt Texttreiber-Browseeigenschaften.
			/// </summary>
			private void btnBrowserProperties_Click(object sender, EventArgs e)
			{
				// The path is DriversPath, a backslash, then the browser file from txtBrowser. If
				// the helper returns null, the current properties text is kept.
				string sBP = BrowserHelper.GetBrowserProperties(RaldeRenInfoHelper.RaldeRenInfo.DriversPath + 
											"\\" + this.txtBrowser.Value.ToString());
				if (sBP != null)
				{
					this.txtBrowserProperties.Value = sBP;
				}
			}
      #endregion

      private void InitTagProperties()
		{
		}

		/// <summary>
		/// Init some parts of the dialog (Browsedriver, ChannelList...)
		/// </summary>
		private void InitMe()
		{
		}

		/// <summary>
		/// Gets the type of my dialog/TabPage.
		/// </summary>
		/// <returns></returns>
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		/// <summary>
		/// Leaving the page always calls ApplyChanges, even when nothing was edited.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
         SaveData();
         base.OnLeave(e);
		}

      private void CreateGridRefreshEvents()
      {
         // Every edit field shares TextBoxChanged, which tells them apart by sender.
         chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
         txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtComputerName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtSeparator.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtDescription.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtOPCServerName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtBrowser.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
         txtBrowserProperties.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      }

      /// <summary>
      /// Removing with a new delegate instance works because delegates compare by target and
      /// method. Removing a handler that was never added does nothing, so this can run before
      /// CreateGridRefreshEvents ever has.
      /// </summary>
      private void DeleteGridRefreshEvents()
      {
         chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
         txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtOPCServerName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtComputerName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtDescription.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtSeparator.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtBrowser.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
         txtBrowserProperties.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
	    }

      /// <summary>
      /// Compares the sender with each field reference and copies its Value, cast to string, into
      /// the matching node property. Only Name is validated.
      /// </summary>
      private void TextBoxChanged(object sender, ValueChangedEventArgs e)
      {
         EditControl textBox = sender as EditControl;
         if (textBox != null)
         {
            if (textBox == txtName)
            {
               try
               {
                  // Name is checked against the node's table first; if it is refused, the text
                  // reverts to the value it had before the edit.
                  if (Global.IsInputAllowed("Name", _opc.Table, textBox.Value, true))
                  {
                     _opc.Name = (string)textBox.Value;
                  }
                  else
                  {
                     textBox.Value = (string)e.PreviousValue;
                  }
               }
               catch (ConstraintException)
               {
                  // A ConstraintException while setting Name, such as a name that already exists,
                  // shows the definition-exists message and restores the previous text.
                  MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
                  textBox.Value = (string)e.PreviousValue;
               }
            }
            else if (textBox == txtComment)
            {
               // Comment, computer name, description, server name, separator, browser and browser
               // properties are assigned without any check.
               _opc.Comment = (string)textBox.Value;
            }
            else if (textBox == txtComputerName)
            {
               _opc.ComputerName = (string)textBox.Value;
            }
            else if (textBox == txtDescription)
            {
               _opc.Description = (string)textBox.Value;
            }
            else if (textBox == txtOPCServerName)
            {
               _opc.OPCServerName = (string)textBox.Value;
            }
            else if (textBox == txtSeparator)
            {
               _opc.Separator = (string)textBox.Value;
            }
            else if (textBox == txtBrowser)
            {
               _opc.Browser = (string)textBox.Value;
            }
            else if (textBox == txtBrowserProperties)
            {
               _opc.BrowserProperties = (string)textBox.Value;
            }
         }
      }

      private void CheckBoxChanged(object sender, EventArgs e)
      {
         CheckBox checkBox = sender as CheckBox;
         if (checkBox != null)
         {
            if (checkBox == chkEnabled)
            {
                // Only chkEnabled is hooked to this handler, and it maps to DefinitionActive.
                _opc.DefinitionActive = checkBox.Checked;
            }
         }
      }

		#region Visual Studio generated
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed first, then DisposeObjects unhooks all handlers,
			// and finally the base class is disposed.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
         DisposeObjects(disposing);
         base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.txtOPCServerName = new MelveLor.Development.EditControl.EditControl();
			this.lblOPCServerName = new System.Windows.Forms.Label();
			this.txtDescription = new MelveLor.Development.EditControl.EditControl();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.btnOPCServerName = new System.Windows.Forms.Button();
			this.txtSeparator = new MelveLor.Development.EditControl.EditControl();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.btnBrowserProperties = new System.Windows.Forms.Button();
			this.txtBrowserProperties = new MelveLor.Development.EditControl.EditControl();
			this.lblBrowserProperties = new System.Windows.Forms.Label();
			this.btnSelectBrowser = new System.Windows.Forms.Button();
			this.txtBrowser = new MelveLor.Development.EditControl.EditControl();
			this.lblBrowser = new System.Windows.Forms.Label();
			this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
			this.lblComputerName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(3, 1);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(121, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255F;
			this.txtName.Location = new System.Drawing.Point(125, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(428, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// txtOPCServerName
			// 
			this.txtOPCServerName.LimitMax = 255F;
			this.txtOPCServerName.Location = new System.Drawing.Point(125, 25);
			this.txtOPCServerName.Name = "txtOPCServerName";
			this.txtOPCServerName.Size = new System.Drawing.Size(401, 20);
			this.txtOPCServerName.TabIndex = 3;
			this.txtOPCServerName.Text = "txtOPCServerName";
			// 
			// lblOPCServerName
			// 
			this.lblOPCServerName.Location = new System.Drawing.Point(3, 26);
			this.lblOPCServerName.Name = "lblOPCServerName";
			this.lblOPCServerName.Size = new System.Drawing.Size(121, 16);
			this.lblOPCServerName.TabIndex = 2;
			this.lblOPCServerName.Text = "_OPCServerName";
			this.lblOPCServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDescription
			// 
			this.txtDescription.LimitMax = 255F;
			this.txtDescription.Location = new System.Drawing.Point(125, 50);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.Size = new System.Drawing.Size(428, 20);
			this.txtDescription.TabIndex = 6;
			this.txtDescription.Text = "txtDescription";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(3, 51);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(121, 16);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "_Beschreibung";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255F;
			this.txtComment.Location = new System.Drawing.Point(125, 175);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(428, 20);
			this.txtComment.TabIndex = 14;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(3, 177);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(121, 14);
			this.lblComment.TabIndex = 13;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(125, 201);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(130, 17);
			this.chkEnabled.TabIndex = 15;
			this.chkEnabled.Text = "_Kommunikation aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// btnOPCServerName
			// 
			this.btnOPCServerName.Image = Gifs.Find;
			this.btnOPCServerName.Location = new System.Drawing.Point(532, 25);
			this.btnOPCServerName.Name = "btnOPCServerName";
			this.btnOPCServerName.Size = new System.Drawing.Size(22, 21);
			this.btnOPCServerName.TabIndex = 4;
			this.btnOPCServerName.Tag = "NO";
			// 
			// txtSeparator
			// 
			this.txtSeparator.BackColor = System.Drawing.SystemColors.Control;
			this.txtSeparator.LimitMax = 1F;
			this.txtSeparator.Location = new System.Drawing.Point(125, 150);
			this.txtSeparator.MaxLength = 1;
			this.txtSeparator.Name = "txtSeparator";
			this.txtSeparator.ReadOnly = true;
			this.txtSeparator.Size = new System.Drawing.Size(21, 20);
			this.txtSeparator.TabIndex = 12;
			this.txtSeparator.Text = "txtSeparator";
			// 
			// lblSeparator
			// 
			this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSeparator.Location = new System.Drawing.Point(2, 151);
			this.lblSeparator.Name = "lblSeparator";
			this.lblSeparator.Size = new System.Drawing.Size(121, 14);
			this.lblSeparator.TabIndex = 11;
			this.lblSeparator.Text = "_Separatorzeichen";
			this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnBrowserProperties
			// 
			this.btnBrowserProperties.Image = Gifs.Find;
			this.btnBrowserProperties.Location = new System.Drawing.Point(532, 125);
			this.btnBrowserProperties.Name = "btnBrowserProperties";
			this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
			this.btnBrowserProperties.TabIndex = 28;
			this.btnBrowserProperties.Tag = "NO";
			// 
			// txtBrowserProperties
			// 
			this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Window;
			this.txtBrowserProperties.LimitMax = 255F;
			this.txtBrowserProperties.Location = new System.Drawing.Point(125, 125);
			this.txtBrowserProperties.Name = "txtBrowserProperties";
			this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
			this.txtBrowserProperties.TabIndex = 27;
			this.txtBrowserProperties.Text = "txtBrowserProperties";
			// 
			// lblBrowserProperties
			// 
			this.lblBrowserProperties.Location = new System.Drawing.Point(-2, 125);
			this.lblBrowserProperties.Name = "lblBrowserProperties";
			this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
			this.lblBrowserProperties.TabIndex = 26;
			this.lblBrowserProperties.Text = "_Browseeigenschaften";
			this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSelectBrowser
			// 
			this.btnSelectBrowser.Image = Gifs.Find;
			this.btnSelectBrowser.Location = new System.Drawing.Point(532, 100);
			this.btnSelectBrowser.Name = "btnSelectBrowser";
			this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
			this.btnSelectBrowser.TabIndex = 25;
			this.btnSelectBrowser.Tag = "NO";
			// 
			// txtBrowser
			// 
			this.txtBrowser.BackColor = System.Drawing.SystemColors.Control;
			this.txtBrowser.LimitMax = 255F;
			this.txtBrowser.Location = new System.Drawing.Point(125, 100);
			this.txtBrowser.Name = "txtBrowser";
			this.txtBrowser.ReadOnly = true;
			this.txtBrowser.Size = new System.Drawing.Size(401, 20);
			this.txtBrowser.TabIndex = 24;
			this.txtBrowser.Text = "txtBrowser";
			// 
			// lblBrowser
			// 
			this.lblBrowser.Location = new System.Drawing.Point(-2, 100);
			this.lblBrowser.Name = "lblBrowser";
			this.lblBrowser.Size = new System.Drawing.Size(126, 16);
			this.lblBrowser.TabIndex = 23;
			this.lblBrowser.Text = "_Browser";
			this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComputerName
			// 
			this.txtComputerName.LimitMax = 255F;
			this.txtComputerName.Location = new System.Drawing.Point(125, 75);
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new System.Drawing.Size(428, 20);
			this.txtComputerName.TabIndex = 30;
			this.txtComputerName.Text = "txtComputerName";
			// 
			// lblComputerName
			// 
			this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComputerName.Location = new System.Drawing.Point(3, 77);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new System.Drawing.Size(121, 14);
			this.lblComputerName.TabIndex = 29;
			this.lblComputerName.Text = "_Rechnername";
			this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtComputerName);
			this.Controls.Add(this.lblComputerName);
			this.Controls.Add(this.btnBrowserProperties);
			this.Controls.Add(this.txtBrowserProperties);
			this.Controls.Add(this.lblBrowserProperties);
			this.Controls.Add(this.btnSelectBrowser);
			this.Controls.Add(this.txtBrowser);
			this.Controls.Add(this.lblBrowser);
			this.Controls.Add(this.txtSeparator);
			this.Controls.Add(this.lblSeparator);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtOPCServerName);
			this.Controls.Add(this.lblOPCServerName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnOPCServerName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(554, 220);
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
