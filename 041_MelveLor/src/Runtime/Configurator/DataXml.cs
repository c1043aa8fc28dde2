/*
 * Implements the same category read and write contract for a project stored as an XML file. The
 * constructor loads the document and caches the Configuration subnodes and the Channels node found
 * at fixed paths. GetCategories turns these into a Configuration category plus one category per
 * channel, keeping each XmlNode in the category's Tag. ApplyChanges walks those categories,
 * changes the in-memory document through the tags, and saves it over the loaded file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Implementiert den Datenzugriff für den RaldeRen Projektkonfigurator auf eine XML-Datei.
    /// </summary>
    class DataXml : IDisposable, IData
    {
        #region Members

        /// <summary>
        /// Kept so that ApplyChanges can save back to the same file.
        /// </summary>
        private string _projectPath;

        /// <summary>
        /// Nodes are cached at construction. Each is null when its path is absent from the file,
        /// and the matching category is then not built.
        /// </summary>
        private XmlDocument _xmlDocument;
        private XmlNode _projectRootNode;
        private XmlNode _projectChannelsNode;
        private XmlNode _projectConfigurationNode;
        private XmlNode _projectGlobalNode;
        private XmlNode _projectSettingsNode;
        private XmlNode _projectServerComponentsNode;
        private XmlNode _projectClientConfigNode;

        private List<Category> _listCategories = new List<Category>();

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Erzeugt eine neue Instanz von DataXml.
        /// </summary>
        /// <param name="projectPath">Der Pfad zu einer Projektdatei.</param>
        public DataXml(string projectPath)
        {
            if (!File.Exists(projectPath))
            {
                throw new Exception("Projekt konnte nicht gefunden werden: " + projectPath);
            }
            _xmlDocument = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            _xmlDocument.XmlResolver = null;
            try
            {
                _projectPath = projectPath;
                // Any load or parse failure is reported as one exception with a fixed message.
                _xmlDocument.Load(projectPath);

                _projectRootNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile");

                _projectConfigurationNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile/Configuration");
                _projectGlobalNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile/Configuration/Global");
                _projectSettingsNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile/Configuration/Settings");
                _projectServerComponentsNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile/Configuration/ServerComponents");
                _projectClientConfigNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile/Configuration/ClientConfig");

                // Channels sit under ItemSystem/Extern, apart from the Configuration branch.
                _projectChannelsNode = _xmlDocument.SelectSingleNode("MelveLorProjectFile/ItemSystem/Extern/Channels");
            }
            catch (Exception)
            {
                throw new Exception("Das Projekt konnte nicht geladen werden.");
            }
        }

        /// <summary>
        /// Gibt alle Resourcen frei, die von dieser Instanz benutzt werden.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region IData Members

        /// <summary>
        /// Ließt die Datenobjekte vom Projekt und gibt sie in Form
        /// von Category-Objekten zurück.
        /// </summary>
        /// <returns>Liste mit Category-Objekten.</returns>
        public List<Category> GetCategories()
        {
            // A new list on each call, so ApplyChanges saves only categories from the latest call.
            _listCategories = new List<Category>();
            // Configuration comes first in the list and the channel categories follow it.
            ReadSystemConfiguration();
            ReadChannelConfigurations();
            return _listCategories;
        }

        /// <summary>
        /// Die in Category-Objekten vorgenommenen Änderungen werden dauerhaft geschpeichert.
        /// </summary>
        public void ApplyChanges()
        {
            // All edits are made in memory before a single save. The file is written only if it
            // still exists at the loaded path.
            foreach (Category category in _listCategories)
            {
                ApplyChanges(category);
            }
            if (_xmlDocument != null && File.Exists(_projectPath))
            {
                _xmlDocument.Save(_projectPath);
            }
        }
        #endregion
       
        #region Private methods to read or write the configuration
       
        /// <summary>
        /// Liest die Konfiguration der Kategorie Configuration.
        /// </summary>
        private void ReadSystemConfiguration()
        {
            Category rootCategory = new Category(null, "Configuration", "Configuration", DataActionTypes.NewCategory, DataChangeStates.None);
            if (rootCategory != null)
            {
                rootCategory.AllowedCategories = DataXmlService.GetAllowedConfiguarationCategories("Configuration");
                // The Configuration node as Tag lets ApplyChanges create newly added child
                // categories beneath it.
                rootCategory.Tag = _projectConfigurationNode;

                if (_projectGlobalNode != null)
                {
                    // Each subnode found becomes a child category with the node as its Tag, so
                    // that Added elements can later be attached to it as attributes.
                    Category childCategory = new Category(null, "Global", "Global", DataActionTypes.NewElement, DataChangeStates.None);
                    DataXmlService.ReadXmlConfigurations(_projectGlobalNode, childCategory, DataActionTypes.DeleteElement);
                    childCategory.Tag = _projectGlobalNode;
                    rootCategory.Categories.Add(childCategory);
                }

                if (_projectServerComponentsNode != null)
                {
                    Category childCategory = new Category(null, "ServerComponents", "ServerComponents", DataActionTypes.NewElement, DataChangeStates.None);
                    DataXmlService.ReadXmlConfigurations(_projectServerComponentsNode, childCategory, DataActionTypes.DeleteElement);
                    childCategory.Tag = _projectServerComponentsNode;
                    rootCategory.Categories.Add(childCategory);
                }

                if (_projectSettingsNode != null)
                {
                    Category childCategory = new Category(null, "Settings", "Settings", DataActionTypes.NewElement, DataChangeStates.None);
                    DataXmlService.ReadXmlConfigurations(_projectSettingsNode, childCategory, DataActionTypes.DeleteElement);
                    childCategory.Tag = _projectSettingsNode;
                    rootCategory.Categories.Add(childCategory);
                }

                if (_projectClientConfigNode != null)
                {
                    Category childCategory = new Category(null, "ClientConfig", "ClientConfig", DataActionTypes.NewElement, DataChangeStates.None);
                    DataXmlService.ReadXmlConfigurations(_projectClientConfigNode, childCategory, DataActionTypes.DeleteElement);
                    childCategory.Tag = _projectClientConfigNode;
                    rootCategory.Categories.Add(childCategory);
                }
                _listCategories.Add(rootCategory);
            }
        }

        /// <summary>
        /// Liest die Konfiguration aller Kanal-Kategorien
        /// </summary>
        private void ReadChannelConfigurations()
        {
            if (_projectChannelsNode != null)
            {
                // Only child nodes that have a Configuration child become categories; all others
                // are skipped.
                foreach (XmlNode node in _projectChannelsNode.ChildNodes)
                {
                    XmlNode projectChannelsConfigurationSectionNode = node.SelectSingleNode("Configuration");
                    if (projectChannelsConfigurationSectionNode != null)
                    {
                        string name = DataXmlService.ReadAttribute(node, "Name", "");
                        string progID = DataXmlService.ReadAttribute(node, "ProgID", "");

                        // Type sets the channel kind: a missing attribute gives OPC, "Driver" in
                        // any case (for example "DRIVER") gives NETDriver, and any other value
                        // gives OPCUA.
                        string typeName = DataXmlService.ReadAttribute(node, "Type", null);

                        ChannelInfo channelInfo = null;
                        if (typeName == null)
                        {
                            channelInfo = new ChannelInfo(ChannelTypes.OPC, name, progID);
                        }
                        else
                        {
                            if (typeName.ToLower() == "Driver".ToLower())
                            {
                                channelInfo = new ChannelInfo(ChannelTypes.NETDriver, name, progID);
                            }
                            else
                            {
                                channelInfo = new ChannelInfo(ChannelTypes.OPCUA, name, progID);
                            }
                        }


                        // The channel name is also the category name, and "name:progID" is the
                        // caption. The Configuration node is the Tag, so new elements become
                        // attributes on it.
                        Category category = new Category(null, name, name + ":" + progID, DataActionTypes.None, DataChangeStates.None);
                        category.ChannelInfo = channelInfo;
                        category.Tag = projectChannelsConfigurationSectionNode;
                        DataXmlService.ReadXmlConfigurations(projectChannelsConfigurationSectionNode, category, DataActionTypes.None);
                        _listCategories.Add(category);
                    }
                }
            }
        }

        /// <summary>
        /// Rekursiv durch alle Kategorien gehen und Änderungen anwenden.
        /// </summary>
        /// <param name="category">Das Category-Objekt.</param>
        private void ApplyChanges(Category category)
        {
            // An Added category gets an XML element named after it, under its parent's node. This
            // runs before the element loop, so its Added elements find a node, and before the
            // recursion, so its children can nest under it.
            if (category.DataChangeState == DataChangeStates.Added)
            {
                XmlNode xmlNode = category.Parent.Tag as XmlNode;
                if (xmlNode != null)
                {
                    XmlNode childNode = xmlNode.OwnerDocument.CreateNode(XmlNodeType.Element, category.Name, "");
                    childNode = xmlNode.AppendChild(childNode);
                    category.Tag = childNode;
                }
            }

            foreach (Element element in category.Elements)
            {
                // Edited elements write into the XmlAttribute stored in their Tag; a Tag of any
                // other kind is ignored.
                if (element.DataChangeState == DataChangeStates.EditedValue)
                {
                    XmlAttribute attribute = element.Tag as XmlAttribute;
                    if (attribute != null)
                    {
                        attribute.Value = element.Value;
                    }
                }
                else if (element.DataChangeState == DataChangeStates.Added)
                {
                    // Added elements become new attributes on the category's node. If the category
                    // has no XmlNode tag, they are dropped.
                    XmlNode xmlNode = category.Tag as XmlNode;
                    if (xmlNode != null)
                    {
                        XmlAttribute newAttribut = xmlNode.OwnerDocument.CreateAttribute(element.Name);
                        newAttribut.Value = element.Value;
                        xmlNode.Attributes.Append(newAttribut);
                    }
                }
                else if (element.DataChangeState == DataChangeStates.Deleted)
                {
                    // Removes the attribute from its owning element; an attribute that has no
                    // owner is left alone.
                    XmlAttribute attributeToRemove = element.Tag as XmlAttribute;
                    if (attributeToRemove != null && attributeToRemove.OwnerElement != null)
                    {
                        attributeToRemove.OwnerElement.Attributes.Remove(attributeToRemove);
                    }
                }
            }
            foreach (Category childCategory in category.Categories)
            {
                ApplyChanges(childCategory);
            }


        }

        /// <summary>
        /// Anwenden der Ändeungen eines Elements.
        /// </summary>
        /// <param name="element">Das Element, welches geändert wird.</param>
        private void ApplyChanges(Element element)
        {
            // Writes one element's value into its XmlAttribute, the same step
            // ApplyChanges(Category) performs inline for edited elements.
            XmlAttribute attribute = element.Tag as XmlAttribute;
            if (attribute != null)
            {
                attribute.Value = element.Value;
            }
        }
        #endregion
    }
}
