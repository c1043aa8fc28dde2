/*
 * String key/value properties, enumerable as pairs and read or written by key, with a key test,
 * count, Clear and AddProperty.
 */
using System.Collections.Generic;

namespace Lanrovel.Model.Packages
{
    public interface IPropertyCollection : IEnumerable<KeyValuePair<string, string>>
    {
        string this[string key] { get; set; }
        bool Contains(string key);
        IEnumerable<string> Keys { get; }
        int Count { get; }
        void Clear();
        void AddProperty(string key, string value);
    }
}
