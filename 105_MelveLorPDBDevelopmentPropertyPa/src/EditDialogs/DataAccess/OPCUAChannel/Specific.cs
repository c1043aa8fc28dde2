using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;

using Crownwood.DotNetMagic.Controls;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using EditControl = MelveLor.Development.EditControl;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Selection.Dialogs.Devices;

using MelveLor.PDB.Helper;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	/// <summary>
	/// Karteikarte für die spezifischen Einstellungen eines OPC UA Kanals.
	/// </summary>
	public class Specific : MelveLor.Development.PropertyDialogBase , IPropertyDialog
	{
		#region Klasse für TreeNode

		/// <summary>
		/// Tree node for one branch or parameter of the driver description. It holds the editor
		/// type, the default, limits, unit and info texts, and the project-file node the value is
		/// written to.
		/// </summary>
		private class MyNode : Crownwood.DotNetMagic.Controls.Node
		{
			public enum ControlTypeDevice { None, TextBox, NumericBox, ComboBox, CheckBox }
			private ControlTypeDevice m_ControlType;
			private string m_Name = "";
			private string m_Information = "";
			public OrderedDictionary ComboboxValues = new OrderedDictionary();
			private object m_Default;
			private string m_DefaultDisplayValue;
			private double m_Max;
			private double m_Min;
			private string m_Unit;
			private XmlNode m_XmlFileParameter;

			#region Construction

			public MyNode(string name, ControlTypeDevice controltype)
			{
				m_Name = name;
				m_ControlType = controltype;
			}

			#endregion


			#region Properties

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

			public XmlNode XmlFileParameter
			{
				get
				{
					return m_XmlFileParameter;
				}
				set
				{
					m_XmlFileParameter = value;
				}
			}


			#endregion
		}

		#endregion


		#region private/protected Declarations

		private OPCUAChannelNode _opc;              //PropertyObject
		private XmlDocument _driverXmlConfiguration;//Das XML Config File des Treibers, was als String an OPC übergeben wird
		private XmlNode _configurationRootNode;

		private IContainer components;
		private ComboBox cboComboBoxValue;
		private CheckBox chkCheckValue;
		private EditControl.EditControl numNumericValue;
		private Label lblUnit;
		private TextBox txtInfo;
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
		private Label lblInfo;
		private Button btnHelpSpezifisch;
		private Button btnApplyDefaultValue;
		private ToolTip toolTip1;

		#endregion


		#region private/protected Fields

		/// <summary>
		/// Sprache, in der die Texte aus der Treiber-XML angezeigt werden
		/// </summary>
		private string mInstallLanguage = "de-de";

		#endregion


		#region Construction

		/// <summary>
		/// Konstruktor Specific
		/// </summary>
		public Specific()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Sprache ermitteln
			if (RaldeRenInfoHelper.RaldeRenInfo.Culture.LCID == 1033)
				mInstallLanguage = "en-us";

			//Change the default value button
			MelveLor.Development.Helper.CDataAccess.ChangeChannelSpecificDefaultValueButton(panel1,btnApplyDefaultValue,toolTip1);

			// Handlers are attached after InitializeComponent, so the designer's initial values do
			// not trigger them.
			CreateEvents();
		}

		#endregion


		#region Dispose

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// Only the handlers registered in CreateEvents and CreateManageData are removed
				// here. The editor value handlers are attached per selected node.
				DeleteEvents();
				DeleteManageData();
			}
		}

		#endregion


		#region Events

		private void CreateEvents()
		{
			tvwSpecific.AfterSelect += new NodeEventHandler(tvwSpecific_AfterSelect);

			btnHelpSpezifisch.Click += new EventHandler(btnHelpSpezifisch_Click);
			btnApplyDefaultValue.Click += new EventHandler(btnApplyDefaultValue_Click);
			tvwSpecific.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			txtDefault.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			txtInfo.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			txtMax.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			txtMin.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			txtTextValue.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			numNumericValue.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
			cboComboBoxValue.HelpRequested += new HelpEventHandler(tvwSpecific_HelpRequested);
		}

		private void DeleteEvents()
		{
			tvwSpecific.AfterSelect -= new NodeEventHandler(tvwSpecific_AfterSelect);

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

		#endregion


		#region Event TreeView

		private void tvwSpecific_AfterSelect(TreeControl tc, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
		{
			// Only MyNode entries carry editor data. Other nodes are ignored.
			MyNode aNode = e.Node as MyNode;
			if(aNode !=null) 
			{
				RefreshControls(aNode);
			}
		}

		#endregion


		#region Event Hilfe

		private void btnHelpSpezifisch_Click(object sender, EventArgs e)
		{
			TryToShowSpecificHelp();
		}

		private void tvwSpecific_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			TryToShowSpecificHelp();
			// Handled stays false, so the help request still travels on to the parent controls
			// after the driver help has been tried.
			hlpevent.Handled = false;
		}

		#endregion


		#region Event ComboBox

		private void cboComboBoxValue_SelectedIndexChanged(object sender, EventArgs e)
		{
			MyNode aNode = cboComboBoxValue.Tag as MyNode;
			if(aNode !=null) 
			{
				// The control type is checked again because the Tag can still hold a node of
				// another type.
				if (aNode.ControlType ==MyNode.ControlTypeDevice.ComboBox)
				{	
					WriteConfig(aNode, ComboBoxItemString.GetComboBoxValue(cboComboBoxValue));
				}
			}
		}

		#endregion


		#region Event CheckBox

		private void chkCheckValue_CheckedChanged(object sender, EventArgs e)
		{
			MyNode aNode = chkCheckValue.Tag as MyNode;
			if(aNode !=null) 
			{
				if (aNode.ControlType ==MyNode.ControlTypeDevice.CheckBox)
				{	
					if (chkCheckValue.Checked)
					{
						// The check box value is stored as the string "1" or "0".
						WriteConfig(aNode,"1");
					}
					else
					{
						WriteConfig(aNode,"0");
					}
				}
			}
		}

		#endregion


		#region Event TextBox

		private void txtTextValue_ValueChanged(object sender, ValueChangedEventArgs e)
		{
			MyNode aNode = txtTextValue.Tag as MyNode;
			if(aNode !=null) 
			{
				if (aNode.ControlType ==MyNode.ControlTypeDevice.TextBox)
				{	
					WriteConfig(aNode,e.Value.ToString());
				}
			}
		}

		#endregion


		#region Event NumericBox

		private void numNumericValue_ValueChanged(object sender, ValueChangedEventArgs e)
		{
			MyNode aNode = numNumericValue.Tag as MyNode;
			if(aNode !=null) 
			{
				if (aNode.ControlType ==MyNode.ControlTypeDevice.NumericBox)
				{	
					WriteConfig(aNode,e.Value.ToString());
				}
			}
		}

		#endregion


		#region Event btnApplyDefaultValue

		private void btnApplyDefaultValue_Click(object sender, EventArgs e)
		{
			try
			{
				MyNode aNode = tvwSpecific.SelectedNode as MyNode;
				if(aNode !=null) 
				{
					switch (aNode.ControlType)
					{
						case MyNode.ControlTypeDevice.None:
						case MyNode.ControlTypeDevice.CheckBox:
							//do nothing
							break;
						case MyNode.ControlTypeDevice.TextBox:
							//set default text value
							txtTextValue.Value = aNode.Default;
							break;
						case MyNode.ControlTypeDevice.NumericBox:
							//set default numeric value
							numNumericValue.Value = aNode.Default;
							break;
						case MyNode.ControlTypeDevice.ComboBox:
							//set default combobox index
							cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboComboBoxValue, aNode.Default.ToString());
							break;
					}
				}
			}
			catch (Exception)
			{}
		}
		#endregion


		#region GetXML

		private XmlDocument GetXMLConfiguration()
		{
			//Wenn ein Treiber ausgewählt wurde und die XML-Datei vorhanden ist,
			//wird die XML-Datei zurückgegeben ansonsten nur das DocumentElement 
			//(ProjectFileConfiguration). 

			//das leere XML-Dokument
			XmlDocument driverXmlConfiguration = _opc.OpcConfiguration;
			
			//leeres XML-Dokument ohne Root-Node (z.B. neu erstellter OPC Channel)
			if(_opc.OpcConfiguration.SelectSingleNode("Configuration") == null)
			{
				//Erstelle Root-Node mit Namen Configuration und hänge es an das XML-Dokument 
				driverXmlConfiguration.AppendChild(driverXmlConfiguration.CreateElement("Configuration"));
			}
			return driverXmlConfiguration;
		}

		#endregion


		#region Hilfsmethoden

		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		private string GetMyText(string name, params object[] args)
		{
			return this.GetText(name, args);
		}
		#endregion


		#region Konfiguration aus XML-Datei einlesen

		/// <summary>
		/// Liest die spezifischen Werte vom Treiber aus der Treiber-XML.
		/// </summary>
		/// <param name="treenode">Übergeordneter TreeNode.</param>
		private void ReadConfigurationBySpecific(MyNode treenode)
		{
			//Ermitteln aller Branch-Nodes mit dem Attribut Section=specific in der Treiber-XML.
			XmlNodeList branchNodeList = _configurationRootNode.SelectNodes("Branch[@Section='specific']");
			if (branchNodeList != null)
			{
				foreach (XmlNode branchNode in branchNodeList)
				{
					//Branch-Node ist immer ein Section im Project-File.
					XmlNode sectionprojectfile = DriverHelper.Instance.AddSection(null, TryToGetProjectFileIdentifier(branchNode), 0);
					
					ReadParameters(null, sectionprojectfile, branchNode.Attributes.GetNamedItem("Section").Value);
					ReadConfiguration(null, branchNode, sectionprojectfile);
				}
			}
		}


		/// <summary>
		/// Liest die Konfiguration vom Treiber aus der Treiber-XML.
		/// </summary>
		/// <param name="treenode">Übergeordneter TreeNode.</param>
		/// <param name="branchStartNode">Übergeordneter Branch-Node.</param>
		/// <param name="parentSectionProjectFile">Übergeordnete Project-File-Section.</param>
		private void ReadConfiguration(MyNode treenode, XmlNode branchStartNode, XmlNode parentSectionProjectFile)
		{
			XmlNodeList branchNodeList = branchStartNode.SelectNodes("Branch");
			
			XmlNode sectionProjectFile;
			MyNode aNode;
			foreach (XmlNode branchNode in branchNodeList)
			{
				XmlAttribute ListNumberAttribute = branchNode.Attributes["MaxOccurs"];
				if(ListNumberAttribute != null)
				{
					//der Wert in der Listennummer beginnt von 1-x
					for(int i = 1 ; i <= Convert.ToInt32(ListNumberAttribute.Value); i++)
					{
						sectionProjectFile = DriverHelper.Instance.AddSection(parentSectionProjectFile, TryToGetProjectFileIdentifier(branchNode), i);
						
						aNode = TryToAddParameters(treenode, branchNode, parentSectionProjectFile, sectionProjectFile);
						//rekursiv die weiteren Knoten durchsuchen
						ReadConfiguration(aNode, branchNode, sectionProjectFile);
					}
				}
				else
				{
					sectionProjectFile = DriverHelper.Instance.AddSection(parentSectionProjectFile, TryToGetProjectFileIdentifier(branchNode), 0);

					aNode = TryToAddParameters(treenode, branchNode, parentSectionProjectFile, sectionProjectFile);
					//rekursiv die weiteren Knoten durchsuchen
					ReadConfiguration(aNode, branchNode, sectionProjectFile);
				}
			}
		}


		/// <summary>
		/// Fügt eine neuen Parameter zu Project-File hinzu. 
		/// Im Project-File hat ein Branch-Node immer das Zeichen ({) als Namen, es gehört zu einem Section. 
		/// Ein Parameter hat immer einen Namen und Wert.
		/// </summary>
		/// <param name="treenode">Übergeordneter TreeNode.</param>
		/// <param name="branchNode">Branch-Node, der hinzugefügt werden soll.</param>
		/// <param name="parentSectionProjectFile">Übergeordneter Project-File-Section.</param>
		/// <param name="sectionProjectFile">Project-File-Section dem der Parameter hinzugefügt werden soll.</param>
		/// <returns></returns>		
		private MyNode TryToAddParameters(MyNode treenode, XmlNode branchNode, XmlNode parentSectionProjectFile, XmlNode sectionProjectFile)
		{
			MyNode aNode = null;
			// Branch nodes use ControlTypeDevice.None, so selecting them shows only their
			// information text.
			aNode = new MyNode("", MyNode.ControlTypeDevice.None);
			aNode.Text = GetLanguageText(branchNode, "Name");
			aNode.Information = GetLanguageText(branchNode, "Info");
							
			if (treenode == null)
			{
				// A null parent means the node goes to the top level of the tree.
				tvwSpecific.Nodes.Add(aNode);
			}
			else
			{
				treenode.Nodes.Add(aNode);
			}
			// Parameters whose Section matches this branch become children of the branch node in
			// the tree.
			ReadParameters(aNode, sectionProjectFile, branchNode.Attributes.GetNamedItem("Section").Value);
			return aNode;
		}


		/// <summary>
		/// Liest alle Parameterwerte im XML-Dokument, die zu einem Branch gehören.
		/// </summary>
		/// <param name="treenode">Übergeordneter Treenode.</param>
		/// <param name="sectionProjectFile">Project-File-Section dem der Parameter hinzugefügt werden soll.</param>
		/// <param name="parametername">Parametername, nachfolgende Parameter werden erkannt.</param>
		private void ReadParameters(MyNode treenode, XmlNode  sectionProjectFile, string parametername)
		{
			if (parametername != null)
			{
				// The path starts with "//", so it matches Parameter elements with this Section
				// anywhere in the driver description, not only those below the current branch.
				// Parameters are therefore linked by their Section attribute, not by where they
				// sit in the XML.
				XmlNodeList parameterNodeList = _configurationRootNode.SelectNodes("//Parameter[@Section='"+ parametername +"']");
				
				for(int i = 0; i < parameterNodeList.Count; i++)
				{
					XmlNode parameterNode = parameterNodeList.Item(i);

					XmlNode AllowedValueRange = parameterNode.SelectSingleNode("AllowedValueRange");
					MyNode aNode = null;
					string defaultvaluefromconfig = null;
					XmlNode defaultValueNode = parameterNode.SelectSingleNode("DefaultCfgValue");
					if (defaultValueNode!=null) 
					{
						defaultvaluefromconfig = defaultValueNode.InnerText;
					}
					//Parameter zu Project-File-Section.
					XmlNode newxmlparameter = DriverHelper.Instance.AddParameter(sectionProjectFile, TryToGetProjectFileIdentifier(parameterNode), defaultvaluefromconfig, false);

					if (AllowedValueRange != null)
					{
						// The tree node's Name holds the CfgXPath of the parameter. The
						// project-file node itself is kept in XmlFileParameter.
						aNode = new MyNode(parameterNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.NumericBox);
						aNode.Max = Convert.ToDouble(AllowedValueRange.Attributes.GetNamedItem("CfgMaxValue").Value);
						aNode.Min = Convert.ToDouble(AllowedValueRange.Attributes.GetNamedItem("CfgMinValue").Value);
						//Default
						aNode.Default = defaultvaluefromconfig;
						aNode.DefaultDisplayValue = defaultvaluefromconfig;
					}
					else 
					{
						XmlNodeList allowedValueNodeList = parameterNode.SelectNodes("AllowedValue");
						//Combobox mit inhalt der XML-Datei.
						if (allowedValueNodeList != null && allowedValueNodeList.Count > 0) 
						{
							aNode = new MyNode(parameterNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.ComboBox);
							for (int j = 0; j < allowedValueNodeList.Count; j++)
							{
								XmlNode nodeallowedValue = allowedValueNodeList.Item(j);
								if (nodeallowedValue!=null)
								{
									//key = Config-Wert (zu speicherner Wert)
									//value = Anzeigewert
									aNode.ComboboxValues.Add(nodeallowedValue.Attributes.GetNamedItem("CfgValue").Value, nodeallowedValue.Attributes.GetNamedItem("Value").Value);
								}
							}
							aNode.Default = defaultvaluefromconfig;

							//Combobox mit Default-Index
							defaultValueNode = parameterNode.SelectSingleNode("DefaultCfgValue");
							if (defaultValueNode != null) 
							{
								// If the default is not one of the allowed values, the raw
								// configuration value is shown as the default instead of a display
								// text.
								if (aNode.ComboboxValues.Contains(defaultvaluefromconfig))
								{
									aNode.DefaultDisplayValue = Convert.ToString(aNode.ComboboxValues[defaultvaluefromconfig]);
								}
								else
								{
									aNode.DefaultDisplayValue = defaultvaluefromconfig;
								}
							}
						}
						//TextBox
						else
						{
							aNode = new MyNode(parameterNode.Attributes.GetNamedItem("CfgXPath").Value, MyNode.ControlTypeDevice.TextBox);

							//Default
							aNode.Default = defaultvaluefromconfig;
							aNode.DefaultDisplayValue = defaultvaluefromconfig;
						}
					}
					// Each tree node keeps the project-file parameter it edits. All reads and
					// writes of the page go through this reference.
					aNode.XmlFileParameter = newxmlparameter;
					aNode.Text = GetLanguageText(parameterNode, "Name");
					aNode.Information = GetLanguageText(parameterNode, "Info");

					XmlNode UnitNode = parameterNode.SelectSingleNode("Unit");
					if (UnitNode != null)
					{
						aNode.Unit = UnitNode.InnerText;
					}
					#region zum TreeNode hinzufügen

					if (treenode == null)
					{
						tvwSpecific.Nodes.Add(aNode);
					}
					else
					{
						treenode.Nodes.Add(aNode);
					}
					#endregion
				}
			}
		}

		#endregion


		#region Methoden für TryToGet

		/// <summary>
		/// Versucht in Abhängigkeit der Treiber-XML die entsprechende ProjectFile-Abbildung zu ermitteln.
		/// </summary>
		/// <param name="sectionNode">Der zu suchende Section-Knoten der Treiber-XML.</param>
		/// <returns>Gefunde Abbildung.</returns>
		private string TryToGetProjectFileIdentifier(XmlNode sectionNode)
		{
			string aIdentifier = sectionNode.Attributes.GetNamedItem("CfgXPath").Value;
			// CfgXPath decides where the value lives in the project file. When it is empty, the
			// Section name is used instead. Both attributes must exist, since GetNamedItem returns
			// null for a missing one and .Value would then throw.
			if (aIdentifier == null || aIdentifier.Length <=0)
			{
				aIdentifier = sectionNode.Attributes.GetNamedItem("Section").Value;
			}
			return aIdentifier; 
		}


		/// <summary>
		/// Liefert aus den Attributen den Testinhalt der entsprechenden Sprache zurück in Abhängigkeit was im XML-File steht.
		/// </summary>
		/// <param name="cnode">Der zu suchende Knotenbreich.</param>
		/// <param name="search">Attribut-Name der im Node gesucht werden soll.</param>
		/// <returns></returns>
		private string GetLanguageText(XmlNode cnode, string search)
		{
			// If no entry has a Lang attribute equal to mInstallLanguage, the empty string is
			// returned. There is no fallback to another language.
			string text = "";
			//Find Name in current language
			foreach (XmlNode tmpnode in cnode.SelectNodes(search))
			{
				XmlNode lang = tmpnode.Attributes.GetNamedItem("Lang");
				if (lang != null && lang.Value == mInstallLanguage)
				{
					text = tmpnode.InnerText;
					break;
				}
			}
			return text;
		}
		#endregion
		

		#region InitMe

		/// <summary>
		/// Initialisiert die TabPage mit Werten.
		/// </summary>
		private void InitMe()
		{
			// This guarantees a Configuration root before the tree writes sections into it.
			_driverXmlConfiguration = this.GetXMLConfiguration();
		}
		
		#endregion


		#region InitTreeview
		/// <summary>
		/// Initialisiert und füllt die Treeeview.
		/// </summary>
		private void InitTreeView()
		{
			tvwSpecific.Nodes.Clear();
			MyNode aTreeNode = new MyNode("", MyNode.ControlTypeDevice.None);
			// Without driver information the tree stays empty and nothing is written.
			IDeviceInformation driverinfo = GetDeviceInformation();
			if (driverinfo != null) 
			{
				// An das device.xml wird nichts übergeben ausser der Zählvariable am Schluss um ein Parameter anzuhängen an die Services.

				//gibt die Treiber-Description.xml zurück
				XmlDocument doc = driverinfo.Description;

				//GetRootNode from Configuration
				_configurationRootNode = (XmlNode)doc.SelectSingleNode("CfgDescription/DeviceConfiguration");

				#region Vorher merken um evt. eine Speicherung zu starten

				//merken des alten Wertes, um eine Speicherung auszuführen
				string oldValue =_opc.OpcConfiguration.InnerXml;
				
				#endregion

				//Treenode für alle spezifischen Daten anhängen
				ReadConfigurationBySpecific(aTreeNode);

				//Alle Gerätedatenpunkte erweitern
				aTreeNode.Expand();

				//Dieser Node muss beim Anzeigen in der Dialogbox angeclickt sein, damit die Werte in die Controls geschrieben werden.
				if(tvwSpecific.Nodes.Count >0)
				{
					//Der erste Node wird selectiert, weil dann Informationen die TBs angezeigt werden
					tvwSpecific.Nodes[0].Select();
				}

				#region Nachher Vergleichen, wenn ungleich dann Daten speichern

				//die Werte später mit alten Werten vergleichen,
				//wenn die Werte ungleich aufweisen, 
				//dann wurden die Werte im XML File verändert 
				//und es muss eine Speicherung ausgeführt werden, 
				//damit immer ein aktueller Wert an den Server gesandt wird
				if(oldValue != _opc.OpcConfiguration.InnerXml)
				{
					SaveData();
				}
				#endregion
			}
		}
		
		#endregion


		#region GetDeviceInformation
		
		private IDeviceInformation GetDeviceInformation()
		{
			return DevicesHelper2.GetIDeviceInformation(DevicesHelper2.GetDevelopmentFile(_opc.Type,_opc.OPCServerName));
		}

		#endregion


		#region Refresh of Controls

		private void RefreshControls(MyNode cnode)
		{
			// Handlers are detached before editors are hidden or reset, so clearing their values
			// does not write into the previously selected parameter.
			DeleteDynamicControlsEvents();

			chkCheckValue.Visible = false;
			cboComboBoxValue.Visible =false;
			txtTextValue.Visible = false;
			numNumericValue.Visible = false;

			lblUnit.Visible = false;

			//Labels leeren
			txtDefault.Text = "";
			txtMax.Text = "";
			txtMin.Text = "";
			lblInfo.Text = "";
			txtInfo.Text = "";

			if (cnode != null) 
			{
				#region Controltype
				
				switch (cnode.ControlType)
				{
					case MyNode.ControlTypeDevice.ComboBox:
						ShowComboBox(cnode);
						break;
					case MyNode.ControlTypeDevice.CheckBox:
						ShowCheckBox(cnode);
						break;
					case MyNode.ControlTypeDevice.TextBox:
						ShowTextBox(cnode);
						break;
					case MyNode.ControlTypeDevice.NumericBox:
						ShowNumericBox(cnode);
						break;
					case MyNode.ControlTypeDevice.None:
						break;
				}
				#endregion	

				lblInfo.Text = cnode.Information;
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
				//show ActualValue
				if (cnode.ControlType != MyNode.ControlTypeDevice.None)
				{
					lblActualValue.Visible = true;
				}
				if (cnode.ControlType == MyNode.ControlTypeDevice.None)
				{
					// Group nodes without a value show an empty, disabled text box, so the value
					// row keeps its layout.
					txtTextValue.Value = "";
					if(!txtTextValue.Visible)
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
					// Enabled is changed only when needed, to avoid redundant state changes on the
					// control.
					if (!txtTextValue.Enabled)
					{
						txtTextValue.Enabled = true;
					}
				}
			}
		}
		#endregion


		#region Showcontrol by type

		private void ShowComboBox(MyNode cnode)
		{
			//wenn der Wert nicht vorhanden ist, dann wird aus der Treiber-XML der Wert ausgewählt,
			//und im Eventhandler wird der gültige Wert zurückgeschrieben
		
			cboComboBoxValue.SelectedIndexChanged -= new EventHandler(cboComboBoxValue_SelectedIndexChanged);
			cboComboBoxValue.Tag = cnode;
			//loesche combobox inhalt
			cboComboBoxValue.Items.Clear();
			//combobox mit inhalt der XMl-datei auffüllen
			//key = Config-Wert, value = Anzeigewert
			foreach (object valueofconfigfile in cnode.ComboboxValues.Keys)
			{
				ComboBoxItemString item = new ComboBoxItemString (Convert.ToString(cnode.ComboboxValues[valueofconfigfile]), valueofconfigfile.ToString());
				cboComboBoxValue.Items.Add(item);
			}
			
			//Zeigt default-config wert im Controll
			string aIndex = "";
			try 
			{
				// If reading fails or nothing is stored, no entry is preselected.
				aIndex = Convert.ToString(ReadConfig(cnode));
			}
			catch(Exception){}

			//exisitiert Wert in der projectfile
			if (aIndex != "")
			{
				cboComboBoxValue.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboComboBoxValue, aIndex);
			}
			// The handler is attached again only after the stored value is displayed, so later
			// writes come from the user alone.
			cboComboBoxValue.SelectedIndexChanged += new EventHandler(cboComboBoxValue_SelectedIndexChanged);
			cboComboBoxValue.Visible = true;
		}

		private void ShowCheckBox(MyNode cnode)
		{
			chkCheckValue.CheckedChanged-=new EventHandler(chkCheckValue_CheckedChanged);
			chkCheckValue.Tag = cnode;
			//wenn der Wert nicht vorhanden ist, dann wird aus der Treiber-XML der Wert ausgewählt,
			//und im Eventhandler wird der gültige Wert zurückgeschrieben
		
			int checkstate=-100;
			try 
			{
				checkstate = (int)ReadConfig(cnode);
			}
			catch(Exception){}
			
			//prüfung ob ein wert eingelesen wurden ist.
			if (checkstate != -100)
			{
				// Only 0 clears the box. Every other stored number checks it, matching the "0" and
				// "1" written by the CheckedChanged handler.
				if (checkstate == 0)
				{
					chkCheckValue.Checked = false;
				}
				else
				{
					chkCheckValue.Checked = true;
				}
			}
			chkCheckValue.CheckedChanged+=new EventHandler(chkCheckValue_CheckedChanged);
			chkCheckValue.Visible = true;
		}

		private void ShowTextBox(MyNode cnode)
		{
			txtTextValue.ValueChanged-=new ValueChangedEventHandler(txtTextValue_ValueChanged);
			txtTextValue.Tag = cnode;
			string aValue = "";	
			//wenn der Wert nicht vorhanden ist, dann wird aus der Treiber-XML der Wert ausgewählt,
			//und im Eventhandler wird der gültige Wert zurückgeschrieben
			try 
			{
				// A failed read leaves the text box empty rather than keeping the text of the
				// previous node.
				aValue = (string)ReadConfig(cnode);
			}
			catch(Exception){}
		
			txtTextValue.Value = aValue;
			
			txtTextValue.ValueChanged+=new ValueChangedEventHandler(txtTextValue_ValueChanged);
			txtTextValue.Visible = true;
		}

		private void ShowNumericBox(MyNode cnode)
		{
			numNumericValue.ValueChanged-=new ValueChangedEventHandler(numNumericValue_ValueChanged);
			numNumericValue.Tag = cnode;
			// The limits from the driver XML replace the designer defaults of 1 and 250 for each
			// numeric node.
			numNumericValue.LimitMax = cnode.Max;
			txtMax.Text = cnode.Max.ToString();
			numNumericValue.LimitMin = cnode.Min;
			txtMin.Text = cnode.Min.ToString();
		
			// Min and Max both default to 0 for nodes without a range. The range labels are shown
			// only when at least one limit is non-zero.
			if (cnode.Max != 0 || cnode.Min != 0)
			{
				txtMax.Visible = true;
				lblMax.Visible = true;
				txtMin.Visible = true;
				lblMin.Visible = true;
			}

			//wenn der Wert nicht vorhanden ist, dann wird aus der Treiber-XML der Wert ausgewählt,
			//und im Eventhandler wird der gültige Wert zurückgeschrieben
			double aValue = 0;
			try 
			{
				aValue = Convert.ToDouble(ReadConfig(cnode));
			}
			catch(Exception){}
		
			numNumericValue.Value = aValue;
			
			numNumericValue.ValueChanged+=new ValueChangedEventHandler(numNumericValue_ValueChanged);
			numNumericValue.Visible = true;
		}
		#endregion


		#region Delete Dynamic controls events
		
		private void DeleteDynamicControlsEvents()
		{
			numNumericValue.ValueChanged-=new ValueChangedEventHandler(numNumericValue_ValueChanged);
			txtTextValue.ValueChanged-=new ValueChangedEventHandler(txtTextValue_ValueChanged);
			chkCheckValue.CheckedChanged-=new EventHandler(chkCheckValue_CheckedChanged);
			cboComboBoxValue.SelectedIndexChanged-=new EventHandler(cboComboBoxValue_SelectedIndexChanged);
		}
		
		#endregion


		/// <summary>
		/// Schreibt die Konfiguration an die vorgesehene Stelle in der Projekt-Datei
		/// </summary>
		/// <param name="cNode">Das Konfigurationselement.</param>
		/// <param name="value">Der Konfigurationswert.</param>
		private void WriteConfig(MyNode cNode, string value)
		{
			try
			{
				if(cNode != null)
				{
					//schreibt wert in die vorgesehene stelle in der Projekt-Datei
					cNode.XmlFileParameter.Value = value;
				}
			}
			catch(Exception){}
		}


		/// <summary>
		/// Liest die Konfiguration von der vorgesehenen Stelle in der Projekt-Datei.
		/// </summary>
		/// <param name="cNode">Das Konfigurationselement.</param>
		/// <returns></returns>
		private object ReadConfig(MyNode cNode)
		{
			object val = null;
			if (cNode != null)
			{
				// The stored value is returned as read from the project-file node. Callers convert
				// it and catch failures themselves.
				val = cNode.XmlFileParameter.Value;
			}
			return val;
		}


		/// <summary>
		/// Zeigt die Hilfe an falls vorhanden.
		/// </summary>
		private void TryToShowSpecificHelp()
		{
			// The help shown depends on the driver description and the OPC server name of the
			// current channel.
			DevicesHelper2.ShowHelpFile(this, _configurationRootNode, ChannelTypes.OPCUA, _opc.OPCServerName);		
		}



		#region IPropertyDialog Members

		/// <summary>
		/// Titel der Karteikarte
		/// </summary>
		public string Caption
		{
			get
			{
				return GetMyText("grpSpecific");
			}
		}

		/// <summary>
		/// Property zum setzen der zu bearbeitenden Daten
		/// </summary>
		public object DataSource
		{
			set
			{
				OPCUAChannelNode node = value as OPCUAChannelNode;
				
				if (node != null)
				{
					// Handlers on the shared DriverHelper instance are registered on every non-null
					// assignment, replacing any earlier registration of this page.
					CreateManageData();
					//testen ob es sich um ein neues Selektierte Objekt handelt
					if (node != _opc)
					{
						_opc = node;
						InitMe();
						// The editors are cleared and their handlers detached before the tree is
						// rebuilt, so nodes of the previous channel can no longer receive writes.
						RefreshControls(null);
						InitTreeView();
					}
				}
			}
		}

		#endregion


		#region ISavable Members

		/// <summary>
		/// Methode zum Speichern der Daten
		/// </summary>
		public void SaveData()
		{
			// Nothing is saved before a channel has been assigned.
			if (_opc != null)
			{
				//Übernehmen aller geänderten Parameter in der HA
				_opc.ApplyChanges();
			}
		}

		#endregion


		#region Base Events

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page applies the changes to the channel, so edits are kept even without
			// an explicit save.
			this.SaveData();
			base.OnLeave(e);
		}

		#endregion


		#region Manage Data

		/// <summary>
		/// Manage Data erzeugen
		/// </summary>
		private void CreateManageData()
		{
			DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
			DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);
			DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
			DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
		}


		/// <summary>
		/// Manage Data löschen
		/// </summary>
		private void DeleteManageData()
		{
			// DriverHelper.Instance is shared. Disposing it here affects every other user of that
			// instance.
			if (DriverHelper.Instance != null)
			{
				DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
				DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);
				DriverHelper.Instance.Dispose();
			}
		}

		#region EventHandler

		private void Instance_SetDefaultValues(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wenn der Treiber geändert wird, wird auch die ProjectFileInformation aktualisiert.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Instance_DriverChanged(object sender, EventArgs e)
		{
			// Pending changes are applied before the tree is rebuilt for the new driver, because
			// the rebuild replaces every node and its link to the project file.
			SaveData();

			RefreshControls(null);

			//den Knoten wieder auf definierten Zustand setzen, damit die Verarbeitung geordnet wiederum beginnen kann
			this.InitTreeView();
		}
		#endregion
		#endregion


		#region FunctionalFunctions

		public void DeleteSpecificConfiguration()
		{
			//das leere XML-Dokument
			_driverXmlConfiguration = GetXMLConfiguration();

			if (_configurationRootNode != null)
			{
				XmlNode branchNode = _configurationRootNode.SelectSingleNode("Branch[@Section='specific']");
				if (branchNode != null)
				{
					string projectfileidentifier = TryToGetProjectFileIdentifier(branchNode);
					if (projectfileidentifier !=null && projectfileidentifier.Length > 0 && _driverXmlConfiguration != null)
					{
						//Holt sich Root-Element (Configuration) im XML-File.
						XmlNode rootNodeProjectFile = _driverXmlConfiguration.ChildNodes[0];
						if (rootNodeProjectFile != null)
						{
							//über den LogicalPath des ausgewählten Treibers wird der entsprechende Treiber-Knoten mit den Treiberparameter geholt
							XmlNode specificNode = rootNodeProjectFile.SelectSingleNode(projectfileidentifier);
							if (specificNode != null)
							{
								// Only the top-level specific section named by the identifier is
								// removed. Its parameters go with it as child nodes.
								rootNodeProjectFile.RemoveChild(specificNode);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Designer generated code

		/// <summary>
		/// Gibt die verwendeten Ressourcen frei.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (DriverHelper.Instance != null)
				{
					DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
					DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);
				}
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#endregion


		#region Initialize Components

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
			this.numNumericValue.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Maximum;
			this.numNumericValue.LimitMax = 250;
			this.numNumericValue.LimitMin = 1;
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
			this.tvwSpecific.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OneNode;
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
			this.txtTextValue.LimitMax = 255;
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
