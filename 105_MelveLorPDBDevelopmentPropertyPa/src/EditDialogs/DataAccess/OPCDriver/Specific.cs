/*
 * Shows the device-specific part of a driver's configuration as a tree on a property page and lets
 * the user edit one parameter value at a time. When a DRVChannelNode is assigned through
 * DataSource, the page loads the driver's XML configuration and reads the DeviceConfiguration
 * section of the device description. It walks the 'specific' branches recursively, creating a tree
 * node for each branch and parameter, while DriverHelper adds matching sections and parameters to
 * the driver's configuration. Selecting a node shows the editor for that node's control type, and
 * editor events write values back into the linked XmlNode. SaveData applies changes to the
 * channel, and a DriverChanged event from DriverHelper removes the specific section and rebuilds
 * the tree.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.EditControl;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    /// <summary>
    /// Property page for the 'specific' settings of an OPC driver channel; it holds one channel at
    /// a time and keeps a tree of MyNode items that link description entries to nodes in the
    /// channel's configuration.
    /// </summary>
    public class Specific : PropertyDialogBase, IPropertyDialog
    {
        #region Member

        /// <summary>
        /// Language tag matched exactly against the Lang attribute of Name and Info elements in
        /// GetLanguageText; it starts as "de-de" and is switched once in the constructor.
        /// </summary>
        private string mInstallLanguage = "de-de";

        /// <summary>
        /// Channel being edited, set only through DataSource; its Type and DriverName locate the
        /// device description and help file, and ApplyChanges commits edits.
        /// </summary>
        private DRVChannelNode _drv;
        /// <summary>
        /// Configuration document of the current channel, reloaded by InitMe and again by
        /// DeleteSpecificConfiguration before it removes a section.
        /// </summary>
        XmlDocument _driverXmlConfiguration;
        /// <summary>
        /// DeviceConfiguration element of the device description; every Branch and Parameter lookup
        /// starts here, and it keeps its previous value when no device information is found.
        /// </summary>
        XmlNode _configurationRootNode;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComboBox cboComboBoxValue;
        private CheckBox chkCheckValue;
        private EditControl numNumericValue;
        private TextBox txtInfo;
        private Label lblUnit;
        private EditControl txtTextValue;
        /// <summary>
        /// Tree of branch and parameter nodes; selecting a node drives which editor the panel
        /// shows.
        /// </summary>
        internal TreeControl tvwSpecific;
        private Label lblActualValue;
        private Panel panel1;
        private TextBox txtDefault;
        private TextBox txtMin;
        private TextBox txtMax;
        private Label lblDefault;
        private Label lblMax;
        private Label lblMin;
        private Label lblInfo;
        private Button btnHelpSpezifisch;
        private Button btnApplyDefaultValue;
        private ToolTip toolTip1;
        #endregion

        #region Constructor / Dispose

        public Specific()
        {
            // Controls must exist before the language check, the default-button setup and
            // CreateEvents, all of which touch them.
            InitializeComponent();

            // A culture with LCID 1033 switches the description texts to the "en-us" entries; any
            // other culture keeps "de-de".
            if (((System.Globalization.CultureInfo)RaldeRenInfoHelper.RaldeRenInfo.Culture).LCID == 1033)
            {
                mInstallLanguage = "en-us";
            }

            // Hands the panel, the apply-default button and the tooltip to CDataAccess, which
            // adjusts the button for channel-specific pages.
            CDataAccess.ChangeChannelSpecificDefaultValueButton(panel1, btnApplyDefaultValue, toolTip1);

            // Wires only the fixed handlers; the value-change handlers of the four editors are
            // attached per selection in the Show methods.
            CreateEvents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items such as the tooltip; it is null if
            // InitializeComponent never created it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Detaches this page's handlers, including those on DriverHelper, before the base
            // class disposes the child controls.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Event removal runs only on explicit disposal, not from a finalizer, because the
                // controls and DriverHelper are managed objects.
                DeleteEvents();
                DeleteManageData();
            }
        }

        /// <summary>
        /// Every help request, whether from the tree, the info fields or an editor, goes to one
        /// handler that opens the driver-specific help.
        /// </summary>
        private void CreateEvents()
        {
            tvwSpecific.AfterSelect += new NodeEventHandler(this.tvwSpecific_AfterSelect);
            btnHelpSpezifisch.Click += new System.EventHandler(this.btnHelpSpezifisch_Click);
            btnApplyDefaultValue.Click += new System.EventHandler(this.btnApplyDefaultValue_Click);
            tvwSpecific.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtDefault.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtInfo.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtMax.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtMin.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtTextValue.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            numNumericValue.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
            cboComboBoxValue.HelpRequested += new HelpEventHandler(this.tvwSpecific_HelpRequested);
        }

        private void DeleteEvents()
        {
            // A fresh delegate removes the earlier subscription because delegates compare equal by
            // target and method; it must mirror CreateEvents exactly.
            tvwSpecific.AfterSelect -= new NodeEventHandler(this.tvwSpecific_AfterSelect);
            btnHelpSpezifisch.Click -= new System.EventHandler(this.btnHelpSpezifisch_Click);
            btnApplyDefaultValue.Click -= new System.EventHandler(this.btnApplyDefaultValue_Click);
            tvwSpecific.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtDefault.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtInfo.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtMax.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtMin.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            txtTextValue.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            numNumericValue.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
            cboComboBoxValue.HelpRequested -= new HelpEventHandler(this.tvwSpecific_HelpRequested);
        }

        #endregion

        #region Events

        /// <summary>
        /// change the current treenode and show the content of the current node
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="e"></param>
        private void tvwSpecific_AfterSelect(TreeControl tc, NodeEventArgs e)
        {
            // Only MyNode items carry editor data; any other node type is ignored and leaves the
            // panel as it was.
            MyNode mynode = e.Node as MyNode;
            if (mynode != null)
            {
                RefreshControls(mynode);
            }
        }

        private void btnHelpSpezifisch_Click(object sender, EventArgs e)
        {
            TryToShowSpecificHelp();
        }

        private void tvwSpecific_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            TryToShowSpecificHelp();
            // Leaving Handled false lets WinForms also pass the help request on to the parent
            // control after the specific help has been shown.
            hlpevent.Handled = false;
        }

        private void cboComboBoxValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Tag is set by ShowComboBox to the node being edited; the control type check
            // keeps a combo change from writing into a node of another type.
            MyNode mynode = cboComboBoxValue.Tag as MyNode;
            if (mynode != null)
            {
                if (mynode.ControlType == MyNode.ControlTypeDevice.ComboBox)
                {
                    // Stores the value taken from the selected ComboBoxItemString, which
                    // ShowComboBox built with the CfgValue as key, rather than the display text.
                    WriteConfig(mynode, ComboBoxItemString.GetComboBoxValue(cboComboBoxValue));
                }
            }
        }

        private void chkCheckValue_CheckedChanged(object sender, EventArgs e)
        {
            MyNode mynode = chkCheckValue.Tag as MyNode;
            if (mynode != null)
            {
                if (mynode.ControlType == MyNode.ControlTypeDevice.CheckBox)
                {
                    // The check box stores "1" when checked and "0" when unchecked; ShowCheckBox
                    // reads the value back as 0 or non-zero.
                    if (chkCheckValue.Checked == true)
                    {
                        WriteConfig(mynode, "1");
                    }
                    else
                    {
                        WriteConfig(mynode, "0");
                    }
                }
            }
        }

        /// <summary>
        /// text value changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTextValue_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Same pattern as the other editors: the Tag names the node to write, and the type
            // check stops writes into a node of another type.
            MyNode mynode = txtTextValue.Tag as MyNode;
            if (mynode != null)
            {
                if (mynode.ControlType == MyNode.ControlTypeDevice.TextBox)
                {
                    WriteConfig(mynode, e.Value.ToString());
                }
            }
        }

        /// <summary>
        /// numeric value changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numNumericValue_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Values outside LimitMin and LimitMax are handled by the edit control, which gets
            // those limits from the node in ShowNumericBox.
            MyNode mynode = numNumericValue.Tag as MyNode;
            if (mynode != null)
            {
                if (mynode.ControlType == MyNode.ControlTypeDevice.NumericBox)
                {
                    WriteConfig(mynode, e.Value.ToString());
                }
            }
        }

        /// <summary>
        /// import the default value to the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApplyDefaultValue_Click(object sender, EventArgs e)
        {
            // Only the visible editor is changed here; the default reaches the configuration
            // through that editor's change handler, attached in the matching Show method.
            try
            {
                MyNode mynode = tvwSpecific.SelectedNode as MyNode;
                if (mynode != null)
                {
                    switch (mynode.ControlType)
                    {
                        case MyNode.ControlTypeDevice.None:
                            break;
                        // Check-box and branch nodes have no default to apply, so the button
                        // leaves them unchanged.
                        case MyNode.ControlTypeDevice.CheckBox:
                            break;
                        case MyNode.ControlTypeDevice.TextBox:
                            txtTextValue.Value = mynode.Default;
                            break;
                        case MyNode.ControlTypeDevice.NumericBox:
                            numNumericValue.Value = mynode.Default;
                            break;
                        case MyNode.ControlTypeDevice.ComboBox:
                            // Looks up the index of the item whose value equals the stored default
                            // (the CfgValue, not the display text); a null default throws in
                            // ToString and the empty catch leaves the selection unchanged.
                            cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboComboBoxValue, mynode.Default.ToString());
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Init Viewer
        /// <summary>
        /// get the driver configuration from the objectsource and force a rootnode
        /// if the configuration doesn't exist
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetXMLConfiguration()
        {
            // A document without a top-level Configuration element gets an empty one appended, so
            // later section lookups always have a root to work under.
            XmlDocument xmlDoc = _drv.DriverConfiguration;
            if (_drv.DriverConfiguration.SelectSingleNode("Configuration") == null)
            {
                xmlDoc.AppendChild(xmlDoc.CreateElement("Configuration"));
            }

            return xmlDoc;
        }

        /// <summary>
        /// get the text from the local resource file
        /// </summary>
        /// <param name="name">Text-ID</param>
        /// <returns>found the text</returns>
        private string GetMyText(string name)
        {
            // Thin wrapper over the base class resource lookup; the name is a resource key such as
            // "grpSpecific".
            return GetText(name);
        }

        /// <summary>
        /// get the text from the local resource file with arguments
        /// </summary>
        /// <param name="name">Text-ID</param>
        /// <param name="args">objects</param>
        /// <returns>found the text + arguments</returns>
        private string GetMyText(string name, params object[] args)
        {
            // Same lookup with format arguments passed through to GetText.
            return GetText(name, args);
        }

        /// <summary>
        /// first read the specific sections
        /// if the specific section is located under the particular section
        /// than change this method 
        /// </summary>
        /// <param name="treenode"></param>
        private void ReadConfigurationBySpecific(MyNode treenode)
        {
            // Selects the direct Branch children of DeviceConfiguration whose Section is
            // 'specific'; each match is read in full, and its parameters and sub-branches land at
            // the top level of the tree.
            XmlNodeList specificNodes = _configurationRootNode.SelectNodes("Branch[@Section='specific']");
            if (specificNodes != null)
            {
                foreach (XmlNode specificNode in specificNodes)
                {
                    // if any parameter should be set in the project file
                    XmlNode sectionProjectFile = DriverHelper.Instance.AddSection(null, TryToGetProjectFileIdentifier(specificNode), 0);
                    // read all parameters for the 'specific' section
                    ReadParameters(null, sectionProjectFile, specificNode.Attributes.GetNamedItem("Section").Value);

                    // read the hardware config and branches
                    ReadConfiguration(null, specificNode, sectionProjectFile);
                }
            }
        }

        /// <summary>
        /// read the configurationsection
        /// </summary>
        /// <param name="treenode"></param>
        /// <param name="branchStartNode"></param>
        /// <param name="parentSectionProjectFile"></param>
        private void ReadConfiguration(MyNode treenode, XmlNode branchStartNode, XmlNode parentSectionProjectFile)
        {
            // Recursion over Branch children: each branch becomes a tree node with its own
            // project-file section, and its children are read below that node and section.
            XmlNodeList nodes = branchStartNode.SelectNodes("Branch");

            // if any parameter should be set in the project file
            XmlNode sectionProjectFile;
            MyNode parentOfParameter;

            foreach (XmlNode specificNode in nodes)
            {
                XmlAttribute maxOccurs = specificNode.Attributes["MaxOccurs"];
                // MaxOccurs repeats a branch: with MaxOccurs="3" the loop runs for index 1, 2 and
                // 3, giving three sections, three tree nodes and three copies of the subtree. "0"
                // yields none, and non-numeric text makes Convert.ToInt32 throw.
                if (maxOccurs != null)
                {
                    for (int index = 1; index <= Convert.ToInt32(maxOccurs.Value); index++)
                    {
                        // if any parameter should be set in the project file
                        // add the section an get the xmlnode for the parameter
                        sectionProjectFile = DriverHelper.Instance.AddSection(parentSectionProjectFile, TryToGetProjectFileIdentifier(specificNode), index);
                        // add the section an get the xmlnode for the parameter
                        parentOfParameter = TryToAddParameters(treenode, specificNode, parentSectionProjectFile, sectionProjectFile);

                        // any sub section add recursive
                        ReadConfiguration(parentOfParameter, specificNode, sectionProjectFile);
                    }
                }
                else
                {
                    // if any parameter should be set in the project file
                    // add the section an get the xmlnode for the parameter
                    sectionProjectFile = DriverHelper.Instance.AddSection(parentSectionProjectFile, TryToGetProjectFileIdentifier(specificNode), 0);

                    // add the section an get the xmlnode for the parameter
                    parentOfParameter = TryToAddParameters(treenode, specificNode, parentSectionProjectFile, sectionProjectFile);

                    // any sub section add recursive
                    ReadConfiguration(parentOfParameter, specificNode, sectionProjectFile);
                }
            }
        }

        /// <summary>
        /// try to add controls for the driverconfiguration
        /// </summary>
        /// <param name="treenode"></param>
        /// <param name="branchNode"></param>
        /// <param name="parentSectionProjectFile"></param>
        /// <param name="sectionProjectFile"></param>
        /// <returns></returns>
        private MyNode TryToAddParameters(MyNode treenode, XmlNode branchNode, XmlNode parentSectionProjectFile, XmlNode sectionProjectFile)
        {
            MyNode tmpNode;
            // Branch nodes get an empty name and type None, so selecting one shows a disabled,
            // empty text editor with only the information text filled.
            tmpNode = new MyNode("", MyNode.ControlTypeDevice.None);
            tmpNode.Text = GetLanguageText(branchNode, "Name");
            tmpNode.Information = GetLanguageText(branchNode, "Info");

            // A null treenode means a top-level branch, so the node goes straight into the tree
            // control.
            if (treenode == null)
            {
                // add the new node to the treeview
                tvwSpecific.Nodes.Add(tmpNode);
            }

            else
            {
                // add the new subnode to the given node
                treenode.Nodes.Add(tmpNode);
            }

            // read all parameters for the section
            ReadParameters(tmpNode, sectionProjectFile, branchNode.Attributes.GetNamedItem("Section").Value);
            return tmpNode;
        }

        /// <summary>
        /// read the parameters for the specific section
        /// </summary>
        /// <param name="treenode"></param>
        /// <param name="sectionProjectFile"></param>
        /// <param name="parametername"></param>
        private void ReadParameters(MyNode treenode, XmlNode sectionProjectFile, string parametername)
        {
            if (parametername != null)
            {
                // The leading '//' searches the whole description document, not just
                // DeviceConfiguration, so parameters are matched only by their Section name
                // wherever they sit.
                XmlNodeList parameternodes = _configurationRootNode.SelectNodes("//Parameter[@Section='" + parametername + "']");
                for (int parametercount = 0; parametercount < parameternodes.Count; parametercount++)
                {
                    XmlNode parameterNode = parameternodes.Item(parametercount);
                    // range parameter
                    XmlNode rangenode = parameterNode.SelectSingleNode("AllowedValueRange");
                    MyNode tmpNode = null;
                    // Stays null when no DefaultCfgValue element exists; the node then shows no
                    // default and DriverHelper gets null as the initial value.
                    string defaultvalue = null;

                    // get the default value
                    XmlNode defaultvaluenode = parameterNode.SelectSingleNode("DefaultCfgValue");
                    if (defaultvaluenode != null)
                    {
                        defaultvalue = defaultvaluenode.InnerText;
                    }
                    // if any parameter for the project file
                    // add the parameter an get the xmlnode for the value
                    XmlNode xmlParameter = DriverHelper.Instance.AddParameter(sectionProjectFile, TryToGetProjectFileIdentifier(parameterNode), defaultvalue, false);
                    // range control
                    if (rangenode != null)
                    {
                        tmpNode = new MyNode(parameterNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.NumericBox);
                        tmpNode.Max = Convert.ToDouble(rangenode.Attributes.GetNamedItem("CfgMaxValue").Value);
                        tmpNode.Min = Convert.ToDouble(rangenode.Attributes.GetNamedItem("CfgMinValue").Value);
                        tmpNode.Default = defaultvalue;
                        tmpNode.DefaultDisplayValue = defaultvalue;
                    }

                    else
                    {
                        XmlNodeList comboNodes = parameterNode.SelectNodes("AllowedValue");
                        if ((comboNodes != null) && (comboNodes.Count > 0))
                        {
                            // combobox control
                            tmpNode = new MyNode(parameterNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.ComboBox);
                            for (int combocount = 0; combocount < comboNodes.Count; combocount++)
                            {
                                XmlNode comboNode = comboNodes.Item(combocount);
                                if (comboNode != null)
                                {
                                    // Maps CfgValue (the stored value) to Value (the shown text);
                                    // OrderedDictionary keeps the file order for the combo items,
                                    // and a duplicate CfgValue makes Add throw.
                                    tmpNode.ComboboxValues.Add(comboNode.Attributes.GetNamedItem("CfgValue").Value, comboNode.Attributes.GetNamedItem("Value").Value);
                                }
                            }
                            tmpNode.Default = defaultvalue;

                            defaultvaluenode = parameterNode.SelectSingleNode("DefaultCfgValue");
                            if (defaultvaluenode != null)
                            {
                                // Turns the stored default into its display text: with
                                // AllowedValue CfgValue="2" Value="Fast" and DefaultCfgValue "2",
                                // the default field shows "Fast"; a default of "9" not in the list
                                // is shown as "9".
                                if (tmpNode.ComboboxValues.Contains(defaultvalue))
                                {
                                    // Convert the ID to the existent string
                                    tmpNode.DefaultDisplayValue = Convert.ToString(tmpNode.ComboboxValues[defaultvalue]);
                                }

                                else
                                {
                                    // if not existent set the ID to the display string
                                    tmpNode.DefaultDisplayValue = defaultvalue;
                                }
                            }

                        }
                        else
                        {
                            // text control
                            tmpNode = new MyNode(parameterNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.TextBox);
                            tmpNode.Default = defaultvalue;
                            tmpNode.DefaultDisplayValue = defaultvalue;
                        }
                    }

                    // link the vaulenode with the control
                    tmpNode.XmlFileParameter = xmlParameter;

                    // set node text
                    tmpNode.Text = GetLanguageText(parameterNode, "Name");
                    // set node information
                    tmpNode.Information = GetLanguageText(parameterNode, "Info");

                    // unit is optional
                    XmlNode unitnode = parameterNode.SelectSingleNode("Unit");
                    // A node without a Unit keeps Unit null, which leaves the unit label hidden in
                    // RefreshControls.
                    if (unitnode != null)
                    {
                        tmpNode.Unit = unitnode.InnerText;
                    }

                    // Parameters of a top-level section go straight into the tree; otherwise they
                    // become children of the branch node.
                    if (treenode == null)
                    {
                        tvwSpecific.Nodes.Add(tmpNode);
                    }
                    else
                    {
                        treenode.Nodes.Add(tmpNode);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the name under which a section or parameter is kept in the project file: CfgXPath
        /// when it is non-empty, otherwise Section. For CfgXPath="" and Section="serial" the result
        /// is "serial"; the CfgXPath attribute itself must exist, or the Value access throws.
        /// </summary>
        private string TryToGetProjectFileIdentifier(XmlNode sectionNode)
        {
            string attributeValue = sectionNode.Attributes.GetNamedItem("CfgXPath").Value;
            if ((attributeValue == null) || (attributeValue.Length <= 0))
            {
                attributeValue = sectionNode.Attributes.GetNamedItem("Section").Value;
            }

            return attributeValue;
        }

        /// <summary>
        /// get the text from the XML node by matching the current settings in the studio
        /// </summary>
        /// <param name="cnode"></param>
        /// <returns></returns>
        private string GetLanguageText(XmlNode cnode, string search)
        {
            // Returns the text of the first search element whose Lang attribute equals
            // mInstallLanguage exactly and case-sensitively, so Lang="en-US" does not match
            // "en-us"; elements without Lang are skipped, and no match gives "".
            string nodetext = "";
            XmlNodeList nameNodes = cnode.SelectNodes(search);
            foreach (XmlNode nameNode in nameNodes)
            {
                XmlNode tmpLang = nameNode.Attributes.GetNamedItem("Lang");
                if (tmpLang != null)
                {
                    if (tmpLang.Value == mInstallLanguage)
                    {
                        nodetext = nameNode.InnerText;
                        break;
                    }
                }
            }

            return nodetext;
        }

        /// <summary>
        /// Removes the project-file section of the first 'specific' branch from the channel
        /// configuration; it does nothing until a description root has been read and a matching
        /// section exists.
        /// </summary>
        public void DeleteSpecificConfiguration()
        {
            _driverXmlConfiguration = GetXMLConfiguration();
            if (_configurationRootNode != null)
            {
                XmlNode specificNode = _configurationRootNode.SelectSingleNode("Branch[@Section='specific']");
                if (specificNode != null)
                {
                    string attributeValue = TryToGetProjectFileIdentifier(specificNode);
                    if ((attributeValue != null) && (attributeValue.Length > 0))
                    {
                        if (_driverXmlConfiguration != null)
                        {
                            // The section is looked up below the first child of the configuration
                            // document, using the identifier as a relative XPath.
                            XmlNode rootNode = _driverXmlConfiguration.ChildNodes[0];
                            if (rootNode != null)
                            {
                                XmlNode sectionNode = rootNode.SelectSingleNode(attributeValue);
                                if (sectionNode != null)
                                {
                                    rootNode.RemoveChild(sectionNode);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// get the driver configuration
        /// </summary>
        private void InitMe()
        {
            // Loads, and if needed creates the root of, the channel configuration; DataSource
            // calls it before the tree is built.
            _driverXmlConfiguration = GetXMLConfiguration();
        }

        private void TryToShowSpecificHelp()
        {
            // Help is chosen from the description root and the driver name, so before InitTreeView
            // has found a description the root passed here may be null.
            DevicesHelper2.ShowHelpFile(this, _configurationRootNode, ChannelTypes.OPC, _drv.DriverName);
        }

        /// <summary>
        /// show all driverconfiguration
        /// </summary>
        private void InitTreeView()
        {
            // Rebuilds the tree from scratch; editors keep no references to old nodes because
            // DataSource and Instance_DriverChanged call RefreshControls(null) first.
            tvwSpecific.Nodes.Clear();
            // root node of the tree view
            // in generically mode no root text is needed
            MyNode hardwareNode = new MyNode("", MyNode.ControlTypeDevice.None);

            // Without device information the tree stays empty and nothing is saved.
            IDeviceInformation deviceInformation = GetDeviceInformation();
            if (deviceInformation != null)
            {
                // read all config information
                XmlDocument xmldoc = deviceInformation.Description;
                _configurationRootNode = xmldoc.SelectSingleNode("CfgDescription/DeviceConfiguration");
                // Snapshot of the configuration before reading; while reading, DriverHelper may
                // add sections and defaulted parameters, and the comparison below detects that.
                string configstring = _drv.DriverConfiguration.InnerXml;
                // read the specific configuration
                ReadConfigurationBySpecific(hardwareNode);
                hardwareNode.Expand();
                if (tvwSpecific.Nodes.Count > 0)
                {
                    // Selects the first top-level node so the page opens with an entry chosen
                    // rather than an empty panel.
                    tvwSpecific.Nodes[0].Select();
                }
                // Saving only when the text changed avoids applying changes to the channel when
                // every section and parameter already existed.
                if (configstring != _drv.DriverConfiguration.InnerXml)
                {
                    // save the data if default values are created
                    SaveData();
                }
            }
        }

        /// <summary>
        /// get the driver file using the development informations
        /// </summary>
        /// <returns>the IDeviceInformation if exists</returns>
        private IDeviceInformation GetDeviceInformation()
        {
            // The description is found by the channel's type and driver name; the helper may
            // return null, which InitTreeView treats as no description.
            DevelopmentFile developmentFile = DevicesHelper2.GetDevelopmentFile(_drv.Type, _drv.DriverName);

            return DevicesHelper2.GetIDeviceInformation(developmentFile);
        }

        /// <summary>
        /// change the visible control and hide all unused and give the control a new node
        /// </summary>
        /// <param name="mynode"></param>
        private void RefreshControls(MyNode mynode)
        {
            // Value handlers are detached first so that clearing and refilling the editors never
            // writes into the previous or the new node.
            DeleteDynamicControlsEvents();

            chkCheckValue.Visible = false;
            cboComboBoxValue.Visible = false;
            txtTextValue.Visible = false;
            numNumericValue.Visible = false;

            lblUnit.Visible = false;
            txtDefault.Text = "";
            txtMax.Text = "";
            txtMin.Text = "";
            lblInfo.Text = "";
            txtInfo.Text = "";

            // A null node, as passed by DataSource and Instance_DriverChanged, leaves every editor
            // hidden and every text field empty.
            if (mynode != null)
            {
                switch (mynode.ControlType)
                {
                    case MyNode.ControlTypeDevice.None:
                        break;
                    case MyNode.ControlTypeDevice.TextBox:
                        ShowTextBox(mynode);
                        break;
                    case MyNode.ControlTypeDevice.NumericBox:
                        ShowNumericBox(mynode);
                        break;
                    case MyNode.ControlTypeDevice.ComboBox:
                        ShowComboBox(mynode);
                        break;
                    case MyNode.ControlTypeDevice.CheckBox:
                        ShowCheckBox(mynode);
                        break;
                }

                lblInfo.Text = mynode.Information;
                txtInfo.Text = mynode.Information;

                if (mynode.Unit != null)
                {
                    lblUnit.Text = mynode.Unit;
                    lblUnit.Visible = true;
                }
                // DefaultDisplayValue is null when the description gives no DefaultCfgValue, in
                // which case the default field stays empty.
                if (mynode.DefaultDisplayValue != null)
                {
                    txtDefault.Text = mynode.DefaultDisplayValue.ToString();
                }
                if (mynode.ControlType != MyNode.ControlTypeDevice.None)
                {
                    lblActualValue.Visible = true;
                }

                // Branch nodes (type None) show the text editor as an empty, disabled placeholder;
                // any parameter node re-enables it so a later TextBox node can be edited.
                if (mynode.ControlType == MyNode.ControlTypeDevice.None)
                {
                    txtTextValue.Value = "";
                    if (txtTextValue.Visible == false)
                    {
                        txtTextValue.Visible = true;
                    }
                    if (txtTextValue.Enabled)
                    {
                        txtTextValue.Enabled = false;
                    }
                }
                else
                {
                    if (txtTextValue.Enabled == false)
                    {
                        txtTextValue.Enabled = true;
                    }
                }
            }
        }

        private void ShowComboBox(MyNode cnode)
        {
            // The handler is off while items and selection are loaded, so filling the list does
            // not write the current value back as a change.
            cboComboBoxValue.SelectedIndexChanged -= new System.EventHandler(this.cboComboBoxValue_SelectedIndexChanged);

            cboComboBoxValue.Tag = cnode;
            cboComboBoxValue.Items.Clear();
            foreach (object displayStringKey in cnode.ComboboxValues.Keys)
            {
                // Each item shows the display text and carries the CfgValue, matching what
                // cboComboBoxValue_SelectedIndexChanged stores.
                ComboBoxItemString item = new ComboBoxItemString(Convert.ToString(cnode.ComboboxValues[displayStringKey]), displayStringKey.ToString());
                cboComboBoxValue.Items.Add(item);
            }
            string valueString = "";
            try
            {
                valueString = Convert.ToString(ReadConfig(cnode));
            }
            catch (Exception)
            {
            }
            // An empty stored value or a failed read leaves the combo with no selected item.
            if (valueString != "")
            {
                cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboComboBoxValue, valueString);
            }

            cboComboBoxValue.SelectedIndexChanged += new System.EventHandler(this.cboComboBoxValue_SelectedIndexChanged);

            cboComboBoxValue.Visible = true;
        }

        private void ShowCheckBox(MyNode cnode)
        {
            chkCheckValue.CheckedChanged -= new System.EventHandler(this.chkCheckValue_CheckedChanged);

            chkCheckValue.Tag = cnode;
            // -100 marks "no readable value": if reading or the cast fails the check state is left
            // untouched, 0 clears it, and any other integer sets it.
            int valueInt = -100;
            try
            {
                valueInt = (int)ReadConfig(cnode);
            }
            catch (Exception)
            {
            }
            if (valueInt != -100)
            {
                if (valueInt == 0)
                {
                    chkCheckValue.Checked = false;
                }
                else
                {
                    chkCheckValue.Checked = true;
                }
            }

            chkCheckValue.CheckedChanged += new System.EventHandler(this.chkCheckValue_CheckedChanged);

            chkCheckValue.Visible = true;
        }

        /// <summary>
        /// show the control with the node to edit
        /// </summary>
        /// <param name="cnode"></param>
        private void ShowTextBox(MyNode cnode)
        {
            txtTextValue.ValueChanged -= new ValueChangedEventHandler(this.txtTextValue_ValueChanged);

            txtTextValue.Tag = cnode;
            string valueString = "";
            try
            {
                // A failed read or cast leaves the text empty, and that empty text is shown
                // without being written back because the handler is detached.
                valueString = (string)ReadConfig(cnode);
            }
            catch (Exception)
            {
            }
            txtTextValue.Value = valueString;

            txtTextValue.ValueChanged += new ValueChangedEventHandler(this.txtTextValue_ValueChanged);

            txtTextValue.Visible = true;
        }

        /// <summary>
        /// show the control with the node to edit
        /// </summary>
        /// <param name="cnode"></param>
        private void ShowNumericBox(MyNode cnode)
        {
            numNumericValue.ValueChanged -= new ValueChangedEventHandler(this.numNumericValue_ValueChanged);

            numNumericValue.Tag = cnode;
            // The edit control is limited to the node's range, and the range is shown in txtMax
            // and txtMin.
            numNumericValue.LimitMax = cnode.Max;
            txtMax.Text = cnode.Max.ToString();
            numNumericValue.LimitMin = cnode.Min;
            txtMin.Text = cnode.Min.ToString();
            // Min and Max labels become visible only when at least one limit is non-zero; a node
            // with Min 0 and Max 0 leaves their visibility as it was.
            if ((cnode.Max != 0) || (cnode.Min != 0))
            {
                txtMax.Visible = true;
                lblMax.Visible = true;
                txtMin.Visible = true;
                lblMin.Visible = true;
            }
            double valueDouble = 0;
            try
            {
                // The stored string is converted with the current culture; a missing or
                // unparseable value falls back to 0.
                valueDouble = Convert.ToDouble(ReadConfig(cnode));
            }
            catch (Exception)
            {
            }
            numNumericValue.Value = valueDouble;

            numNumericValue.ValueChanged += new ValueChangedEventHandler(this.numNumericValue_ValueChanged);

            numNumericValue.Visible = true;
        }
        /// <summary>
        /// delete the dynamic event for creating a new value
        /// </summary>
        private void DeleteDynamicControlsEvents()
        {
            // Clears all four value handlers at once because RefreshControls does not know which
            // editor was active before; removing a handler that is not attached does nothing.
            numNumericValue.ValueChanged -= new ValueChangedEventHandler(this.numNumericValue_ValueChanged);
            txtTextValue.ValueChanged -= new ValueChangedEventHandler(this.txtTextValue_ValueChanged);
            chkCheckValue.CheckedChanged -= new System.EventHandler(this.chkCheckValue_CheckedChanged);
            cboComboBoxValue.SelectedIndexChanged -= new System.EventHandler(this.cboComboBoxValue_SelectedIndexChanged);

        }

        #endregion

        #region ManageData

        /// <summary>
        /// write the parameter of this treenode
        /// </summary>
        /// <param name="cNode"></param>
        /// <param name="value"></param>
        private void WriteConfig(MyNode cNode, string value)
        {
            // Writes straight into the linked project-file node, and a later SaveData commits it
            // to the channel; any exception, such as a node without a linked parameter, is
            // swallowed and the value stays as it was.
            try
            {
                if (cNode != null)
                {
                    // set parameter in project file configuration
                    cNode.XmlFileParameter.Value = value;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// read the parameter
        /// </summary>
        /// <param name="cNode"></param>
        /// <returns>the value of the attribut or null</returns>
        private object ReadConfig(MyNode cNode)
        {
            // Returns the raw Value of the linked node, or null for a null node; callers convert
            // it and absorb any failure.
            object returnValue = null;
            if (cNode != null)
            {
                returnValue = cNode.XmlFileParameter.Value;
            }
            return returnValue;
        }


        #endregion

        #region Property

        public string Caption
        {
            get
            {
                // Tab caption, taken from the resource key "grpSpecific".
                return GetMyText("grpSpecific");
            }
        }

        public Object DataSource
        {
            set
            {
                // Only DRVChannelNode values are accepted; anything else, including null, leaves
                // the page unchanged.
                if (value is DRVChannelNode)
                {
                    DRVChannelNode drv = value as DRVChannelNode;
                    if (drv != null)
                    {
                        // The DriverHelper subscriptions are made on every channel assignment,
                        // before the same-channel check.
                        CreateManageData();
                        // Reassigning the channel already shown does not rebuild the tree. For a
                        // new channel the order matters: the channel must be set before its
                        // configuration is loaded, and the editors are cleared before the tree
                        // they refer to is rebuilt.
                        if (drv != _drv)
                        {
                            _drv = drv;
                            InitMe();
                            RefreshControls(null);
                            InitTreeView();
                        }
                    }
                }
            }
        }
        #endregion

        #region Manage Data Methods

        public void SaveData()
        {
            if (_drv != null)
            {
                // Commits all values written through WriteConfig; without a channel nothing
                // happens.
                _drv.ApplyChanges();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // Saving when focus leaves the page keeps the channel current even if no explicit save
            // follows.
            SaveData();
            base.OnLeave(e);
        }

        private void CreateManageData()
        {
            // Subscribes to the DriverHelper instance that also creates the project-file sections
            // and parameters.
            DriverHelper.Instance.SetDefaultValues += new EventHandler(this.Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged += new EventHandler(this.Instance_DriverChanged);
        }

        private void DeleteManageData()
        {
            // Unsubscribes and then disposes the DriverHelper instance, so this must run only when
            // the page itself is disposed.
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler(this.Instance_SetDefaultValues);
                DriverHelper.Instance.DriverChanged -= new EventHandler(this.Instance_DriverChanged);
                DriverHelper.Instance.Dispose();
            }
        }

        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: the old specific section is removed and saved first, the editors are
        /// cleared, and the rebuild recreates sections with defaults and saves again if anything
        /// was added.
        /// </summary>
        private void Instance_DriverChanged(object sender, EventArgs e)
        {
            // if the driver is changed
            // delete the specific settings
            DeleteSpecificConfiguration();
            SaveData();
            RefreshControls(null);
            InitTreeView();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cboComboBoxValue = new System.Windows.Forms.ComboBox();
            this.chkCheckValue = new System.Windows.Forms.CheckBox();
            this.numNumericValue = new MelveLor.Development.EditControl.EditControl();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txtTextValue = new MelveLor.Development.EditControl.EditControl();
            this.tvwSpecific = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.lblActualValue = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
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
            ((System.ComponentModel.ISupportInitialize)(this.txtTextValue)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboComboBoxValue
            // 
            this.cboComboBoxValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboComboBoxValue.FormattingEnabled = true;
            this.cboComboBoxValue.Location = new System.Drawing.Point(96, 3);
            this.cboComboBoxValue.Name = "cboComboBoxValue";
            this.cboComboBoxValue.Size = new System.Drawing.Size(144, 21);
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
            this.numNumericValue.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckLimits;
            this.numNumericValue.LimitMax = 250D;
            this.numNumericValue.LimitMin = 1D;
            this.numNumericValue.Location = new System.Drawing.Point(96, 3);
            this.numNumericValue.Name = "numNumericValue";
            this.numNumericValue.Size = new System.Drawing.Size(146, 20);
            this.numNumericValue.TabIndex = 11;
            this.numNumericValue.Tag = "Cycle";
            this.numNumericValue.Text = "numNumericValue";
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
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(243, 5);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(0, 13);
            this.lblUnit.TabIndex = 2;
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
            this.btnHelpSpezifisch.TabIndex = 20;
            this.btnHelpSpezifisch.Text = "Hilfe";
            this.btnHelpSpezifisch.UseVisualStyleBackColor = true;
            // 
            // btnApplyDefaultValue
            // 
            this.btnApplyDefaultValue.Location = new System.Drawing.Point(510, 134);
            this.btnApplyDefaultValue.Name = "btnApplyDefaultValue";
            this.btnApplyDefaultValue.Size = new System.Drawing.Size(76, 21);
            this.btnApplyDefaultValue.TabIndex = 19;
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
            ((System.ComponentModel.ISupportInitialize)(this.txtTextValue)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region MyNode

        /// <summary>
        /// tree node holding a parameter of the driver configuration
        /// </summary>
        private class MyNode : Node
        {
            /// <summary>
            /// Control type is fixed at construction and chooses both the editor shown and which
            /// change handler may write to this node.
            /// </summary>
            private ControlTypeDevice m_ControlType;
            /// <summary>
            /// Stored default as read from DefaultCfgValue; for combo boxes this is the CfgValue,
            /// not the display text.
            /// </summary>
            private object m_Default;
            /// <summary>
            /// Text shown in the default field; for combo nodes it is the matching display text
            /// when the default is one of the allowed values.
            /// </summary>
            private string m_DefaultDisplayValue;
            /// <summary>
            /// Numeric limits, meaningful only for NumericBox nodes; both stay 0 for other types.
            /// </summary>
            private double m_Max;
            private double m_Min;
            private string m_Unit;
            /// <summary>
            /// Project-file node this tree node reads from and writes to; null for branch nodes.
            /// </summary>
            private XmlNode m_XmlFileParameter;
            /// <summary>
            /// Maps CfgValue to display text in description order; ShowComboBox builds its items
            /// from it.
            /// </summary>
            public OrderedDictionary ComboboxValues = new OrderedDictionary();
            /// <summary>
            /// Set from the parameter's CfgXPath, and empty for branch nodes.
            /// </summary>
            private string m_Name = "";
            private string m_Information = "";

            /// <summary>
            /// Name and control type can only be set here; the other properties are filled in after
            /// construction while the description is read.
            /// </summary>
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

            public XmlNode XmlFileParameter
            {
                get { return m_XmlFileParameter; }
                set { m_XmlFileParameter = value; }
            }

            /// <summary>
            /// Editor kinds a node can request; the numeric values match the declared order.
            /// </summary>
            public enum ControlTypeDevice : int
            {
                None = 0,
                TextBox = 1,
                NumericBox = 2,
                ComboBox = 3,
                CheckBox = 4,
            }
        }

        #endregion
    }
}
