/*
 * Collects the cached values for the given names.
 */
using System.Linq;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.System.DataAccess
{
	internal static class VariableValueCacheExtensions
	{
		public static RemVariableValue[] GetValues(this VariableValueCache cache, string[] variableNames)
		{
			// A null or empty name array yields an empty array.
			if (variableNames.IsNullOrEmpty())
			{
				return new RemVariableValue[0];
			}

			return variableNames.Select(varName =>
			{
				if (!cache.TryGetValue(varName, out var variableValue))
				{
					return null;
				}

				// Names missing from the cache are dropped, so the result can be shorter than the
				// input and its positions need not match the names.
				return variableValue.ToValue();
			}).Where(x=>x != null).ToArray();
		}
	}
}
