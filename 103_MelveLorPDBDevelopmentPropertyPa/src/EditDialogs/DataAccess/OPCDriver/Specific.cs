/*
 * Builds a tree of device-specific driver parameters from a device's XML configuration description
 * and lets the user view and change each parameter's value. Assigning a DRVChannelNode through
 * DataSource makes InitTreeView load the device description and walk its 'specific' Branch
 * elements recursively, creating a MyNode for each branch and each parameter. While it reads, it
 * writes each parameter's default into the configuration when the key is not yet there. Selecting
 * a node shows one value editor chosen by the node's control type and fills it from
 * DriverHelper.Instance.ReadConfig; edits go back through WriteConfig under the node's Name.
 * SaveData commits the channel when the control is left and after a driver change, which first
 * deletes the old parameters' entries and then rebuilds the tree.
 */
using System;
using System.Collections.Specialized;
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
using MelveLor.Development.Selection;
using System.Xml.XPath;
using System.ComponentModel;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    /// <summary>
    /// Property page for the device-specific settings of a DRVChannelNode. The tree holds only
    /// MyNode items, and the value editors in panel1 share one location, so at most one of them is
    /// shown at a time.
    /// </summary>
    public class Specific : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Channel being edited. It is set only by the DataSource setter, which rebuilds the tree
        /// when a different node arrives.
        /// </summary>
        private DRVChannelNode _drv;
        /// <summary>
        /// The CfgDescription/DeviceConfiguration element of the current device description. The
        /// read, delete and help code all query this node, so it must be set before any of them
        /// runs; InitTreeView sets it.
        /// </summary>
        private XmlNode _configurationRootNode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblActualValue;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblDefault;
        private System.Windows.Forms.TextBox txtMax;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.TextBox txtDefault;
        private System.Windows.Forms.CheckBox chkCheckValue;
        private MelveLor.Development.EditControl.EditControl numNumericValue;
        private System.Windows.Forms.ComboBox cboComboBoxValue;
        private System.Windows.Forms.Panel panel1;
        internal Crownwood.DotNetMagic.Controls.TreeControl tvwSpecific;
        private MelveLor.Development.EditControl.EditControl txtTextValue;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Button btnHelpSpezifisch;
        private System.Windows.Forms.Button btnApplyDefaultValue;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Language code that GetLanguageText compares against each text element's Lang attribute.
        /// It stays "de-de" unless the constructor switches it.
        /// </summary>
        private string mInstallLanguage = "de-de";

        public Specific()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // A culture LCID of 1033 selects the "en-us" texts from the description. Every other
            // culture keeps the German ones.
            if (RaldeRenInfoHelper.RaldeRenInfo.Culture.LCID == 1033)
            {
                mInstallLanguage = "en-us";
            }

            CDataAccess.ChangeChannelSpecificDefaultValueButton(panel1, btnApplyDefaultValue, toolTip1);

            // Only the fixed handlers are attached here. The value-changed handlers are attached
            // per selection by the Show methods.
            CreateEvents();
        }

        /// <summary>
        /// Called from Dispose. When disposing, it detaches all handlers, including those on the
        /// shared DriverHelper instance, and releases the description node.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();                
                DeleteManageData();

                _configurationRootNode = null;
            }
        }

        /// <summary>
        /// Connects the tree selection, both buttons and F1 help on every input control. Every help
        /// request is routed to the same handler.
        /// </summary>
        private void CreateEvents()
        {
            this.tvwSpecific.AfterSelect += new NodeEventHandler(tvwSpecific_AfterSelect);
            btnHelpSpezifisch.Click += new EventHandler(btnHelpSpezifisch_Click);
            btnApplyDefaultValue.Click +=new EventHandler(btnApplyDefaultValue_Click);
            
            tvwSpecific.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
            txtDefault.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
            txtInfo.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
            txtMax.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
            txtMin.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
            txtTextValue.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
            numNumericValue.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
            cboComboBoxValue.HelpRequested +=new HelpEventHandler(tvwSpecific_HelpRequested);
        }

        /// <summary>
        /// Mirrors CreateEvents. A new delegate removes the earlier subscription because delegates
        /// compare equal when they have the same target and method.
        /// </summary>
        private void DeleteEvents()
        {
            this.tvwSpecific.AfterSelect -= new NodeEventHandler(tvwSpecific_AfterSelect);
            btnHelpSpezifisch.Click -= new EventHandler(btnHelpSpezifisch_Click);
            btnApplyDefaultValue.Click -= new EventHandler(btnApplyDefaultValue_Click);
            
            tvwSpecific.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            txtDefault.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            txtInfo.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            txtMax.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            txtMin.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            txtTextValue.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            numNumericValue.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
            cboComboBoxValue.HelpRequested -= new HelpEventHandler(tvwSpecific_HelpRequested);
        }

        /// <summary>
        /// Items that are not MyNode are ignored, so the editors only change when a parameter or
        /// branch node is selected.
        /// </summary>
        private void tvwSpecific_AfterSelect(TreeControl tc, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            MyNode selected = e.Node as MyNode;
            if (selected != null)
            {
                this.RefeshControls(selected);
            }
        }

        private void cboComboBoxValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Tag holds the node that was shown last. The type check keeps a stale Tag from
            // writing a value under a key of another kind.
            MyNode node = cboComboBoxValue.Tag as MyNode;

            if (node != null && node.ControlType == MyNode.ControlTypeDevice.ComboBox)
            {
                DriverHelper.Instance.WriteConfig(node.Name, ComboBoxItemString.GetComboBoxValue(cboComboBoxValue));
            }
        }

        private void chkCheckValue_CheckedChanged(object sender, EventArgs e)
        {
            MyNode node = chkCheckValue.Tag as MyNode;

            if (node != null && node.ControlType == MyNode.ControlTypeDevice.CheckBox)
            {
                // The check state is stored as the strings "1" and "0". ShowCheckBox reads it back
                // as an int, where 0 means unchecked.
                if (chkCheckValue.Checked == true)
                {
                    DriverHelper.Instance.WriteConfig(node.Name, "1");
                }
                else
                {
                    DriverHelper.Instance.WriteConfig(node.Name, "0");
                }
            }
        }

        private void txtTextValue_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            MyNode node = txtTextValue.Tag as MyNode;

            if (node != null && node.ControlType == MyNode.ControlTypeDevice.TextBox)
            {
                // Text and numeric edits are stored as the string form of the new value, keyed by
                // the node's Name.
                DriverHelper.Instance.WriteConfig(node.Name, e.Value.ToString());
            }         
        }

        private void numNumericValue_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            MyNode node = numNumericValue.Tag as MyNode;

            if (node != null && node.ControlType == MyNode.ControlTypeDevice.NumericBox)
            {
                DriverHelper.Instance.WriteConfig(node.Name, e.Value.ToString());
            }          
        }

        private void btnHelpSpezifisch_Click(object sender, EventArgs e)
        {
            TryToShowSpecificHelp();
        }

        private void tvwSpecific_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            TryToShowSpecificHelp();
            // Leaving Handled false lets WinForms keep passing the help request to parent controls
            // after the specific help has been shown.
            hlpevent.Handled = false;
        }

        /// <summary>
        /// Resets the selected parameter's editor to the default from the description. The value is
        /// set through the editor rather than written directly, so any persistence goes through the
        /// editor's change handler. Any exception is ignored.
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
                            break;

                        case MyNode.ControlTypeDevice.CheckBox:
                            break;

                        case MyNode.ControlTypeDevice.TextBox:
                            // CheckBox nodes have no case that resets them, so only text, numeric
                            // and combo values can be reset.
                            txtTextValue.Value = node.Default;
                            break;

                        case MyNode.ControlTypeDevice.NumericBox:
                            numNumericValue.Value = node.Default;
                            break;

                        case MyNode.ControlTypeDevice.ComboBox:
                            // Setting SelectedIndex raises SelectedIndexChanged when the index
                            // changes, and its handler writes the default's CfgValue to the
                            // configuration.
                            cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboComboBoxValue, node.Default.ToString());
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Thin wrappers around the base class text lookup, used for the page caption.
        /// </summary>
        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private string GetMyText(string name, params object[] args)
        {
            return base.GetText(name, args);
        }

        /// <summary>
        /// Roots of the tree: for each Branch with Section='specific' directly under the
        /// configuration node, its own parameters are added at the top level (null parent), then
        /// its sub-branches are added recursively. The treenode argument is not used here.
        /// </summary>
        private void ReadConfigurationBySpecific(MyNode treenode)
        {
            // get specific configuration
            XmlNodeList specificNodeList;
            specificNodeList = this._configurationRootNode.SelectNodes("Branch[@Section='specific']");
            if (specificNodeList != null)
            {
                foreach (XmlNode specificNode in specificNodeList)
                {
                    this.ReadParameters(null, specificNode.Attributes.GetNamedItem("Section").Value);

                    ReadConfiguration(null, specificNode);
                }
            }
        }

        /// <summary>
        /// Depth-first recursion over nested Branch elements. Each branch becomes a None-type node
        /// with an empty Name, gets its parameters as children, and then its own sub-branches. For
        /// example, Branch A containing Branch B gives the order A, A's parameters, B, B's
        /// parameters.
        /// </summary>
        private void ReadConfiguration(MyNode treenode, XmlNode branchStartNode)
        {
            XmlNodeList xmllist;
            xmllist = branchStartNode.SelectNodes("Branch");

            foreach (XmlNode entry in xmllist)
            {
                // Branch nodes have an empty Name and type None, so the value handlers never write
                // for them.
                MyNode node = new MyNode("", MyNode.ControlTypeDevice.None);
                node.Text = this.GetLanguageText(entry, "Name");
                node.Information = this.GetLanguageText(entry, "Info");

                if (treenode == null)                
                {
                    this.tvwSpecific.Nodes.Add(node);
                }
                else
                {
                    treenode.Nodes.Add(node);
                }

                // A missing Section attribute makes GetNamedItem return null and this line throws.
                // ReadParameters itself only guards against a null value.
                this.ReadParameters(node, entry.Attributes.GetNamedItem("Section").Value);

                ReadConfiguration(node, entry);
            }
        }

        /// <summary>
        /// Creates one tree node for each Parameter whose Section equals the given name, and picks
        /// its editor kind from the XML. An AllowedValueRange child gives a NumericBox,
        /// AllowedValue children give a ComboBox, and otherwise a TextBox is used.
        /// </summary>
        private void ReadParameters(MyNode treenode, string parametername)
        {
            if (parametername != null)
            {
                XmlNodeList parameterList;
                // The pattern starts with "//", so it matches Parameter elements anywhere in the
                // description document, not only below the configuration node.
                parameterList = this._configurationRootNode.SelectNodes("//Parameter[@Section='" + parametername + "']");

                for (int i = 0; i < parameterList.Count; i++)
                {
                    XmlNode parameter = parameterList.Item(i);
                    XmlNode AllowedValueRange = parameter.SelectSingleNode("AllowedValueRange");
                    MyNode node = null;
                    string defaultvalue = null;

                    // The default stays null when DefaultCfgValue is missing. That null is then
                    // passed on as the default to the configuration and the editors.
                    XmlNode defaultNode = parameter.SelectSingleNode("DefaultCfgValue");
                    if (defaultNode != null)
                    {
                        defaultvalue = defaultNode.InnerText;
                    }

                    if (AllowedValueRange != null)
                    {
                        node = new MyNode(this.TryToGetProjectFileIdentifier(parameter), MyNode.ControlTypeDevice.NumericBox);
                        node.Max = Convert.ToDouble(AllowedValueRange.Attributes.GetNamedItem("CfgMaxValue").Value);
                        node.Min = Convert.ToDouble(AllowedValueRange.Attributes.GetNamedItem("CfgMinValue").Value);
                        node.Default = defaultvalue;
                        node.DefaultDisplayValue = defaultvalue;
                    }
                    else
                    {
                        XmlNodeList AllowedValueList = parameter.SelectNodes("AllowedValue");
                        if (AllowedValueList != null && AllowedValueList.Count > 0)
                        {
                            node = new MyNode(this.TryToGetProjectFileIdentifier(parameter), MyNode.ControlTypeDevice.ComboBox);

                            for (int j = 0; j < AllowedValueList.Count; j++)
                            {
                                XmlNode item = AllowedValueList.Item(j);
                                if (item != null)
                                {
                                    // Keys are the stored CfgValue strings and values the display
                                    // texts. OrderedDictionary keeps insertion order, so the combo
                                    // lists them in document order. A repeated CfgValue makes Add
                                    // throw.
                                    node.ComboboxValues.Add(item.Attributes.GetNamedItem("CfgValue").Value, item.Attributes.GetNamedItem("Value").Value);
                                }
                            }

                            node.Default = defaultvalue;

                            defaultNode = parameter.SelectSingleNode("DefaultCfgValue");
                            if (defaultNode != null)
                            {
                                // Shows the display text of the default instead of its stored
                                // value. With AllowedValue pairs 0/Off and 1/On and
                                // DefaultCfgValue "1", Default is "1" and DefaultDisplayValue is
                                // "On"; a default of "2" has no entry and is shown as "2".
                                if (node.ComboboxValues.Contains(defaultvalue) == true)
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
                            node = new MyNode(this.TryToGetProjectFileIdentifier(parameter), MyNode.ControlTypeDevice.TextBox);
                            node.Default = defaultvalue;
                            node.DefaultDisplayValue = defaultvalue;
                        }
                    }
                    // Seeds the configuration with the description's default only when the key is
                    // missing, so values the user has already stored are kept.
                    this.TryToAddParameterValueToConfig(node.Name, defaultvalue);

                    node.Text = this.GetLanguageText(parameter, "Name");
                    node.Information = this.GetLanguageText(parameter, "Info");
                    XmlNode unit = parameter.SelectSingleNode("Unit");
                    if (unit != null)
                    {
                        node.Unit = unit.InnerText;
                    }

                    if (treenode == null)                    
                    {
                        this.tvwSpecific.Nodes.Add(node);
                    }
                    else
                    {
                        treenode.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the inner text of the first child named by search whose Lang attribute equals
        /// mInstallLanguage, or "" if none matches. With Name elements for "de-de" and "en-us" and
        /// the language set to "en-us", the second one is returned.
        /// </summary>
        private string GetLanguageText(XmlNode cnode, String search)
        {
            string resultend = "";
            foreach (XmlNode textNode in cnode.SelectNodes(search))
            {
                XmlNode langAttribute = textNode.Attributes.GetNamedItem("Lang");
                if (langAttribute != null && langAttribute.Value == mInstallLanguage)
                {
                    resultend = textNode.InnerText;
                    break;
                }
            }

            return resultend;
        }

        /// <summary>
        /// Rebuilds the tree for the current channel. If the description has no device information,
        /// the tree stays empty and _configurationRootNode keeps its previous value.
        /// </summary>
        private void InitTreeView()
        {
            tvwSpecific.Nodes.Clear();

            // The entry count is taken before reading so that defaults added by ReadParameters can
            // be detected afterwards.
            int NumberOfPreviousItems = _drv.DriverConfiguration.Count;
            MyNode treeNode = new MyNode("", MyNode.ControlTypeDevice.None);
            IDeviceInformation devInfo = this.GetDeviceInformation();
            if (devInfo != null)
            {
                XmlDocument configurationFile = devInfo.Description;
                // Everything after this depends on the description having a
                // CfgDescription/DeviceConfiguration element. If it is missing, the node is null
                // and ReadConfigurationBySpecific throws.
                _configurationRootNode = configurationFile.SelectSingleNode("CfgDescription/DeviceConfiguration");

                // get specific configuration
                ReadConfigurationBySpecific(treeNode);

                treeNode.Expand();

                if (tvwSpecific.Nodes.Count > 0)
                {
                    // Selecting the first top-level node raises AfterSelect, which fills the
                    // editors for it.
                    tvwSpecific.Nodes[0].Select();
                }

                // A changed entry count means defaults were added while reading, so the channel is
                // saved right away.
                if (NumberOfPreviousItems != _drv.DriverConfiguration.Count)
                {
                    SaveData();
                }
            }
        }

        /// <summary>
        /// Resolves the development file from the channel's Type and Device and loads its device
        /// information, which may be null.
        /// </summary>
        private IDeviceInformation GetDeviceInformation()
        {
            IDeviceInformation deviceInformation = null;
            deviceInformation = DevicesHelper2.GetIDeviceInformation(DevicesHelper2.GetDevelopmentFile(_drv.Type, _drv.Device));

            return deviceInformation;
        }

        /// <summary>
        /// Configuration key for a parameter: the CfgXPath attribute when it is present and
        /// non-empty, otherwise the Section attribute. Reading, writing and deleting all use this
        /// same key.
        /// </summary>
        private string TryToGetProjectFileIdentifier(XmlNode sectionNode)
        {
            string var;
            XmlNode xPathAttribute = sectionNode.Attributes.GetNamedItem("CfgXPath");
            var = xPathAttribute != null ? xPathAttribute.Value : null;
            if (var == null || var.Length <= 0)
            {
                var = sectionNode.Attributes.GetNamedItem("Section").Value;
            }

            return var;
        }

        /// <summary>
        /// Detaches the value handlers before anything else so that filling the editors does not
        /// write values back. It then hides all editors and clears the info, default and range
        /// fields. A null node leaves the panel cleared.
        /// </summary>
        private void RefeshControls(MyNode cnode)
        {
            this.DeleteDynamicControlsEvents();

            chkCheckValue.Visible = false;
            cboComboBoxValue.Visible = false;
            txtTextValue.Visible = false;
            numNumericValue.Visible = false;

            lblUnit.Visible = false;

            txtDefault.Text = "";
            txtMax.Text = "";
            txtMin.Text = "";
            txtInfo.Text = "";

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
                    default:
                        break;
                }

                txtInfo.Text = cnode.Information;

                if (cnode.Unit != null)
                {
                    lblUnit.Text = cnode.Unit;
                    lblUnit.Visible = true;
                }

                if (cnode.DefaultDisplayValue != null)
                {
                    txtDefault.Text = cnode.DefaultDisplayValue.ToString();
                }

                if (cnode.ControlType != MyNode.ControlTypeDevice.None)
                {
                    lblActualValue.Visible = true;
                }

                // Branch nodes show the text editor empty and disabled as a placeholder. Parameter
                // nodes re-enable it, and their own Show method decides which editor is visible.
                if (cnode.ControlType == MyNode.ControlTypeDevice.None)
                {
                    txtTextValue.Value = "";
                    if (txtTextValue.Visible == false)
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
        /// Fills the combo while its handler is detached, because Items.Clear and setting
        /// SelectedIndex would otherwise write to the configuration. The handler is attached again
        /// before the combo becomes visible.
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

            string t = "";
            try
            {
                // ReadConfig gets the node default as a fallback. A failing read leaves t empty,
                // and then no item is selected.
                t = Convert.ToString(DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default));
            }
            catch (Exception) { }
            
            if (t != "")
            {
                this.cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.cboComboBoxValue, t);
            }

            this.cboComboBoxValue.SelectedIndexChanged += new EventHandler(this.cboComboBoxValue_SelectedIndexChanged);

            this.cboComboBoxValue.Visible = true;
        }

        private void ShowCheckBox(MyNode cnode)
        {
            this.chkCheckValue.CheckedChanged -= new EventHandler(this.chkCheckValue_CheckedChanged);

            this.chkCheckValue.Tag = cnode;

            // -100 marks that no integer could be read: ReadConfig threw, or the unboxing cast
            // failed because the stored value was not a boxed int. In that case the check state is
            // left as it was.
            int v = -100;
            try
            {
                v = (int)DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default);
            }
            catch (Exception) { }

            if (v != -100)
            {
                // Any nonzero value checks the box, matching the "1"/"0" strings written by
                // chkCheckValue_CheckedChanged.
                if (v == 0)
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

        private void ShowTextBox(MyNode cnode)
        {
            this.txtTextValue.ValueChanged -= new ValueChangedEventHandler(this.txtTextValue_ValueChanged);

            this.txtTextValue.Tag = cnode;

            // If the read fails or the cast throws, the editor shows an empty string.
            string v = "";
            try
            {
                v = (string)DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default);
            }
            catch (Exception) { }

            this.txtTextValue.Value = v;
                            
            this.txtTextValue.ValueChanged += new ValueChangedEventHandler(this.txtTextValue_ValueChanged);

            this.txtTextValue.Visible = true;
        }

        /// <summary>
        /// Applies the node's range to the editor and shows it in the read-only Max/Min fields. The
        /// range fields are only made visible when either limit is nonzero, which is the state of a
        /// node that had no AllowedValueRange.
        /// </summary>
        private void ShowNumericBox(MyNode cnode)
        {
            this.numNumericValue.ValueChanged -= new ValueChangedEventHandler(this.numNumericValue_ValueChanged);

            this.numNumericValue.Tag = cnode;

            this.numNumericValue.LimitMax = cnode.Max;
            this.txtMax.Text = cnode.Max.ToString();
            this.numNumericValue.LimitMin = cnode.Min;
            this.txtMin.Text = cnode.Min.ToString();

            if (cnode.Max != 0 || cnode.Min != 0)
            {
                txtMax.Visible = true;
                lblMax.Visible = true;
                txtMin.Visible = true;
                lblMin.Visible = true;
            }

            // Starts at 0 so that a failed read or conversion shows zero instead of keeping the
            // previous node's value.
            double v = 0;
            try
            {
                v = Convert.ToDouble(DriverHelper.Instance.ReadConfig(cnode.Name, cnode.Default));
            }
            catch (Exception) { }
                        
            this.numNumericValue.Value = v;

            this.numNumericValue.ValueChanged += new ValueChangedEventHandler(this.numNumericValue_ValueChanged);

            this.numNumericValue.Visible = true;
        }

        /// <summary>
        /// Detaches all four value handlers, because the previously shown editor can be of any
        /// kind.
        /// </summary>
        private void DeleteDynamicControlsEvents()
        {
            numNumericValue.ValueChanged -= new ValueChangedEventHandler(this.numNumericValue_ValueChanged);
            txtTextValue.ValueChanged -= new ValueChangedEventHandler(this.txtTextValue_ValueChanged);
            chkCheckValue.CheckedChanged -= new EventHandler(this.chkCheckValue_CheckedChanged);
            cboComboBoxValue.SelectedIndexChanged -= new EventHandler(this.cboComboBoxValue_SelectedIndexChanged);
        }

        /// <summary>
        /// Writes only when the channel's configuration lacks the key, so defaults never overwrite
        /// existing entries.
        /// </summary>
        private void TryToAddParameterValueToConfig(string name, string value)
        {
            if (this._drv.DriverConfiguration.ContainsKey(name) == false)
            {
                DriverHelper.Instance.WriteConfig(name, value);
            }
        }

        private void TryToShowSpecificHelp()
        {
            // Help is looked up from the current description node and the driver name, with the
            // IN_OUT channel type.
            DevicesHelper2.ShowHelpFile(this, this._configurationRootNode, ChannelTypes.IN_OUT, _drv.DriverName);
        }

        #region IPropertyDialog interface
        public string Caption
		{
			get
			{				
				return this.GetMyText("grpSpecific");
			}
		}
		
		/// <summary>
		/// Ignores values that are not DRVChannelNode. The DriverHelper events are subscribed on
		/// every assignment, but the tree is only rebuilt when the channel object changes.
		/// </summary>
		public object DataSource
		{
			set 
			{
				DRVChannelNode tmp = value as DRVChannelNode;
				if(tmp != null)
				{
                    this.CreateManageData();

					if (this._drv != tmp)
					{
						this._drv = tmp;
                        // The editors are cleared before the tree is rebuilt, so nothing from the
                        // old channel stays visible while the new one loads.
                        this.RefeshControls(null);
						this.InitTreeView();
					}
				}
			}
		}

		/// <summary>
		/// Commits the channel's pending changes. It does nothing before a channel has been
		/// assigned.
		/// </summary>
		public void SaveData()
		{
            if (_drv != null)
            {
                _drv.ApplyChanges();
            }
		}
        #endregion
         
        /// <summary>
        /// Saving on leave means edits are committed when focus moves to another page, even if the
        /// page is never saved explicitly.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #region manage "driver changed" event
        /// <summary>
        /// Subscribes this page to the shared DriverHelper instance. DeleteManageData detaches the
        /// handlers again and disposes that instance.
        /// </summary>
        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
        }

        private void DeleteManageData()
        {
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
                DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);

                DriverHelper.Instance.Dispose();
            }
        }

        /// <summary>
        /// The order matters: the old parameters' keys are deleted while _configurationRootNode
        /// still points at the old description, the deletions are saved, and only then is the tree
        /// rebuilt from the new device description.
        /// </summary>
        void Instance_DriverChanged(object sender, EventArgs e)
        {
            this.DeleteConfigurationBySpecific();

            this.SaveData();
            this.RefeshControls(null);
            this.InitTreeView();
        }

        /// <summary>
        /// Walks the same 'specific' branches as ReadConfigurationBySpecific, so it removes exactly
        /// the keys that reading created. Nothing is deleted if no description has been loaded yet.
        /// </summary>
        private void DeleteConfigurationBySpecific()
        {
            if (this._configurationRootNode != null)
            {
                // get specific configuration
                XmlNodeList specificNodeList;
                specificNodeList = this._configurationRootNode.SelectNodes("Branch[@Section='specific']");
                if (specificNodeList != null)
                {
                    foreach (XmlNode specificNode in specificNodeList)
                    {
                        this.DeleteParameters(specificNode.Attributes.GetNamedItem("Section").Value);

                        DeleteConfiguration(specificNode);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first over nested Branch elements, deleting each branch's parameters before it
        /// descends.
        /// </summary>
        private void DeleteConfiguration(XmlNode branchStartNode)
        {
            XmlNodeList xmllist;
            xmllist = branchStartNode.SelectNodes("Branch");

            foreach (XmlNode entry in xmllist)
            {
                this.DeleteParameters(entry.Attributes.GetNamedItem("Section").Value);

                this.DeleteConfiguration(entry);
            }
        }
        
        /// <summary>
        /// Uses the same XPath and key rule as ReadParameters, so each deleted key matches a key
        /// that was written while reading.
        /// </summary>
        private void DeleteParameters(string parametername)
        {
            if (parametername != null)
            {
                XmlNodeList parameterList;
                parameterList = this._configurationRootNode.SelectNodes("//Parameter[@Section='" + parametername + "']");

                for (int i = 0; i < parameterList.Count; i++)
                {
                    XmlNode parameter = parameterList.Item(i);
                  
                    DriverHelper.Instance.DeleteConfig(this.TryToGetProjectFileIdentifier(parameter));
                }
            }
        }

        /// <summary>
        /// The SetDefaultValues event is subscribed to, but this handler does nothing.
        /// </summary>
        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Disposes designer components first, then detaches handlers and DriverHelper
        /// subscriptions through DisposeObjects, then lets the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates and places the controls. The constructor calls it before any handler is
        /// attached, so setting values here writes nothing. Most label and button texts here are
        /// German defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblActualValue = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblDefault = new System.Windows.Forms.Label();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.txtDefault = new System.Windows.Forms.TextBox();
            this.chkCheckValue = new System.Windows.Forms.CheckBox();
            this.numNumericValue = new MelveLor.Development.EditControl.EditControl();
            this.cboComboBoxValue = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txtTextValue = new MelveLor.Development.EditControl.EditControl();
            this.tvwSpecific = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.btnHelpSpezifisch = new System.Windows.Forms.Button();
            this.btnApplyDefaultValue = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numNumericValue)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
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
            // lblMin
            // 
            this.lblMin.Location = new System.Drawing.Point(264, 187);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(96, 16);
            this.lblMin.TabIndex = 7;
            this.lblMin.Text = "_Min:";
            this.lblMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMax
            // 
            this.lblMax.Location = new System.Drawing.Point(264, 161);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(96, 16);
            this.lblMax.TabIndex = 5;
            this.lblMax.Text = "_Max:";
            this.lblMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDefault
            // 
            this.lblDefault.Location = new System.Drawing.Point(264, 135);
            this.lblDefault.Name = "lblDefault";
            this.lblDefault.Size = new System.Drawing.Size(96, 16);
            this.lblDefault.TabIndex = 3;
            this.lblDefault.Text = "_Default:";
            this.lblDefault.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(361, 160);
            this.txtMax.Name = "txtMax";
            this.txtMax.ReadOnly = true;
            this.txtMax.Size = new System.Drawing.Size(146, 20);
            this.txtMax.TabIndex = 6;
            this.txtMax.TabStop = false;
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(361, 186);
            this.txtMin.Name = "txtMin";
            this.txtMin.ReadOnly = true;
            this.txtMin.Size = new System.Drawing.Size(146, 20);
            this.txtMin.TabIndex = 8;
            this.txtMin.TabStop = false;
            // 
            // txtDefault
            // 
            this.txtDefault.Location = new System.Drawing.Point(361, 134);
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.ReadOnly = true;
            this.txtDefault.Size = new System.Drawing.Size(146, 20);
            this.txtDefault.TabIndex = 4;
            this.txtDefault.TabStop = false;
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
            // cboComboBoxValue
            // 
            this.cboComboBoxValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboComboBoxValue.FormattingEnabled = true;
            this.cboComboBoxValue.Location = new System.Drawing.Point(96, 3);
            this.cboComboBoxValue.Name = "cboComboBoxValue";
            this.cboComboBoxValue.Size = new System.Drawing.Size(146, 21);
            this.cboComboBoxValue.TabIndex = 2;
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
            this.panel1.TabIndex = 1;
            this.panel1.TabStop = true;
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
            this.tvwSpecific.Location = new System.Drawing.Point(0, 0);
            this.tvwSpecific.Name = "tvwSpecific";
            this.tvwSpecific.PathSeparator = ".";
            this.tvwSpecific.SelectedNode = null;
            this.tvwSpecific.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.tvwSpecific.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.tvwSpecific.Size = new System.Drawing.Size(259, 208);
            this.tvwSpecific.TabIndex = 0;
            this.tvwSpecific.Text = "treeControl1";
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(265, 2);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(335, 94);
            this.txtInfo.TabIndex = 2;
            // 
            // btnHelpSpezifisch
            // 
            this.btnHelpSpezifisch.Location = new System.Drawing.Point(510, 185);
            this.btnHelpSpezifisch.Name = "btnHelpSpezifisch";
            this.btnHelpSpezifisch.Size = new System.Drawing.Size(76, 21);
            this.btnHelpSpezifisch.TabIndex = 21;
            this.btnHelpSpezifisch.Text = "Hilfe";
            this.btnHelpSpezifisch.UseVisualStyleBackColor = true;
            // 
            // btnApplyDefaultValue
            // 
            this.btnApplyDefaultValue.Location = new System.Drawing.Point(510, 134);
            this.btnApplyDefaultValue.Name = "btnApplyDefaultValue";
            this.btnApplyDefaultValue.Size = new System.Drawing.Size(76, 21);
            this.btnApplyDefaultValue.TabIndex = 20;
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
            this.Controls.Add(this.tvwSpecific);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtDefault);
            this.Controls.Add(this.txtMin);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.lblDefault);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.txtInfo);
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
         	
        /// <summary>
        /// Tree node that carries one parameter's configuration key, editor kind, default, range,
        /// unit and help text. Branch nodes are MyNode items with type None and an empty Name.
        /// </summary>
        private class MyNode : Crownwood.DotNetMagic.Controls.Node
        {
            #region internal data
            /// <summary>
            /// Set only by the constructor, so a node's editor kind never changes after creation.
            /// </summary>
            private ControlTypeDevice m_ControlType;
            public enum ControlTypeDevice
            {
                None,
                TextBox,
                NumericBox,
                ComboBox,
                CheckBox
            }

            /// <summary>
            /// Default as read from DefaultCfgValue. For combo nodes this is the stored CfgValue,
            /// and DefaultDisplayValue holds the text shown to the user.
            /// </summary>
            private object m_Default = null;
            private string m_DefaultDisplayValue = null;
            /// <summary>
            /// Maps the stored CfgValue to the display text. It is filled only for ComboBox nodes
            /// and is empty otherwise.
            /// </summary>
            public OrderedDictionary ComboboxValues = new OrderedDictionary();
            /// <summary>
            /// Both limits default to 0. ShowNumericBox treats 0/0 as a range not to display.
            /// </summary>
            private double m_Max = 0;
            private double m_Min = 0;
            private string m_Name = "";
            private string m_Information = "";
            /// <summary>
            /// Null when the parameter has no Unit element; RefeshControls only shows the unit
            /// label when this is non-null.
            /// </summary>
            private string m_Unit = null;
            #endregion

            public MyNode(string name, ControlTypeDevice controltype)
            {
                m_Name = name;
                m_ControlType = controltype;
            }

            #region properties
            /// <summary>
            /// Configuration key from TryToGetProjectFileIdentifier. It is used for every
            /// ReadConfig and WriteConfig call for this node, and it is empty for branch nodes.
            /// </summary>
            public string Name
            {
                get
                {
                    return m_Name;
                }
            }

            public ControlTypeDevice ControlType
            {
                get
                {
                    return m_ControlType;
                }
            }

            public string Information
            {
                get
                {
                    return m_Information;
                }
                set
                {
                    m_Information = value;
                }
            }

            public object Default
            {
                get
                {
                    return m_Default;
                }
                set
                {
                    m_Default = value;
                }
            }

            public string DefaultDisplayValue
            {
                get
                {
                    return m_DefaultDisplayValue;
                }
                set
                {
                    m_DefaultDisplayValue = value;
                }
            }

            public double Max
            {
                get
                {
                    return m_Max;
                }
                set
                {
                    m_Max = value;
                }
            }

            public double Min
            {
                get
                {
                    return m_Min;
                }
                set
                {
                    m_Min = value;
                }
            }

            public string Unit
            {
                get
                {
                    return m_Unit;
                }
                set
                {
                    m_Unit = value;
                }
            }
            #endregion
        }
    }
}
