/*
 * Maps LCIDs to translated text; GetText returns an empty string for a missing language instead of
 * throwing.
 */
using System.Collections.Generic;

namespace RaldeRen.TextImExport
{
	class LocalizedTextCollection : Dictionary<int, string>
	{
		public string GetText(int key)
		{
			string value;
			if (TryGetValue(key, out value))
				return value;
			else
				return string.Empty;
		}
	}
}
