namespace LanrovelXmlDocument
{
    using System.Xml;

    /// <summary>
    /// Writes Lanrovel XML documents.
    /// </summary>
    public class LXDWriter
    {
        /// <summary>
        /// Writes the document.
        /// </summary>
        public void Write(LXD lxd, XmlWriter writer)
        {
            lxd.Document.WriteTo(writer);
        }
    }
}
