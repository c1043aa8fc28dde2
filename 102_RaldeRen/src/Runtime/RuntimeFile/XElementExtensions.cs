using System;
using System.Linq;
using System.Xml.Linq;

namespace RaldeRen.Runtime.RuntimeFile
{
    internal static class XElementExtensions
    {
        /// <summary>
        /// Removes the attributes of the element that match the predicate.
        /// </summary>
        public static void RemoveAttributes(this XElement element, Func<XAttribute, bool> predicate)
        {
            foreach (var attribute in element.Attributes().Where(predicate).ToArray())
            {
                attribute.Remove();
            }
        }
    }
}
