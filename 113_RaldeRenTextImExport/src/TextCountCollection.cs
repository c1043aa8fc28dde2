/*
 * Counts texts per language; the indexer reads 0 for a missing language, so count[language]++
 * works on a new key.
 */
using System.Collections.Generic;

using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	class TextCountCollection : Dictionary<Language, int>
	{
		public int this[Language key]
		{
			get
			{
				int value;
				if (TryGetValue(key, out value))
					return value;
				else
					return 0;
			}
			set { base[key] = value; }
		}
	}
}
