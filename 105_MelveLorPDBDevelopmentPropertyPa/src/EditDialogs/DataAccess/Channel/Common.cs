/*
 * A user control that collects the settings of one communication channel and turns them into a
 * ChannelInfo on request. The constructor builds the controls, fills them with defaults and the
 * three channel types, and only then hooks the button and combo events. Changing the type
 * re-labels, enables or locks, and resets the computer-name box. The find buttons open search
 * dialogs whose results fill text boxes and two hidden path fields. Reading ChannelInformation
 * validates the name and type, shows a message and returns null on failure, otherwise copies every
 * field into a new ChannelInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;

using MelveLor.PDB.Helper;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Channel {
////////////////////////////////////////////////////////////////////////////////
//
// Common Channel
//
////////////////////////////////////////////////////////////////////////////////
public class Common : PropertyDialogBase, IPropertyDialog
{

#region	__Members..............................................................

	/// <summary>
	/// Stays null until ProjectInfo is set, and is handed unchanged to every device search dialog
	/// opened by btnCommunicationProgram_Click.
	/// </summary>
	private IDevelopmentProjectInfo _projectInfo = null;

	private IContainer components						= null;

	private EditControl txtName;
	private Label lblName;

	private CheckBox chkEnabled;

	private EditControl txtComment;
	private Label lblComment;

	private EditControl txtSeparator;
	private Label lblSeparator;

	private ComboBox cboType;
	private Label lblType;

	private Button btnCommunicationProgram;
	private EditControl txtDescription;
	private Label lblDescription;

	private EditControl txtCommunicationProgram;
	private Label lblCommunicationProgram;

	private Button btnBrowser;
	private EditControl txtBrowser;
	private Label lblBrowser;

	private Button btnBrowserProperties;
	private EditControl txtBrowserProperties;
	private Label lblBrowserProperties;

	/// <summary>
	/// Driver path and development file from the last accepted device search; no control shows
	/// them, they are only copied into ChannelInfo and stay empty until a search succeeds.
	/// </summary>
	private string _sDriverPath							= "";
	private string _sDevelopmentFile				= "";

	private EditControl txtComputerName;
	private Label lblComputerName;
#endregion							

#region	__Initializing.................................Constructor.............

	/// <summary>
	/// InitMe writes to controls that InitializeComponent creates, so it must come second; events
	/// are attached last so the default selection made in InitChannelType does not raise
	/// cboType_SelectedIndexChanged.
	/// </summary>
	public Common()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();

		InitMe();

		AttachEvents();
	}
#endregion							


#region	__Destroying..................................Destructor..............

	/// <summary>
	/// Called from Dispose; events are unhooked only on the disposing path, not when called with
	/// false.
	/// </summary>
	private void DisposeObjects(bool disposing)
	{
		if(disposing == true)
		{
			DetachEvents();
		}
	}
#endregion							


#region	__Events.........................................Attach--Detach......

	private void AttachEvents()
	{
		btnCommunicationProgram.Click += new EventHandler(btnCommunicationProgram_Click);
		btnBrowser.Click += new EventHandler(btnBrowser_Click);
		btnBrowserProperties.Click += new EventHandler(btnBrowserProperties_Click);

		cboType.SelectedIndexChanged +=new EventHandler(cboType_SelectedIndexChanged);
	}

	private void DetachEvents()
	{
		btnCommunicationProgram.Click -= new EventHandler(btnCommunicationProgram_Click);
		btnBrowser.Click -= new EventHandler(btnBrowser_Click);
		btnBrowserProperties.Click -= new EventHandler(btnBrowserProperties_Click);

		cboType.SelectedIndexChanged -=new EventHandler(cboType_SelectedIndexChanged);
	}
#endregion							

#region	__Properties................................Definitions.............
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
#endregion							


#region	__Definitions.............................Help to do.................

	protected override void OnLeave(EventArgs e)
	{
		base.OnLeave (e);
	}
#endregion							

#region	__Implementations.............................Methods.................


	public void SaveData()
	{

	}

	/// <summary>
	/// Write-only; overwrites the name box, replacing the empty default set by InitMe.
	/// </summary>
	public string DefaultChannelName 
	{
		set								
		{ 
			txtName.Value = value;
		}
	}

	/// <summary>
	/// Each read re-runs validation and builds a new ChannelInfo, so it can show message boxes;
	/// null means validation failed or the control is in design mode.
	/// </summary>
	public ChannelInfo ChannelInformation
	{
		get { return GetChannelInfo(); }
	}

	public IDevelopmentProjectInfo ProjectInfo
	{
		set { _projectInfo = value; }
	}

	/// <summary>
	/// Checks run in order (empty name, dot in name, no type) and the first failure shows its
	/// message and returns null. A null Value skips the empty check and converts to an empty
	/// string, so it is not rejected here.
	/// </summary>
	private ChannelInfo GetChannelInfo()
	{
		ChannelInfo oChannelInfo = null;

		if(DesignMode == false)
		{

			// name not empty?
			if(txtName.Value != null && Convert.ToString(txtName.Value).Length == 0)
			{
				MessageBox.Show(GetText("msgEnterChannelName"));
				return null;
			}

			// Any dot anywhere rejects the name, e.g. "Line.1" gives msgNotAllowedChar.
			if(Convert.ToString(txtName.Value).IndexOf(".") > -1)
			{
				MessageBox.Show(GetText("msgNotAllowedChar"));
				return null;
			}

			// channel type is empty?
			if(cboType.SelectedIndex < 0)
			{
				MessageBox.Show(GetText("msgEnterChannelType"));
				return null;
			}

			// SelectedIndex is at least 0 here, so GetSelectedItem returns the item whose
			// DisplayValue holds the ChannelTypes value.
			ComboBoxItemInt32 oComboBoxItemInt32 = GetSelectedItem();

			if(oComboBoxItemInt32 != null)
			{
				oChannelInfo = new ChannelInfo(Convert.ToString(txtName.Value), (ChannelTypes)oComboBoxItemInt32.DisplayValue);
			}

			
			if(oChannelInfo != null)
			{
				oChannelInfo.CommunicationProgramPath		= _sDriverPath;
				oChannelInfo.DevelopmentFile				= _sDevelopmentFile;

				oChannelInfo.CommunicationProgram			= Convert.ToString(txtCommunicationProgram.Value);				
				oChannelInfo.Description					= Convert.ToString(txtDescription.Value);	
				oChannelInfo.Comment						= Convert.ToString(txtComment.Value);				
				oChannelInfo.Seperator						= Convert.ToString(txtSeparator.Value);

				oChannelInfo.Browser						= Convert.ToString(txtBrowser.Value);	
				oChannelInfo.BrowserProperties	            = Convert.ToString(txtBrowserProperties.Value);

				oChannelInfo.Enabled							= chkEnabled.Checked;

				// Same type test as InitilizeComputerName: only OLE_DA and OPC_URL keep the
				// computer name; every other type stores null even if the box holds text.
				if(oComboBoxItemInt32.DisplayValue == (int)ChannelTypes.OLE_DA ||
					oComboBoxItemInt32.DisplayValue == (int)ChannelTypes.OPC_URL) 
				{
						//ComputerName
					oChannelInfo.ComputerName				= Convert.ToString(txtComputerName.Value);				
				}
				else
				{
					oChannelInfo.ComputerName = null;				
				}
			}
		}

		return oChannelInfo;
	}

	private void InitMe()
	{
		// initialize controls
		txtName.Value						= "";
		// Default separator is "."; the box accepts one character (MaxLength 1).
		txtSeparator.Value					= ".";
		txtComment.Value					= "";
		txtDescription.Value				= "";
		txtCommunicationProgram.Value		= "";
		txtComputerName.Value				= "";

		// initialize controls
		txtBrowser.Value						= "";
		txtBrowserProperties.Value				= "";

		// devices are enabled by default	
		chkEnabled.Checked				= true;


		// channel types
		InitChannelType();
	}

	/// <summary>
	/// Items are added as OLE_DA, OPC_URL, RaldeRen_DA, and the default selection is looked up by
	/// value through GetComboBoxValue rather than by a fixed index.
	/// </summary>
	private void InitChannelType()
	{
		this.cboType.Items.Clear();
		ComboBoxItemInt32 oComboBoxItemInt32 = null;

		oComboBoxItemInt32		= new ComboBoxItemInt32(GetChannelTypeText(ChannelTypes.OLE_DA),	(int)ChannelTypes.OLE_DA);
		cboType.Items.Add((Object)oComboBoxItemInt32);

		oComboBoxItemInt32		= new ComboBoxItemInt32(GetChannelTypeText(ChannelTypes.OPC_URL),	(int)ChannelTypes.OPC_URL);
		cboType.Items.Add((Object)oComboBoxItemInt32);

		oComboBoxItemInt32		= new ComboBoxItemInt32(GetChannelTypeText(ChannelTypes.RaldeRen_DA),	(int)ChannelTypes.RaldeRen_DA);
		cboType.Items.Add((Object)oComboBoxItemInt32);

		// initialize selected type
		cboType.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboType, (int)ChannelTypes.RaldeRen_DA);

		// Called directly because SelectedIndexChanged is not yet hooked during construction.
		InitilizeComputerName();
	}

	/// <summary>
	/// OLE_DA and OPC_URL make the box editable, other types lock it. Label and value come from the
	/// type: OPC_URL gets the URL label and URL default text, the rest get the computer label and
	/// an empty value, so any typed text is lost on each type change.
	/// </summary>
	private void InitilizeComputerName()
	{
		ComboBoxItemInt32 oComboBoxItemInt32 = GetSelectedItem();
		if (oComboBoxItemInt32 != null)
		{
			if(oComboBoxItemInt32.DisplayValue == (int)ChannelTypes.OLE_DA ||
				oComboBoxItemInt32.DisplayValue == (int)ChannelTypes.OPC_URL)
			{
				this.txtComputerName.ReadOnly = false;
			}
			else
			{
				this.txtComputerName.ReadOnly = true;
			}
			this.lblComputerName.Text = GetComputerNameText((ChannelTypes)oComboBoxItemInt32.DisplayValue);
			this.txtComputerName.Value = GetUrlDefaultValue((ChannelTypes)oComboBoxItemInt32.DisplayValue);
		}
	}
	/// <summary>
	/// The resource key is "ChannelType" plus the enum name, e.g. OPC_URL gives
	/// "ChannelTypeOPC_URL".
	/// </summary>
	private string GetChannelTypeText(ChannelTypes channeltype)
	{
		return GetText("ChannelType" + Enum.GetName(typeof(ChannelTypes), channeltype)); 
	}
	private string GetComputerNameText(ChannelTypes channeltype)
	{
		if(channeltype == ChannelTypes.OPC_URL)
		{
			return GetText("lblURLName"); 
		}
		else
		{
			return GetText("lblComputerName"); 
		}
	}

	private string GetUrlDefaultValue(ChannelTypes channeltype)
	{
		if(channeltype == ChannelTypes.OPC_URL)
		{
			return GetText("lblURLDefaultValue"); 
		}
		else
		{
			return string.Empty; 
		}
	}

	/// <summary>
	/// Returns null when nothing is selected (index -1), otherwise casts the item back to
	/// ComboBoxItemInt32.
	/// </summary>
	private ComboBoxItemInt32 GetSelectedItem()
	{
		if(cboType.SelectedIndex > -1)
		{
			return (ComboBoxItemInt32)cboType.Items[cboType.SelectedIndex];
		}
		else 
		{		
			return null;
		}
	}
#endregion							

#region	__Implementations...........................Events..................
	/// <summary>
	/// Opens FSearchDevice with the project info and selected type; fields change only when the
	/// dialog returns true and DeviceProperties is not null, so cancelling leaves boxes and paths
	/// as they were. OLE_DA and OPC_URL also copy the device name into the browser properties box.
	/// </summary>
	private void btnCommunicationProgram_Click(object sender, EventArgs e)
	{		
		ComboBoxItemInt32 oComboBoxItemInt32 = GetSelectedItem();
		if(oComboBoxItemInt32 != null)
		{

			if(oComboBoxItemInt32.DisplayValue == (int)ChannelTypes.OLE_DA) 
			{
				FSearchDevice oFSearchDevice = new FSearchDevice( );
				if(oFSearchDevice.ShowDialog(_projectInfo, (ChannelTypes)oComboBoxItemInt32.DisplayValue) == true)
				{
					if(oFSearchDevice.DeviceProperties != null)
					{
						txtCommunicationProgram.Value	= oFSearchDevice.DeviceProperties.Name;
						txtBrowserProperties.Value		= oFSearchDevice.DeviceProperties.Name;
						txtDescription.Value			= oFSearchDevice.DeviceProperties.Description;
						txtBrowser.Value				= oFSearchDevice.DeviceProperties.BrowserFile;

						// Kept in fields rather than controls; GetChannelInfo copies them into
						// CommunicationProgramPath and DevelopmentFile.
						_sDriverPath					= oFSearchDevice.DeviceProperties.Path;
						_sDevelopmentFile				= oFSearchDevice.DeviceProperties.DevelopmentFile;

					}
				}
			}
			else if(oComboBoxItemInt32.DisplayValue == (int)ChannelTypes.OPC_URL)
			{
				FSearchDevice oFSearchDevice = new FSearchDevice( );
				if(oFSearchDevice.ShowDialog(_projectInfo, (ChannelTypes)oComboBoxItemInt32.DisplayValue) == true)
				{
					if(oFSearchDevice.DeviceProperties != null)
					{
						txtCommunicationProgram.Value	= oFSearchDevice.DeviceProperties.Name;
						txtBrowserProperties.Value		= oFSearchDevice.DeviceProperties.Name;
						txtDescription.Value			= oFSearchDevice.DeviceProperties.Description;
						txtBrowser.Value				= oFSearchDevice.DeviceProperties.BrowserFile;

						_sDriverPath					= oFSearchDevice.DeviceProperties.Path;
						_sDevelopmentFile				= oFSearchDevice.DeviceProperties.DevelopmentFile;

					}
				}
			}
			else
			{
				// Other types fill the same boxes except browser properties, which keeps its
				// current text.
				FSearchDevice oFSearchDevice = new FSearchDevice( );
				if(oFSearchDevice.ShowDialog(_projectInfo, (ChannelTypes)oComboBoxItemInt32.DisplayValue) == true)
				{
					if(oFSearchDevice.DeviceProperties != null)
					{
						txtCommunicationProgram.Value = oFSearchDevice.DeviceProperties.Name;
						txtDescription.Value	= oFSearchDevice.DeviceProperties.Description;
						txtBrowser.Value		= oFSearchDevice.DeviceProperties.BrowserFile;

						_sDriverPath			= oFSearchDevice.DeviceProperties.Path;
						_sDevelopmentFile		= oFSearchDevice.DeviceProperties.DevelopmentFile;
					}
				}
				oFSearchDevice.Dispose();
				oFSearchDevice = null;
			}
		}
	}

	/// <summary>
	/// Does nothing unless a type is selected, though the type is not passed on; only the chosen
	/// BrowserFile is copied, and the using block disposes the dialog.
	/// </summary>
	private void btnBrowser_Click(object sender, EventArgs e)
	{	
		ComboBoxItemInt32 oComboBoxItemInt32 = GetSelectedItem();
		if(oComboBoxItemInt32 != null)
		{

			using (FSearchBrowser oFSearchBrowser = new FSearchBrowser())
			{
				// set browser
				if(oFSearchBrowser.ShowDialog(null) == true)
				{
					if(oFSearchBrowser.BrowseProperties != null)
					{
						this.txtBrowser.Value = oFSearchBrowser.BrowseProperties.BrowserFile;
					}
				}	
			}
		}
	}

	private void btnBrowserProperties_Click(object sender, EventArgs e)
	{	
		// Path is DriversPath, a backslash and the browser file name; with the empty default from
		// InitMe the path ends in a backslash. A null result leaves the box unchanged.
		string names = BrowserHelper.GetBrowserProperties(RaldeRenInfoHelper.RaldeRenInfo.DriversPath + @"\" + txtBrowser.Value.ToString());
		if(names != null)
		{
			this.txtBrowserProperties.Value = names;
		}
	}

	/// <summary>
	/// Each type change re-applies the computer-name label, lock state and default value.
	/// </summary>
	private void cboType_SelectedIndexChanged(object sender, EventArgs e)
	{
		InitilizeComputerName();
	}
#endregion							

#region Vom Komponenten-Designer generierter Code

	/// <summary> 
	/// Release the resources which are use.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Disposes the designer container, then unhooks events via DisposeObjects, then lets the
		// base class release the rest.
		if(disposing == true)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}

		DisposeObjects(disposing);

		base.Dispose(disposing);
	}

	#region Datenbindung
	/// <summary> 
	/// Initialize the components.
	/// </summary>
	private void InitializeComponent()
	{
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtSeparator = new MelveLor.Development.EditControl.EditControl();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.btnCommunicationProgram = new System.Windows.Forms.Button();
			this.txtDescription = new MelveLor.Development.EditControl.EditControl();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtCommunicationProgram = new MelveLor.Development.EditControl.EditControl();
			this.lblCommunicationProgram = new System.Windows.Forms.Label();
			this.btnBrowser = new System.Windows.Forms.Button();
			this.txtBrowser = new MelveLor.Development.EditControl.EditControl();
			this.lblBrowser = new System.Windows.Forms.Label();
			this.btnBrowserProperties = new System.Windows.Forms.Button();
			this.txtBrowserProperties = new MelveLor.Development.EditControl.EditControl();
			this.lblBrowserProperties = new System.Windows.Forms.Label();
			this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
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
			this.txtName.LimitMax = 255D;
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
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(128, 233);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(130, 17);
			this.chkEnabled.TabIndex = 13;
			this.chkEnabled.Text = "_Kommunikation aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(128, 207);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(428, 20);
			this.txtComment.TabIndex = 12;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 208);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(126, 16);
			this.lblComment.TabIndex = 11;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSeparator
			// 
			this.txtSeparator.LimitMax = 1D;
			this.txtSeparator.Location = new System.Drawing.Point(128, 181);
			this.txtSeparator.MaxLength = 1;
			this.txtSeparator.Name = "txtSeparator";
			this.txtSeparator.Size = new System.Drawing.Size(21, 20);
			this.txtSeparator.TabIndex = 10;
			this.txtSeparator.Text = "txtSeparator";
			// 
			// lblSeparator
			// 
			this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSeparator.Location = new System.Drawing.Point(1, 181);
			this.lblSeparator.Name = "lblSeparator";
			this.lblSeparator.Size = new System.Drawing.Size(126, 16);
			this.lblSeparator.TabIndex = 9;
			this.lblSeparator.Text = "_Separatorzeichen";
			this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboType
			// 
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboType.FormattingEnabled = true;
			this.cboType.Location = new System.Drawing.Point(128, 28);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(428, 21);
			this.cboType.TabIndex = 3;
			// 
			// lblType
			// 
			this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblType.Location = new System.Drawing.Point(4, 29);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(123, 16);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "_ChannelType";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnCommunicationProgram
			// 
			this.btnCommunicationProgram.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnCommunicationProgram.Location = new System.Drawing.Point(534, 54);
			this.btnCommunicationProgram.Name = "btnCommunicationProgram";
			this.btnCommunicationProgram.Size = new System.Drawing.Size(22, 21);
			this.btnCommunicationProgram.TabIndex = 6;
			this.btnCommunicationProgram.Tag = "NO";
			// 
			// txtDescription
			// 
			this.txtDescription.LimitMax = 255D;
			this.txtDescription.Location = new System.Drawing.Point(128, 105);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.Size = new System.Drawing.Size(428, 20);
			this.txtDescription.TabIndex = 8;
			this.txtDescription.Text = "txtDescription";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(1, 105);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(126, 16);
			this.lblDescription.TabIndex = 7;
			this.lblDescription.Text = "_Beschreibung";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtCommunicationProgram
			// 
			this.txtCommunicationProgram.LimitMax = 255D;
			this.txtCommunicationProgram.Location = new System.Drawing.Point(128, 54);
			this.txtCommunicationProgram.Name = "txtCommunicationProgram";
			this.txtCommunicationProgram.Size = new System.Drawing.Size(401, 20);
			this.txtCommunicationProgram.TabIndex = 5;
			this.txtCommunicationProgram.Text = "txtCommunicationProgram";
			// 
			// lblCommunicationProgram
			// 
			this.lblCommunicationProgram.Location = new System.Drawing.Point(1, 54);
			this.lblCommunicationProgram.Name = "lblCommunicationProgram";
			this.lblCommunicationProgram.Size = new System.Drawing.Size(126, 16);
			this.lblCommunicationProgram.TabIndex = 4;
			this.lblCommunicationProgram.Text = "_CommunicationProgram";
			this.lblCommunicationProgram.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnBrowser
			// 
			this.btnBrowser.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnBrowser.Location = new System.Drawing.Point(534, 129);
			this.btnBrowser.Name = "btnBrowser";
			this.btnBrowser.Size = new System.Drawing.Size(22, 21);
			this.btnBrowser.TabIndex = 19;
			this.btnBrowser.Tag = "NO";
			// 
			// txtBrowser
			// 
			this.txtBrowser.BackColor = System.Drawing.SystemColors.Control;
			this.txtBrowser.LimitMax = 255D;
			this.txtBrowser.Location = new System.Drawing.Point(128, 130);
			this.txtBrowser.Name = "txtBrowser";
			this.txtBrowser.ReadOnly = true;
			this.txtBrowser.Size = new System.Drawing.Size(401, 20);
			this.txtBrowser.TabIndex = 18;
			this.txtBrowser.Text = "txtBrowser";
			// 
			// lblBrowser
			// 
			this.lblBrowser.Location = new System.Drawing.Point(1, 130);
			this.lblBrowser.Name = "lblBrowser";
			this.lblBrowser.Size = new System.Drawing.Size(126, 16);
			this.lblBrowser.TabIndex = 17;
			this.lblBrowser.Text = "_Browser";
			this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnBrowserProperties
			// 
			this.btnBrowserProperties.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnBrowserProperties.Location = new System.Drawing.Point(534, 155);
			this.btnBrowserProperties.Name = "btnBrowserProperties";
			this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
			this.btnBrowserProperties.TabIndex = 22;
			this.btnBrowserProperties.Tag = "NO";
			// 
			// txtBrowserProperties
			// 
			this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Window;
			this.txtBrowserProperties.LimitMax = 255D;
			this.txtBrowserProperties.Location = new System.Drawing.Point(128, 156);
			this.txtBrowserProperties.Name = "txtBrowserProperties";
			this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
			this.txtBrowserProperties.TabIndex = 21;
			this.txtBrowserProperties.Text = "txtBrowserProperties";
			// 
			// lblBrowserProperties
			// 
			this.lblBrowserProperties.Location = new System.Drawing.Point(1, 156);
			this.lblBrowserProperties.Name = "lblBrowserProperties";
			this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
			this.lblBrowserProperties.TabIndex = 20;
			this.lblBrowserProperties.Text = "_Browseeigenschaften";
			this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComputerName
			// 
			this.txtComputerName.LimitMax = 255D;
			this.txtComputerName.Location = new System.Drawing.Point(128, 79);
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new System.Drawing.Size(429, 20);
			this.txtComputerName.TabIndex = 24;
			this.txtComputerName.Text = "txtComputerName";
			// 
			// lblComputerName
			// 
			this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComputerName.Location = new System.Drawing.Point(6, 81);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new System.Drawing.Size(121, 14);
			this.lblComputerName.TabIndex = 23;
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
			this.Controls.Add(this.btnBrowser);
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
			this.Size = new System.Drawing.Size(557, 253);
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

#endregion
}
}
