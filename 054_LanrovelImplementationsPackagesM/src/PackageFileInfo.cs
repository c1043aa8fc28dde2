/*
 * Holds the file entry of a package (name, size, hash and content folder) and maps it to and from
 * a PackageFile child element, using attributes read and set through PackageHelper. ReadFromXml
 * and WriteToXml both work on the child of the given node, not on the node itself.
 */
using System.Globalization;
using System.Xml;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    /// <summary>
    /// The file of a package in a package repository: file name, size and content folder.
    /// </summary>
    internal class PackageFileInfo : IPackageFileInfo
    {
        private const string FileNode = "PackageFile";
        private const string NameAttribute = "Name";
        private const string SizeAttribute = "Size";
        private const string ContentFolderAttribute = "ContentFolder";

        public string Name { get; set; }

        public long Size { get; set; }

        public IHashValue Hash { get; set; }

        public string ContentFolder { get; set; }

        public void ReadFromXml(XmlNode node)
        {
            XmlNode fileNode = node.SelectSingleNode(FileNode);
            if (fileNode == null)
            {
                // Without a PackageFile element, all properties keep their current values.
                return;
            }

            Name = PackageHelper.GetAttributeValue(fileNode, NameAttribute);
            long size;
            // A missing or non-numeric Size leaves Size unchanged. For example, Size="1024" gives
            // 1024, while Size="abc" keeps the earlier value.
            if (long.TryParse(PackageHelper.GetAttributeValue(fileNode, SizeAttribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out size))
            {
                Size = size;
            }

            ContentFolder = PackageHelper.GetAttributeValue(fileNode, ContentFolderAttribute);
        }

        public void WriteToXml(XmlNode node)
        {
            // Reuses an existing PackageFile element or appends a new one, so writing twice never
            // adds a second element.
            XmlNode fileNode = node.SelectSingleNode(FileNode) ?? node.AppendChild(node.OwnerDocument.CreateElement(FileNode));
            // A null Name is written as an empty attribute.
            PackageHelper.SetAttributeValue(fileNode, NameAttribute, Name ?? string.Empty);
            PackageHelper.SetAttributeValue(fileNode, SizeAttribute, Size.ToString(CultureInfo.InvariantCulture));
            // With a null ContentFolder, the attribute is left as it was, which matters when the
            // element is reused.
            if (ContentFolder != null)
            {
                PackageHelper.SetAttributeValue(fileNode, ContentFolderAttribute, ContentFolder);
            }
        }
    }
}
