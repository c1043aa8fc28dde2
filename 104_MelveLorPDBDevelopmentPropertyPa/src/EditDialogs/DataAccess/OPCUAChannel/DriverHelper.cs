/*
 * Keeps driver settings in an XmlDocument under a root element named "Configuration". A single
 * static instance holds the document, and CreateInstance replaces it. Sections are child elements,
 * found or created by a slash-separated path or by name or 1-based position. Parameters are
 * attributes on those elements; reads fall back to a default and can write it back.
 * DriverHasChanged clears every section before raising its event, and checkbox states map to the
 * strings "-1" and "0".
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    internal class DriverHelper : IDisposable
    {
        /// <summary>
        /// Element name for the root section; the path-based AddSection and ReadParameter overloads
        /// resolve their paths relative to this element.
        /// </summary>
        private const string gcsConfigurationSection = "Configuration";

        /// <summary>
        /// Attribute value stored for a checked box; the string overload of GetCheckBoxValue reads
        /// back every value other than "0" as checked.
        /// </summary>
        public const string CheckBoxActiv = "-1";
        public const string CheckBoxInActiv = "0";

        /// <summary>
        /// Document that all new elements and attributes are created from; Dispose sets it to null
        /// but leaves _configurationNode in place.
        /// </summary>
        private XmlDocument _configurationDocument;
        private XmlNode _configurationNode;

        /// <summary>
        /// Shared instance, null until CreateInstance runs and null again after Dispose.
        /// </summary>
        private static DriverHelper _instance;

        private DriverHelper(XmlDocument configurationDocument)
        {
            _configurationDocument = configurationDocument;

            // Finds an existing root element named "Configuration"; when there is none, one is
            // appended to the document so later lookups always have a root.
            _configurationNode = _configurationDocument.SelectSingleNode(DriverHelper.gcsConfigurationSection);
            if (_configurationNode == null)
            {
                _configurationNode = configurationDocument.AppendChild(_configurationDocument.CreateElement(DriverHelper.gcsConfigurationSection));
            }
        }

        public void Dispose()
        {
            _configurationDocument = null;
            // Clears the static field, so Instance returns null until CreateInstance is called
            // again.
            _instance = null;
        }

        public static DriverHelper Instance { get { return DriverHelper._instance; } }

        public static void CreateInstance(XmlDocument configurationDocument)
        {
            if (_instance != null)
            {
                // Disposing first sets _instance to null; the next line then stores the
                // replacement, so Instance is never left pointing at the disposed helper.
                _instance.Dispose();
            }
            _instance = new DriverHelper(configurationDocument);
        }


        /// <summary>
        /// With iRange 0 it returns the first child named name under parentSection, or under the
        /// root when parentSection is null. With a nonzero iRange it ignores the name and takes the
        /// iRange-th child (1-based) of any name: with children A, B, C, iRange 2 returns B. An
        /// out-of-range or negative iRange finds nothing, so a new element called name is appended.
        /// </summary>
        public XmlNode AddSection(XmlNode parentSection, string name, int iRange)
        {
            if (parentSection == null)
            {
                parentSection = _configurationNode;
            }
            XmlNode newSection = parentSection.SelectSingleNode(name);

            if (iRange != 0)
            {
                newSection = null;
                if (parentSection.ChildNodes.Count > 0)
                {
                    // Counting starts at 1, so iRange 1 selects the first child.
                    int i = 1;
                    foreach (XmlNode child in parentSection.ChildNodes)
                    {
                        if (i == iRange)
                        {
                            newSection = child;
                            break;
                        }
                        i++;
                    }
                }
            }
            // Hier passiert jetzt nichts, falls die Section schon existiert.
            if (newSection == null && parentSection != null)
            {
                newSection = this._configurationDocument.CreateNode(XmlNodeType.Element, name, "");
                if (newSection != null)
                {
                    newSection = parentSection.AppendChild(newSection);
                }
            }

            return newSection;
        }

        /// <summary>
        /// Walks a path such as "A/B/C" from the root, reusing each existing element and appending
        /// any that are missing, and returns the deepest node. A null or empty path returns null.
        /// Each token is evaluated as an XPath expression relative to the current node, so it
        /// should be a plain element name.
        /// </summary>
        public XmlNode AddSection(string section)
        {
            XmlNode newSection = null;
            XmlNode curnode = _configurationNode;

            if (null != curnode && null != section && section.Length > 0)
            {
                string[] singlesections = section.Split("/".ToCharArray());
                foreach (string token in singlesections)
                {
                    newSection = curnode.SelectSingleNode(token);
                    if (null == newSection)
                    {
                        newSection = _configurationDocument.CreateNode(XmlNodeType.Element, token, "");
                        curnode = curnode.AppendChild(newSection);
                    }
                    else
                    {
                        curnode = newSection;
                    }
                }
                newSection = curnode;
            }

            return newSection;
        }

        /// <summary>
        /// Sets an attribute on an element node. A missing attribute is created with value whatever
        /// replace is, while an existing one is overwritten only when replace is true. The
        /// attribute node is returned.
        /// </summary>
        public XmlNode AddParameter(XmlNode section, string name, string value, bool replace)
        {
            XmlNode newNode = section.Attributes.GetNamedItem(name);
            if (newNode == null)
            {
                newNode = _configurationDocument.CreateNode(XmlNodeType.Attribute, name, "");
                if (newNode != null)
                {
                    newNode = section.Attributes.SetNamedItem(newNode);
                    newNode.Value = value;
                }
            }
            else if (replace)
            {
                newNode.Value = value;
            }
            return newNode;
        }

        public XmlNode AddParameter(string section, string name, string value, bool replace)
        {
            XmlNode newNode = null;
            XmlNode newSection = this.AddSection(section);
            if (newSection != null)
            {
                newNode = this.AddParameter(newSection, name, value, replace);
            }
            return newNode;
        }

        /// <summary>
        /// Returns the attribute value if it exists, otherwise defaultvalue. With create set, the
        /// missing attribute is written with the default, so later reads find it.
        /// </summary>
        public string ReadParameter(XmlNode section, string name, string defaultvalue, bool create)
        {
            string retvalue = defaultvalue;
            XmlNode node = section.Attributes.GetNamedItem(name);

            if (node != null)
            {
                retvalue = node.Value;
            }
            else if (create)
            {
                AddParameter(section, name, defaultvalue, false);
            }

            return retvalue;
        }

        public string ReadParameter(string section, string name, string defaultvalue, bool create)
        {
            string retvalue = defaultvalue;
            XmlNode root = _configurationNode;

            if (root != null)
            {
                // SelectSingleNode takes the whole string as an XPath expression, so a path such
                // as "A/B" is resolved in one call.
                XmlNode node = root.SelectSingleNode(section);
                if (node != null)
                {
                    retvalue = ReadParameter(node, name, defaultvalue, create);
                }
                else if (create)
                {
                    // A section that is missing is built from the path, and the default is stored
                    // in it; the returned value stays defaultvalue.
                    node = AddSection(section);
                    AddParameter(node, name, defaultvalue, false);
                }
            }

            return retvalue;
        }



        public event EventHandler SetDefaultValues;

        /// <summary>
        /// Raises SetDefaultValues when it has subscribers; does nothing otherwise.
        /// </summary>
        public void TryToSetDefaultValues()
        {
            if (SetDefaultValues != null)
            {
                SetDefaultValues(this, EventArgs.Empty);
            }
        }


        public event EventHandler DriverChanged;

        /// <summary>
        /// Only when DriverChanged has subscribers does it remove every child element of the root
        /// and then raise the event. Without subscribers the configuration is left untouched.
        /// </summary>
        public void DriverHasChanged()
        {
            if (DriverChanged != null)
            {
                //alle Parameter löschen, die aus einem vorherigen Treiber stammen
                if (_configurationNode != null && _configurationNode.ChildNodes.Count > 0)
                {
                    // The children are copied first because removing nodes while enumerating the
                    // live ChildNodes collection would skip nodes.
                    System.Collections.Generic.List<XmlNode> childnodelist = new System.Collections.Generic.List<XmlNode>();
                    foreach (XmlNode childnode in _configurationNode.ChildNodes)
                    {
                        childnodelist.Add(childnode);
                    }

                    foreach (XmlNode childnode in childnodelist)
                    {
                        _configurationNode.RemoveChild(childnode);
                    }
                }
                DriverChanged(this, EventArgs.Empty);
            }
        }

        public string GetCheckBoxValue(CheckBox checkbox)
        {
            // Only Checked yields "-1"; Unchecked and Indeterminate both yield "0".
            switch (checkbox.CheckState)
            {
                case CheckState.Checked:
                    {
                        return CheckBoxActiv;
                    }
                default:
                    {
                        return CheckBoxInActiv;
                    }
            }
        }

        public bool GetCheckBoxValue(string value)
        {
            // Only the exact string "0" maps to false; "-1", "1", "" and null all map to true.
            if (value == CheckBoxInActiv)
            {
                return false;
            }
            return true;
        }
    }
}
