/*
 * Shows one driver channel node in a property page and writes the user's edits back into it.
 * Setting DataSource binds the node, fills the controls and only then attaches the change
 * handlers, so loading values never writes them back. TextBoxChanged and CheckBoxChanged copy each
 * edit into the node at once, after checking name and comment. SaveData, also run from OnLeave,
 * commits the node, and Dispose detaches every handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Helper;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
	/// <summary>
	/// Summary for Common.
	/// </summary>
	public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// The node being edited, or null until DataSource receives a DRVChannelNode; the change
		/// handlers read it without a null check, relying on DataSource having bound it before they
		/// were attached.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DRVChannelNode _drv;

		private System.ComponentModel.IContainer components;




		private MelveLor.Development.EditControl.EditControl txtUniversal;
		private System.Windows.Forms.Label lblUniversal;
		private MelveLor.Development.EditControl.EditControl txtSeparator;
		private System.Windows.Forms.Label lblSeparator;
		private System.Windows.Forms.Button btnDriverName;
		private System.Windows.Forms.CheckBox chkEnabled;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private MelveLor.Development.EditControl.EditControl txtDescription;
		private System.Windows.Forms.Label lblDescription;
		private MelveLor.Development.EditControl.EditControl txtDriverName;
		private System.Windows.Forms.Label lblDriverName;

		private MelveLor.Development.EditControl.EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnHelpCommon;
		private System.Windows.Forms.Button btnHelpSpezifisch;
		private System.Windows.Forms.Button btnSelectBrowser;
		private MelveLor.Development.EditControl.EditControl txtBrowser;
		private System.Windows.Forms.Label lblBrowser;
		private System.Windows.Forms.Button btnBrowserProperties;
		private MelveLor.Development.EditControl.EditControl txtBrowserProperties;
		private System.Windows.Forms.Label lblBrowserProperties;
		private System.Windows.Forms.HelpProvider helpProvider1;

		public Common()
		{			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent because it subscribes to buttons that only exist once
			// the designer code has created them.
			CreateEvents();
		}

		#region Methoden
		/// <summary>
		/// Hooks only the button clicks; the field change handlers are attached separately, per
		/// bound node, in DataSource.
		/// </summary>
		private void CreateEvents()
		{
			btnDriverName.Click += new System.EventHandler(this.btnDriverName_Click);
			
			btnSelectBrowser.Click += new System.EventHandler(this.btnSelectBrowser_Click);
			btnBrowserProperties.Click += new System.EventHandler(this.btnBrowserProperties_Click);

			btnHelpCommon.Click +=new EventHandler(this.btnHelpCommon_Click);
			btnHelpSpezifisch.Click +=new EventHandler(this.btnHelpSpezifisch_Click);
		}

		/// <summary>
		/// Mirrors CreateEvents and also drops the field handlers; in .NET, removing a delegate
		/// that was never added does nothing, so this works whether or not a node was ever bound.
		/// </summary>
		private void DeleteEvents()
		{
			btnDriverName.Click -= new System.EventHandler(this.btnDriverName_Click);
			
			btnSelectBrowser.Click -= new System.EventHandler(this.btnSelectBrowser_Click);
			btnBrowserProperties.Click -= new System.EventHandler(this.btnBrowserProperties_Click);

			btnHelpCommon.Click -= new EventHandler(this.btnHelpCommon_Click);
			btnHelpSpezifisch.Click -= new EventHandler(this.btnHelpSpezifisch_Click);
			
			DeleteGridRefreshEvents();
	}

		/// <summary>
		/// Handlers are detached only when disposing is true, not on the finalizer path.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				this.DeleteEvents();
			}
		}

		/// <summary>
		/// Compares each entry exactly and case-sensitively against six keys, and ignores unknown
		/// names and duplicates; for example {"Name","Comment"} disables txtName and txtComment
		/// only. Nothing is ever re-enabled here, and a null array throws in the foreach.
		/// </summary>
		internal void SetControlsDisabled(string [] disableControls)
		{
			foreach(string controlName in disableControls)
			{
				if(controlName == "Universal")
				{
					txtUniversal.Enabled = false;
				}
				else if(controlName == "Name")
				{
					txtName.Enabled = false;
				}
				else if(controlName == "DriverName")
				{
					txtDriverName.Enabled = false;
				}
				else if(controlName == "Separator")
				{
					txtSeparator.Enabled = false;
				}
				else if(controlName == "Comment")
				{
					txtComment.Enabled = false;
				}
				else if(controlName == "Enabled")
				{
					chkEnabled.Enabled = false;
				}
			}
		}
		
		/// <summary>
		/// Uses the same six keys as SetControlsDisabled but hides only the edit control or
		/// checkbox, leaving its label visible.
		/// </summary>
		internal void SetControlsInvisible(string [] InvisibleControls)
		{
			foreach(string controlName in InvisibleControls)
			{
				if(controlName == "Universal")
				{
					txtUniversal.Visible = false;
				}
				else if(controlName == "Name")
				{
					txtName.Visible = false;
				}
				else if(controlName == "DriverName")
				{
					txtDriverName.Visible = false;
				}
				else if(controlName == "Separator")
				{
					txtSeparator.Visible = false;
				}
				else if(controlName == "Comment")
				{
					txtComment.Visible = false;
				}
				else if(controlName == "Enabled")
				{
					chkEnabled.Visible = false;
				}
			}
		}

		#region IPropertyDialog Members

		/// <summary>
		/// Read from the text resource "grpStandard" through GetMyText.
		/// </summary>
		public string Caption
		{
			get
			{
				return this.GetMyText("grpStandard");
			}
		}

		/// <summary>
		/// A value that is not a DRVChannelNode leaves _drv null, and the controls keep whatever
		/// they showed before.
		/// </summary>
		public object DataSource
		{
			set
			{
				_drv = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.DRVChannelNode;
				// Detached first so that filling the fields below does not fire TextBoxChanged and
				// write the loaded values straight back into the node.
				DeleteGridRefreshEvents();

				if (_drv != null)
				{
					// Sets up the DriverHelper for this node's configuration; btnDriverName_Click
					// later calls DriverHelper.Instance.
					DriverHelper.CreateInstance(_drv.DriverConfiguration);

					txtName.Value = CGlobal.GetStringValue(_drv.Name);					
					txtDriverName.Value = CGlobal.GetStringValue(_drv.DriverName);
					txtUniversal.Value = CGlobal.GetStringValue(_drv.Device);
					
					txtDescription.Value = CGlobal.GetStringValue(_drv.Description);
					txtSeparator.Value = CGlobal.GetStringValue(_drv.Separator);

					txtComment.Value = CGlobal.GetStringValue(_drv.Comment);
					chkEnabled.Checked = _drv.DefinitionActive;

					txtBrowser.Value = CGlobal.GetStringValue(_drv.Browser);
					txtBrowserProperties.Value = CGlobal.GetStringValue(_drv.BrowserProperties);

					this.UpdateDeviceColor(_drv.DriverName);

					_drv.DriverConfiguration.Changed +=new EventHandler(DriverConfiguration_Changed);

					// Attached only after every field is filled, completing the detach, fill and
					// reattach order.
					CreateGridRefreshEvents();
				}
			}
		}

		private void DriverConfiguration_Changed(object sender, EventArgs e)
		{
		}
		#endregion

		/// <summary>
		/// The field handlers have already written the edits into _drv's properties, so this only
		/// asks the node to apply them.
		/// </summary>
		public void SaveData()
		{
			if (_drv != null)
			{
				_drv.ApplyChanges();
			}
		}

		/// <summary>
		/// Saves every time focus leaves the page, before the base class handles the event.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave(e);
		}
		#endregion

		#region Hilfsroutinen
		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		/// <summary>
		/// Sets txtDriverName's back colour from DevicesHelper2, using the node type and the given
		/// name, with SystemColors.Window as the colour argument.
		/// </summary>
		private void UpdateDeviceColor(string deviceName)
		{
			this.txtDriverName.BackColor = DevicesHelper2.GetDeviceNotExistsColor(_drv.Type, deviceName, SystemColors.Window);
		}
		#endregion

		#region Hilfe

		/// <summary>
		/// The designer hides this button and btnHelpSpezifisch, so these handlers run only if a
		/// caller makes them visible.
		/// </summary>
		private void btnHelpCommon_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, base.HelpPath + @"\VWTreiber.chm", HelpNavigator.TopicId, "200000");
		}

		private void btnHelpSpezifisch_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, base.HelpPath + @"\VWTreiber.chm", HelpNavigator.TopicId, "200004");
		}

		#endregion

		#region Treiber
		/// <summary>
		/// Opens the device search for the node's project and type; only when it is confirmed and
		/// returns properties are the name and description copied in.
		/// </summary>
		private void btnDriverName_Click(object sender, EventArgs e)
		{
			FSearchDevice FOraDevice = new FSearchDevice();
			
			if (FOraDevice.ShowDialog(((MelveLor.Development.PropertyObjectBase)_drv).Project.ProjectInfo, _drv.Type)==true)
			{
				if (FOraDevice.DeviceProperties != null)
				{
					Boolean driverNameChanged = false;
					
					// Compared before the assignment below, because that assignment goes through
					// TextBoxChanged, which also copies the new name into _drv.DriverName.
					if (this.txtDriverName.Value.ToString() != FOraDevice.DeviceProperties.Name)
					{
						driverNameChanged = true;
					}

					
					this.txtDriverName.Value					= FOraDevice.DeviceProperties.Name;
					this.txtDescription.Value					= FOraDevice.DeviceProperties.Description;

					// The browser file from the device is taken only when the browser field is
					// empty, so an existing choice is kept.
					if (Convert.ToString(this.txtBrowser.Value) == null || Convert.ToString(this.txtBrowser.Value).Length == 0)
					{
						this.txtBrowser.Value = FOraDevice.DeviceProperties.BrowserFile;
					}

					if (driverNameChanged == true)
					{
						// After a driver change, UpdateDeviceColor reads _drv.DriverName, which is
						// updated only through TextBoxChanged.
						DriverHelper.Instance.DriverHasChanged();
						this.UpdateDeviceColor(_drv.DriverName);
					}
				}
			}

			// The dialog is disposed whether it was confirmed or cancelled.
			FOraDevice.Dispose();
			FOraDevice = null;
		}
		#endregion

		#region Browser
		private void btnSelectBrowser_Click(object sender, System.EventArgs e)
		{
			FSearchBrowser FOraBrowser = new FSearchBrowser();

			if (FOraBrowser.ShowDialog((string)null)==true)
			{
				if (FOraBrowser.BrowseProperties != null)
				{
					this.txtBrowser.Value = FOraBrowser.BrowseProperties.BrowserFile;
				}
			}

			FOraBrowser.Dispose();
			FOraBrowser = null;
		}

		/// <summary>
		/// Builds the path as DriversPath, a backslash, then the browser field; for example a
		/// browser value of "a.dll" becomes DriversPath + "\a.dll". A null result leaves the
		/// properties field unchanged.
		/// </summary>
		private void btnBrowserProperties_Click(object sender, EventArgs e)
		{
			String BrowsePropertyString = MelveLor.Development.Helper.BrowserHelper.GetBrowserProperties(MelveLor.PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + @"\" + this.txtBrowser.Value.ToString());
			
			if (BrowsePropertyString != null)
			{
				this.txtBrowserProperties.Value = BrowsePropertyString;
			}
		}
		#endregion

		#region Grid-Events

		/// <summary>
		/// Call this only after DeleteGridRefreshEvents, as DataSource does; subscribing twice
		/// would run each handler twice per edit. txtUniversal is never hooked, so it is
		/// display-only.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			chkEnabled.CheckedChanged						+= new EventHandler(CheckBoxChanged);
			
			txtName.ValueChanged							+= new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged							+= new ValueChangedEventHandler(TextBoxChanged);
			
			txtDriverName.ValueChanged						+= new ValueChangedEventHandler(TextBoxChanged);

			txtSeparator.ValueChanged						+= new ValueChangedEventHandler(TextBoxChanged);

			txtBrowser.ValueChanged							+= new ValueChangedEventHandler(TextBoxChanged);
			txtBrowserProperties.ValueChanged				+= new ValueChangedEventHandler(TextBoxChanged);

			txtDescription.ValueChanged					+= new ValueChangedEventHandler(TextBoxChanged);
		}


		private void DeleteGridRefreshEvents()
		{
			chkEnabled.CheckedChanged						-= new EventHandler(CheckBoxChanged);
			
			txtName.ValueChanged							-= new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged							-= new ValueChangedEventHandler(TextBoxChanged);

			txtDriverName.ValueChanged						-= new ValueChangedEventHandler(TextBoxChanged);

			txtSeparator.ValueChanged						-= new ValueChangedEventHandler(TextBoxChanged);

			txtBrowser.ValueChanged							-= new ValueChangedEventHandler(TextBoxChanged);
			txtBrowserProperties.ValueChanged				-= new ValueChangedEventHandler(TextBoxChanged);

			txtDescription.ValueChanged						-= new ValueChangedEventHandler(TextBoxChanged);
		}

		/// <summary>
		/// Dispatches on which control raised the event. Only the name and comment are validated;
		/// the other fields are copied into the node unchecked.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl txtBox = sender as MelveLor.Development.EditControl.EditControl;

			if (txtBox != null)
			{
				if(txtBox == txtName)
				{
					try
					{
						// Both checks must pass: the generic input rule for the channel-name
						// column of the node's table, and the channel-name rule of the project's
						// communicator.
						if(Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Name.ClipboardName, _drv.Table, txtBox.Value, true) && MelveLor.Development.Selection.Dialogs.BaseService.IsAllowedChannelName(((MelveLor.Development.PropertyObjectBase)_drv).Project.Communicator, txtBox.Value.ToString(), true))
						{
							_drv.Name = (string)txtBox.Value;
						}
						else
						{
							// On rejection the field reverts to e.PreviousValue, so the node keeps
							// its old name.
							Global.TrySetEditControlPreviousValue(txtBox, new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged), e.PreviousValue);	
						}
					}
					catch (System.Data.ConstraintException)
					{
						// The ConstraintException comes from setting _drv.Name; the message is
						// built from the rejected value before the field reverts.
						System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)txtBox.Value), GTH.MessageDefinitionExistsCaption);
						Global.TrySetEditControlPreviousValue(txtBox, new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged), e.PreviousValue);
					}
				}
				else if(txtBox == txtComment)
				{
					if(Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Comment.ClipboardName, _drv.Table, txtBox.Value, true))
					{
						_drv.Comment = (string)txtBox.Value;
					}
					else
					{
						// Unlike the name branch, the comment reverts by a direct assignment
						// instead of TrySetEditControlPreviousValue.
						txtBox.Value = (string)e.PreviousValue;
					}
				}
				else if(txtBox == txtDriverName)
				{
					_drv.DriverName = (string)txtBox.Value;
		
					// Recolours the field immediately, so typing a name updates the colour as well
					// as the driver dialog does.
					this.UpdateDeviceColor(_drv.DriverName);
				} 
				else if(txtBox == txtSeparator)
				{
					_drv.Separator = (string)txtBox.Value;
				} 
				else if(txtBox == txtDescription)
				{
					_drv.Description = (string)txtBox.Value;
				} 
				else if(txtBox == txtBrowser)
				{
					_drv.Browser = (string)txtBox.Value;
				} 
				else if(txtBox == txtBrowserProperties)
				{
					_drv.BrowserProperties = (string)txtBox.Value;
				} 
			}
		}
		
		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox check = sender as CheckBox;

			if (check != null)
			{
				if (check == chkEnabled)
				{
					// Writes the checkbox state into DefinitionActive on every change;
					// CheckBoxChanged is attached to chkEnabled only.
					_drv.DefinitionActive = check.Checked;
				}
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
            // Runs after the designer components are released, detaching this page's handlers
            // before the base class disposes the controls.
            DisposeObjects(disposing);
            base.Dispose( disposing );
		}

		#region Designer
		/// <summary>
		/// Designer layout: Universal, Separator, Description, Browser and BrowserProperties are
		/// read-only, so they change only through the selection buttons or DataSource, and
		/// Separator is limited to one character.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtUniversal = new MelveLor.Development.EditControl.EditControl();
			this.lblUniversal = new System.Windows.Forms.Label();
			this.txtSeparator = new MelveLor.Development.EditControl.EditControl();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.btnDriverName = new System.Windows.Forms.Button();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtDescription = new MelveLor.Development.EditControl.EditControl();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDriverName = new MelveLor.Development.EditControl.EditControl();
			this.lblDriverName = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.btnHelpCommon = new System.Windows.Forms.Button();
			this.btnHelpSpezifisch = new System.Windows.Forms.Button();
			this.btnSelectBrowser = new System.Windows.Forms.Button();
			this.txtBrowser = new MelveLor.Development.EditControl.EditControl();
			this.lblBrowser = new System.Windows.Forms.Label();
			this.btnBrowserProperties = new System.Windows.Forms.Button();
			this.txtBrowserProperties = new MelveLor.Development.EditControl.EditControl();
			this.lblBrowserProperties = new System.Windows.Forms.Label();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.txtUniversal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDriverName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtUniversal
			// 
			this.txtUniversal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtUniversal.LimitMax = 255;
			this.txtUniversal.Location = new System.Drawing.Point(130, 125);
			this.txtUniversal.Name = "txtUniversal";
			this.txtUniversal.ReadOnly = true;
			this.txtUniversal.Size = new System.Drawing.Size(427, 20);
			this.txtUniversal.TabIndex = 8;
			this.txtUniversal.Text = "txtUniversal";
			// 
			// lblUniversal
			// 
			this.lblUniversal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUniversal.Location = new System.Drawing.Point(3, 126);
			this.lblUniversal.Name = "lblUniversal";
			this.lblUniversal.Size = new System.Drawing.Size(126, 16);
			this.lblUniversal.TabIndex = 7;
			this.lblUniversal.Text = "_Schnittstelle";
			this.lblUniversal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSeparator
			// 
			this.txtSeparator.BackColor = System.Drawing.SystemColors.Control;
			this.txtSeparator.LimitMax = 1;
			this.txtSeparator.Location = new System.Drawing.Point(130, 150);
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
			this.lblSeparator.Location = new System.Drawing.Point(3, 150);
			this.lblSeparator.Name = "lblSeparator";
			this.lblSeparator.Size = new System.Drawing.Size(126, 16);
			this.lblSeparator.TabIndex = 11;
			this.lblSeparator.Text = "_Separatorzeichen";
			this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnDriverName
			// 
			this.btnDriverName.Image = Gifs.Find;
			this.btnDriverName.Location = new System.Drawing.Point(535, 24);
			this.btnDriverName.Name = "btnDriverName";
			this.btnDriverName.Size = new System.Drawing.Size(22, 21);
			this.btnDriverName.TabIndex = 4;
			this.btnDriverName.Tag = "NO";
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(130, 206);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(130, 17);
			this.chkEnabled.TabIndex = 15;
			this.chkEnabled.Text = "_Kommunikation aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(130, 175);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(427, 20);
			this.txtComment.TabIndex = 14;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(3, 175);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(126, 16);
			this.lblComment.TabIndex = 13;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDescription
			// 
			this.txtDescription.LimitMax = 255;
			this.txtDescription.Location = new System.Drawing.Point(130, 50);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.Size = new System.Drawing.Size(427, 20);
			this.txtDescription.TabIndex = 6;
			this.txtDescription.Text = "txtDescription";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(3, 50);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(126, 16);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "_Beschreibung";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDriverName
			// 
			this.txtDriverName.LimitMax = 255;
			this.txtDriverName.Location = new System.Drawing.Point(130, 25);
			this.txtDriverName.Name = "txtDriverName";
			this.txtDriverName.Size = new System.Drawing.Size(402, 20);
			this.txtDriverName.TabIndex = 3;
			this.txtDriverName.Text = "txtDriverName";
			// 
			// lblDriverName
			// 
			this.lblDriverName.Location = new System.Drawing.Point(3, 25);
			this.lblDriverName.Name = "lblDriverName";
			this.lblDriverName.Size = new System.Drawing.Size(126, 16);
			this.lblDriverName.TabIndex = 2;
			this.lblDriverName.Text = "_Treibername";
			this.lblDriverName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255;
			this.txtName.Location = new System.Drawing.Point(130, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(427, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(3, 1);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(126, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnHelpCommon
			// 
			this.btnHelpCommon.Location = new System.Drawing.Point(443, 201);
			this.btnHelpCommon.Name = "btnHelpCommon";
			this.btnHelpCommon.Size = new System.Drawing.Size(114, 25);
			this.btnHelpCommon.TabIndex = 17;
			this.btnHelpCommon.Text = "_Allgemeine Hilfe";
			this.btnHelpCommon.UseVisualStyleBackColor = true;
			this.btnHelpCommon.Visible = false;
			// 
			// btnHelpSpezifisch
			// 
			this.btnHelpSpezifisch.Location = new System.Drawing.Point(323, 201);
			this.btnHelpSpezifisch.Name = "btnHelpSpezifisch";
			this.btnHelpSpezifisch.Size = new System.Drawing.Size(114, 25);
			this.btnHelpSpezifisch.TabIndex = 16;
			this.btnHelpSpezifisch.Text = "_Spezifische Hilfe";
			this.btnHelpSpezifisch.UseVisualStyleBackColor = true;
			this.btnHelpSpezifisch.Visible = false;
			// 
			// btnSelectBrowser
			// 
			this.btnSelectBrowser.Image = Gifs.Find;
			this.btnSelectBrowser.Location = new System.Drawing.Point(536, 75);
			this.btnSelectBrowser.Name = "btnSelectBrowser";
			this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
			this.btnSelectBrowser.TabIndex = 24;
			this.btnSelectBrowser.Tag = "NO";
			// 
			// txtBrowser
			// 
			this.txtBrowser.LimitMax = 255;
			this.txtBrowser.Location = new System.Drawing.Point(130, 75);
			this.txtBrowser.Name = "txtBrowser";
			this.txtBrowser.ReadOnly = true;
			this.txtBrowser.Size = new System.Drawing.Size(402, 20);
			this.txtBrowser.TabIndex = 23;
			this.txtBrowser.Text = "txtBrowser";
			// 
			// lblBrowser
			// 
			this.lblBrowser.Location = new System.Drawing.Point(3, 75);
			this.lblBrowser.Name = "lblBrowser";
			this.lblBrowser.Size = new System.Drawing.Size(126, 16);
			this.lblBrowser.TabIndex = 22;
			this.lblBrowser.Text = "_Browser";
			this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnBrowserProperties
			// 
			this.btnBrowserProperties.Image = Gifs.Find;
			this.btnBrowserProperties.Location = new System.Drawing.Point(536, 99);
			this.btnBrowserProperties.Name = "btnBrowserProperties";
			this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
			this.btnBrowserProperties.TabIndex = 28;
			this.btnBrowserProperties.Tag = "NO";
			// 
			// txtBrowserProperties
			// 
			this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Control;
			this.txtBrowserProperties.LimitMax = 255;
			this.txtBrowserProperties.Location = new System.Drawing.Point(130, 100);
			this.txtBrowserProperties.Name = "txtBrowserProperties";
			this.txtBrowserProperties.ReadOnly = true;
			this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
			this.txtBrowserProperties.TabIndex = 27;
			this.txtBrowserProperties.Text = "txtBrowserProperties";
			// 
			// lblBrowserProperties
			// 
			this.lblBrowserProperties.Location = new System.Drawing.Point(3, 100);
			this.lblBrowserProperties.Name = "lblBrowserProperties";
			this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
			this.lblBrowserProperties.TabIndex = 26;
			this.lblBrowserProperties.Text = "_Browseeigenschaften";
			this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnBrowserProperties);
			this.Controls.Add(this.txtBrowserProperties);
			this.Controls.Add(this.lblBrowserProperties);
			this.Controls.Add(this.btnSelectBrowser);
			this.Controls.Add(this.txtBrowser);
			this.Controls.Add(this.lblBrowser);
			this.Controls.Add(this.btnHelpSpezifisch);
			this.Controls.Add(this.btnHelpCommon);
			this.Controls.Add(this.txtSeparator);
			this.Controls.Add(this.lblSeparator);
			this.Controls.Add(this.btnDriverName);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtDriverName);
			this.Controls.Add(this.lblDriverName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtUniversal);
			this.Controls.Add(this.lblUniversal);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(558, 230);
			((System.ComponentModel.ISupportInitialize)(this.txtUniversal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDriverName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
