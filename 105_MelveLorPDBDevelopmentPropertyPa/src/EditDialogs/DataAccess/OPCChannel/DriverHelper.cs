/*
 * Holds one process-wide wrapper around an OPC channel's XML configuration document, rooted at an
 * element named Configuration that the constructor finds or creates. CreateInstance replaces the
 * current wrapper after disposing the old one, and callers reach it through Instance. Sections are
 * child elements, addressed by paths split on '/', and parameters are attributes on them; the Add
 * and Read methods create both on demand. DriverHasChanged removes every section under the root
 * before raising DriverChanged, and two overloads map checkbox state to the strings "-1" and "0".
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    using System.Xml;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System;

    internal class DriverHelper : IDisposable
    {
        /// <summary>
        /// Looked up at document level, this name matches only a document element called
        /// Configuration.
        /// </summary>
        private const string gcsConfigurationSection = "Configuration";
        /// <summary>
        /// Stored form of a checkbox state: checked is "-1" and unchecked is "0".
        /// </summary>
        public const string CheckBoxActiv = "-1";
        public const string CheckBoxInActiv = "0";

        #region Member
        private XmlDocument _configurationDocument;
        private XmlNode _configurationNode;
        /// <summary>
        /// Static, so only one configuration is current at a time; each DataSource binding on the
        /// property page replaces it.
        /// </summary>
        private static DriverHelper _instance;
        #endregion

        #region Constructor
        private DriverHelper(XmlDocument configurationDocument)
        {
            _configurationDocument = configurationDocument;
            _configurationNode = _configurationDocument.SelectSingleNode(gcsConfigurationSection);

            if (_configurationNode == null)
            {
                // When no Configuration element exists, a new one is appended to the document and
                // used as the root for every section.
                _configurationNode = configurationDocument.AppendChild(_configurationDocument.CreateElement(gcsConfigurationSection));
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // After this, Instance returns null until the next CreateInstance. Event subscribers
            // stay attached to the discarded object, so they must subscribe again on the new
            // instance.
            _configurationDocument = null;
            _instance = null;
        }
        #endregion

        #region Instance
        public static DriverHelper Instance
        {
            get { return _instance; }
        }

        public static void CreateInstance(XmlDocument configurationDocument)
        {
            if (_instance != null)
            {
                _instance.Dispose();
            }
            // The new instance has no event subscribers yet.
            _instance = new DriverHelper(configurationDocument);
        }
        #endregion
        
        #region Actions
        #region AddNode
        /// <summary>
        /// With iRange 0, returns the child called name, creating it if absent. Any other iRange
        /// ignores names and picks the iRange-th child counting from 1. For example, with children
        /// A, B, C, iRange 2 returns B; iRange 5 finds none and appends a new element called name.
        /// A null parent means the Configuration root.
        /// </summary>
        public XmlNode AddSection(XmlNode parentSection, string name, int iRange)
        {
            if (parentSection == null)
            {
                parentSection = _configurationNode;
            }

            XmlNode xmlNode = parentSection.SelectSingleNode(name);           

            if (iRange != 0)
			   {               
               xmlNode = null;
               if (parentSection.ChildNodes.Count > 0)
               {
                  int i = 1;
                  foreach (XmlNode node in parentSection.ChildNodes)
                  {
                     if (i == iRange)
                     {
                        xmlNode = node;
                        break;
                     }                     
                     i++;
                  }
               }
			   }

			if ((xmlNode == null) && (parentSection != null))
            {
				xmlNode = _configurationDocument.CreateNode(XmlNodeType.Element, name, "");
                if (xmlNode != null)
                {
                    xmlNode = parentSection.AppendChild(xmlNode);
                }
            }
			   return xmlNode;
        }

        /// <summary>
        /// Walks a '/'-separated path from the root and creates each missing level. For example,
        /// "Driver/Port" yields Configuration/Driver/Port, and the deepest node is returned. A null
        /// or empty path returns null.
        /// </summary>
        public XmlNode AddSection(string section)
        {
            XmlNode xmlNode = null;
            XmlNode parentSection = _configurationNode;

            if (parentSection != null && section != null && section.Length > 0)
            {
                XmlNode currentNode;
                string[] splittedSection = section.Split(@"/".ToCharArray());
                foreach (string pathname in splittedSection)
                {
                    currentNode = parentSection.SelectSingleNode(pathname);
                    if (currentNode == null)
                    {
                        xmlNode = _configurationDocument.CreateNode(XmlNodeType.Element, pathname, "");
                        parentSection = parentSection.AppendChild(xmlNode);
                    }
                    else
                    {
                        parentSection = currentNode;
                    }
                }
                xmlNode = parentSection;
            }
            return xmlNode;
        }
        #endregion

        #region AddParameter
        /// <summary>
        /// Fügt einen neuen Parameter zu einem vorhandenen Node hinzu.
        /// </summary>
        /// <param name="section">Node zu dem der Parameter hinzugefügt werden soll.</param>
        /// <param name="name">Der Name des Parameters.</param>
        /// <param name="value">Der Wert des Parameters.</param>
        /// <param name="replace">True, wenn ein gleichnamiger Parameter überschrieben werden soll.</param>
        /// <returns>Der XMLNode, dem der Parameter hinzugefügt wurde.</returns>
        public XmlNode AddParameter(XmlNode section, string name, string value, bool replace)
        {
            // A missing attribute is created with the value; an existing one is overwritten only
            // when replace is true. The attribute node itself is returned.
            XmlNode xmlNode = section.Attributes.GetNamedItem(name);
            if (xmlNode == null)
            {
                xmlNode = _configurationDocument.CreateNode(XmlNodeType.Attribute, name, "");
                if (xmlNode != null)
                {
                    xmlNode = section.Attributes.SetNamedItem(xmlNode);
                    xmlNode.Value = value;
                }
            }
            else
            {
                if (replace)
                {
                    xmlNode.Value = value;
                }
            }

            return xmlNode;
        }

        /// <summary>
        /// Creates the whole section path if needed and then sets the parameter; returns null when
        /// the path is null or empty.
        /// </summary>
        public XmlNode AddParameter(string section, string name, string value, bool replace)
        {
            XmlNode xmlNode = null;
            XmlNode sectionNode = AddSection(section);
            if (sectionNode != null)
            {
                xmlNode = AddParameter(sectionNode, name, value, replace);
            }
            return xmlNode;
        }
        #endregion

        #region ReadPameter
        /// <summary>
        /// Returns the attribute's value, or defaultvalue when it is absent. With create set, the
        /// default is also written as a new attribute but never overwrites an existing one.
        /// </summary>
        public string ReadParameter(XmlNode section, string name, string defaultvalue, bool create)
        {
            string returnValue = defaultvalue;
            XmlNode attribute = section.Attributes.GetNamedItem(name);
            if (attribute != null)
            {
                returnValue = attribute.Value;
            }
            else
            {
                if (create)
                {
                    AddParameter(section, name, defaultvalue, false);
                }
            }
            return returnValue;
        }

        public string ReadParameter(string section, string name, string defaultvalue, bool create)
        {
            string returnValue = defaultvalue;
            XmlNode startSection = _configurationNode;
            if (startSection != null)
            {
                // The lookup treats section as an XPath expression relative to the root, while
                // creation below builds it by splitting on '/'; for plain "a/b" paths both reach
                // the same node.
                XmlNode childSection = startSection.SelectSingleNode(section);
                if (childSection != null)
                {
                    returnValue = ReadParameter(childSection, name, defaultvalue, create);
                }
                else
                {
                    if (create)
                    {
                        // When the section is missing and create is true, both the section path
                        // and the parameter holding the default are created; the default is
                        // returned.
                        childSection = AddSection(section);
                        AddParameter(childSection, name, defaultvalue, false);
                    }
                }
            }
            return returnValue;
        }
        #endregion
        #endregion AddFunction

        #region Event SetDefaultValues
        public event EventHandler SetDefaultValues;

        /// <summary>
        /// Raises SetDefaultValues only when there are subscribers; otherwise it does nothing.
        /// </summary>
        public void TryToSetDefaultValues()
        {
            if (SetDefaultValues != null)
            {
                SetDefaultValues(this, EventArgs.Empty);
            }
        }
        #endregion SetDefault

        #region Event DriverChanged
        public event EventHandler DriverChanged;

        /// <summary>
        /// Without a DriverChanged subscriber, nothing is cleared and no event is raised.
        /// </summary>
        public void DriverHasChanged()
        {
           if (DriverChanged != null)
           {
              if (_configurationNode != null && _configurationNode.ChildNodes.Count > 0)
              {
                 // The children are copied to a list first because removing nodes while
                 // enumerating the live ChildNodes collection would disturb that enumeration.
                 // Attributes on the root itself are kept.
                 List<XmlNode> listToRemove = new List<XmlNode>();
                 foreach (XmlNode node in _configurationNode.ChildNodes)
                 {
                    listToRemove.Add(node);
                 }

                 foreach (XmlNode node in listToRemove)
                 {
                    _configurationNode.RemoveChild(node);
                 }
              }

              // Subscribers are notified after the configuration has been emptied, so they can
              // write fresh defaults for the new driver.
              DriverChanged(this, EventArgs.Empty);
           }
        }
        #endregion DriverChanged

        #region Helper
        /// <summary>
        /// Konvertiert den Status einer Checkbox.
        /// </summary>
        /// <param name="checkbox"></param>
        /// <returns></returns>
        public string GetCheckBoxValue(CheckBox checkbox)
        {
            // Only Checked maps to "-1"; both Unchecked and Indeterminate map to "0".
            if (checkbox.CheckState == CheckState.Checked)
            {
                return CheckBoxActiv; //Activ;
            }
            else
            {
                return CheckBoxInActiv; // InActiv;
            }
        }

        /// <summary>
        /// Konvertiert den uebergebenen Wert in den Status einer Checkbox.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetCheckBoxValue(string value)
        {
            // Only exactly "0" means unchecked; any other string, including null, empty or "1",
            // gives true.
            if (value == CheckBoxInActiv)
                return false;

            return true;
        }
        #endregion Helper
    }
}
