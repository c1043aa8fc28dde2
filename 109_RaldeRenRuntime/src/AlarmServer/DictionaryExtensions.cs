/*
 * Returns the value stored under a key; the factory runs and its result is added only when the key
 * is absent.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime.AlarmServer
{
	internal static class DictionaryExtensions
	{
		public static TValue AddOrGet<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, Func<TValue> createValueFunc)
		{
			if (dict.ContainsKey(key)) return dict[key];
			var value = createValueFunc.Invoke();
			dict.Add(key, value);
			return value;
		}
	}
}
