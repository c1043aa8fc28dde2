namespace LanrovelXmlDocument
{
    using System;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// A Lanrovel XML document (*.lxd): a device or application description, or the string table of
    /// one culture. The root element carries the culture (Culture="en-US") and, for a string table,
    /// Type="StringTable"; the texts are &lt;Text Id="..."&gt; elements of its &lt;Dictionary&gt;.
    /// </summary>
    public class LXD
    {
        /// <summary>
        /// The format provider for numbers written into or read from documents.
        /// </summary>
        public static readonly IFormatProvider NUMERICFORMATPROVIDER = CultureInfo.InvariantCulture;

        private const string CultureAttribute = "Culture";
        private const string TypeAttribute = "Type";
        private const string StringTableType = "StringTable";
        private const string DescriptionInformationElement = "DescriptionInformation";
        private const string DictionaryElement = "Dictionary";
        private const string TextElement = "Text";
        private const string IdAttribute = "Id";

        internal LXD(XmlDocument document)
        {
            this.Document = document;
        }

        internal XmlDocument Document { get; }

        private XmlElement Root => this.Document.DocumentElement;

        /// <summary>
        /// Gets or sets the file name of the document inside its package.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the culture of the texts; the invariant culture when the document names none.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                string name = this.Root.GetAttribute(CultureAttribute);
                return string.IsNullOrEmpty(name) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(name);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the document is a string table.
        /// </summary>
        public bool IsStringTable => this.Root.GetAttribute(TypeAttribute) == StringTableType;

        /// <summary>
        /// Gets the description information element, or null.
        /// </summary>
        public XmlElement DescriptionInformation => this.Root[DescriptionInformationElement];

        /// <summary>
        /// Removes a child element of the document's root.
        /// </summary>
        /// <param name="child">The child to remove.</param>
        public void RemoveChild(XmlNode child)
        {
            this.Root.RemoveChild(child);
        }

        /// <summary>
        /// Takes the texts of a string table into this document's dictionary; a text of the same
        /// id is replaced.
        /// </summary>
        /// <param name="stringTable">The string table.</param>
        public void UpdateDictionaries(LXD stringTable)
        {
            XmlElement source = stringTable.Root[DictionaryElement];
            if (source == null)
            {
                return;
            }

            XmlElement target = this.Root[DictionaryElement] ?? (XmlElement)this.Root.AppendChild(this.Document.CreateElement(DictionaryElement));
            foreach (XmlElement text in source.SelectNodes(TextElement))
            {
                string id = text.GetAttribute(IdAttribute);
                foreach (XmlElement existing in target.SelectNodes(TextElement))
                {
                    if (existing.GetAttribute(IdAttribute) == id)
                    {
                        target.RemoveChild(existing);
                    }
                }

                target.AppendChild(this.Document.ImportNode(text, true));
            }
        }
    }
}
