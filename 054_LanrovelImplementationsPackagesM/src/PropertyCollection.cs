/*
 * Stores string name/value properties as a dictionary and maps them to and from Property child
 * elements with Name and Value attributes. ReadFromXml replaces the contents with what the node
 * holds. WriteToXml merges the contents into an existing node, updating matching elements and
 * appending missing ones.
 */
using System.Collections.Generic;
using System.Xml;

using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    internal class PropertyCollection : Dictionary<string, string>, IPropertyCollection
    {
        #region constants

        private const string PropertyNode = "Property";
        private const string NameAttribute = "Name";
        private const string ValueAttribute = "Value";

        #endregion

        #region IPropertyCollection

        public bool Contains(string key)
        {
            return ContainsKey(key);
        }

        public new IEnumerable<string> Keys
        {
            get { return base.Keys; }
        }

        public void AddProperty(string key, string value)
        {
            // Dictionary.Add throws on an existing key, whereas ReadFromXml overwrites through the
            // indexer.
            Add(key, value);
        }

        #endregion
    
        #region IReadFromXml

        public void ReadFromXml(XmlNode node)
		{
		    // Clearing first makes a read replace, not extend, the current properties.
		    Clear();
            XmlNodeList propertyNodes = node.SelectNodes(PropertyNode);
            if (propertyNodes == null)
                return;
            foreach (XmlNode propertyNode in propertyNodes)
            {
                string propertyKey = PackageHelper.GetAttributeValue(propertyNode, NameAttribute);
                string propertyValue = PackageHelper.GetAttributeValue(propertyNode, ValueAttribute);
                // Properties with no name or a null value are skipped, but an empty value is kept.
                // A repeated name keeps its last value.
                if (!string.IsNullOrEmpty(propertyKey) && propertyValue != null)
                    this[propertyKey] = propertyValue;
            }
		}

        #endregion

        #region IWriteToXml

        public void WriteToXml(XmlNode parent)
		{
            XmlDocument document = parent.OwnerDocument;
            if (document == null)
                throw new PackageReadException("Manifest node is not part of an XML document.");
            // Property elements whose names are not in the collection are left as they are, so a
            // write never removes properties from the node.
            foreach (KeyValuePair<string, string> property in this)
            {
                XmlElement propertyNode = FindPropertyNode(parent, property.Key);
                if (propertyNode != null)
                {
                    PackageHelper.SetAttributeValue(propertyNode, ValueAttribute, property.Value);
                }
                else
                {
                    propertyNode = document.CreateElement(PropertyNode);
                    propertyNode.SetAttribute(NameAttribute, property.Key);
                    propertyNode.SetAttribute(ValueAttribute, property.Value);
                    parent.AppendChild(propertyNode);
                }
            }
		}

        /// <summary>
        /// Returns the first direct Property child whose Name matches the key exactly (ordinal
        /// string equality), or null.
        /// </summary>
        private static XmlElement FindPropertyNode(XmlNode parent, string key)
        {
            XmlNodeList propertyNodes = parent.SelectNodes(PropertyNode);
            if (propertyNodes == null)
                return null;
            foreach (XmlNode propertyNode in propertyNodes)
            {
                XmlElement element = propertyNode as XmlElement;
                if (element != null && element.HasAttribute(NameAttribute) && element.GetAttribute(NameAttribute) == key)
                    return element;
            }
            return null;
        }
        #endregion
    }
}
