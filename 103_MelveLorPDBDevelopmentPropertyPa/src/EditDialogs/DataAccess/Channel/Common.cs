/*
 * Collects the settings of one communication channel and turns them into a ChannelInfo each time
 * ChannelInformation is read. The constructor creates the controls, fills in defaults and the
 * channel type list, and only then wires the button and combo box events; Dispose unwires them
 * again. Choosing a channel type switches the computer name field between editable and read-only
 * and resets its label and default text. The device search button fills the program, description
 * and browser fields and keeps the driver path and development file in private fields, which reach
 * the result only through GetChannelInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB.Helper;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Channel
{
	/// <summary>
	/// Steuerungselement für Kanalverwaltung von MelveLor.
	/// </summary>
	public class Common : MelveLor.Development.PropertyDialogBase , MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// Handed to the device search dialog; it stays null unless ProjectInfo has been set first.
		/// </summary>
		private IDevelopmentProjectInfo _projectInfo;
		/// <summary>
		/// Set only by a successful device search and copied into the ChannelInfo; it stays empty
		/// until a device is picked.
		/// </summary>
		private string _sDriverPath = string.Empty;
		private string _sDevelopmentFile = string.Empty;

		/// <summary> 
		/// Die Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.CheckBox chkEnabled;
		private EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private EditControl txtSeparator;
		private System.Windows.Forms.Label lblSeparator;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Button btnCommunicationProgram;
		private EditControl txtDescription;
		private System.Windows.Forms.Label lblDescription;
		private EditControl txtCommunicationProgram;
		private System.Windows.Forms.Label lblCommunicationProgram;
		private System.Windows.Forms.Button btnSelectBrowser;
		private EditControl txtBrowser;
		private System.Windows.Forms.Label lblBrowser;
		private System.Windows.Forms.Button btnBrowserProperties;
		private EditControl txtBrowserProperties;
		private System.Windows.Forms.Label lblBrowserProperties;
		private EditControl txtComputerName;
		private System.Windows.Forms.Label lblComputerName;

		public Common()
		{
			// The controls must exist before InitMe writes their values. AttachEvents comes last,
			// so the SelectedIndex assignment in InitChannelType does not reach
			// cboType_SelectedIndexChanged; that is why InitChannelType calls
			// InitilizeComputerName itself.
			InitializeComponent();
			InitMe();
			AttachEvents();
		}

		#region Object handling
		/// <summary>
		/// Bereinigt alle verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// Handlers are detached only on managed disposal, not when called from a
				// finalizer.
				DetachEvents();
			}
		}

		/// <summary>
		/// Mit Events verbinden.
		/// </summary>
		private void AttachEvents()
		{
			this.btnCommunicationProgram.Click += new EventHandler (this.btnCommunicationProgram_Click);
			this.btnSelectBrowser.Click += new EventHandler(this.btnSelectBrowser_Click);
			this.btnBrowserProperties.Click += new EventHandler(this.btnBrowserProperties_Click);
			this.cboType.SelectedIndexChanged += new EventHandler(this.cboType_SelectedIndexChanged);
		}

		/// <summary>
		/// Mit Events trennen.
		/// </summary>
		private void DetachEvents()
		{
			// A new delegate removes the earlier one because delegates compare equal when their
			// target and method match.
			this.btnCommunicationProgram.Click -= new EventHandler (this.btnCommunicationProgram_Click);
			this.btnSelectBrowser.Click -= new EventHandler(this.btnSelectBrowser_Click);
			this.btnBrowserProperties.Click -= new EventHandler(this.btnBrowserProperties_Click);
			this.cboType.SelectedIndexChanged -= new EventHandler(this.cboType_SelectedIndexChanged);
		}
		#endregion

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}


		#region IPropertyDialog Member

		public string Caption
		{
			get
			{
				return null;
			}
		}

		public object DataSource
		{
			set
			{
			}
		}

		public void SaveData()
		{
		}

		public string DefaultChannelName
		{
			set
			{
				this.txtName.Value = value;
			}
		}

		/// <summary>
		/// Every read validates the fields again and may show message boxes, so it returns null
		/// whenever the input is refused.
		/// </summary>
		public MelveLor.Development.ChannelInfo ChannelInformation
		{
			get
			{
				return GetChannelInfo();
			}
		}

		public IDevelopmentProjectInfo ProjectInfo
		{
			set
			{
				this._projectInfo = value;
			}
		}

		#endregion

		private MelveLor.Development.ChannelInfo GetChannelInfo()
		{
			MelveLor.Development.ChannelInfo objReturn=null;

			// In the designer no validation runs and null is returned.
			if (!this.DesignMode)
			{
				// This check applies only to a non-null value that converts to empty text.
				if (this.txtName.Value != null && Convert.ToString(this.txtName.Value).Length == 0)
				{
					MessageBox.Show(this.GetText("msgEnterChannelName"),"MelveLor.Development");
					return null;
				}

				// Names that contain a dot, such as "Line.1", are refused.
				if (Convert.ToString(this.txtName.Value).IndexOf(".") > -1)
				{
					MessageBox.Show( this.GetText( "msgNotAllowedChar" ) , "MelveLor.Development" );
					return null;
				}

				// Normally not hit, since InitChannelType preselects a type and the list style is
				// DropDownList, but it protects against a cleared selection.
				if (this.cboType.SelectedIndex < 0)
				{
					MessageBox.Show(this.GetText("msgEnterChannelType"),"MelveLor.Development");
					return null;
				}

				MelveLor.Development.ComboBoxItemInt32 comboInfo = GetSelectedItem();
				if (comboInfo != null)
				{
					// The combo box item holds the enum as an Int32, so it is cast back to
					// ChannelTypes here.
					objReturn = new MelveLor.Development.ChannelInfo(Convert.ToString(this.txtName.Value), (MelveLor.Development.DeviceDescriptions.ChannelTypes)comboInfo.DisplayValue);
				}

				if (objReturn != null)
				{
					objReturn.CommunicationProgramPath = this._sDriverPath;
					objReturn.DevelopmentFile = this._sDevelopmentFile;
					objReturn.CommunicationProgram = Convert.ToString(this.txtCommunicationProgram.Value);
					objReturn.Description = Convert.ToString(this.txtDescription.Value);
					objReturn.Comment = Convert.ToString(this.txtComment.Value);
					objReturn.Seperator = Convert.ToString(this.txtSeparator.Value);
					objReturn.Browser = Convert.ToString(this.txtBrowser.Value);
					objReturn.BrowserProperties = Convert.ToString(this.txtBrowserProperties.Value);
					objReturn.Enabled = this.chkEnabled.Checked;
					// Only TcpIp and Url channels carry a computer name; the others get null,
					// which matches the read-only state set by InitilizeComputerName.
					if (comboInfo.DisplayValue == (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.TcpIp
						|| comboInfo.DisplayValue == (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.Url)
					{
						objReturn.ComputerName = Convert.ToString(this.txtComputerName.Value);
					}
					else
					{
						objReturn.ComputerName = null;
					}
				}
			}

			return objReturn;
		}

		#region Control specific
		private void InitMe()
		{
			this.txtName.Value = "";
			// The separator field accepts one character, and "." is the starting value.
			this.txtSeparator.Value = ".";
			this.txtComment.Value = "";
			this.txtDescription.Value = "";
			this.txtCommunicationProgram.Value = "";
			this.txtComputerName.Value = "";
			this.txtBrowser.Value = "";
			this.txtBrowserProperties.Value = "";
			// New channels start as enabled.
			this.chkEnabled.Checked = true;
			
			InitChannelType();
		}

		private void InitChannelType()
		{
			// Clearing first keeps a repeated call from adding the three types twice.
			this.cboType.Items.Clear();
			MelveLor.Development.ComboBoxItemInt32 objItem = null;

			objItem = new MelveLor.Development.ComboBoxItemInt32(GetChannelTypeText(MelveLor.Development.DeviceDescriptions.ChannelTypes.TcpIp), (Int32)MelveLor.Development.DeviceDescriptions.ChannelTypes.TcpIp);
			this.cboType.Items.Add(objItem);

			objItem = new MelveLor.Development.ComboBoxItemInt32 (GetChannelTypeText(MelveLor.Development.DeviceDescriptions.ChannelTypes.Url), (Int32)MelveLor.Development.DeviceDescriptions.ChannelTypes.Url);
			this.cboType.Items.Add(objItem);

			objItem = new MelveLor.Development.ComboBoxItemInt32(GetChannelTypeText(MelveLor.Development.DeviceDescriptions.ChannelTypes.Other), (Int32)MelveLor.Development.DeviceDescriptions.ChannelTypes.Other);
			this.cboType.Items.Add(objItem);

			// Other is preselected, so the computer name field starts read-only with an empty
			// default.
			this.cboType.SelectedIndex = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboType, (Int32)MelveLor.Development.DeviceDescriptions.ChannelTypes.Other);
			// Called directly because the SelectedIndexChanged handler is not attached yet during
			// construction.
			InitilizeComputerName();
		}

		private void InitilizeComputerName()
		{
			MelveLor.Development.ComboBoxItemInt32 comboInfo = GetSelectedItem();
			
			if (comboInfo != null)
			{
				if (comboInfo.DisplayValue == (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.TcpIp
					|| comboInfo.DisplayValue == (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.Url)
				{
					this.txtComputerName.ReadOnly = false;
				}
				else
				{
					this.txtComputerName.ReadOnly = true;
				}

				// The label depends on the type: Url shows the URL caption, and TcpIp and Other
				// share the computer name caption.
				this.lblComputerName.Text = GetComputerNameText((MelveLor.Development.DeviceDescriptions.ChannelTypes)comboInfo.DisplayValue);
				// Any typed value is overwritten on each type change. For example, switching from
				// TcpIp to Url puts in the URL default text, and switching to Other puts in "".
				this.txtComputerName.Value = GetUrlDefaultValue((MelveLor.Development.DeviceDescriptions.ChannelTypes)comboInfo.DisplayValue);
			}
		}

		private string GetChannelTypeText(MelveLor.Development.DeviceDescriptions.ChannelTypes channeltype)
		{
			// The resource key is built from the enum name, so TcpIp looks up "ChannelTypeTcpIp".
			return this.GetText("ChannelType" + channeltype.ToString());
		}

		private string GetComputerNameText(MelveLor.Development.DeviceDescriptions.ChannelTypes channeltype)
		{
			if (channeltype == MelveLor.Development.DeviceDescriptions.ChannelTypes.Url)
			{
				return this.GetText("lblURLName");
			}
			else
			{
				return this.GetText("lblComputerName");
			}
		}

		private string GetUrlDefaultValue(MelveLor.Development.DeviceDescriptions.ChannelTypes channeltype)
		{
			if (channeltype == MelveLor.Development.DeviceDescriptions.ChannelTypes.Url)
			{
				return this.GetText("lblURLDefaultValue");
			}
			else
			{
				return "";
			}
		}

		private MelveLor.Development.ComboBoxItemInt32 GetSelectedItem()
		{
			// SelectedIndex is -1 when nothing is chosen.
			if (cboType.SelectedIndex > -1)
			{
				// The cast holds because InitChannelType is the only code shown that adds items,
				// and it adds only ComboBoxItemInt32.
				return (MelveLor.Development.ComboBoxItemInt32)this.cboType.Items[this.cboType.SelectedIndex];
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Event handlers
		private void btnCommunicationProgram_Click(object sender, EventArgs e)
		{
			MelveLor.Development.ComboBoxItemInt32 comboInfo = GetSelectedItem();
			if (comboInfo != null)
			{
				// For TcpIp and Url the device name fills both the communication program and the
				// browser properties. The Other branch below leaves browser properties unchanged.
				if (comboInfo.DisplayValue == (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.TcpIp)
				{
					MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice FDevice = new MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice();
					if (FDevice.ShowDialog(this._projectInfo, (MelveLor.Development.DeviceDescriptions.ChannelTypes)comboInfo.DisplayValue))
					{
						if (FDevice.DeviceProperties != null)
						{
							this.txtCommunicationProgram.Value = FDevice.DeviceProperties.Name;
							this.txtBrowserProperties.Value = FDevice.DeviceProperties.Name;
							this.txtDescription.Value = FDevice.DeviceProperties.Description;
							this.txtBrowser.Value = FDevice.DeviceProperties.BrowserFile;
							
							// The path and development file have no visible field, so they are
							// kept here until GetChannelInfo copies them into the result.
							this._sDriverPath = FDevice.DeviceProperties.Path;
							this._sDevelopmentFile = FDevice.DeviceProperties.DevelopmentFile;
						}
					}
				}
				else if (comboInfo.DisplayValue == (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.Url)
				{
					MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice FDevice = new MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice();
					if (FDevice.ShowDialog(this._projectInfo, (MelveLor.Development.DeviceDescriptions.ChannelTypes)comboInfo.DisplayValue))
					{
						if (FDevice.DeviceProperties != null)
						{
							this.txtCommunicationProgram.Value = FDevice.DeviceProperties.Name;
							this.txtBrowserProperties.Value = FDevice.DeviceProperties.Name;
							this.txtDescription.Value = FDevice.DeviceProperties.Description;
							this.txtBrowser.Value = FDevice.DeviceProperties.BrowserFile;
							
							this._sDriverPath = FDevice.DeviceProperties.Path;
							this._sDevelopmentFile = FDevice.DeviceProperties.DevelopmentFile;
						}
					}
				}
				else
				{
					// Other channels take the same search, but the browser properties field keeps
					// its current value.
					MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice FDevice = new MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice();
					if (FDevice.ShowDialog(this._projectInfo, (MelveLor.Development.DeviceDescriptions.ChannelTypes)comboInfo.DisplayValue))
					{
						if (FDevice.DeviceProperties != null)
						{
							this.txtCommunicationProgram.Value = FDevice.DeviceProperties.Name;
							this.txtDescription.Value = FDevice.DeviceProperties.Description;
							this.txtBrowser.Value = FDevice.DeviceProperties.BrowserFile;
							
							this._sDriverPath = FDevice.DeviceProperties.Path;
							this._sDevelopmentFile = FDevice.DeviceProperties.DevelopmentFile;
						}
					}
					FDevice.Dispose();
					FDevice = null;
				}
			}
		}
		
		private void btnSelectBrowser_Click(object sender, EventArgs e)
		{
			// Nothing happens while no channel type is selected.
			if (GetSelectedItem() != null)
			{
				using (MelveLor.Development.Selection.Dialogs.Devices.FSearchBrowser FBrowser = new MelveLor.Development.Selection.Dialogs.Devices.FSearchBrowser())
				{
					// Casting null to string selects the string overload of ShowDialog.
					if (FBrowser.ShowDialog((string)null))
					{
						if (FBrowser.BrowseProperties != null)
						{
							this.txtBrowser.Value = FBrowser.BrowseProperties.BrowserFile;
						}
					}
				}
			}
		}
		
		private void btnBrowserProperties_Click(object sender, EventArgs e)
		{
			// The lookup path joins DriversPath and the browser field with a backslash; for
			// example, C:\D and B.xml give C:\D\B.xml.
			String browserProperties = MelveLor.Development.Helper.BrowserHelper.GetBrowserProperties(RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\" + this.txtBrowser.Value.ToString());
			// A null result leaves the current browser properties in place.
			if (browserProperties != null)
			{
				this.txtBrowserProperties.Value = browserProperties;
			}			
		}

		private void cboType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Runs on user changes only, since the handler is attached after construction.
			InitilizeComputerName();
		}
		#endregion

	#region Component Designer generated code
		/// <summary>
		/// Bereinigt alle verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed first, then DisposeObjects detaches the handlers,
			// then the base class releases the control.
			if (disposing)
			{
				if (this.components != null) {
					this.components.Dispose();
				}
			}

			DisposeObjects(disposing);
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtName = new EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.txtComment = new EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtSeparator = new EditControl();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.btnCommunicationProgram = new Button();
			this.txtDescription = new EditControl();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtCommunicationProgram = new EditControl();
			this.lblCommunicationProgram = new System.Windows.Forms.Label();
			this.btnSelectBrowser = new Button();
			this.txtBrowser = new EditControl();
			this.lblBrowser = new System.Windows.Forms.Label();
			this.btnBrowserProperties = new Button();
			this.txtBrowserProperties = new EditControl();
			this.lblBrowserProperties = new System.Windows.Forms.Label();
			this.txtComputerName = new EditControl();
			this.lblComputerName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCommunicationProgram)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255;
			this.txtName.Location = new System.Drawing.Point(128, 3);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(428, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(1, 4);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(126, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	chkEnabled
			//
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(128, 230);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(130, 17);
			this.chkEnabled.TabIndex = 21;
			this.chkEnabled.Text = "_Kommunikation aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			//
			//	txtComment
			//
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(128, 204);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(428, 20);
			this.txtComment.TabIndex = 20;
			this.txtComment.Text = "txtComment";
			//
			//	lblComment
			//
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 205);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(126, 16);
			this.lblComment.TabIndex = 19;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	txtSeparator
			//
			this.txtSeparator.LimitMax = 1;
			this.txtSeparator.Location = new System.Drawing.Point(128, 179);
			this.txtSeparator.MaxLength = 1;
			this.txtSeparator.Name = "txtSeparator";
			this.txtSeparator.Size = new System.Drawing.Size(21, 20);
			this.txtSeparator.TabIndex = 18;
			this.txtSeparator.Text = "txtSeparator";
			//
			//	lblSeparator
			//
			this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSeparator.Location = new System.Drawing.Point(1, 179);
			this.lblSeparator.Name = "lblSeparator";
			this.lblSeparator.Size = new System.Drawing.Size(126, 16);
			this.lblSeparator.TabIndex = 17;
			this.lblSeparator.Text = "_Separatorzeichen";
			this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	cboType
			//
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboType.FormattingEnabled = true;
			this.cboType.Location = new System.Drawing.Point(128, 28);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(428, 21);
			this.cboType.TabIndex = 3;
			//
			//	lblType
			//
			this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblType.Location = new System.Drawing.Point(4, 29);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(123, 16);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "_ChannelType";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	btnCommunicationProgram
			//
			this.btnCommunicationProgram.Image = Gifs.Find;
			this.btnCommunicationProgram.Location = new System.Drawing.Point(534, 53);
			this.btnCommunicationProgram.Name = "btnCommunicationProgram";
			this.btnCommunicationProgram.Size = new System.Drawing.Size(22, 21);
			this.btnCommunicationProgram.TabIndex = 6;
			this.btnCommunicationProgram.Tag = "NO";
			//
			//	txtDescription
			//
			this.txtDescription.LimitMax = 255;
			this.txtDescription.Location = new System.Drawing.Point(128, 104);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.Size = new System.Drawing.Size(428, 20);
			this.txtDescription.TabIndex = 10;
			this.txtDescription.Text = "txtDescription";
			//
			//	lblDescription
			//
			this.lblDescription.Location = new System.Drawing.Point(1, 104);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(126, 16);
			this.lblDescription.TabIndex = 9;
			this.lblDescription.Text = "_Beschreibung";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	txtCommunicationProgram
			//
			this.txtCommunicationProgram.LimitMax = 255;
			this.txtCommunicationProgram.Location = new System.Drawing.Point(128, 54);
			this.txtCommunicationProgram.Name = "txtCommunicationProgram";
			this.txtCommunicationProgram.Size = new System.Drawing.Size(402, 20);
			this.txtCommunicationProgram.TabIndex = 5;
			this.txtCommunicationProgram.Text = "txtCommunicationProgram";
			//
			//	lblCommunicationProgram
			//
			this.lblCommunicationProgram.Location = new System.Drawing.Point(1, 54);
			this.lblCommunicationProgram.Name = "lblCommunicationProgram";
			this.lblCommunicationProgram.Size = new System.Drawing.Size(126, 16);
			this.lblCommunicationProgram.TabIndex = 4;
			this.lblCommunicationProgram.Text = "_CommunicationProgram";
			this.lblCommunicationProgram.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	btnSelectBrowser
			//
			this.btnSelectBrowser.Image = Gifs.Find;
			this.btnSelectBrowser.Location = new System.Drawing.Point(534, 128);
			this.btnSelectBrowser.Name = "btnSelectBrowser";
			this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
			this.btnSelectBrowser.TabIndex = 13;
			this.btnSelectBrowser.Tag = "NO";
			//
			//	txtBrowser
			//
			this.txtBrowser.LimitMax = 255;
			this.txtBrowser.Location = new System.Drawing.Point(128, 129);
			this.txtBrowser.Name = "txtBrowser";
			this.txtBrowser.ReadOnly = true;
			this.txtBrowser.Size = new System.Drawing.Size(402, 20);
			this.txtBrowser.TabIndex = 12;
			this.txtBrowser.Text = "txtBrowser";
			//
			//	lblBrowser
			//
			this.lblBrowser.Location = new System.Drawing.Point(1, 129);
			this.lblBrowser.Name = "lblBrowser";
			this.lblBrowser.Size = new System.Drawing.Size(126, 16);
			this.lblBrowser.TabIndex = 11;
			this.lblBrowser.Text = "_Browser";
			this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	btnBrowserProperties
			//
			this.btnBrowserProperties.Image = Gifs.Find;
			this.btnBrowserProperties.Location = new System.Drawing.Point(534, 153);
			this.btnBrowserProperties.Name = "btnBrowserProperties";
			this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
			this.btnBrowserProperties.TabIndex = 16;
			this.btnBrowserProperties.Tag = "NO";
			//
			//	txtBrowserProperties
			//
			this.txtBrowserProperties.LimitMax = 255;
			this.txtBrowserProperties.Location = new System.Drawing.Point(128, 154);
			this.txtBrowserProperties.Name = "txtBrowserProperties";
			this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
			this.txtBrowserProperties.TabIndex = 15;
			this.txtBrowserProperties.Text = "txtBrowserProperties";
			//
			//	lblBrowserProperties
			//
			this.lblBrowserProperties.Location = new System.Drawing.Point(1, 154);
			this.lblBrowserProperties.Name = "lblBrowserProperties";
			this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
			this.lblBrowserProperties.TabIndex = 14;
			this.lblBrowserProperties.Text = "_Browseeigenschaften";
			this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//	txtComputerName
			//
			this.txtComputerName.LimitMax = 255;
			this.txtComputerName.Location = new System.Drawing.Point(127, 79);
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new System.Drawing.Size(429, 20);
			this.txtComputerName.TabIndex = 8;
			this.txtComputerName.Text = "txtComputerName";
			//
			//	lblComputerName
			//
			this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComputerName.Location = new System.Drawing.Point(5, 81);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new System.Drawing.Size(121, 14);
			this.lblComputerName.TabIndex = 7;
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
			this.Controls.Add(this.btnCommunicationProgram);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtCommunicationProgram);
			this.Controls.Add(this.lblCommunicationProgram);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.txtSeparator);
			this.Controls.Add(this.lblSeparator);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(557, 246);
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCommunicationProgram)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
