using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Lanrovel.Implementations.Packages.Model
{
    /// <summary>
    /// XML helpers of the manifest model. A text element without a Lang attribute holds the
    /// invariant text; cultured texts are further elements of the same name with Lang="de-DE" etc.
    /// </summary>
    internal static class PackageHelper
    {
        private const string CultureAttribute = "Lang";

        /// <summary>
        /// Reads the invariant text of the child element <paramref name="name"/>, or null if there is none.
        /// </summary>
        public static string Read(XmlNode node, string name)
        {
            XmlNode first = null;
            foreach (XmlNode child in node.SelectNodes(name))
            {
                if (string.IsNullOrEmpty(GetAttributeValue(child, CultureAttribute)))
                {
                    return child.InnerText;
                }

                first = first ?? child;
            }

            return first?.InnerText;
        }

        /// <summary>
        /// Writes <paramref name="value"/> into the child element <paramref name="name"/> of the culture,
        /// replacing the text of an element of that name and culture. A null value writes nothing.
        /// </summary>
        public static void Write(XmlNode node, string name, string value, CultureInfo culture)
        {
            if (value == null)
            {
                return;
            }

            string cultureName = culture == null ? string.Empty : culture.Name;
            XmlElement element = null;
            foreach (XmlNode child in node.SelectNodes(name))
            {
                if ((GetAttributeValue(child, CultureAttribute) ?? string.Empty) == cultureName)
                {
                    element = (XmlElement)child;
                    break;
                }
            }

            if (element == null)
            {
                element = node.OwnerDocument.CreateElement(name);
                if (cultureName.Length > 0)
                {
                    element.SetAttribute(CultureAttribute, cultureName);
                }

                node.AppendChild(element);
            }

            element.InnerText = value;
        }

        /// <summary>
        /// Reads every child element <paramref name="name"/> as (culture, text); no Lang attribute
        /// gives <see cref="CultureInfo.InvariantCulture"/>.
        /// </summary>
        public static IEnumerable<KeyValuePair<CultureInfo, string>> ReadCulturedTexts(XmlNode node, string name)
        {
            var texts = new List<KeyValuePair<CultureInfo, string>>();
            foreach (XmlNode child in node.SelectNodes(name))
            {
                string cultureName = GetAttributeValue(child, CultureAttribute);
                CultureInfo culture = string.IsNullOrEmpty(cultureName)
                    ? CultureInfo.InvariantCulture
                    : CultureInfo.GetCultureInfo(cultureName);
                texts.Add(new KeyValuePair<CultureInfo, string>(culture, child.InnerText));
            }

            return texts;
        }

        /// <summary>
        /// Gets the value of an attribute, or null if the node does not have it.
        /// </summary>
        public static string GetAttributeValue(XmlNode node, string attributeName)
        {
            return node.Attributes?[attributeName]?.Value;
        }

        /// <summary>
        /// Sets the value of an attribute, adding the attribute if needed.
        /// </summary>
        public static void SetAttributeValue(XmlNode node, string attributeName, string value)
        {
            ((XmlElement)node).SetAttribute(attributeName, value);
        }
    }
}
