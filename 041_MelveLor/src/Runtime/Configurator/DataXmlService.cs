using System.Collections.Generic;
using System.Xml;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Reads XML configuration sections into categories; used for the XML project file and for the
    /// XML driver configurations stored in the project database.
    /// </summary>
    static class DataXmlService
    {
        /// <summary>
        /// Adds each attribute of the node as an entry of the category (Tag holds the attribute, so
        /// edits are written to it) and each child element as a subcategory, read the same way. A
        /// null node adds nothing.
        /// </summary>
        internal static void ReadXmlConfigurations(XmlNode node, Category category, DataActionTypes dataActionType)
        {
            if (node == null || category == null)
            {
                return;
            }
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    Element element = new Element(category, attribute.Name, attribute.Name, DataEditableTypes.None, attribute.Value, dataActionType);
                    element.Tag = attribute;
                    category.Elements.Add(element);
                }
            }
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    // Where entries may be deleted, entries may also be added to subsections.
                    DataActionTypes childActionType = (dataActionType & DataActionTypes.DeleteElement) != 0 ? DataActionTypes.NewElement : DataActionTypes.None;
                    Category childCategory = new Category(category, childNode.Name, childNode.Name, childActionType);
                    childCategory.Tag = childNode;
                    ReadXmlConfigurations(childNode, childCategory, dataActionType);
                    category.Categories.Add(childCategory);
                }
            }
        }

        /// <summary>
        /// The value of the named attribute, or defaultValue when the node lacks it.
        /// </summary>
        internal static string ReadAttribute(XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attribute = (node != null && node.Attributes != null) ? node.Attributes[name] : null;
            return (attribute != null) ? attribute.Value : defaultValue;
        }

        /// <summary>
        /// The sections that may be added beneath a category of the XML project file: beneath
        /// Configuration the sections that DataXml reads.
        /// </summary>
        internal static List<string> GetAllowedConfiguarationCategories(string categoryName)
        {
            List<string> result = new List<string>();
            if (categoryName == "Configuration")
            {
                result.AddRange(new string[] { "Global", "Settings", "ServerComponents", "ClientConfig" });
            }
            return result;
        }
    }

    /// <summary>
    /// Settings of the project database source.
    /// </summary>
    static class DataAccessService
    {
        /// <summary>
        /// The TcfgSystem sections that may be added beneath a category of the project database:
        /// beneath Configuration the sections that DataAccess reads.
        /// </summary>
        internal static List<string> GetAllowedConfiguarationCategories(string categoryName)
        {
            List<string> result = new List<string>();
            if (categoryName == "Configuration")
            {
                result.AddRange(new string[] { "Global", "config", "ClientConfig", "ItemMapping", "ServerComponents", "Alarm_Server", "log_Server", "recipe_server", "User_Server", "trend_server", "Red_Server" });
            }
            return result;
        }
    }
}
