/*
 * Finds the first attribute of a given attribute type on an enum member through reflection, and
 * caches the result by member name, enum type and attribute type in one dictionary shared by the
 * whole process. GetAttributeInternal is protected, so only derived attribute classes can call it.
 * The nested struct and comparer form the cache key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RaldeRen.DataAccessLayerMdb.Data
{
  public abstract class BaseAttribute : Attribute
  {
    /// <summary>
    /// The cache is static, so entries for every derived attribute class share this one dictionary.
    /// </summary>
    static readonly ConcurrentDictionary<AttributeCallerCacheItem, object> AttributeCache = new ConcurrentDictionary<AttributeCallerCacheItem, object>(new AttributeCallerCacheItemComparer());
    
    protected static object GetAttributeInternal(object enumEntry, Type callerType)
    {
      Type enumType = enumEntry.GetType();
      var key = new AttributeCallerCacheItem { EnumEntry = enumEntry.ToString(), EnumType = enumType, AttributeType = callerType };

      // A cached null looks the same as a miss, so members without the attribute repeat the
      // reflection lookup on every call.
      AttributeCache.TryGetValue(key, out var cachedEntry);
      if (cachedEntry != null)
        return cachedEntry;

      // GetMember is called with the enum value's ToString() text, and [0] takes the first member
      // with that name.
      var attributes = enumType.GetMember(enumEntry.ToString())[0].GetCustomAttributes(callerType, false);
      var attribute = attributes.Length > 0 ? attributes[0] : null;

      // If another thread added the key first, the update delegate keeps that thread's value.
      AttributeCache.AddOrUpdate(key, innerType => attribute, (innerType, convertibles) => convertibles);

      return attribute;
    }
    
    struct AttributeCallerCacheItem
    {
      public string EnumEntry { get; set; }
      public Type EnumType { get; set; }
      public Type AttributeType { get; set; }
    }

    class AttributeCallerCacheItemComparer : IEqualityComparer<AttributeCallerCacheItem>
    {
      public bool Equals(AttributeCallerCacheItem x, AttributeCallerCacheItem y)
      {
        return x.EnumEntry == y.EnumEntry && x.EnumType == y.EnumType && x.AttributeType == y.AttributeType;
      }

      public int GetHashCode(AttributeCallerCacheItem obj)
      {
        // The hash is the sum of the three parts' hashes, in line with the three-way equality in
        // Equals.
        return obj.EnumEntry.GetHashCode() + obj.EnumType.GetHashCode() + obj.AttributeType.GetHashCode();
      }
    }
  }
}
