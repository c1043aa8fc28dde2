/*
 * Writes selected public properties of an object as attributes of one XML element and reads them
 * back, naming each attribute by the shortest free lowercase prefix of its property name. The
 * constructor builds that prefix map once, so the chosen names depend on the order the properties
 * arrive in. ToXml and TryParseXml both walk the same map, which keeps writer and reader in
 * agreement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace RaldeRen.Runtime.Internals
{
    public class MinimizedXmlString<T> where T : new()
    {
        readonly string elementName;
        readonly Dictionary<string, PropertyInfo> minDict;

        public MinimizedXmlString(string elementName, string[] properties = null)
        {
            var type = typeof(T);

            this.elementName = elementName;
            var propertyInfos = properties == null ? type.GetProperties() : properties.Select(pn => type.GetProperty(pn)).ToArray();
            minDict = new Dictionary<string, PropertyInfo>(propertyInfos.Length);
            foreach (var info in propertyInfos)
            {
                Add(info);
            }
        }

        /// <summary>
        /// Tries prefixes of growing length, so Name then Number yield "n" and "nu"; if every
        /// prefix up to the full name is taken, throws ArgumentException.
        /// </summary>
        void Add(PropertyInfo property)
        {
            for (var i = 1; i <= property.Name.Length; i++)
            {
                var shortName = property.Name.Substring(0, i).ToLowerInvariant();
                if (!minDict.ContainsKey(shortName))
                {
                    minDict.Add(shortName, property);
                    return;
                }
            }
            throw new ArgumentException("An element with the same key already exists.", property.Name);
        }

        public string ToXml(T data)
        {
            var element = new XElement(elementName);
            foreach (var pair in minDict)
            {
                element.SetAttributeValue(pair.Key, pair.Value.GetValue(data).ToString());
            }

            return element.ToString();
        }

        public bool TryParseXml(string xmlString, out T data)
        {
            if (string.IsNullOrWhiteSpace(xmlString))
            {
                data = default(T);
                return false;
            }

            // Malformed text throws from XElement.Parse instead of returning false.
            var e = XElement.Parse(xmlString);

            if (e?.Name != elementName)
            {
                data = default(T);
                return false;
            }

            data = new T();
            foreach (var pair in minDict)
            {
                var v = e.Attribute(pair.Key)?.Value;

                // Handled apart because DateTimeOffset does not implement IConvertible, so
                // Convert.ChangeType cannot produce it.
                if (pair.Value.PropertyType == typeof(DateTimeOffset))
                    pair.Value.SetValue(data, DateTimeOffset.Parse(v));
                else
                    pair.Value.SetValue(data, Convert.ChangeType(v, pair.Value.PropertyType));
            }
            return true;
        }
    }
}
