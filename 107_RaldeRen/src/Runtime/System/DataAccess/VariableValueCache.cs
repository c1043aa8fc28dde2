/*
 * Caches the latest change for each variable name, safe for concurrent use. AddOrUpdate creates an
 * entry through ToExtendedValueChange when the name is new. For a known name, it first moves the
 * current raw and calculated values into the Previous fields and then overwrites the existing
 * entry in place. UpdateAllValues applies a transform to every cached entry with optimistic
 * retries. Remove ignores names that are not cached.
 */
using System;
using System.Collections.Concurrent;

using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
	internal class VariableValueCache : ConcurrentDictionary<string, VariableValueChange>
	{
		public VariableValueChange AddOrUpdate(RemVariableValueChange valueChange, string variableName,
			object calculatedValue)
		{
			VariableManager.TraceSource.WriteLine(DebugTraceLevel.Info, VariableManagerDebugFlags.General,
				$"VariableValueCache.AddOrUpdate: newval={valueChange.Value}, name={variableName}, handle={valueChange.VariableHandle}");

			return AddOrUpdate(variableName,
				key => valueChange.ToExtendedValueChange(variableName, calculatedValue),
				(key, existingValue) =>
				{
					// The Previous fields must be copied before the new values land, otherwise
					// they would hold the new value.
					existingValue.PreviousValue = existingValue.Value;
					existingValue.PreviousCalculatedValue = existingValue.CalculatedValue;

					existingValue.Value = valueChange.Value;
					existingValue.CalculatedValue = calculatedValue;
					existingValue.Quality = valueChange.Quality;
					existingValue.Timestamp = valueChange.Timestamp;
					existingValue.ErrorCode = valueChange.ErrorCode;
					existingValue.ChangeSource = valueChange.ChangeSource;
					existingValue.VariableHandle = valueChange.VariableHandle;

					return existingValue;
				});
		}

		public void UpdateAllValues(Func<VariableValueChange, VariableValueChange> updateFunc)
		{
			// Keys is a snapshot, so entries added during the loop are skipped and a key removed
			// meanwhile is skipped as well.
			foreach (var variableName in Keys)
			{
				while (TryGetValue(variableName, out var currentValue))
				{
					// If another thread replaced the entry after TryGetValue, TryUpdate fails and
					// the loop reads the newer entry and transforms it again. The loop ends once
					// the update succeeds or the name has been removed.
					var variableValue = updateFunc(currentValue);
					if (TryUpdate(variableName, variableValue, currentValue))
						break;
				}
			}
		}

		public void Remove(string variableName)
		{
			TryRemove(variableName, out var _);
		}
	}
}
