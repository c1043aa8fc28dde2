namespace LanrovelXmlDocument
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Reads Lanrovel XML documents.
    /// </summary>
    public class LXDReader
    {
        /// <summary>
        /// Reads the whole document.
        /// </summary>
        public LXD Read(XmlReader reader)
        {
            var document = new XmlDocument();
            document.Load(reader);
            return new LXD(document);
        }

        /// <summary>
        /// Reads the document's preview: its description information and texts only.
        /// </summary>
        public LXD ReadPreview(XmlReader reader)
        {
            LXD lxd = this.Read(reader);
            XmlElement root = lxd.Document.DocumentElement;
            List<XmlNode> others = root.ChildNodes.Cast<XmlNode>()
                .Where(n => n.Name != "DescriptionInformation" && n.Name != "Dictionary").ToList();
            foreach (XmlNode node in others)
            {
                root.RemoveChild(node);
            }

            return lxd;
        }
    }
}
