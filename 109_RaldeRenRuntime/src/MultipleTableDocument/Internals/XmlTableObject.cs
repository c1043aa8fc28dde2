/*
 * Defines the element tree shared by the XML parser and writer. Each ElementObject reports its
 * name, namespaces, attributes, children and text through virtual members, and subclasses override
 * only what they need. Workbook is the root: it holds document properties and worksheets keyed by
 * name, and computes a checksum over all element text to compare with the value read from the
 * file.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ProjectFileModel.Internals;

    internal abstract class ElementObject
    {
        /// <summary>
        /// Defaults to the runtime class name, which is the name the parser matches on.
        /// </summary>
        public string ElementName => OnGetElementName();

        public virtual string OnGetElementName()
        {
            return GetType().Name;
        }

        public virtual string GetDefaultNamespace()
        {
            return null;
        }

        public virtual IEnumerable<ElementObject> GetSubElements()
        {
            return null;
        }

        public virtual IEnumerable<AttributObject> GetAttributes()
        {
            return null;
        }

        public virtual IEnumerable<NamespaceDeclaration> GetNamespaceDeclarations()
        {
            // Every element that does not override this declares the ss prefix again.
            return new NamespaceDeclaration[] { new NamespaceDeclaration() {Prefix="xmlns", LocalName="ss", Urn="urn:schemas-microsoft-com:office:spreadsheet" } };
        }

        public virtual void Add(ElementObject element) { }
        public virtual void SetValue(string value) { }

        public virtual string GetValue()
        {
            return null;
        }

        /// <summary>
        /// Appends this element's text, then its children's, depth first; attributes are not
        /// included. For example, a workbook whose only text is the cells "a" and "12" yields
        /// "a12".
        /// </summary>
        internal StringBuilder BuildChecksumString(StringBuilder builder)
        {
            builder.Append(GetValue() ?? string.Empty);
            var subElements = GetSubElements();
            if (subElements == null)
            {
                return builder;
            }
            foreach (var item in subElements)
            {
                item?.BuildChecksumString(builder);
            }
            return builder;
        }

        /// <summary>
        /// Ignored except by Workbook; the parser calls it on the parent of a Checksum instruction.
        /// </summary>
        public virtual void SetChecksumFromFile(int result)
        {
        }
    }

    internal abstract class AttributObject
    {
        public abstract string AttributName { get; }
        public abstract string GetValue();
    }

    internal class AttributObject<T> : AttributObject
    {
        private string attributName;

        public AttributObject(string name)
        {
            attributName = name;
        }

        public override string AttributName => attributName;
        public T Value { get; set; }
        public override string GetValue()
        {
            // For reference types, Value must be set before this is called; the text follows the
            // current culture.
            return Value.ToString();
        }
    }

    internal class NamespaceDeclaration
    {
        public string Prefix { get; set; }
        public string LocalName { get; set; }
        public string Urn { get; set; }
    }

    internal class WorksheetCollection : KeyedCollection<string, Worksheet>
    {
        /// <summary>
        /// The key is read when a worksheet is added, so Name must be set first; a second worksheet
        /// with the same name makes Add throw.
        /// </summary>
        protected override string GetKeyForItem(Worksheet item)
        {
            return item.Name.Value;
        }

        internal string[] GetNames()
        {
            List<string> names = new List<string>();
            foreach (var worksheet in this.Items)
            {
                names.Add(GetKeyForItem(worksheet));
            }
            return names.ToArray();
        }
    }

    internal class RowCollection : Collection<Row>
    {

    }

    internal class CellCollection : Collection<Cell>
    {

    }

    internal class Workbook : ElementObject
    {
        private int? checksumFromFile;

        internal DocumentProperties Properties { get; set; }
        internal WorksheetCollection Worksheets { get; set; }

        internal Workbook()
        {
            Worksheets = new WorksheetCollection();
        }

        /// <summary>
        /// A Worksheet goes into the keyed collection; any other element replaces Properties, which
        /// becomes null unless the element is DocumentProperties.
        /// </summary>
        public override void Add(ElementObject element)
        {
            if (element is Worksheet worksheet && Worksheets != null)
            {
                Worksheets.Add(worksheet);
            }
            else
            {
                Properties = element as DocumentProperties;
            }
        }

        public override string GetDefaultNamespace()
        {
            return "urn:schemas-microsoft-com:office:spreadsheet";
        }

        public override IEnumerable<NamespaceDeclaration> GetNamespaceDeclarations()
        {
            return new NamespaceDeclaration[]
            {
                new NamespaceDeclaration() {Prefix="xmlns", LocalName="ss", Urn="urn:schemas-microsoft-com:office:spreadsheet" },
                new NamespaceDeclaration() {Prefix="xmlns", LocalName="x", Urn="urn:schemas-microsoft-com:office:excel" },
                new NamespaceDeclaration() {Prefix="xmlns", LocalName="o", Urn="urn:schemas-microsoft-com:office:office" },
                new NamespaceDeclaration() {Prefix="xmlns", LocalName="html", Urn="http://www.w3.org/TR/REC-html40" }
            };
        }

        /// <summary>
        /// Properties comes first and may be null; the writer and BuildChecksumString both skip
        /// null children.
        /// </summary>
        public override IEnumerable<ElementObject> GetSubElements()
        {
            List<ElementObject> elements = new List<ElementObject>();
            elements.Add(this.Properties);
            foreach (var worksheet in Worksheets)
            {
                elements.Add(worksheet);
            }
            return elements.ToArray();
        }

        public Table GetTable(string tableName)
        {
            if (Worksheets.Contains(tableName))
            {
                return Worksheets[tableName].Table;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the property element whose exact runtime type is T, or null when there is none;
        /// SingleOrDefault throws if there are several. Properties must be set.
        /// </summary>
        public T GetProperty<T>() where T : ElementObject
        {
            var selectedType = typeof(T);
            return (T)this.Properties.Properties.SingleOrDefault(item => item.GetType() == selectedType);
        }

        public int GetChecksum()
        {
            // The checksum is CryptString applied to the concatenated text from
            // BuildChecksumString.
            return BuildChecksumString(new StringBuilder()).ToString().CryptString();
        }

        public override void SetChecksumFromFile(int result)
        {
            checksumFromFile = result;
        }

        /// <summary>
        /// null when the file had no Checksum instruction. Otherwise, true when the recomputed
        /// checksum equals the stored one, which is -1 when the instruction text was not an
        /// integer.
        /// </summary>
        public bool? IsValid
        {
            get
            {
                if (checksumFromFile == null)
                {
                    return null;
                }
                return GetChecksum() == checksumFromFile.Value;
            }
        }
    }
}
