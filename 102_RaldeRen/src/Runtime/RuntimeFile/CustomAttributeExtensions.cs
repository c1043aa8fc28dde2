/*
 * Reads the RuntimeStorableObject.State marker from a stored list of XObjects and writes stored
 * attributes and sub elements back onto a serialized XElement.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace RaldeRen.Runtime.RuntimeFile
{
    public static class CustomAttributeExtensions
    {
        public static bool IsMarkedAsModified(this IEnumerable<XObject> elements)
        {
            // Only the first attribute named RuntimeStorableObject.State decides the result, and
            // any later one is ignored. An empty list, or one with no such attribute, gives false.
            // The value is compared by exact string with the enum name, so "Modified" gives true.
            foreach (var xobject in elements)
            {
                var attribute = xobject as XAttribute;
                if (attribute != null)
                {
                    if (attribute.Name == "RuntimeStorableObject.State")
                    {
                        return attribute.Value == RuntimeStorableObjectState.Modified.ToString();
                    }
                }
            }
            return false;
        }

        public static bool IsMarkedAsRemoved(this IEnumerable<XObject> elements)
        {
            // Works like IsMarkedAsModified, but compares the first state marker with the name of
            // Removed.
            foreach (var xobject in elements)
            {
                var attribute = xobject as XAttribute;
                if (attribute != null)
                {
                    if (attribute.Name == "RuntimeStorableObject.State")
                    {
                        return attribute.Value == RuntimeStorableObjectState.Removed.ToString();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Add the XObjects (XAttribute, XElement, XNode) that are defined in <paramref name="customAttributes"/> to this <see cref="XElement"/>.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="customAttributes"></param>
        public static void AddXObjects(this XElement element, IEnumerable<XObject> customAttributes)
        {
            foreach (var customAttribute in customAttributes)
            {
                var attribute = customAttribute as XAttribute;
                if (attribute != null)
                {
                    // SetAttributeValue replaces an attribute of the same name that is already
                    // there, so re-adding a stored attribute never leaves two attributes with one
                    // name.
                    element.SetAttributeValue(attribute.Name, attribute.Value);
                }
                else
                {
                    // Any other XObject that is not an XElement becomes null here, and
                    // XElement.Add ignores null content.
                    var customElement = customAttribute as XElement;
                    element.Add(customElement);
                }
            }
        }
    }
}
