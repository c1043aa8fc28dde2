/*
 * Provides a property page for editing the connection-specific parameters of an OPC channel.
 * Setting DataSource loads the channel's XML configuration and looks up its device description. It
 * then builds a tree from the description's Branch and Parameter elements, creating matching
 * sections and parameters through DriverHelper along the way. Each parameter node keeps its editor
 * type, limits, default value and the XmlNode of its project parameter. Selecting a node shows one
 * matching editor, and that editor's change handler writes the value straight into the node's
 * XmlNode. SaveData applies the channel's changes; it runs when the page is left, when the driver
 * changes, and after a tree build that altered the XML.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Specialized;
using C1.Win.C1FlexGrid;
using Crownwood.DotNetMagic.Controls;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.EditControl;
using System.Drawing;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    public class Specific : PropertyDialogBase, IPropertyDialog
    {
        #region MyNode
        /// <summary>
        /// Tree node that carries one parameter's metadata. Headings use ControlType None and an
        /// empty name, and parameter nodes use the parameter's CfgXPath as their name.
        /// </summary>
        private class MyNode : Crownwood.DotNetMagic.Controls.Node
        {
            /// <summary>
            /// Selects which editor RefreshControls shows and which change handler may write the
            /// value. None marks a heading, for which only an empty, disabled text box is shown.
            /// </summary>
            public enum ControlTypeDevice
            {
                None,
                TextBox,
                NumericBox,
                ComboBox,
                CheckBox,
            }

            private string m_Name = "";
            private string m_Information = "";
            private ControlTypeDevice m_ControlType = ControlTypeDevice.None;
            /// <summary>
            /// Raw configured value. For combo nodes this is the CfgValue key, while
            /// DefaultDisplayValue holds the text shown in txtDefault.
            /// </summary>
            private object m_Default = null;
            private string m_DefaultDisplayValue = null;
            /// <summary>
            /// When Max and Min both stay 0, ShowNumericBox does not make the range fields visible.
            /// </summary>
            private double m_Max = 0;
            private double m_Min = 0;
            private string m_Unit = null;
            /// <summary>
            /// Ordered map from CfgValue, the value stored in the configuration, to the displayed
            /// Value text. Insertion order becomes the item order in the combo box.
            /// </summary>
            public OrderedDictionary ComboboxValues = new System.Collections.Specialized.OrderedDictionary();
            /// <summary>
            /// XmlNode returned by DriverHelper.AddParameter. ReadConfig and WriteConfig go through
            /// its Value, so this node is where the edited value actually lives.
            /// </summary>
            private System.Xml.XmlNode m_XmlFileParameter;

            public MyNode(string name, ControlTypeDevice controltype)
            {
                m_Name = name;
                m_ControlType = controltype;
            }

            public string Name
            {
                get { return m_Name; }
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

            public System.Xml.XmlNode XmlFileParameter
            {
                get { return m_XmlFileParameter; }
                set { m_XmlFileParameter = value; }
            }
        }
        #endregion

        /// <summary>
        /// Channel being edited; it is set only through DataSource.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode _opc = null;
        private XmlDocument _driverXmlConfiguration = null;
        /// <summary>
        /// CfgDescription/DeviceConfiguration node of the device description. It stays null until
        /// InitTreeView finds device information, and tree building and help both read it.
        /// </summary>
        private XmlNode _configurationRootNode = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cboComboBoxValue;
        private System.Windows.Forms.CheckBox chkCheckValue;
        private MelveLor.Development.EditControl.EditControl numNumericValue;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.TextBox txtInfo;
        internal Crownwood.DotNetMagic.Controls.TreeControl tvwSpecific;
        private System.Windows.Forms.Panel panel1;
        private MelveLor.Development.EditControl.EditControl txtTextValue;
        private System.Windows.Forms.Label lblActualValue;
        private System.Windows.Forms.TextBox txtDefault;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.TextBox txtMax;
        private System.Windows.Forms.Label lblDefault;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnHelpSpezifisch;
        private System.Windows.Forms.Button btnApplyDefaultValue;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Code compared with each text element's Lang attribute in GetLanguageText. The
        /// constructor may switch it to "en-us".
        /// </summary>
        string mInstallLanguage = "de-de";

        #region Constructor
        public Specific()
        {
            this.InitializeComponent();

            // LCID 1033 selects "en-us"; any other culture keeps "de-de". Texts that have no
            // element with a matching Lang come back empty.
            if ( ((System.Globalization.CultureInfo)RaldeRenInfoHelper.RaldeRenInfo.Culture).LCID == 1033 )
            { // englisch
                this.mInstallLanguage = "en-us";
            }

            // Runs after InitializeComponent so the panel, the apply button and the tooltip
            // already exist when the helper receives them.
            MelveLor.Development.Helper.CDataAccess.ChangeChannelSpecificDefaultValueButton(panel1, btnApplyDefaultValue, toolTip1);

            // Hooks only the handlers that stay for the page's whole life. The editors' change
            // handlers are hooked per selection in the Show methods instead.
            CreateEvents();
        }

        #endregion Constructor

        #region Dispose
        /// <summary>
        /// Unhooks the event handlers and the DriverHelper subscriptions. Dispose below calls it.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            // Unhooking touches other managed objects, so it happens only on an explicit dispose,
            // not from a finalizer.
            if (disposing)
            {
                DeleteEvents();
                DeleteManageData();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Own handlers and DriverHelper subscriptions go first, then the designer components,
            // then the base control.
            DisposeObjects(disposing);

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region EventDelegates

        /// <summary>
        /// Routes every help request from the tree and the editors to the same device help. Each
        /// line here must be mirrored in DeleteEvents.
        /// </summary>
        private void CreateEvents()
        {
            tvwSpecific.AfterSelect += new NodeEventHandler(tvwSpecific_AfterSelect);
            this.btnHelpSpezifisch.Click += new EventHandler(btnHelpSpezifisch_Click);
            this.btnApplyDefaultValue.Click += new EventHandler(btnApplyDefaultValue_Click);

            this.tvwSpecific.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtDefault.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtInfo.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtMax.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtMin.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtTextValue.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.numNumericValue.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            this.cboComboBoxValue.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
        }

        /// <summary>
        /// Removal works because a new delegate to the same instance method compares equal to the
        /// one that was added.
        /// </summary>
        private void DeleteEvents()
        {
            tvwSpecific.AfterSelect -= new NodeEventHandler(tvwSpecific_AfterSelect);
            this.btnHelpSpezifisch.Click -= new EventHandler(btnHelpSpezifisch_Click);
            this.btnApplyDefaultValue.Click -= new EventHandler(btnApplyDefaultValue_Click);

            this.tvwSpecific.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtDefault.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtInfo.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtMax.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtMin.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.txtTextValue.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.numNumericValue.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            this.cboComboBoxValue.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
        }

        private void tvwSpecific_AfterSelect(TreeControl tc, NodeEventArgs e)
        {
            // Only MyNode items refresh the editors; any other node leaves the editor area as it
            // was.
            MyNode cnode = e.Node as MyNode;

            if (cnode != null)
            {
                RefreshControls(cnode);
            }
        }

        private void btnHelpSpezifisch_Click(object sender, EventArgs e)
        {
            TryToShowSpecificHelp();
        }

        private void tvwSpecific_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            TryToShowSpecificHelp();
            // Leaves the event unhandled, so WinForms still passes it on to the parent control.
            hlpevent.Handled = false;
        }

        private void cboComboBoxValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Tag check ensures the combo box is currently bound to a combo node. The stored
            // value is the CfgValue key of the selected item, not its display text.
            MyNode cnode = this.cboComboBoxValue.Tag as MyNode;

            if ((cnode != null) && (cnode.ControlType == MyNode.ControlTypeDevice.ComboBox))
            {
                this.WriteConfig(cnode, ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue));
            }
        }

        private void chkCheckValue_CheckedChanged(object sender, EventArgs e)
        {
            MyNode cnode = this.chkCheckValue.Tag as MyNode;

            if ((cnode != null) && (cnode.ControlType == MyNode.ControlTypeDevice.CheckBox))
            {
                if (this.chkCheckValue.Checked == true)
                {
                    // The check state is stored as the string "1" or "0".
                    this.WriteConfig(cnode, "1");
                }
                else
                {
                    this.WriteConfig(cnode, "0");
                }
            }
        }

        private void txtTextValue_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            MyNode cnode = this.txtTextValue.Tag as MyNode;

            if ((cnode != null) && (cnode.ControlType == MyNode.ControlTypeDevice.TextBox))
            {
                this.WriteConfig(cnode, e.Value.ToString());
            }
        }

        private void numNumericValue_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            MyNode cnode = this.numNumericValue.Tag as MyNode;

            if ((cnode != null) && (cnode.ControlType == MyNode.ControlTypeDevice.NumericBox))
            {
                this.WriteConfig(cnode, e.Value.ToString());
            }
        }

        /// <summary>
        /// Setting an editor here does not call WriteConfig directly. The value reaches the
        /// configuration only through the editor's change handler, which the Show method left
        /// hooked for the displayed node. CheckBox and None nodes are ignored. Any exception is
        /// swallowed, for example a null Default in the combo case.
        /// </summary>
        private void btnApplyDefaultValue_Click(object sender, EventArgs e)
        {
            try
            {
                MyNode cnode = tvwSpecific.SelectedNode as MyNode;

                if (cnode != null)
                {
                    switch (cnode.ControlType)
                    {
                        case MyNode.ControlTypeDevice.None:
                            break;

                        case MyNode.ControlTypeDevice.CheckBox:
                            break;

                        case MyNode.ControlTypeDevice.TextBox:
                            this.txtTextValue.Value = cnode.Default;
                            break;

                        case MyNode.ControlTypeDevice.NumericBox:
                            this.numNumericValue.Value = cnode.Default;
                            break;

                        case MyNode.ControlTypeDevice.ComboBox:
                            this.cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue, cnode.Default.ToString());
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion EventDelegates

        #region Standard Values
        /// <summary>
        /// Returns the channel's OpcConfiguration document, first appending a top-level
        /// "Configuration" element when the document has none.
        /// </summary>
        private XmlDocument GetXMLConfiguration()
        {
            XmlDocument driverconfigxml = _opc.OpcConfiguration;

            if (_opc.OpcConfiguration.SelectSingleNode("Configuration") == null)
            {
                driverconfigxml.AppendChild(driverconfigxml.CreateElement("Configuration"));
            }

            return driverconfigxml;
        }
        #endregion Standard Values

        #region Special Values

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private string GetMyText(string name, params object[] args)
        {
            return base.GetText(name, args);
        }

        /// <summary>
        /// Each top-level "specific" Branch gets a section with index 0 and no parent. Its own
        /// parameters go to the tree root, because treenode is null, and its child branches become
        /// headings at the root.
        /// </summary>
        private void ReadConfigurationBySpecific(MyNode treenode)
        {
            // Verbindungsspezifische Parameter
            XmlNodeList specificNodes = _configurationRootNode.SelectNodes("Branch[@Section='specific']");

            if (specificNodes != null)
            {
                foreach (XmlNode branchStartNode in specificNodes)
                {
                    // A null parent makes this a top-level section. Index 0 is used for branches
                    // without MaxOccurs, as opposed to 1..n for repeated branches.
                    XmlNode sectionProjectFile = DriverHelper.Instance.AddSection(null, TryToGetProjectFileIdentifier(branchStartNode), 0);
                    // The Section attribute value selects the Parameter elements that carry the
                    // same Section value.
                    ReadParameters(null, sectionProjectFile, branchStartNode.Attributes.GetNamedItem("Section").Value);
                    ReadConfiguration(null, branchStartNode, sectionProjectFile);
                }
            }
        }

        /// <summary>
        /// Walks the child Branches recursively. A branch with MaxOccurs is added once for each
        /// occurrence, with indexes 1 through MaxOccurs. For example, MaxOccurs="3" creates
        /// sections 1, 2 and 3, each with its own tree heading and parameter set. The sub-branches
        /// are read under each occurrence's section and tree heading.
        /// </summary>
        private void ReadConfiguration(MyNode treenode, XmlNode branchStartNode, XmlNode parentSectionProjectFile)
        {
            XmlNodeList branchNodes = branchStartNode.SelectNodes("Branch");
            XmlNode sectionProjectFile;
            MyNode newparent;

            foreach (XmlNode branchNode in branchNodes)
            {
                XmlAttribute maxOccurs = branchNode.Attributes["MaxOccurs"];

                if (maxOccurs != null)
                {
                    // MaxOccurs is parsed with Convert.ToInt32 on every pass. A value of "0" skips
                    // the branch entirely, and a non-numeric value throws out of the whole tree
                    // build.
                    for (int i = 1; i <= Convert.ToInt32(maxOccurs.Value); ++i)
                    {
                        sectionProjectFile = DriverHelper.Instance.AddSection(parentSectionProjectFile, TryToGetProjectFileIdentifier(branchNode), i);
                        newparent = TryToAddParameters(treenode, branchNode, parentSectionProjectFile, sectionProjectFile);
                        ReadConfiguration(newparent, branchNode, sectionProjectFile);
                    }
                }
                else
                {
                    // A branch without MaxOccurs gets a single section with index 0.
                    sectionProjectFile = DriverHelper.Instance.AddSection(parentSectionProjectFile, TryToGetProjectFileIdentifier(branchNode), 0);
                    newparent = TryToAddParameters(treenode, branchNode, parentSectionProjectFile, sectionProjectFile);
                    ReadConfiguration(newparent, branchNode, sectionProjectFile);
                }
            }
        }

        /// <summary>
        /// Creates a heading node that has no editor and takes its text and info from the branch.
        /// The heading is attached under treenode, or at the tree root when treenode is null, and
        /// filled with the parameters of the branch's Section. It is returned so the recursion
        /// nests sub-branches beneath it. A repeated branch therefore produces several headings
        /// with the same text.
        /// </summary>
        private MyNode TryToAddParameters(MyNode treenode, XmlNode branchNode, XmlNode parentSectionProjectFile, XmlNode sectionProjectFile)
        {
            MyNode separatenode = null;

            // Für die Haupteinstellung eine leere Dummyinformation verwenden
            separatenode = new MyNode("", MyNode.ControlTypeDevice.None);

            separatenode.Text = GetLanguageText(branchNode, "Name");
            separatenode.Information = GetLanguageText(branchNode, "Info");

            if (treenode == null)
            {
                this.tvwSpecific.Nodes.Add(separatenode);
            }
            else
            {
                treenode.Nodes.Add(separatenode);
            }

            ReadParameters(separatenode, sectionProjectFile, branchNode.Attributes.GetNamedItem("Section").Value);

            return separatenode;
        }

        private void ReadParameters(MyNode treenode, XmlNode sectionProjectFile, string parametername)
        {
            // With a null section name no parameters are added.
            if (parametername != null)
            {
                // The leading "//" searches the whole description document, not only the current
                // branch, so every Parameter with that Section value anywhere is included.
                XmlNodeList paraNodes = _configurationRootNode.SelectNodes("//Parameter[@Section='" + parametername + "']");

                for (int j = 0; j < paraNodes.Count; ++j)
                {
                    XmlNode paraNode = paraNodes.Item(j);
                    XmlNode valNode = paraNode.SelectSingleNode("AllowedValueRange");
                    MyNode childNode = null;
                    String defaultValue = null;
                    // The default comes from the DefaultCfgValue inner text and stays null when
                    // that element is missing.
                    XmlNode defaultValueNode = paraNode.SelectSingleNode("DefaultCfgValue");

                    if (defaultValueNode != null)
                    {
                        defaultValue = defaultValueNode.InnerText;
                    }

                    // The project parameter is created with the default before the editor type is
                    // known, so every parameter gets an entry whatever its type.
                    XmlNode projectfileParameter = DriverHelper.Instance.AddParameter(sectionProjectFile, TryToGetProjectFileIdentifier(paraNode), defaultValue, false);

                    // An AllowedValueRange element makes a numeric node; otherwise any
                    // AllowedValue elements make a combo node, and anything else becomes a text
                    // node. CfgMaxValue and CfgMinValue must both be present and are parsed with
                    // the current culture.
                    if (valNode != null) // NumericBox
                    {
                        childNode = new MyNode(paraNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.NumericBox);
                        childNode.Max = Convert.ToDouble(valNode.Attributes.GetNamedItem("CfgMaxValue").Value);
                        childNode.Min = Convert.ToDouble(valNode.Attributes.GetNamedItem("CfgMinValue").Value);
                        childNode.Default = defaultValue;
                        childNode.DefaultDisplayValue = defaultValue;
                    }
                    else
                    {
                        XmlNodeList valNodes = paraNode.SelectNodes("AllowedValue");

                        if ((valNodes != null) && (valNodes.Count > 0)) // ComboBox
                        {
                            childNode = new MyNode(paraNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.ComboBox);

                            for (int i = 0; i < valNodes.Count; ++i)
                            {
                                XmlNode valNode1 = valNodes.Item(i);

                                if (valNode1 != null)
                                {
                                    // OrderedDictionary.Add throws on a duplicate key, so two
                                    // AllowedValue entries with the same CfgValue abort the build.
                                    childNode.ComboboxValues.Add(valNode1.Attributes.GetNamedItem("CfgValue").Value, valNode1.Attributes.GetNamedItem("Value").Value);
                                }
                            }

                            // Default keeps the raw key, while the display maps it to its text
                            // when known. For example, DefaultCfgValue "2" with an entry
                            // CfgValue="2" Value="High" shows "High" in txtDefault, and an unknown
                            // "7" shows "7".
                            childNode.Default = defaultValue;
                            defaultValueNode = paraNode.SelectSingleNode("DefaultCfgValue");

                            if (defaultValueNode != null)
                            {
                                if (childNode.ComboboxValues.Contains(defaultValue))
                                {
                                    childNode.DefaultDisplayValue = Convert.ToString(childNode.ComboboxValues[defaultValue]);
                                }
                                else
                                {
                                    childNode.DefaultDisplayValue = defaultValue;
                                }
                            }
                        }
                        else // TextBox
                        {
                            childNode = new MyNode(paraNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.TextBox);
                            childNode.Default = defaultValue;
                            childNode.DefaultDisplayValue = defaultValue;
                        }
                    }

                    // Links the node to its project parameter, which the editors read and write
                    // through ReadConfig and WriteConfig.
                    childNode.XmlFileParameter = projectfileParameter;
                    childNode.Text = GetLanguageText(paraNode, "Name");
                    childNode.Information = GetLanguageText(paraNode, "Info");

                    XmlNode unitNode = paraNode.SelectSingleNode("Unit");

                    // Without a Unit element, Unit stays null and RefreshControls keeps lblUnit
                    // hidden.
                    if (unitNode != null)
                    {
                        childNode.Unit = unitNode.InnerText;
                    }

                    // A null parent means the parameter belongs to a top-level specific branch and
                    // goes directly into the tree root.
                    if (treenode == null)
                    {
                        this.tvwSpecific.Nodes.Add(childNode);
                    }
                    else
                    {
                        treenode.Nodes.Add(childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the CfgXPath attribute, or the Section attribute when CfgXPath is empty. For
        /// example, CfgXPath="" with Section="specific" gives "specific". The CfgXPath attribute
        /// itself must be present, because its Value is read without a null check.
        /// </summary>
        private string TryToGetProjectFileIdentifier(XmlNode sectionNode)
        {
            string identifier = sectionNode.Attributes.GetNamedItem("CfgXPath").Value;

            if ((identifier == null) || (identifier.Length <= 0))
            {
                identifier = sectionNode.Attributes.GetNamedItem("Section").Value;
            }

            return identifier;
        }

        /// <summary>
        /// Returns the text of the first child element named by search whose Lang attribute exactly
        /// equals mInstallLanguage, or "" when none matches. For example, with "en-us" the text of
        /// &lt;Name Lang="en-us"&gt; is returned.
        /// </summary>
        private string GetLanguageText(XmlNode cnode, string search)
        {
            string text = "";
            XmlNodeList textlist = cnode.SelectNodes(search);

            foreach (XmlNode language in textlist)
            {
                XmlNode languageListNode = language.Attributes.GetNamedItem("Lang");

                if ((languageListNode != null) && (languageListNode.Value == this.mInstallLanguage))
                {
                    text = language.InnerText;
                    break;
                }
            }

            return text;
        }

        private void InitMe()
        {
            // Ensures the channel document has its Configuration element before the tree is built.
            _driverXmlConfiguration = GetXMLConfiguration();
        }

        private void InitTreeView()
        {
            // Clears the old nodes so that a rebuild after a channel or driver change does not add
            // to them.
            this.tvwSpecific.Nodes.Clear();

            // Für die Haupteinstellung eine leere Dummyinformation verwenden
            MyNode rootnode = new MyNode("", MyNode.ControlTypeDevice.None);
            // When no device information is found, the tree stays empty and _configurationRootNode
            // keeps its previous value.
            IDeviceInformation deviceinfo = GetDeviceInformation();

            if (deviceinfo != null)
            {
                XmlDocument description = deviceinfo.Description;
                _configurationRootNode = description.SelectSingleNode("CfgDescription/DeviceConfiguration"); 

                // Takes a snapshot of the XML text so that changes made while building the tree
                // can be detected afterwards.
                string strdata = _opc.OpcConfiguration.InnerXml;

                ReadConfigurationBySpecific(rootnode);

                rootnode.Expand();

                // Selects the first top-level node so its editor and information are shown without
                // a click.
                if (this.tvwSpecific.Nodes.Count > 0)
                {
                    tvwSpecific.Nodes[0].Select();
                }

                // The tree build can add sections and parameters to the channel's XML. SaveData
                // runs only when the XML text differs from the snapshot.
                if (strdata != _opc.OpcConfiguration.InnerXml)
                {
                    this.SaveData();
                }
            }
        }

        private IDeviceInformation GetDeviceInformation()
        {
            // Finds the development file by channel type and OPC server name, then reads the
            // device information from it.
            return DevicesHelper2.GetIDeviceInformation(DevicesHelper2.GetDevelopmentFile(_opc.Type, _opc.OPCServerName));
        }

        /// <summary>
        /// Unhooks every editor handler first so that resetting and loading values does not write
        /// into the configuration. It then hides all editors, clears the fields, and shows only the
        /// editor matching the node. A null node just clears everything.
        /// </summary>
        private void RefreshControls(MyNode cnode)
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
            this.lblInfo.Text = "";
            this.txtInfo.Text = "";

            if (cnode != null)
            {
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

                    case MyNode.ControlTypeDevice.None:
                        break;
                }

                this.lblInfo.Text = cnode.Information;
                this.txtInfo.Text = cnode.Information;

                if (cnode.Unit != null)
                {
                    this.lblUnit.Text = cnode.Unit;
                    this.lblUnit.Visible = true;
                }

                if (cnode.DefaultDisplayValue != null)
                {
                    this.txtDefault.Text = cnode.DefaultDisplayValue.ToString();
                }

                if (cnode.ControlType != MyNode.ControlTypeDevice.None)
                {
                    lblActualValue.Visible = true;
                }

                // A heading gets an empty, disabled text box in the value area; any other node
                // re-enables the text box for later use.
                if (cnode.ControlType == MyNode.ControlTypeDevice.None)
                {
                    this.txtTextValue.Value = "";

                    if (this.txtTextValue.Visible == false)
                    {
                        this.txtTextValue.Visible = true;
                    }

                    if (this.txtTextValue.Enabled == true)
                    {
                        this.txtTextValue.Enabled = false;
                    }
                }
                else
                {
                    if (this.txtTextValue.Enabled == false)
                    {
                        this.txtTextValue.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the items from ComboboxValues in insertion order; each item shows the display
        /// text and carries the key. It selects the item matching the stored value, and an empty
        /// stored value leaves the previous index. The handler is hooked again only after the
        /// selection, so loading does not write back.
        /// </summary>
        private void ShowComboBox(MyNode cnode)
        {
            this.cboComboBoxValue.SelectedIndexChanged -= new EventHandler(this.cboComboBoxValue_SelectedIndexChanged);
            this.cboComboBoxValue.Tag = cnode;
            this.cboComboBoxValue.Items.Clear();

            foreach (object key in cnode.ComboboxValues.Keys)
            {
                ComboBoxItemString item = new ComboBoxItemString(Convert.ToString(cnode.ComboboxValues[key]), key.ToString());
                this.cboComboBoxValue.Items.Add(item);
            }

            String sValue = "";

            try
            {
                // A failed read is swallowed, leaving sValue empty so no item is selected.
                sValue = Convert.ToString(ReadConfig(cnode));
            }
            catch (Exception)
            { 
            }

            if (sValue != "")
            {
                this.cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue, sValue);
            }

            this.cboComboBoxValue.SelectedIndexChanged += new EventHandler(this.cboComboBoxValue_SelectedIndexChanged);
            this.cboComboBoxValue.Visible = true;
        }

        private void ShowCheckBox(MyNode cnode)
        {
            this.chkCheckValue.CheckedChanged -= new EventHandler(this.chkCheckValue_CheckedChanged);
            this.chkCheckValue.Tag = cnode;

            // -100 marks "no value read". If the read or the cast to int fails, the check box
            // keeps its previous state; 0 unchecks it and any other number checks it.
            int iValue = -100;

            try
            {
                iValue = (int)ReadConfig(cnode);
            }
            catch (Exception)
            {
            }

            if (iValue != -100)
            {
                if (iValue == 0)
                {
                    this.chkCheckValue.Checked = false;
                }
                else
                {
                    this.chkCheckValue.Checked = true;
                }
            }

            this.chkCheckValue.CheckedChanged += new EventHandler(this.chkCheckValue_CheckedChanged);
            this.chkCheckValue.Visible = true;
        }

        /// <summary>
        /// A failed read or cast leaves the text box empty, and the handler is hooked only after
        /// the value is set.
        /// </summary>
        private void ShowTextBox(MyNode cnode)
        {
            this.txtTextValue.ValueChanged -= new ValueChangedEventHandler(this.txtTextValue_ValueChanged);
            this.txtTextValue.Tag = cnode;

            String Value = "";

            try
            {
                Value = (String)ReadConfig(cnode);
            }
            catch (Exception)
            {
            }

            this.txtTextValue.Value = Value;
            this.txtTextValue.ValueChanged += new ValueChangedEventHandler(this.txtTextValue_ValueChanged);
            this.txtTextValue.Visible = true;
        }

        private void ShowNumericBox(MyNode cnode)
        {
            this.numNumericValue.ValueChanged -= new ValueChangedEventHandler(this.numNumericValue_ValueChanged);
            this.numNumericValue.Tag = cnode;
            this.numNumericValue.LimitMax = cnode.Max;
            this.txtMax.Text = cnode.Max.ToString();
            this.numNumericValue.LimitMin = cnode.Min;
            this.txtMin.Text = cnode.Min.ToString();

            // The range fields become visible only when a limit is nonzero; Max=0 and Min=0 is
            // treated as no range.
            if ((cnode.Max != 0) || (cnode.Min != 0))
            {
                this.txtMax.Visible = true;
                this.lblMax.Visible = true;
                this.txtMin.Visible = true;
                this.lblMin.Visible = true;
            }

            double Value = 0;

            try
            {
                Value = Convert.ToDouble(ReadConfig(cnode));
            }
            catch (Exception)
            {
            }

            this.numNumericValue.Value = Value;

            this.numNumericValue.ValueChanged += new ValueChangedEventHandler(this.numNumericValue_ValueChanged);
            this.numNumericValue.Visible = true;
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so this can run whichever editor
        /// is currently shown.
        /// </summary>
        private void DeleteDynamicControlsEvents()
        {
            this.numNumericValue.ValueChanged -= new ValueChangedEventHandler(this.numNumericValue_ValueChanged);
            this.txtTextValue.ValueChanged -= new ValueChangedEventHandler(this.txtTextValue_ValueChanged);
            this.chkCheckValue.CheckedChanged -= new EventHandler(this.chkCheckValue_CheckedChanged);
            this.cboComboBoxValue.SelectedIndexChanged -= new EventHandler(this.cboComboBoxValue_SelectedIndexChanged);
        }

        /// <summary>
        /// Writes into the project parameter's XmlNode. Any exception, such as a null
        /// XmlFileParameter, is swallowed, so a failed write leaves the configuration unchanged
        /// without notice.
        /// </summary>
        private void WriteConfig(MyNode cNode, string value)
        {
            try
            {
                if (cNode != null)
                {
                    cNode.XmlFileParameter.Value = value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the XmlNode's Value, or null for a null node. A null XmlFileParameter throws,
        /// and every caller catches that.
        /// </summary>
        private object ReadConfig(MyNode cNode)
        {
            object value = null;

            if (cNode != null)
            {
                value = cNode.XmlFileParameter.Value;
            }

            return value;
        }

        private void TryToShowSpecificHelp()
        {
            // Uses the description root found by InitTreeView, together with the server name, to
            // locate the help.
            DevicesHelper2.ShowHelpFile(this, _configurationRootNode, ChannelTypes.Driver, _opc.OPCServerName);
        }
        #endregion Special Values

        #region Properties
        public string Caption
        {
            get
            {
                // The caption comes from the text resource "grpSpecific".
                return GetMyText("grpSpecific");
            }
        }

        public object DataSource
        {
            set
            {
                // Values that are not an OPCChannelNode are ignored entirely.
                OPCChannelNode newOPC = value as OPCChannelNode;

                if (newOPC != null)
                {
                    // This runs on every accepted set, before the same-channel check.
                    CreateManageData();

                    // The tree is rebuilt only for a different channel. RefreshControls(null)
                    // unhooks the editors before the rebuild, so the old node's editors cannot
                    // write while the new tree loads.
                    if (newOPC != _opc)
                    {
                        _opc = newOPC;
                        InitMe();
                        this.RefreshControls(null);
                        InitTreeView();
                    }
                }
            }
        }
        #endregion Properties

        #region Functions
        public void SaveData()
        {
            // Does nothing until a channel has been assigned.
            if (_opc != null)
            {
                _opc.ApplyChanges();
            }
        }
        #endregion Functions

        #region override
        protected override void OnLeave(EventArgs e)
        {
            // Applies pending edits before the base raises Leave.
            SaveData();
            base.OnLeave(e);
        }
        #endregion override

        #region Manage Data
        /// <summary>
        /// Subscribes to the driver events that reset defaults and rebuild the tree;
        /// DeleteManageData undoes this on dispose.
        /// </summary>
        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
        }

        private void DeleteManageData()
        {
            // Unhooks this page's handlers and then disposes the shared DriverHelper instance.
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
                DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);
                DriverHelper.Instance.Dispose();
            }
        }

        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves pending edits, clears the editors, and rebuilds the tree from the current device
        /// description.
        /// </summary>
        private void Instance_DriverChanged(object sender, EventArgs e)
        {
            this.SaveData();
            this.RefreshControls(null);
            InitTreeView();
        }

        /// <summary>
        /// Delete old specific configparameter, before driver update the configuration
        /// </summary>
        public void DeleteSpecificConfiguration()
        {
            // Refreshes the document reference, adding its Configuration element if it is missing.
            _driverXmlConfiguration = GetXMLConfiguration();

            if (_configurationRootNode != null)
            {
                // Only the first specific branch of the description is considered.
                XmlNode specificDevice = _configurationRootNode.SelectSingleNode("Branch[@Section='specific']");

                if (specificDevice != null)
                {
                    string identifier = TryToGetProjectFileIdentifier(specificDevice);

                    if (identifier != null && identifier.Length > 0 && _driverXmlConfiguration != null)
                    {
                        // The document's first child is taken as the configuration root.
                        XmlNode root = _driverXmlConfiguration.ChildNodes[0];

                        if (root != null)
                        {
                            // The identifier is used as an XPath relative to that root, and only
                            // the first match is removed.
                            XmlNode rootSpecific = root.SelectSingleNode(identifier);

                            // when cfg had only one specific tag
                            // and this is not visible in the grid, the tag is overwritten and old specific tag might be there
                            // the next dll change is at least two specific tags
                            // so remove the rootSpecific first
                            if (rootSpecific != null)
                            {
                                root.RemoveChild(rootSpecific);
                            }
                        }
                    }
                }
            }
        }
        #endregion Manage Data

        #region Component Designer generated code
        /// <summary>
        /// Designer layout. The numeric limits and the "Cycle" tag set here are replaced by
        /// ShowNumericBox, and because the handlers test Tag with "as MyNode", the initial string
        /// tag is ignored.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cboComboBoxValue = new System.Windows.Forms.ComboBox();
            this.chkCheckValue = new System.Windows.Forms.CheckBox();
            this.numNumericValue = new MelveLor.Development.EditControl.EditControl();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.tvwSpecific = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtTextValue = new MelveLor.Development.EditControl.EditControl();
            this.lblActualValue = new System.Windows.Forms.Label();
            this.txtDefault = new System.Windows.Forms.TextBox();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.lblDefault = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnHelpSpezifisch = new System.Windows.Forms.Button();
            this.btnApplyDefaultValue = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numNumericValue)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboComboBoxValue
            // 
            this.cboComboBoxValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboComboBoxValue.FormattingEnabled = true;
            this.cboComboBoxValue.Location = new System.Drawing.Point(96, 3);
            this.cboComboBoxValue.Name = "cboComboBoxValue";
            this.cboComboBoxValue.Size = new System.Drawing.Size(146, 21);
            this.cboComboBoxValue.TabIndex = 2;
            // 
            // chkCheckValue
            // 
            this.chkCheckValue.AutoSize = true;
            this.chkCheckValue.Location = new System.Drawing.Point(100, 6);
            this.chkCheckValue.Name = "chkCheckValue";
            this.chkCheckValue.Size = new System.Drawing.Size(15, 14);
            this.chkCheckValue.TabIndex = 9;
            this.chkCheckValue.UseVisualStyleBackColor = true;
            // 
            // numNumericValue
            // 
            this.numNumericValue.DataType = MelveLor.Development.EditControl.DataTypes.Double;
            this.numNumericValue.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numNumericValue.LimitMax = 250D;
            this.numNumericValue.LimitMin = 1D;
            this.numNumericValue.Location = new System.Drawing.Point(96, 3);
            this.numNumericValue.Name = "numNumericValue";
            this.numNumericValue.Size = new System.Drawing.Size(146, 20);
            this.numNumericValue.TabIndex = 11;
            this.numNumericValue.Tag = "Cycle";
            this.numNumericValue.Text = "numNumericValue";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(246, 5);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(0, 13);
            this.lblUnit.TabIndex = 2;
            // 
            // txtInfo
            // 
            this.txtInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInfo.Location = new System.Drawing.Point(268, 4);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.Size = new System.Drawing.Size(331, 87);
            this.txtInfo.TabIndex = 12;
            // 
            // tvwSpecific
            // 
            this.tvwSpecific.FocusNode = null;
            this.tvwSpecific.HotBackColor = System.Drawing.Color.Empty;
            this.tvwSpecific.HotForeColor = System.Drawing.Color.Empty;
            this.tvwSpecific.ImageIndex = 0;
            this.tvwSpecific.LabelEdit = false;
            this.tvwSpecific.Location = new System.Drawing.Point(0, 1);
            this.tvwSpecific.Name = "tvwSpecific";
            this.tvwSpecific.PathSeparator = ".";
            this.tvwSpecific.SelectedNode = null;
            this.tvwSpecific.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.tvwSpecific.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.tvwSpecific.Size = new System.Drawing.Size(259, 207);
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
            this.panel1.Location = new System.Drawing.Point(265, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(334, 25);
            this.panel1.TabIndex = 11;
            this.panel1.TabStop = true;
            // 
            // txtTextValue
            // 
            this.txtTextValue.LimitMax = 255D;
            this.txtTextValue.Location = new System.Drawing.Point(96, 3);
            this.txtTextValue.Name = "txtTextValue";
            this.txtTextValue.Size = new System.Drawing.Size(146, 20);
            this.txtTextValue.TabIndex = 1;
            this.txtTextValue.Text = "txtTextValue";
            // 
            // lblActualValue
            // 
            this.lblActualValue.AutoSize = true;
            this.lblActualValue.Location = new System.Drawing.Point(2, 5);
            this.lblActualValue.Name = "lblActualValue";
            this.lblActualValue.Size = new System.Drawing.Size(93, 13);
            this.lblActualValue.TabIndex = 0;
            this.lblActualValue.Text = "_Eingestellte Wert";
            this.lblActualValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDefault
            // 
            this.txtDefault.Location = new System.Drawing.Point(361, 134);
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.ReadOnly = true;
            this.txtDefault.Size = new System.Drawing.Size(146, 20);
            this.txtDefault.TabIndex = 14;
            this.txtDefault.TabStop = false;
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(361, 186);
            this.txtMin.Name = "txtMin";
            this.txtMin.ReadOnly = true;
            this.txtMin.Size = new System.Drawing.Size(146, 20);
            this.txtMin.TabIndex = 18;
            this.txtMin.TabStop = false;
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(361, 160);
            this.txtMax.Name = "txtMax";
            this.txtMax.ReadOnly = true;
            this.txtMax.Size = new System.Drawing.Size(146, 20);
            this.txtMax.TabIndex = 16;
            this.txtMax.TabStop = false;
            // 
            // lblDefault
            // 
            this.lblDefault.Location = new System.Drawing.Point(264, 135);
            this.lblDefault.Name = "lblDefault";
            this.lblDefault.Size = new System.Drawing.Size(96, 16);
            this.lblDefault.TabIndex = 13;
            this.lblDefault.Text = "_Default:";
            this.lblDefault.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMax
            // 
            this.lblMax.Location = new System.Drawing.Point(264, 161);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(96, 16);
            this.lblMax.TabIndex = 15;
            this.lblMax.Text = "_Max:";
            this.lblMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMin
            // 
            this.lblMin.Location = new System.Drawing.Point(264, 187);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(96, 16);
            this.lblMin.TabIndex = 17;
            this.lblMin.Text = "_Min:";
            this.lblMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInfo
            // 
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblInfo.Location = new System.Drawing.Point(265, 1);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(335, 94);
            this.lblInfo.TabIndex = 10;
            this.lblInfo.Text = "Ich zeige die Information an.";
            // 
            // btnHelpSpezifisch
            // 
            this.btnHelpSpezifisch.Location = new System.Drawing.Point(510, 185);
            this.btnHelpSpezifisch.Name = "btnHelpSpezifisch";
            this.btnHelpSpezifisch.Size = new System.Drawing.Size(76, 21);
            this.btnHelpSpezifisch.TabIndex = 22;
            this.btnHelpSpezifisch.Text = "Hilfe";
            this.btnHelpSpezifisch.UseVisualStyleBackColor = true;
            // 
            // btnApplyDefaultValue
            // 
            this.btnApplyDefaultValue.Location = new System.Drawing.Point(510, 134);
            this.btnApplyDefaultValue.Name = "btnApplyDefaultValue";
            this.btnApplyDefaultValue.Size = new System.Drawing.Size(76, 21);
            this.btnApplyDefaultValue.TabIndex = 21;
            this.btnApplyDefaultValue.Text = "_Übernehmen";
            this.btnApplyDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnApplyDefaultValue.UseVisualStyleBackColor = true;
            // 
            // Specific
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
            this.Controls.Add(this.lblInfo);
            this.Name = "Specific";
            this.Size = new System.Drawing.Size(600, 208);
            ((System.ComponentModel.ISupportInitialize)(this.numNumericValue)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
