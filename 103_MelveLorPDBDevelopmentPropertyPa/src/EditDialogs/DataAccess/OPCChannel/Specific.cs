/*
 * Edits the device-specific configuration parameters of an OPC channel as a tree of branches and
 * parameters, with one editor for the selected parameter. Setting DataSource stores the channel.
 * It then loads the device description's DeviceConfiguration element into _configurationRootNode
 * and builds the tree from its Branch and Parameter elements. Each parameter node gets a numeric,
 * combo or text editor from the shape of its XML. Selecting a node reads the stored value through
 * DriverHelper.Instance.ReadConfig, and editor change events write edits back through WriteConfig.
 * SaveData, called on leaving the page and after the tree adds defaults, commits them with
 * ApplyChanges on the channel. Change handlers are detached while an editor is filled, so loading
 * a value never writes it back.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using EditControl = MelveLor.Development.EditControl;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
	/// <summary>
	/// Property page shown for OPCChannelNode objects; any other DataSource value is ignored.
	/// </summary>
	public class Specific : PropertyDialogBase, IPropertyDialog
	{
        /// <summary>
        /// Channel being edited; compared by reference in DataSource so reassigning the same object
        /// does not rebuild the tree.
        /// </summary>
        private OPCChannelNode _opc;
        /// <summary>
        /// DeviceConfiguration element of the device description; set by InitTreeView and used as
        /// the context of every XPath query that builds the tree and for the help lookup.
        /// </summary>
        private XmlNode _configurationRootNode;
        private IContainer components;
        private ComboBox cboComboBoxValue;
        private CheckBox chkCheckValue;
        private EditControl.EditControl numNumericValue;
        private Label lblUnit;
        private TextBox txtInfo;
        /// <summary>
        /// Tree of MyNode items; node names join path segments with "." to match the PathSeparator
        /// set in InitializeComponent.
        /// </summary>
        internal TreeControl tvwSpecific;
        private Panel panel1;
        private EditControl.EditControl txtTextValue;
        private Label lblActualValue;
        private TextBox txtDefault;
        private TextBox txtMin;
        private TextBox txtMax;
        private Label lblDefault;
        private Label lblMax;
        private Label lblMin;
        private Button btnHelpSpezifisch;
        private Button btnApplyDefaultValue;
        private ToolTip toolTip1;
        /// <summary>
        /// Only Name and Info elements whose Lang attribute equals this value supply captions and
        /// help text.
        /// </summary>
        private string mInstallLanguage = "de-de";
      
        #region Konstuktor, Destruktor
		///------------------------------------------------------------------------------------------------------------
		/// <summary>
		/// Initialisiert eine Instanz der Klasse 
		/// </summary>
		///------------------------------------------------------------------------------------------------------------
		public Specific()
		{
            // Controls must exist before the default button is adjusted and before CreateEvents
            // subscribes to them.
            InitializeComponent();
            CDataAccess.ChangeChannelSpecificDefaultValueButton(panel1, btnApplyDefaultValue, toolTip1);

            this.CreateEvents();
		}

        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Resources freigeben
        /// </summary>
        /// <param name="disposing"></param>
        ///------------------------------------------------------------------------------------------------------------
        private void DisposeObjects(bool disposing)
        {
            // Only on explicit disposal are handlers removed from the channel and the shared
            // DriverHelper instance, so they do not call back into a disposed control.
            if (disposing)
            {
                this.DeleteEvents();
                this.DeleteManageData();
                this._configurationRootNode = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Own cleanup runs first, while the child controls it unsubscribes from still exist;
            // designer components and the base class follow.
            this.DisposeObjects(disposing);
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Events
        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Ereignisse erstellen                
        /// </summary>
        ///------------------------------------------------------------------------------------------------------------
        private void CreateEvents()
        {
            // Fixed subscriptions for the life of the control; the value editors' change events
            // are attached separately by the Show methods.
            this.tvwSpecific.AfterSelect += this.tvwSpecific_AfterSelect;
            this.btnHelpSpezifisch.Click += this.btnHelpSpezifisch_Click;
            this.btnApplyDefaultValue.Click += this.btnApplyDefaultValue_Click;

            // Pressing F1 in the tree or any value or info field opens the device help.
            this.tvwSpecific.HelpRequested += this.tvwSpecific_HelpRequested;
            this.txtDefault.HelpRequested += this.tvwSpecific_HelpRequested;
            this.txtInfo.HelpRequested += this.tvwSpecific_HelpRequested;
            this.txtMax.HelpRequested += this.tvwSpecific_HelpRequested;
            this.txtMin.HelpRequested += this.tvwSpecific_HelpRequested;
            this.txtTextValue.HelpRequested += this.tvwSpecific_HelpRequested;
            this.numNumericValue.HelpRequested += this.tvwSpecific_HelpRequested;
            this.cboComboBoxValue.HelpRequested += this.tvwSpecific_HelpRequested;
            
        }        

        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Ereignisse löschen
        /// </summary>
        ///------------------------------------------------------------------------------------------------------------
        private void DeleteEvents()
        {            
            //Virtualisierungsereignisse
            this.DeleteVirtualizationEvents();

            // Mirrors CreateEvents, after the VirtualChanged handler is removed from the current
            // channel.
            this.tvwSpecific.AfterSelect -= this.tvwSpecific_AfterSelect;
            this.btnHelpSpezifisch.Click -= this.btnHelpSpezifisch_Click;
            this.btnApplyDefaultValue.Click -= this.btnApplyDefaultValue_Click;

            this.tvwSpecific.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.txtDefault.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.txtInfo.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.txtMax.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.txtMin.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.txtTextValue.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.numNumericValue.HelpRequested -= this.tvwSpecific_HelpRequested;
            this.cboComboBoxValue.HelpRequested -= this.tvwSpecific_HelpRequested;
        }
        #endregion

        #region IPropertyDialog Members

        ///------------------------------------------------------------------------------------------------------------
		/// <summary>
		/// User interface text
		/// </summary>
		///------------------------------------------------------------------------------------------------------------
		public string Caption
		{
            // Caption comes from the localized text resource with key grpSpecific.
            get { return this.GetText("grpSpecific"); }
        }

        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Datenzugriff
        /// Sortieren Sie die zu bearbeitenden Objekte nach Typ, und kümmern sich
        /// nur um den Typ, für den die Ansicht erstellt wurde
        /// </summary>
        ///------------------------------------------------------------------------------------------------------------
        public object DataSource
        {
            set
            {                
                // Non-channel objects fall through, leaving the page unchanged.
                OPCChannelNode opc = value as OPCChannelNode;
                
                //Liegt der richtige Datenobjekt Typ vor
                if (opc != null)
                {
                    // Subscribes to DriverHelper events on every accepted assignment, before the
                    // identity check.
                    this.CreateManageData();
                    
                    //Adressen vergleich
                    if (!object.ReferenceEquals(this._opc, opc))
                    {
                        // The handler is moved from the old channel to the new one before anything
                        // reads _opc. RefeshControls(null) then clears the editor before the tree
                        // is rebuilt, and SetVirtualStates runs last so enablement reflects the
                        // new channel.
                        this.DeleteVirtualizationEvents();
                        this._opc = opc;
                        this.CreateVirtualizationEvents();
                        this.RefeshControls(null);
                        this.InitTreeView();
                        this.SetVirtualStates();
                    }
                }
            }
        }      

        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Speichern aller Daten
        /// Zum Beispiel den Inhalt aller Textboxen in 
        /// das Objekt schreiben
        /// </summary>
        ///------------------------------------------------------------------------------------------------------------
        public void SaveData()
        {
            // Without a channel there is nothing to commit; ApplyChanges moves the values written
            // through DriverHelper into the channel.
            if (this._opc != null)
            {
                this._opc.ApplyChanges();
            }
        }

        #endregion

        #region private Methoden

        /// <summary>
        /// Adds the top level of the tree. For each Branch whose Section is "specific", its own
        /// parameters are added at root, then its child branches. Both calls pass a null parent, so
        /// they land in the tree's root collection rather than under the passed treenode.
        /// </summary>
        private void ReadConfigurationBySpecific(MyNode treenode)
        {
            XmlNodeList nodelist =this._configurationRootNode.SelectNodes("Branch[@Section='specific']");
            if (nodelist != null)
            {
                foreach (XmlNode xmlnode in nodelist)
                {
                    // A missing Section attribute makes GetNamedItem return null and throws here.
                    this.ReadParameters(null, xmlnode.Attributes.GetNamedItem("Section").Value);
                    this.ReadConfiguration(null, xmlnode);
                }
            }
        }

        /// <summary>
        /// Recursively turns each direct Branch child into a tree node, then adds that branch's
        /// parameters and sub-branches beneath it. Names build a dotted path, e.g. parent "Com"
        /// plus child identifier "Port" gives "Com.Port". Root-level nodes use the identifier
        /// alone.
        /// </summary>
        private void ReadConfiguration(MyNode treenode,XmlNode branchStartNode)
        {
            XmlNodeList branchnodelist = branchStartNode.SelectNodes("Branch");
            foreach (XmlNode branchxmlnode in branchnodelist)
            {
                //TreeNode erstellen
                MyNode node = new MyNode("",MyNode.ControlTypeDevice.None);
                // Caption and info text are empty strings when no element matches the install
                // language.
                node.Text = this.GetLanguageText(branchxmlnode,"Name");
                node.Information = this.GetLanguageText(branchxmlnode,"Info");
                if (treenode == null)
                {
                    node.Name = this.TryToGetProjectFileIdentifier(branchxmlnode);
                    tvwSpecific.Nodes.Add(node);
                }
                else
                {
                    node.Name = treenode.Name + "." + this.TryToGetProjectFileIdentifier(branchxmlnode);
                    treenode.Nodes.Add(node);
                }
                // A branch's parameters are those Parameter elements whose Section equals the
                // branch's Section attribute.
                this.ReadParameters(node, branchxmlnode.Attributes.GetNamedItem("Section").Value); //is there one ore more parameter in the branch of the currently treenode
                // Recursion ends at a Branch with no Branch children.
                this.ReadConfiguration(node,branchxmlnode);                
            }
        }

        /// <summary>
        /// Adds one tree node per Parameter element with the given Section. The editor kind is
        /// chosen in order: an AllowedValueRange element gives a numeric box, one or more
        /// AllowedValue elements give a combo box, anything else gives a text box. The node name is
        /// the parent path plus the parameter identifier and serves as the configuration key for
        /// ReadConfig and WriteConfig.
        /// </summary>
        private void ReadParameters(MyNode treenode,string parametername)
        {
            if (parametername != null)
            {
                // The leading "//" searches the whole description document, not just below the
                // context node.
                XmlNodeList parameters = _configurationRootNode.SelectNodes("//Parameter[@Section='" + parametername + "']");
                for (int i = 0; i < parameters.Count; i++)
                {
                    XmlNode xmlnode = parameters.Item(i);
                    XmlNode allowedValueRange = xmlnode.SelectSingleNode("AllowedValueRange");
                    MyNode node = null;
                    string defaultvalue = null;
                    XmlNode defaultnode = xmlnode.SelectSingleNode("DefaultCfgValue");
                    // Without a DefaultCfgValue element the default stays null.
                    if (defaultnode != null)
                    {
                        defaultvalue = defaultnode.InnerText;
                    }
                    
                    if (allowedValueRange != null)
                    {
                        if (treenode != null)
                        {
                            node = new MyNode(treenode.Name + "." + this.TryToGetProjectFileIdentifier(xmlnode), MyNode.ControlTypeDevice.NumericBox);
                        }
                        else
                        {
                            node = new MyNode(this.TryToGetProjectFileIdentifier(xmlnode), MyNode.ControlTypeDevice.NumericBox);
                        }
                        node.Max = Convert.ToDouble(allowedValueRange.Attributes.GetNamedItem("CfgMaxValue").Value);
                        node.Min = Convert.ToDouble(allowedValueRange.Attributes.GetNamedItem("CfgMinValue").Value);
                        node.Default = defaultvalue;                       
                        node.DefaultDisplayValue = defaultvalue;
                    }
                    else
                    {
                        XmlNodeList allowedvalues = xmlnode.SelectNodes("AllowedValue");
                        if (allowedvalues != null && allowedvalues.Count > 0)
                        {
                            if (treenode != null)
                            {
                                node = new MyNode(treenode.Name + "." + this.TryToGetProjectFileIdentifier(xmlnode), MyNode.ControlTypeDevice.ComboBox);
                            }
                            else
                            {
                                node = new MyNode(this.TryToGetProjectFileIdentifier(xmlnode), MyNode.ControlTypeDevice.ComboBox);
                            }
                            for (int j = 0; j < allowedvalues.Count; j++)
                            {
                                XmlNode allowedvaluenode = allowedvalues.Item(j);
                                if (allowedvaluenode != null)
                                {
                                    // Maps stored value (CfgValue) to display text (Value) in
                                    // document order, which becomes the combo box order; a
                                    // repeated CfgValue makes OrderedDictionary.Add throw.
                                    node.ComboboxValues.Add(allowedvaluenode.Attributes.GetNamedItem("CfgValue").Value, allowedvaluenode.Attributes.GetNamedItem("Value").Value);
                                }
                            }
                            //Standardwert holen
                            node.Default = defaultvalue;                                                        
                            defaultnode = xmlnode.SelectSingleNode("DefaultCfgValue");
                            if (defaultnode != null)                                                        
                            {
                                // Shows the display text when the default is one of the stored
                                // values, e.g. CfgValue "1" with Value "On" and default "1" shows
                                // "On"; otherwise the raw default is shown.
                                if (node.ComboboxValues.Contains(defaultvalue))
                                {
                                    node.DefaultDisplayValue = Convert.ToString(node.ComboboxValues[defaultvalue]);
                                }
                                else
                                {                                    
                                    node.DefaultDisplayValue = defaultvalue;
                                }
                            }
                        }
                        else
                        {
                            if (treenode != null)
                            {
                                node = new MyNode(treenode.Name + "." + this.TryToGetProjectFileIdentifier(xmlnode), MyNode.ControlTypeDevice.TextBox);
                            }
                            else
                            {
                                node = new MyNode(this.TryToGetProjectFileIdentifier(xmlnode), MyNode.ControlTypeDevice.TextBox);
                            }
                            // Text parameters display the default exactly as stored.
                            node.Default = defaultvalue;
                            node.DefaultDisplayValue = defaultvalue;
                        }
                    }
                    //Standardwert in Konfiguration eintragen falls noch nicht enthalten
                    this.TryToAddParameterValueToConfig(node.Name,defaultvalue);
                    // Runs for all three editor kinds once the node exists.
                    node.Text = this.GetLanguageText(xmlnode,"Name");
                    node.Information = this.GetLanguageText(xmlnode,"Info");                    
                    // Unit stays null when absent, which keeps the unit label hidden in
                    // RefeshControls.
                    XmlNode unitNode = xmlnode.SelectSingleNode("Unit");
                    if (unitNode != null)
                    {
                        node.Unit = unitNode.InnerText;
                    }                    
                    if (treenode == null)
                    {
                        tvwSpecific.Nodes.Add(node);
                    }
                    else
                    {
                        treenode.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the first matching element whose Lang attribute equals
        /// mInstallLanguage. Elements without Lang are skipped, and the result is "" when none
        /// matches.
        /// </summary>
        private string GetLanguageText(XmlNode cnode, string search)
        {
            string result = "";
            XmlNodeList nodelist = cnode.SelectNodes(search);
            foreach (XmlNode node in nodelist)
            {
                XmlNode  att = node.Attributes.GetNamedItem("Lang");
                if (att != null)
                {
                    if (att.Value == mInstallLanguage)
                    {
                        result = node.InnerText;
                        break;
                    }
                }                
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the tree from the device description for the current channel. The configuration
        /// count taken before building shows whether ReadParameters added missing defaults; if it
        /// changed, SaveData commits them at once. When no device information is found the tree is
        /// left empty.
        /// </summary>
        private void InitTreeView()
        {
            this.tvwSpecific.Nodes.Clear();
            int configurationCount = this._opc.OpcConfiguration.Count;
            MyNode branchNode = new MyNode("", MyNode.ControlTypeDevice.None);
            IDeviceInformation info = this.GetDeviceInformation();
            if (info != null)
            {
                XmlDocument doc = info.Description;
                // Must be set before ReadConfigurationBySpecific, which queries from this node.
                this._configurationRootNode = doc.SelectSingleNode("CfgDescription/DeviceConfiguration");                
                this.ReadConfigurationBySpecific(branchNode);
                branchNode.Expand();
                if (this.tvwSpecific.Nodes.Count > 0)
                {
                    // Selects the first root node so its editor is shown without a click.
                    this.tvwSpecific.Nodes[0].Select();
                }
                //Es sind Standardwerte in der Konfiguration dazu gekommen dann Konfiguration speichern
                if (configurationCount != this._opc.OpcConfiguration.Count)
                {
                    this.SaveData();
                }
            }
            
        }

        private IDeviceInformation GetDeviceInformation()
        {
            // The description is found from the channel's Type and OPCServerName.
            return DevicesHelper2.GetIDeviceInformation(DevicesHelper2.GetDevelopmentFile(this._opc.Type,this._opc.OPCServerName));
        }

        /// <summary>
        /// Prefers the CfgXPath attribute as the node's path segment and falls back to Section when
        /// it is empty. CfgXPath must exist, since GetNamedItem returns null for a missing
        /// attribute and .Value would then throw.
        /// </summary>
        private string TryToGetProjectFileIdentifier(XmlNode sectionNode)
        {
            string result = sectionNode.Attributes.GetNamedItem("CfgXPath").Value;
            if (result == null || result.Length <= 0)
            {
                result = sectionNode.Attributes.GetNamedItem("Section").Value;
            }
            return result;
        }

        /// <summary>
        /// Resets the editor area and, for a non-null node, shows the matching editor with its
        /// info, unit and default. Passing null only clears. Change handlers are detached first so
        /// the resets here and the loading in the Show methods do not write to the configuration.
        /// </summary>
        private void RefeshControls(MyNode cnode)
        {
            this.DeleteDynamicControlsEvents();
            this.chkCheckValue.Visible = false;                
            this.cboComboBoxValue.Visible = false;
            this.txtTextValue.Visible = false;
            this.numNumericValue.Visible = false;
            this.lblUnit.Visible = false;
            this.txtDefault.Text = "";
            this.txtMax.Text = "";
            this.txtMin.Text = "";
            this.txtInfo.Text = "";
            //bei Null löschen aller Controls
            if (cnode != null)
            {
                // Each Show method reattaches its own change handler once its value is loaded.
                switch (cnode.ControlType)
                {                    
                    case MyNode.ControlTypeDevice.ComboBox:
                        this.ShowComboBox(cnode);
                        break;
                    case MyNode.ControlTypeDevice.CheckBox:
                        this.ShowCheckBox(cnode);
                        break;
                    case MyNode.ControlTypeDevice.TextBox:                        
                        this.ShowTextBox(cnode);
                        break;
                    case MyNode.ControlTypeDevice.NumericBox:                        
                        this.ShowNumericBox(cnode);
                        break;
                    default:
                        break;
                }
                //info
                this.txtInfo.Text = cnode.Information;
                //Uits anzeigen
                if (cnode.Unit != null)
                {
                    this.lblUnit.Text = cnode.Unit;
                    this.lblUnit.Visible = true;
                }
                //Default Wert anzeigen
                if (cnode.DefaultDisplayValue != null)
                { 
                    this.txtDefault.Text = cnode.DefaultDisplayValue.ToString();
                }
                //Istwerterzeile einblenden
				if (cnode.ControlType != MyNode.ControlTypeDevice.None) 
				{
                    // The actual-value caption is shown for parameter nodes; nothing here hides it
                    // again.
                    this.lblActualValue.Visible = true;
				}

                // Branch nodes show an empty, disabled text field in place of an editor.
                if (cnode.ControlType == MyNode.ControlTypeDevice.None)
                {                    
                    this.txtTextValue.Value = "";
                    if (!this.txtTextValue.Visible)
                    {
                        this.txtTextValue.Visible = true;
                    }
                    if (this.txtTextValue.Enabled)
                    {
                        this.txtTextValue.Enabled = false;
                    }
                }
                else
                {
                    // Re-enables the text field for parameters after a branch node disabled it.
                    if (!this.txtTextValue.Enabled)
                    {
                        this.txtTextValue.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the combo with display/stored pairs and selects the stored value read from the
        /// configuration. The node goes in Tag so the change handler knows which key to write. Any
        /// read failure is swallowed and leaves "", in which case no selection is made.
        /// </summary>
        private void ShowComboBox(MyNode cnode)
        {            
            this.cboComboBoxValue.SelectedIndexChanged -= this.cboComboBoxValue_SelectedIndexChanged;
            this.cboComboBoxValue.Tag = cnode;
            this.cboComboBoxValue.Items.Clear();            
            ComboBoxItemString item;
            foreach (object key in cnode.ComboboxValues.Keys)
            {
                item = new ComboBoxItemString(Convert.ToString(cnode.ComboboxValues[key]),key.ToString());
                this.cboComboBoxValue.Items.Add(item);                
            }
            string actualvalue = "";
            try
            {
                actualvalue = Convert.ToString(DriverHelper.Instance.ReadConfig(cnode.Name,cnode.Default));                
            }
            catch (Exception)
            {                
            }
            if (actualvalue != "")
            {
                // Matches the stored value against the item keys to find the index.
                this.cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue,actualvalue);
            }            
            this.cboComboBoxValue.SelectedIndexChanged += this.cboComboBoxValue_SelectedIndexChanged;            
            this.cboComboBoxValue.Visible = true;                        
        }

        /// <summary>
        /// -100 marks "no value read": a failed read, or a stored value that is not a boxed int,
        /// leaves the check state as it was. A read value of 0 clears the box, and any other value
        /// checks it.
        /// </summary>
        private void ShowCheckBox(MyNode cnode)
        {
            this.chkCheckValue.CheckedChanged -= this.chkCheckValue_CheckedChanged;            
            this.chkCheckValue.Tag = cnode;            
            int actualvalue = -100;
            try
            {
                actualvalue = (int)DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default);
            }
            catch (Exception)
            {
            }
            if (actualvalue != -100)
            {
				if (actualvalue == 0)
				{
					this.chkCheckValue.Checked = false;
				}
				else
				{
					this.chkCheckValue.Checked = true;
				}
            }
            this.chkCheckValue.CheckedChanged += this.chkCheckValue_CheckedChanged;
            this.chkCheckValue.Visible = true;
        }

        /// <summary>
        /// A failed read or a non-string stored value leaves "", so the field shows empty.
        /// </summary>
        private void ShowTextBox(MyNode cnode)
        {            
            this.txtTextValue.ValueChanged -= txtTextValue_ValueChanged;
            this.txtTextValue.Tag = cnode;
            string actualvalue = "";
            try
            {
                actualvalue = (string)DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default);
            }
            catch (Exception)
            {
            }            
            this.txtTextValue.Value = actualvalue;            
            this.txtTextValue.ValueChanged += txtTextValue_ValueChanged;
            this.txtTextValue.Visible = true;            
        }

        /// <summary>
        /// Sets the editor's limits from the node and shows the Min/Max fields only when either
        /// bound is nonzero. For example, Min 0 and Max 0 keeps them hidden. A failed read shows 0.
        /// </summary>
        private void ShowNumericBox(MyNode cnode)
        {            
            this.numNumericValue.ValueChanged -= this.numNumericValue_ValueChanged;
            this.numNumericValue.Tag = cnode;
            this.numNumericValue.LimitMax = cnode.Max;
            this.txtMax.Text = cnode.Max.ToString();
            this.numNumericValue.LimitMin = cnode.Min;
            this.txtMin.Text = cnode.Min.ToString();
            if (cnode.Max != 0 || cnode.Min != 0)
            {
                this.txtMax.Visible = true;
                this.lblMax.Visible = true;
                this.txtMin.Visible = true;
                this.lblMin.Visible = true;
            }
            double actualvalue = 0;
            try
            {
                actualvalue = Convert.ToDouble(DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default));                
            }
            catch (Exception)
            {                
            }
            this.numNumericValue.Value = actualvalue;
            this.numNumericValue.ValueChanged += this.numNumericValue_ValueChanged;
            this.numNumericValue.Visible = true;
        }

        /// <summary>
        /// Removes all four editor change handlers; removing one that is not attached has no
        /// effect.
        /// </summary>
        private void DeleteDynamicControlsEvents()
        {
            this.numNumericValue.ValueChanged -= this.numNumericValue_ValueChanged;
            this.txtTextValue.ValueChanged -= this.txtTextValue_ValueChanged;
            this.chkCheckValue.CheckedChanged -= this.chkCheckValue_CheckedChanged;
            this.cboComboBoxValue.SelectedIndexChanged -= this.cboComboBoxValue_SelectedIndexChanged;
        }

        /// <summary>
        /// Writes the default only for keys the channel's configuration does not yet hold, so
        /// stored values are never overwritten by defaults.
        /// </summary>
        private void TryToAddParameterValueToConfig(string name,string value)
        {
            if (!this._opc.OpcConfiguration.ContainsKey(name))
            {
                DriverHelper.Instance.WriteConfig(name,value);
            }
        }

        /// <summary>
        /// Opens the device help using the current description node, the data-source channel type
        /// and the channel's server name.
        /// </summary>
        private void TryToShowSpecificHelp()
        {
            DevicesHelper2.ShowHelpFile(this, this._configurationRootNode, ChannelTypes.DataSources, this._opc.OPCServerName);
        }
        #endregion
        #region Events Behandlungsroutinen
        /// <summary>
        /// Only MyNode items carry editor data; other selections leave the editor as it is.
        /// </summary>
        private void tvwSpecific_AfterSelect(TreeControl tc, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            MyNode node = e.Node as MyNode;
            if (node != null)
            {
                this.RefeshControls(node);   
            }            
        }

        private void btnHelpSpezifisch_Click(object sender, EventArgs e)
        {
            this.TryToShowSpecificHelp();
        }

        private void tvwSpecific_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Handled stays false so the control's own help processing may continue as well.
            this.TryToShowSpecificHelp();
            //Hilfe wenn zutreffend im Steuerelement anzeigen
            hlpevent.Handled = false;
        }

        /// <summary>
        /// Each change handler writes only when the Tag node's kind matches its editor, so a Tag
        /// left from an earlier node of another kind writes nothing.
        /// </summary>
        private void cboComboBoxValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            MyNode node = this.cboComboBoxValue.Tag as MyNode;
            if (node != null)
            {
                if (node.ControlType == MyNode.ControlTypeDevice.ComboBox)
                {
                        // Writes the stored value of the selected item, not its display text.
                        DriverHelper.Instance.WriteConfig(node.Name,ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue));
                }
            }
        }

        private void chkCheckValue_CheckedChanged(object sender, EventArgs e)
        {
            MyNode node = this.chkCheckValue.Tag as MyNode;
            if (node != null)
            {
                if (node.ControlType == MyNode.ControlTypeDevice.CheckBox)
                {
                    if (this.chkCheckValue.Checked)
                    {
                        // The check state is stored as "1" or "0", which ShowCheckBox reads back
                        // as nonzero or zero.
                        DriverHelper.Instance.WriteConfig(node.Name, "1");
                    }
                    else
                    {
                        DriverHelper.Instance.WriteConfig(node.Name, "0");
                    }
                }
            }
        }

        private void txtTextValue_ValueChanged(object sender, EditControl.ValueChangedEventArgs e)
        {
            MyNode node = this.txtTextValue.Tag as MyNode;
            if (node != null)
            {
                if (node.ControlType == MyNode.ControlTypeDevice.TextBox)
                {
                    DriverHelper.Instance.WriteConfig(node.Name,e.Value.ToString());
                }
            }
        }

        private void numNumericValue_ValueChanged(object sender, EditControl.ValueChangedEventArgs e)
        {
            MyNode node = this.numNumericValue.Tag as MyNode;
            if (node != null)
            {
                if (node.ControlType == MyNode.ControlTypeDevice.NumericBox)
                {
                    // The value is stored as text from ValueChanged's value.
                    DriverHelper.Instance.WriteConfig(node.Name, e.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Restores the selected node's default by assigning it to the visible editor rather than
        /// writing the configuration directly, so any write goes through that editor's change
        /// handler. Branch and check-box nodes are left as they are. Any exception, such as a null
        /// default for a combo node, is swallowed.
        /// </summary>
        private void btnApplyDefaultValue_Click(object sender, EventArgs e)
        {
            try
            {
                MyNode node = this.tvwSpecific.SelectedNode as MyNode;
                if (node != null)
                {
                    switch (node.ControlType)
                    {
                        case MyNode.ControlTypeDevice.None:
                            return;                            
                        case MyNode.ControlTypeDevice.CheckBox:
                            return;                            
                        case MyNode.ControlTypeDevice.TextBox:
                            this.txtTextValue.Value = node.Default;
                            return;                            
                        case MyNode.ControlTypeDevice.NumericBox:
                            this.numNumericValue.Value = node.Default;
                            return;                            
                        case MyNode.ControlTypeDevice.ComboBox:
                            this.cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue, node.Default.ToString());
                            return;                            
                        default:
                            return;                            
                    }                    
                }
            }
            catch (Exception)
            {
            }            
        }       

        /// <summary>
        /// Commits pending values whenever focus leaves the page.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            //speichern
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion
        #region VirtualState

        /// <summary>
        /// Disables the page only when the channel is both virtual-visible and virtual. For
        /// example, IsVirtualVisible true and IsVirtual false keeps it enabled.
        /// </summary>
        private void SetVirtualStates()
        {
            if (this._opc != null)
            {
                this.Enabled = !this._opc.IsVirtualVisible || !this._opc.IsVirtual;
            }
        }

        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Handles the VirtualChanged event of _opc.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        ///------------------------------------------------------------------------------------------------------------
        private void _opc_VirtualChanged(object sender, EventArgs e)
        {
            this.SetVirtualStates();
        }

        ///------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Ereignisdelegierung an _opc
        /// </summary>
        ///------------------------------------------------------------------------------------------------------------
        private void CreateVirtualizationEvents()
        {
            // The null check covers the first DataSource assignment, when no channel is set yet.
            if (this._opc != null)
            {
                this._opc.VirtualChanged += this._opc_VirtualChanged;
            }
        }

        private void DeleteVirtualizationEvents()
        {
            if (this._opc != null)
            {
                this._opc.VirtualChanged -= this._opc_VirtualChanged;
            }
        }
        #endregion
        #region ManageData

        private void CreateManageData()
        {
            // Handlers are added to the shared DriverHelper instance and removed again in
            // DeleteManageData on disposal.
            DriverHelper.Instance.SetDefaultValues += this.Instance_SetDefaultValues;
            DriverHelper.Instance.DriverChanged += Instance_DriverChanged;            
        }

        private void DeleteManageData()
        {
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= this.Instance_SetDefaultValues;
                DriverHelper.Instance.DriverChanged -= Instance_DriverChanged;
                // DriverHelper.Instance is disposed along with this page.
                DriverHelper.Instance.Dispose();
            }
        }

        /// <summary>
        /// After a driver change the current values are committed, the editor is cleared and the
        /// tree is rebuilt from the new device description.
        /// </summary>
        private void Instance_DriverChanged(object sender, EventArgs e)
        {
            this.DeleteConfigurationBySpecific();
            this.SaveData();
            this.RefeshControls(null);
            this.InitTreeView();
        }

        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
        }

        private void DeleteConfigurationBySpecific()
        {
        }
        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Designer layout. The numeric editor's limits and Tag set here are replaced by
        /// ShowNumericBox for every numeric node shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.cboComboBoxValue = new ComboBox();
            this.chkCheckValue = new CheckBox();
            this.numNumericValue = new EditControl.EditControl();
            this.lblUnit = new Label();
            this.txtInfo = new TextBox();
            this.tvwSpecific = new TreeControl();
            this.panel1 = new Panel();
            this.txtTextValue = new EditControl.EditControl();
            this.lblActualValue = new Label();
            this.txtDefault = new TextBox();
            this.txtMin = new TextBox();
            this.txtMax = new TextBox();
            this.lblDefault = new Label();
            this.lblMax = new Label();
            this.lblMin = new Label();
            this.btnHelpSpezifisch = new Button();
            this.btnApplyDefaultValue = new Button();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.numNumericValue).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.txtTextValue).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // cboComboBoxValue
            // 
            this.cboComboBoxValue.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboComboBoxValue.FormattingEnabled = true;
            this.cboComboBoxValue.Location = new Point(96, 3);
            this.cboComboBoxValue.Name = "cboComboBoxValue";
            this.cboComboBoxValue.Size = new Size(146, 21);
            this.cboComboBoxValue.TabIndex = 2;
            // 
            // chkCheckValue
            // 
            this.chkCheckValue.AutoSize = true;
            this.chkCheckValue.Location = new Point(100, 6);
            this.chkCheckValue.Name = "chkCheckValue";
            this.chkCheckValue.Size = new Size(15, 14);
            this.chkCheckValue.TabIndex = 9;
            this.chkCheckValue.UseVisualStyleBackColor = true;
            // 
            // numNumericValue
            // 
            this.numNumericValue.DataType = EditControl.DataTypes.Double;
            this.numNumericValue.LimitCheck = EditControl.LimitCheckMode.Limits;
            this.numNumericValue.LimitMax = 250D;
            this.numNumericValue.LimitMin = 1D;
            this.numNumericValue.Location = new Point(96, 3);
            this.numNumericValue.Name = "numNumericValue";
            this.numNumericValue.Size = new Size(146, 20);
            this.numNumericValue.TabIndex = 11;
            this.numNumericValue.Tag = "Cycle";
            this.numNumericValue.Text = "numNumericValue";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new Point(246, 5);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new Size(0, 13);
            this.lblUnit.TabIndex = 2;
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new Point(265, 2);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = ScrollBars.Vertical;
            this.txtInfo.Size = new Size(335, 94);
            this.txtInfo.TabIndex = 12;
            // 
            // tvwSpecific
            // 
            this.tvwSpecific.FocusNode = null;
            this.tvwSpecific.HotBackColor = Color.Empty;
            this.tvwSpecific.HotForeColor = Color.Empty;
            this.tvwSpecific.ImageIndex = 0;
            this.tvwSpecific.LabelEdit = false;
            this.tvwSpecific.Location = new Point(0, 0);
            this.tvwSpecific.Name = "tvwSpecific";
            this.tvwSpecific.PathSeparator = ".";
            this.tvwSpecific.SelectedNode = null;
            this.tvwSpecific.SelectedNoFocusBackColor = SystemColors.Control;
            this.tvwSpecific.SelectMode = SelectMode.Single;
            this.tvwSpecific.Size = new Size(259, 208);
            this.tvwSpecific.TabIndex = 9;
            this.tvwSpecific.Text = "treeControl1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblUnit);
            this.panel1.Controls.Add(this.txtTextValue);
            this.panel1.Controls.Add(this.cboComboBoxValue);
            this.panel1.Controls.Add(this.chkCheckValue);
            this.panel1.Controls.Add(this.lblActualValue);
            this.panel1.Controls.Add(this.numNumericValue);
            this.panel1.Location = new Point(265, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(334, 25);
            this.panel1.TabIndex = 11;
            this.panel1.TabStop = true;
            // 
            // txtTextValue
            // 
            this.txtTextValue.LimitMax = 255D;
            this.txtTextValue.Location = new Point(96, 3);
            this.txtTextValue.Name = "txtTextValue";
            this.txtTextValue.Size = new Size(146, 20);
            this.txtTextValue.TabIndex = 1;
            this.txtTextValue.Text = "txtTextValue";
            // 
            // lblActualValue
            // 
            this.lblActualValue.AutoSize = true;
            this.lblActualValue.Location = new Point(2, 5);
            this.lblActualValue.Name = "lblActualValue";
            this.lblActualValue.Size = new Size(93, 13);
            this.lblActualValue.TabIndex = 0;
            this.lblActualValue.Text = "_Eingestellte Wert";
            this.lblActualValue.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDefault
            // 
            this.txtDefault.Location = new Point(361, 134);
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.ReadOnly = true;
            this.txtDefault.Size = new Size(146, 20);
            this.txtDefault.TabIndex = 14;
            this.txtDefault.TabStop = false;
            // 
            // txtMin
            // 
            this.txtMin.Location = new Point(361, 186);
            this.txtMin.Name = "txtMin";
            this.txtMin.ReadOnly = true;
            this.txtMin.Size = new Size(146, 20);
            this.txtMin.TabIndex = 18;
            this.txtMin.TabStop = false;
            // 
            // txtMax
            // 
            this.txtMax.Location = new Point(361, 160);
            this.txtMax.Name = "txtMax";
            this.txtMax.ReadOnly = true;
            this.txtMax.Size = new Size(146, 20);
            this.txtMax.TabIndex = 16;
            this.txtMax.TabStop = false;
            // 
            // lblDefault
            // 
            this.lblDefault.Location = new Point(264, 135);
            this.lblDefault.Name = "lblDefault";
            this.lblDefault.Size = new Size(96, 16);
            this.lblDefault.TabIndex = 13;
            this.lblDefault.Text = "_Default:";
            this.lblDefault.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMax
            // 
            this.lblMax.Location = new Point(264, 161);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new Size(96, 16);
            this.lblMax.TabIndex = 15;
            this.lblMax.Text = "_Max:";
            this.lblMax.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMin
            // 
            this.lblMin.Location = new Point(264, 187);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new Size(96, 16);
            this.lblMin.TabIndex = 17;
            this.lblMin.Text = "_Min:";
            this.lblMin.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnHelpSpezifisch
            // 
            this.btnHelpSpezifisch.Location = new Point(510, 185);
            this.btnHelpSpezifisch.Name = "btnHelpSpezifisch";
            this.btnHelpSpezifisch.Size = new Size(76, 21);
            this.btnHelpSpezifisch.TabIndex = 21;
            this.btnHelpSpezifisch.Text = "Hilfe";
            this.btnHelpSpezifisch.UseVisualStyleBackColor = true;
            // 
            // btnApplyDefaultValue
            // 
            this.btnApplyDefaultValue.Location = new Point(510, 134);
            this.btnApplyDefaultValue.Name = "btnApplyDefaultValue";
            this.btnApplyDefaultValue.Size = new Size(76, 21);
            this.btnApplyDefaultValue.TabIndex = 20;
            this.btnApplyDefaultValue.Text = "_Übernehmen";
            this.btnApplyDefaultValue.TextAlign = ContentAlignment.MiddleLeft;
            this.btnApplyDefaultValue.UseVisualStyleBackColor = true;
            // 
            // Specific
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnApplyDefaultValue);
            this.Controls.Add(this.btnHelpSpezifisch);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.tvwSpecific);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtDefault);
            this.Controls.Add(this.txtMin);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.lblDefault);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.lblMin);
            this.Name = "Specific";
            this.Size = new Size(600, 208);
            ((ISupportInitialize)this.numNumericValue).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.txtTextValue).EndInit();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region MyNode

        /// <summary>
        /// Tree node describing one branch or parameter. Its Name is the dotted configuration key,
        /// its control type picks the editor, and default, range, unit and allowed values come from
        /// the description XML.
        /// </summary>
        private class MyNode : Crownwood.DotNetMagic.Controls.Node
        {
            private ControlTypeDevice m_ControlType;
            /// <summary>
            /// Default is the stored default; DefaultDisplayValue is the text shown for it, which
            /// differs only when a combo value maps to a display text.
            /// </summary>
            private object m_Default;
            private string m_DefaultDisplayValue;
            /// <summary>
            /// Max and Min stay 0 for non-numeric nodes.
            /// </summary>
            private double m_Max;
            private double m_Min;
            private string m_Unit;
            /// <summary>
            /// Keyed by stored value, with display text as the value; insertion order is kept for
            /// the combo box.
            /// </summary>
            public OrderedDictionary ComboboxValues = new OrderedDictionary();
            /// <summary>
            /// Configuration key passed to ReadConfig and WriteConfig; also the prefix for child
            /// node names.
            /// </summary>
            private string m_Name = "";
            private string m_Information = "";

            public MyNode(string name, ControlTypeDevice controltype)
            {
                m_Name = name;
                m_ControlType = controltype;
            }

            public string Name
            {
                get { return m_Name; }
                set { m_Name = value; }
            }

            public ControlTypeDevice ControlType
            {
                get { return m_ControlType; }
            }

            public string Information
            {
                get { return m_Information; }
                set { m_Information = value; }
            }

            public object Default
            {
                get { return m_Default; }
                set { m_Default = value; }
            }

            public string DefaultDisplayValue
            {
                get { return m_DefaultDisplayValue; }
                set { m_DefaultDisplayValue = value; }
            }

            public double Max
            {
                get { return m_Max; }
                set { m_Max = value; }
            }

            public double Min
            {
                get { return m_Min; }
                set { m_Min = value; }
            }

            public string Unit
            {
                get { return m_Unit; }
                set { m_Unit = value; }
            }

            /// <summary>
            /// None marks branch nodes with no editor; the other values select the editor shown in
            /// RefeshControls.
            /// </summary>
            public enum ControlTypeDevice
            {
                None = 0,
                TextBox = 1,
                NumericBox = 2,
                ComboBox = 3,
                CheckBox = 4
            }
        }

        #endregion
    }
}
