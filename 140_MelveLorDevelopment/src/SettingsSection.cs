/*
 * Wraps one XML element of the settings store and reads and edits it in place. Sub-sections are
 * its Section children and values its Value children, each matched by its Name attribute, so every
 * wrapper handed out shares the same XML tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MelveLor.Development
{
    /// <summary>
    /// One named section of the settings store, with its sub-sections and values.
    /// </summary>
    public partial class SettingsSection
    {
        private const string SectionElement = "Section";
        private const string ValueElement = "Value";
        private const string NameAttribute = "Name";

        private readonly XElement element;

        public SettingsSection(XElement element)
        {
            this.element = element;
        }

        public string Name
        {
            // The root element has no Name attribute, so its name falls back to the element's own
            // name, e.g. "Settings".
            get { return (string)element.Attribute(NameAttribute) ?? element.Name.LocalName; }
            set { element.SetAttributeValue(NameAttribute, value); }
        }

        public IEnumerable<SettingsSection> Sections
        {
            // ToList takes the children as they are at the call, so sections added later are not
            // in the returned list.
            get { return element.Elements(SectionElement).Select(e => new SettingsSection(e)).ToList(); }
        }

        /// <summary>
        /// Finds the section under the '/'-separated path; with create, missing sections are added,
        /// otherwise a missing one gives null.
        /// </summary>
        public SettingsSection GetSection(string path, bool create)
        {
            XElement current = element;
            // Empty segments are dropped, so "A//B/" walks A then B, and an empty path gives a
            // wrapper of this section itself.
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // When two sections share a name, the first one in document order is taken.
                XElement child = current.Elements(SectionElement).FirstOrDefault(e => (string)e.Attribute(NameAttribute) == name);
                if (child == null)
                {
                    if (!create)
                    {
                        return null;
                    }
                    child = new XElement(SectionElement, new XAttribute(NameAttribute, name));
                    current.Add(child);
                }
                current = child;
            }
            return new SettingsSection(current);
        }

        public string GetValue(string name, string defaultValue)
        {
            XElement value = element.Elements(ValueElement).FirstOrDefault(e => (string)e.Attribute(NameAttribute) == name);
            return value == null ? defaultValue : value.Value;
        }
    }
}
