/*
 * Provides a property page that shows and edits the general settings of an OPC UA channel node and
 * writes every accepted change straight back to that node. Assigning DataSource first detaches the
 * change handlers, copies the node's values into the controls, then reattaches the handlers, so
 * loading never writes back into the node. After that, TextBoxChanged and CheckBoxChanged push
 * each edit into the node, and rejected input is reset to the previous value. The three browse
 * buttons open selection dialogs and fill the fields from the result. SaveData, which also runs
 * when focus leaves the page, calls ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel;

/// <summary>
/// Property page for one OPCUAChannelNode; it holds no copy of the data, so the node is the only
/// store for edited values.
/// </summary>
public class Common : PropertyDialogBase, IPropertyDialog
{
	#region Fields
	/// <summary>
	/// Null until DataSource receives an OPCUAChannelNode; the change handlers read it without a
	/// null check, and they are attached only after it is set.
	/// </summary>
	OPCUAChannelNode _opc;

	private System.Windows.Forms.Label lblName;
	private EditControl txtName;
	private EditControl txtOPCServerName;
	private System.Windows.Forms.Label lblOPCServerName;
	private EditControl txtDescription;
	private System.Windows.Forms.Label lblDescription;
	private EditControl txtComment;
	private System.Windows.Forms.Label lblComment;
	private System.Windows.Forms.CheckBox chkEnabled;
	private System.Windows.Forms.Button btnOPCServerName;
	private EditControl txtSeparator;
	private System.Windows.Forms.Label lblSeparator;
	private System.Windows.Forms.Button btnBrowserProperties;
	private EditControl txtBrowserProperties;
	private System.Windows.Forms.Label lblBrowserProperties;
	private System.Windows.Forms.Button btnSelectBrowser;
	private EditControl txtBrowser;
	private System.Windows.Forms.Label lblBrowser;
	private System.Windows.Forms.Label lblComputerName;
	private EditControl txtComputerName;
	private EditControl txtBrowserStructurePrefix;
	private System.Windows.Forms.Label lblBrowserStructurePrefix;
	private EditControl txtDefaultAccesspath;
	private System.Windows.Forms.Label lblDefaultAccesspath;
	private CheckBox chkIsDefaultChannel;

	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	#endregion

	#region Constructor
	/// <summary>
	/// InitializeComponent must run first because CreateEvents subscribes to buttons it creates.
	/// </summary>
	public Common()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();

		this.InitTagProperties();

		this.CreateEvents();
	}
	#endregion

	#region Methods
	#region Private
	/// <summary>
	/// Button clicks are wired once for the life of the control, separately from the value-change
	/// handlers, which are attached each time a data source is set.
	/// </summary>
	private void CreateEvents()
	{
		this.btnOPCServerName.Click += new EventHandler(btnOPCServerName_Click);
		this.btnSelectBrowser.Click += new EventHandler(btnSelectBrowser_Click);
		this.btnBrowserProperties.Click += new EventHandler(btnBrowserProperties_Click);
	}

	/// <summary>
	/// Removing with a fresh delegate works because delegates compare equal by target and method;
	/// the grid refresh handlers are removed as well.
	/// </summary>
	private void DeleteEvents()
	{
		this.btnOPCServerName.Click -= new EventHandler(btnOPCServerName_Click);
		this.btnSelectBrowser.Click -= new EventHandler(btnSelectBrowser_Click);
		this.btnBrowserProperties.Click -= new EventHandler(btnBrowserProperties_Click);

		this.DeleteGridRefreshEvents();
	}

	/// <summary>
	/// Handlers are detached only on an explicit Dispose, not from a finalizer.
	/// </summary>
	private void DisposeObjects(bool disposing)
	{
		if (disposing)
		{
			this.DeleteEvents();
		}
	}

	/// <summary>
	/// Names are matched exactly and are case-sensitive, and unknown names are ignored; only these
	/// five inputs can be disabled, and their labels and buttons stay active. For example
	/// {"Name","Comment"} disables txtName and txtComment only. The array must not be null.
	/// </summary>
	internal void SetControlsDisabled(string[] disableControls)
	{
		foreach (string disableControl in disableControls)
		{
			switch (disableControl)
			{
				case "Name":
					this.txtName.Enabled = false;
					break;
				case "OPCServerName":
					this.txtOPCServerName.Enabled = false;
					break;
				case "Separator":
					this.txtSeparator.Enabled = false;
					break;
				case "Comment":
					this.txtComment.Enabled = false;
					break;
				case "Enabled":
					this.chkEnabled.Enabled = false;
					break;
			}    // switch (disableControl)
		} // foreach (string disableControl ...
	}   // internal void SetControlsDisabled()

	/// <summary>
	/// Same name keys as SetControlsDisabled; only the input control is hidden, and its label stays
	/// visible.
	/// </summary>
	internal void SetControlsInvisible(string[] InvisibleControls)
	{
		foreach (string InvisibleControl in InvisibleControls)
		{
			switch (InvisibleControl)
			{
				case "Name":
					this.txtName.Visible = false;
					break;
				case "OPCServerName":
					this.txtOPCServerName.Visible = false;
					break;
				case "Separator":
					this.txtSeparator.Visible = false;
					break;
				case "Comment":
					this.txtComment.Visible = false;
					break;
				case "Enabled":
					this.chkEnabled.Visible = false;
					break;
			}    // switch (InvisibleControl)
		} // foreach (string InvisibleControl ...
	}   // internal void SetControlsInvisible()

	#endregion    // Private

	#endregion    // Methods

	#region IPropertyDialog Members

	/// <summary>
	/// Localized page title looked up by the fixed key "grpStandard" through the base class text
	/// lookup.
	/// </summary>
	public string Caption
	{
		get
		{
			return this.GetMyText("grpStandard");
		}
	}

	/// <summary>
	/// Write-only. A null value or a value of another type leaves _opc null with the handlers
	/// removed, and the controls keep whatever they showed before.
	/// </summary>
	public object DataSource
	{
		set
		{
			this._opc = value as OPCUAChannelNode;
			// Handlers are removed before any Value is set, so filling the controls does not fire
			// TextBoxChanged and write the same values back into the node.
			this.DeleteGridRefreshEvents();
			if (this._opc != null)
			{
				// Creates the shared driver helper from the node's configuration;
				// btnOPCServerName_Click later calls DriverHelper.Instance.
				DriverHelper.CreateInstance(_opc.OpcConfiguration);

				#region Eintragen der Daten
				this.InitMe();

				// The prefix field is editable only when the node allows a structure prefix.
				this.txtBrowserStructurePrefix.Enabled = this._opc.IsBrowserStructurePrefixAllowed;
				this.txtName.Value = CGlobal.GetStringValue(this._opc.Name);
				this.txtOPCServerName.Value = CGlobal.GetStringValue(this._opc.OPCServerName);
				this.txtComputerName.Value = CGlobal.GetStringValue(this._opc.ComputerName);
				this.txtDescription.Value = CGlobal.GetStringValue(this._opc.Description);
				this.txtSeparator.Value = CGlobal.GetStringValue(this._opc.Separator);
				this.txtComment.Value = CGlobal.GetStringValue(this._opc.Comment);

				this.chkEnabled.Checked = this._opc.DefinitionActive;
				// Shown only for a virtual node whose project communicator has a virtual adaptor;
				// the checked state is loaded either way.
				this.chkIsDefaultChannel.Visible = this._opc.IsVirtual && BaseService.HasVirtualAdaptor(_opc.Project.Communicator);
				this.chkIsDefaultChannel.Checked = this._opc.IsDefaultChannel;
				this.txtBrowser.Value = CGlobal.GetStringValue(this._opc.Browser);
				this.txtBrowserProperties.Value = CGlobal.GetStringValue(this._opc.BrowserProperties);
				this.txtBrowserStructurePrefix.Value = CGlobal.GetStringValue(this._opc.BrowserStructurePrefix);
				this.txtDefaultAccesspath.Value = CGlobal.GetStringValue(this._opc.DefaultAccesspath);

				// Reattached last, so only user edits made after loading reach the node.
				this.CreateGridRefreshEvents();
				#endregion    // Eintragen der Daten
			}    // if (_opc != null)
		}
	}    // DataSource

	/// <summary>
	/// Has no effect without a data source; the handlers have already written the individual values
	/// into the node, and this calls ApplyChanges on it.
	/// </summary>
	public void SaveData()
	{
		if (this._opc != null)
		{
			this._opc.ApplyChanges();
		}
	}
	#endregion    // IPropertyDialog Members

	#region Event Handler

	/// <summary>
	/// The field values set below fire TextBoxChanged, because the handlers are attached at this
	/// point, so they are written into the node before SaveData runs.
	/// </summary>
	private void btnOPCServerName_Click(object sender, EventArgs e)
	{
		// Capture whether the current server is a MelveLor OPC server before the dialog runs,
		// since the comparison after selection needs the value from before the change.
		var isMelveLorOPCServer = DevicesHelper2.IsMelveLorOPCServer(_opc.OPCServerName);

		// The dialog is disposed when the method returns.
		using var frm = new MelveLor.Development.Selection.Dialogs.Devices.FSearchDevice();
		// A confirmed dialog with null DeviceProperties is handled like a cancel.
		if (frm.ShowDialog(_opc.Project.ProjectInfo, _opc.Type, true) && (frm.DeviceProperties != null))
		{
			// Compared against the text box contents, not against the node, so selecting the
			// server already shown causes no reload and no save.
			var changed = false;
			if (txtOPCServerName.Value.ToString() != frm.DeviceProperties.Name)
			{
				//Wert wird geändert
				changed = true;
			}

			//Werte übernehmen
			txtOPCServerName.Value = frm.DeviceProperties.Name;
			// The browser properties field receives the device name, not a separate property
			// value.
			txtBrowserProperties.Value = frm.DeviceProperties.Name;
			txtDescription.Value = frm.DeviceProperties.Description;
			txtBrowser.Value = frm.DeviceProperties.BrowserFile;

			// When the server kind is unchanged the driver is always reloaded; when it switches to
			// or from MelveLor OPC it is reloaded only if the new device has a non-empty
			// development file.
			if (changed)
			{
				//Änderung muss geprüft werden
				if (DevicesHelper2.IsMelveLorOPCServer(frm.DeviceProperties.Name) != isMelveLorOPCServer)
				{
					// Nur bei Änderungen von MelveLor OPC wird der Treiber neu geladen
					if ((frm.DeviceProperties.DevelopmentFile != null) && (frm.DeviceProperties.DevelopmentFile.Length > 0))
					{
						DriverHelper.Instance.DriverHasChanged();
					}
				}
				else
				{
					DriverHelper.Instance.DriverHasChanged();
				}

				// Saving happens only when the server name actually changed.
				this.SaveData();
			}
		}    // if (frm.ShowDialog() ...
	}

	/// <summary>
	/// The null argument is cast to string to select that ShowDialog overload; the chosen file
	/// fills txtBrowser, whose handler stores it in the node.
	/// </summary>
	private void btnSelectBrowser_Click(object sender, EventArgs e)
	{
		using var frm = new MelveLor.Development.Selection.Dialogs.Devices.FSearchBrowser();
		if (frm.ShowDialog((string)null) && (frm.BrowseProperties != null))
		{
			//Werte übernehmen
			this.txtBrowser.Value = frm.BrowseProperties.BrowserFile;
		}
	}

	private void btnBrowserProperties_Click(object sender, EventArgs e)
	{
		// Joins the drivers folder and the file name with a backslash, for example folder "D" and
		// file "b.dll" give "D\b.dll"; an empty browser field gives a path ending in a backslash.
		var browserFile = MelveLor.PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\" + this.txtBrowser.Value.ToString();
		var properties = BrowserHelper.GetBrowserProperties(browserFile);
		// A null result leaves the current browser properties unchanged.
		if (properties != null)
		{
			//Werte übernehmen
			this.txtBrowserProperties.Value = properties;
		}
	}

	#endregion    // Event Handler
	#region Grid Events

	#region Initialisierung
	private void InitTagProperties()
	{
	}

	private void InitMe()
	{
	}
	#endregion    // Initialisierung
	private string GetMyText(string name)
	{
		return GetText(name);
	}

	/// <summary>
	/// Saves before the base class raises Leave, so Leave subscribers see the node after
	/// ApplyChanges.
	/// </summary>
	protected override void OnLeave(EventArgs e)
	{
		//Daten sichern
		this.SaveData();

		//Weiterleitung - Event 'OnLeave'
		base.OnLeave(e);
	}

	/// <summary>
	/// Subscribes all twelve value inputs; it is called only at the end of the DataSource setter,
	/// after the removal at its start, so repeated assignments do not stack handlers.
	/// </summary>
	private void CreateGridRefreshEvents()
	{
		this.chkEnabled.CheckedChanged += new EventHandler(this.CheckBoxChanged);
		this.chkIsDefaultChannel.CheckedChanged += new EventHandler(this.CheckBoxChanged);
		this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtComputerName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtSeparator.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtDescription.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtOPCServerName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtBrowser.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtBrowserProperties.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtBrowserStructurePrefix.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtDefaultAccesspath.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
	}

	/// <summary>
	/// Removing a handler that is not subscribed has no effect, so this can run before the first
	/// subscription, as it does on the first DataSource assignment.
	/// </summary>
	private void DeleteGridRefreshEvents()
	{
		this.chkEnabled.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
		this.chkIsDefaultChannel.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
		this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtOPCServerName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtComputerName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtDescription.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtSeparator.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtBrowser.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtBrowserProperties.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtBrowserStructurePrefix.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		this.txtDefaultAccesspath.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
	}

	/// <summary>
	/// Dispatches on which control raised the event. Name, comment, computer name, structure prefix
	/// and access path are checked first and reset to e.PreviousValue on rejection; the other
	/// fields are written unchecked.
	/// </summary>
	private void TextBoxChanged(object sender, ValueChangedEventArgs e)
	{
		if (sender is EditControl ec)
		{
			// Name
			if (ec == this.txtName)
			{
				// The name check has two stages: the input rules for the column, then whether the
				// communicator accepts it as a channel name. Both must pass before the node is
				// renamed.
				try
				{
					//Inputarten-Plausibilität prüfen
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Name.ClipboardName, _opc.Table, ec.Value, true))
					{
						if (BaseService.IsAllowedChannelName(_opc.Project.Communicator, ec.Value.ToString(), true))
						{    // kein Kanalname weit hinten zu lang
							// Setting the name can raise ConstraintException when another row
							// already uses it; the catch below shows a message and resets the
							// field.
							_opc.Name = (string)ec.Value;
						}    // if (BaseService.IsAllowedChannelName

						else
						{
							// The helper receives this handler together with the previous value
							// for the reset.
							Global.TrySetEditControlPreviousValue(ec, this.TextBoxChanged, e.PreviousValue);
						}    // if else kein Kanalname weit hinten zu lang
					}
					else
					{
						Global.TrySetEditControlPreviousValue(ec, this.TextBoxChanged, e.PreviousValue);
					}    // Inputarten-Plausibilität prüfen
				}
				catch (ConstraintException)
				{
					//UniquConstraint fehlgeschlagen
					MessageBox.Show(GTH.MessageDefinitionExists((string)ec.Value), GTH.MessageDefinitionExistsCaption);
					Global.TrySetEditControlPreviousValue(ec, this.TextBoxChanged, e.PreviousValue);
				}
			}
			// Kommentar
			else if (ec == this.txtComment)
			{
				//Inputarten-Plausibilität prüfen
				if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Comment.ClipboardName, _opc.Table, ec.Value, true))
				{
					_opc.Comment = (string)ec.Value;
				}
				else
				{
					// Unlike the computer-name branch, the handler stays attached while the
					// previous value is restored.
					ec.Value = (string)e.PreviousValue;
				}    // Inputarten-Plausibilität prüfen
			}    //Kommentar

			else if (ec == this.txtComputerName)
			{
				//Inputarten-Plausibilität prüfen
				if (Global.IsInputAllowed("ComputerName", _opc.Table, ec.Value, true))
				{
					_opc.ComputerName = (string)ec.Value;
				}    // if (Global.IsInputAllowed
				else
				{
					// Detaching around the reset keeps the restored value from re-entering this
					// handler; it is reattached straight after.
					this.txtComputerName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
					this.txtComputerName.Value = e.PreviousValue;
					this.txtComputerName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

				}    // if else Inputarten-Plausibilität prüfen
			}

			//Beschreibung
			else if (ec == this.txtDescription)
			{
				// Written without a check; the designer makes this field read-only, so its value
				// comes from the server selection dialog.
				this._opc.Description = (string)ec.Value;
			}

			//OPCServerName
			else if (ec == this.txtOPCServerName)
			{
				_opc.OPCServerName = (string)ec.Value;
			}

			//Separator
			else if (ec == this.txtSeparator)
			{
				_opc.Separator = (string)ec.Value;
			}

			//Browser
			else if (ec == this.txtBrowser)
			{
				_opc.Browser = (string)ec.Value;
			}

			//Browserattribute
			else if (ec == this.txtBrowserProperties)
			{
				_opc.BrowserProperties = (string)ec.Value;
			}

			//BrowserStructurePrefix
			else if (ec == this.txtBrowserStructurePrefix)
			{
				//Inputarten-Plausibilität prüfen
				if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.BrowserStructurePrefix.ClipboardName, _opc.Table, ec.Value, true))
				{
					_opc.BrowserStructurePrefix = (string)ec.Value;
				}    // if (Global.IsInputAllowed
				else
				{
					ec.Value = (string)e.PreviousValue;
				}    // if else Inputarten-Plausibilität prüfen

			}

			//DefaultAccesspath
			else if (ec == this.txtDefaultAccesspath)
			{
				//Inputarten-Plausibilität prüfen
				if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.DefaultAccesspath.ClipboardName, _opc.Table, ec.Value, true))
				{
					_opc.DefaultAccesspath = (string)ec.Value;
				}    // if (Global.IsInputAllowed
				else
				{
					ec.Value = (string)e.PreviousValue;
				}    // if else Inputarten-Plausibilität prüfen
			}
		}   //if (sender is EditControl
	}    // void TextBoxChanged(sender)

	/// <summary>
	/// Writes the checked state straight to the node, with no validation and no reset.
	/// </summary>
	private void CheckBoxChanged(object sender, EventArgs e)
	{
		//Parameter OK ?
		if (sender is CheckBox cb)
		{
			//Aktiv
			if (cb == this.chkEnabled)
			{
				//Daten schreiben
				this._opc.DefinitionActive = cb.Checked;
			}
			else if (cb == this.chkIsDefaultChannel)
			{
				//Daten schreiben
				this._opc.IsDefaultChannel = cb.Checked;
			}
		}    // if (sender is CheckBox)
	}    // void CheckBoxChanged(sender)
	#endregion    // Grid Events

	#region Component Designer generated code

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Designer components are disposed first, then DisposeObjects detaches the event handlers,
		// then the base class cleans up.
		if (disposing)
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}
		this.DisposeObjects(disposing);
		base.Dispose(disposing);
	}

	#region Vom Klassen-Designer generierter Code

	/// <summary>
	/// Designer layout. LimitMax is 255 for most text fields, 50 for the structure prefix and 1 for
	/// the separator. Description, separator, browser and browser properties are read-only and are
	/// filled by code or by the dialogs.
	/// </summary>
	private void InitializeComponent()
	{
		this.lblName = new System.Windows.Forms.Label();
		this.txtName = new EditControl();
		this.txtOPCServerName = new EditControl();
		this.lblOPCServerName = new System.Windows.Forms.Label();
		this.txtDescription = new EditControl();
		this.lblDescription = new System.Windows.Forms.Label();
		this.txtComment = new EditControl();
		this.lblComment = new System.Windows.Forms.Label();
		this.chkEnabled = new System.Windows.Forms.CheckBox();
		this.btnOPCServerName = new System.Windows.Forms.Button();
		this.txtSeparator = new EditControl();
		this.lblSeparator = new System.Windows.Forms.Label();
		this.btnBrowserProperties = new System.Windows.Forms.Button();
		this.txtBrowserProperties = new EditControl();
		this.lblBrowserProperties = new System.Windows.Forms.Label();
		this.btnSelectBrowser = new System.Windows.Forms.Button();
		this.txtBrowser = new EditControl();
		this.lblBrowser = new System.Windows.Forms.Label();
		this.lblComputerName = new System.Windows.Forms.Label();
		this.txtComputerName = new EditControl();
		this.txtBrowserStructurePrefix = new EditControl();
		this.lblBrowserStructurePrefix = new System.Windows.Forms.Label();
		this.txtDefaultAccesspath = new EditControl();
		this.lblDefaultAccesspath = new System.Windows.Forms.Label();
		this.chkIsDefaultChannel = new System.Windows.Forms.CheckBox();
		((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtBrowserStructurePrefix)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtDefaultAccesspath)).BeginInit();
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
		this.txtName.LimitMax = 255d;

		this.txtName.Location = new System.Drawing.Point(125, 0);
		this.txtName.Name = "txtName";
		this.txtName.Size = new System.Drawing.Size(428, 20);
		this.txtName.TabIndex = 1;
		this.txtName.Text = "txtName";
		// 
		// txtOPCServerName
		// 
		this.txtOPCServerName.LimitMax = 255d;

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
		this.txtDescription.LimitMax = 255d;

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
		this.txtComment.LimitMax = 255d;

		this.txtComment.Location = new System.Drawing.Point(125, 225);
		this.txtComment.Name = "txtComment";
		this.txtComment.Size = new System.Drawing.Size(428, 20);
		this.txtComment.TabIndex = 22;
		this.txtComment.Text = "txtComment";
		// 
		// lblComment
		// 
		this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
		this.lblComment.Location = new System.Drawing.Point(3, 227);
		this.lblComment.Name = "lblComment";
		this.lblComment.Size = new System.Drawing.Size(121, 14);
		this.lblComment.TabIndex = 21;
		this.lblComment.Text = "_Kommentar";
		this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// chkEnabled
		// 
		this.chkEnabled.AutoSize = true;
		this.chkEnabled.Location = new System.Drawing.Point(125, 251);
		this.chkEnabled.Name = "chkEnabled";
		this.chkEnabled.Size = new System.Drawing.Size(130, 17);
		this.chkEnabled.TabIndex = 23;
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
		this.txtSeparator.LimitMax = 1d;

		this.txtSeparator.Location = new System.Drawing.Point(125, 200);
		this.txtSeparator.MaxLength = 1;
		this.txtSeparator.Name = "txtSeparator";
		this.txtSeparator.ReadOnly = true;
		this.txtSeparator.Size = new System.Drawing.Size(21, 20);
		this.txtSeparator.TabIndex = 20;
		this.txtSeparator.Text = "txtSeparator";
		// 
		// lblSeparator
		// 
		this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
		this.lblSeparator.Location = new System.Drawing.Point(2, 201);
		this.lblSeparator.Name = "lblSeparator";
		this.lblSeparator.Size = new System.Drawing.Size(121, 14);
		this.lblSeparator.TabIndex = 19;
		this.lblSeparator.Text = "_Separatorzeichen";
		this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// btnBrowserProperties
		// 
		this.btnBrowserProperties.Image = Gifs.Find;
		this.btnBrowserProperties.Location = new System.Drawing.Point(532, 150);
		this.btnBrowserProperties.Name = "btnBrowserProperties";
		this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
		this.btnBrowserProperties.TabIndex = 16;
		this.btnBrowserProperties.Tag = "NO";
		// 
		// txtBrowserProperties
		// 
		this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Control;
		this.txtBrowserProperties.LimitMax = 255d;

		this.txtBrowserProperties.Location = new System.Drawing.Point(125, 150);
		this.txtBrowserProperties.Name = "txtBrowserProperties";
		this.txtBrowserProperties.ReadOnly = true;
		this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
		this.txtBrowserProperties.TabIndex = 15;
		this.txtBrowserProperties.Text = "txtBrowserProperties";
		// 
		// lblBrowserProperties
		// 
		this.lblBrowserProperties.Location = new System.Drawing.Point(-2, 150);
		this.lblBrowserProperties.Name = "lblBrowserProperties";
		this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
		this.lblBrowserProperties.TabIndex = 14;
		this.lblBrowserProperties.Text = "_Browseeigenschaften";
		this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// btnSelectBrowser
		// 
		this.btnSelectBrowser.Image = Gifs.Find;
		this.btnSelectBrowser.Location = new System.Drawing.Point(532, 100);
		this.btnSelectBrowser.Name = "btnSelectBrowser";
		this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
		this.btnSelectBrowser.TabIndex = 11;
		this.btnSelectBrowser.Tag = "NO";
		// 
		// txtBrowser
		// 
		this.txtBrowser.BackColor = System.Drawing.SystemColors.Control;
		this.txtBrowser.LimitMax = 255d;

		this.txtBrowser.Location = new System.Drawing.Point(125, 100);
		this.txtBrowser.Name = "txtBrowser";
		this.txtBrowser.ReadOnly = true;
		this.txtBrowser.Size = new System.Drawing.Size(401, 20);
		this.txtBrowser.TabIndex = 10;
		this.txtBrowser.Text = "txtBrowser";
		// 
		// lblBrowser
		// 
		this.lblBrowser.Location = new System.Drawing.Point(-2, 100);
		this.lblBrowser.Name = "lblBrowser";
		this.lblBrowser.Size = new System.Drawing.Size(126, 16);
		this.lblBrowser.TabIndex = 9;
		this.lblBrowser.Text = "_Browser";
		this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// lblComputerName
		// 
		this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
		this.lblComputerName.Location = new System.Drawing.Point(3, 77);
		this.lblComputerName.Name = "lblComputerName";
		this.lblComputerName.Size = new System.Drawing.Size(121, 14);
		this.lblComputerName.TabIndex = 7;
		this.lblComputerName.Text = "_Rechnername";
		this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// txtComputerName
		// 
		this.txtComputerName.LimitMax = 255d;

		this.txtComputerName.Location = new System.Drawing.Point(125, 75);
		this.txtComputerName.Name = "txtComputerName";
		this.txtComputerName.Size = new System.Drawing.Size(428, 20);
		this.txtComputerName.TabIndex = 8;
		this.txtComputerName.Text = "txtComputerName";
		// 
		// txtBrowserStructurePrefix
		// 
		this.txtBrowserStructurePrefix.LimitMax = 50d;

		this.txtBrowserStructurePrefix.Location = new System.Drawing.Point(125, 125);
		this.txtBrowserStructurePrefix.Name = "txtBrowserStructurePrefix";
		this.txtBrowserStructurePrefix.Size = new System.Drawing.Size(428, 20);
		this.txtBrowserStructurePrefix.TabIndex = 13;
		this.txtBrowserStructurePrefix.Text = "txtBrowserStructurePrefix";
		// 
		// lblBrowserStructurePrefix
		// 
		this.lblBrowserStructurePrefix.ForeColor = System.Drawing.SystemColors.ControlText;
		this.lblBrowserStructurePrefix.Location = new System.Drawing.Point(0, 125);
		this.lblBrowserStructurePrefix.Name = "lblBrowserStructurePrefix";
		this.lblBrowserStructurePrefix.Size = new System.Drawing.Size(124, 16);
		this.lblBrowserStructurePrefix.TabIndex = 12;
		this.lblBrowserStructurePrefix.Text = "_Browser Strukturprefix";
		this.lblBrowserStructurePrefix.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// txtDefaultAccesspath
		// 
		this.txtDefaultAccesspath.BackColor = System.Drawing.SystemColors.Window;
		this.txtDefaultAccesspath.LimitMax = 255d;

		this.txtDefaultAccesspath.Location = new System.Drawing.Point(125, 175);
		this.txtDefaultAccesspath.MaxLength = 255;
		this.txtDefaultAccesspath.Name = "txtDefaultAccesspath";
		this.txtDefaultAccesspath.Size = new System.Drawing.Size(428, 20);
		this.txtDefaultAccesspath.TabIndex = 18;
		this.txtDefaultAccesspath.Text = "txtDefaultAccesspath";
		// 
		// lblDefaultAccesspath
		// 
		this.lblDefaultAccesspath.Location = new System.Drawing.Point(-2, 175);
		this.lblDefaultAccesspath.Name = "lblDefaultAccesspath";
		this.lblDefaultAccesspath.Size = new System.Drawing.Size(126, 16);
		this.lblDefaultAccesspath.TabIndex = 17;
		this.lblDefaultAccesspath.Text = "_Default access path";
		this.lblDefaultAccesspath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// chkIsDefaultChannel
		// 
		this.chkIsDefaultChannel.AutoSize = true;
		this.chkIsDefaultChannel.Location = new System.Drawing.Point(372, 251);
		this.chkIsDefaultChannel.Name = "chkIsDefaultChannel";
		this.chkIsDefaultChannel.Size = new System.Drawing.Size(154, 17);
		this.chkIsDefaultChannel.TabIndex = 36;
		this.chkIsDefaultChannel.Text = "_Standardkanal im Adapter";
		this.chkIsDefaultChannel.UseVisualStyleBackColor = true;
		// 
		// Common
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.chkIsDefaultChannel);
		this.Controls.Add(this.txtDefaultAccesspath);
		this.Controls.Add(this.lblDefaultAccesspath);
		this.Controls.Add(this.txtBrowserStructurePrefix);
		this.Controls.Add(this.lblBrowserStructurePrefix);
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
		this.Size = new System.Drawing.Size(554, 269);
		((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtBrowserStructurePrefix)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtDefaultAccesspath)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion    // Vom Klassen-Designer generierter Code

	#endregion    // Component Designer generated code
}
