/*
 * Immutable record of an installation's time, source text and size, written as an InstallationInfo
 * element with Time, Source and Size children. FromXml reverses ToXml. Unlike the history reader,
 * it returns null when the element is absent. A present element always yields an object, with
 * defaults filled in for missing or bad children.
 */
using System;
using System.Globalization;
using System.Xml;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    internal class PackageInstallationInfo : IPackageInstallationInfo
    {
        private const string InstallationInfoElementName = "InstallationInfo";
        private const string InstallationTimeElementName = "Time";
        private const string InstallationSourceElementName = "Source";
        private const string InstallationSizeElementName = "Size";

        public PackageInstallationInfo(DateTime installationTime, string installationSource, long sizeOfInstalledFiles)
        {
            InstallationTime = installationTime;
            InstallationSource = installationSource;
            SizeOfInstalledFiles = sizeOfInstalledFiles;
        }

        public DateTime InstallationTime { get; }

        public string InstallationSource { get; }

        public long SizeOfInstalledFiles { get; }

        /// <summary>
        /// The children are written in Time, Source, Size order. FromXml looks each one up by name,
        /// so that order is not required when reading.
        /// </summary>
        public XmlNode ToXml(XmlDocument doc)
        {
            var node = doc.CreateElement(InstallationInfoElementName);
            node.AppendChild(CreateElement(doc, InstallationTimeElementName, InstallationTime.ToString(CultureInfo.InvariantCulture)));
            node.AppendChild(CreateElement(doc, InstallationSourceElementName, InstallationSource));
            node.AppendChild(CreateElement(doc, InstallationSizeElementName, SizeOfInstalledFiles.ToString(CultureInfo.InvariantCulture)));
            return node;
        }

        public static IPackageInstallationInfo FromXml(XmlNode parentNode)
        {
            var installationInfoNode = parentNode.SelectSingleNode(InstallationInfoElementName) as XmlElement;
            if (installationInfoNode == null)
            {
                // Null means the manifest carries no installation record; the manifest writers
                // check InstallationInfo for null before writing it.
                return null;
            }

            DateTime installationTime = DateTime.MinValue;
            var installationTimeNode = installationInfoNode[InstallationTimeElementName];
            if (installationTimeNode != null)
            {
                // This parses the invariant format that ToXml writes. Unreadable text leaves the
                // time at DateTime.MinValue.
                if (!DateTime.TryParse(installationTimeNode.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.None, out installationTime))
                {
                    installationTime = DateTime.MinValue;
                }
            }

            string installationSource = string.Empty;
            var installationSourceNode = installationInfoNode[InstallationSourceElementName];
            if (installationSourceNode != null)
            {
                installationSource = installationSourceNode.InnerText;
            }

            long sizeOfFiles = 0;
            var sizeOfFilesNode = installationInfoNode[InstallationSizeElementName];
            if (sizeOfFilesNode != null)
            {
                // NumberStyles.None accepts only plain digits: "2048" parses, while "-5", " 2048"
                // or "2,048" fail and the size falls back to 0.
                if (!long.TryParse(sizeOfFilesNode.InnerText, NumberStyles.None, CultureInfo.InvariantCulture, out sizeOfFiles))
                {
                    sizeOfFiles = 0;
                }
            }

            return new PackageInstallationInfo(installationTime, installationSource, sizeOfFiles);
        }

        /// <summary>
        /// Storing the value as InnerText lets the document escape XML special characters in the
        /// source text when it is saved.
        /// </summary>
        private static XmlElement CreateElement(XmlDocument doc, string name, string value)
        {
            var element = doc.CreateElement(name);
            element.InnerText = value;
            return element;
        }
    }
}
