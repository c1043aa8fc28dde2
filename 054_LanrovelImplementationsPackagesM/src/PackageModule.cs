/*
 * One module entry of a manifest, made up of a name, an optional version and a property
 * collection. ReadFromXml accepts either a Module element, which supplies version and name from
 * child elements, or a ModuleInfo element, which supplies only the name from its ItemName
 * attribute. WriteToXml always writes a Module element and, when asked, a ModuleInfo sibling after
 * it. The manifest reader ignores ModuleInfo whenever Module elements are present.
 */
using System;
using System.Globalization;
using System.Xml;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    internal class PackageModule : IPackageModule
    {
        private const string ItemAttribute = "Item";
        private const string VersionNode = "Version";
        private const string NameNode = "Name";
        private const string NameAttribute = "ItemName";
        private const string PathAttribute = "Path";
        private const string ModuleNode = "Module";
        private const string ModuleInfoNode = "ModuleInfo";

        #region Members IPackageModule

        public Version Version { get; set; }

        public string Name { get; set; }

        public IPropertyCollection Properties => properties;
        
        public void ReadFromXml(XmlNode parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            var moduleNode = parent as XmlElement;
            if (moduleNode == null)
            {
                // Non-element nodes, such as text or comments, are skipped and leave the module
                // unchanged.
                return;
            }

            if (moduleNode.Name == ModuleNode)
            {
                // The Version text must parse as a Version; otherwise the constructor throws and
                // the read stops.
                Version = new Version(PackageHelper.Read(moduleNode, VersionNode));
                Name = PackageHelper.Read(moduleNode, NameNode);
            }
            else if (moduleNode.Name == ModuleInfoNode)
            {
                // ModuleInfo carries no version, so Version keeps its prior value, which is null
                // for a new module.
                Name = PackageHelper.GetAttributeValue(moduleNode, NameAttribute);
            }

            // Properties are read for either element name. For any other element name, they are
            // the only thing read.
            properties.ReadFromXml(moduleNode);
        }

        public void WriteToXml(XmlNode parent, bool writeModuleInfo)
        {
            var doc = parent.OwnerDocument;
            if (doc == null)
            {
                throw new PackageReadException("Manifest node is not part of an XML document.");
            }

            var moduleNode = doc.CreateElement(ModuleNode);
            parent.AppendChild(moduleNode);

            PackageHelper.SetAttributeValue(moduleNode, ItemAttribute, "File");           
            // A missing version is written as 0.0, and the substitute is stored on the module
            // itself, so Version is no longer null after a write.
            if (Version == null)
            {
                Version = new Version(0, 0);
            }
                       
            // Path is the name prefixed with a backslash, e.g. Name "Core.dll" gives "\Core.dll".
            PackageHelper.SetAttributeValue(moduleNode, PathAttribute, string.Format(CultureInfo.InvariantCulture, @"\{0}", Name));
            PackageHelper.Write(moduleNode, VersionNode, Version.ToString(), CultureInfo.InvariantCulture);
            PackageHelper.Write(moduleNode, NameNode, Name, CultureInfo.InvariantCulture);

            if (writeModuleInfo)
            {
                // ModuleInfo is appended to the parent right after Module, not inside it, so the
                // two become siblings.
                var moduleInfoNode = doc.CreateElement(ModuleInfoNode);
                parent.AppendChild(moduleInfoNode);

                PackageHelper.SetAttributeValue(moduleInfoNode, ItemAttribute, "File");
                PackageHelper.SetAttributeValue(moduleInfoNode, NameAttribute, Name);
            }

            // Properties go inside the Module element only; the ModuleInfo sibling receives none.
            properties.WriteToXml(moduleNode);
        }
        #endregion
        
        private readonly PropertyCollection properties = new PropertyCollection();
    }
}
