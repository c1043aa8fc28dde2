/*
 * Models an Office document-properties element in the Office namespace. It acts as a container
 * that keeps child elements in the order they are added and returns them as its sub-elements.
 * Nested element types hold author names, a creation time and a two-part version number. Each
 * nested type converts between its text form and its typed value through SetValue and GetValue,
 * and text that fails to parse leaves the earlier values in place.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
    // http://msdn.microsoft.com/en-us/library/aa140062(v=office.10).aspx

    internal class DocumentProperties : ElementObject
    {
        public Collection<ElementObject> Properties { get; set; }

        internal DocumentProperties()
        {
            Properties = new Collection<ElementObject>();
        }

        public override void Add(ElementObject element)
        {
            // Children are appended in call order, and that same order is what GetSubElements
            // returns.
            Properties.Add(element);
        }

        public override string GetDefaultNamespace()
        {
            return "urn:schemas-microsoft-com:office:office";
        }

        public override IEnumerable<NamespaceDeclaration> GetNamespaceDeclarations()
        {
            return null;
        }

        public override IEnumerable<ElementObject> GetSubElements()
        {
            return Properties;
        }

        internal class Author : ElementObject
        {
            public string Value { get; set; }

            public override void SetValue(string value)
            {
                Value = value;
            }

            public override string GetValue()
            {
                return Value;
            }
        }

        internal class LastAuthor : ElementObject
        {
            public string Value { get; set; }

            public override void SetValue(string value)
            {
                Value = value;
            }

            public override string GetValue()
            {
                return Value;
            }
        }

        internal class Created : ElementObject
        {
            // the Value is the time, represented as ISO 8601

            public DateTimeOffset Value { get; set; }

            public override void SetValue(string value)
            {
                // If parsing fails, Value keeps its previous contents, which is
                // default(DateTimeOffset) on a fresh instance.
                if (DateTimeOffset.TryParse(value, null, System.Globalization.DateTimeStyles.RoundtripKind,
                    out DateTimeOffset time))
                {
                    Value = time;
                }
            }

            public override string GetValue()
            {
                // The "o" round-trip format writes an ISO 8601 timestamp that includes the offset,
                // so SetValue can read it back.
                return Value.ToString("o");
            }
        }

        internal class Version : ElementObject
        {
            // the Value is somehwat similar to a version number, e.g. "10.6820"

            public int Minor { get; set; }

            public int Major { get; set; }

            public override void SetValue(string value)
            {
                string[] parts = value.Split('.');
                // Text with no dot or more than one dot, such as "10" or "1.2.3", is ignored.
                if (parts == null || parts.Length != 2)
                {
                    return;
                }

                try
                {
                    // Major is assigned before Minor is parsed, so "10.x" sets Major to 10 and
                    // leaves Minor unchanged.
                    Major = int.Parse(parts[0]);
                    Minor = int.Parse(parts[1]);
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch
                {
                }
            }

            public override string GetValue()
            {
                // The parts are written as plain integers, so "10.0620" is read back as "10.620".
                return $"{Major}.{Minor}";
            }
        }
    }
}
