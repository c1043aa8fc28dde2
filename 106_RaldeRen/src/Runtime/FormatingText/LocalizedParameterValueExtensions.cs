using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Parameter;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.FormatingText
{
	/// <summary>
	/// Extension methods for text parameters
	/// </summary>
	public static class LocalizedParameterValueExtensions
	{
		/// <summary>
		/// Creates and pre-initializes a <see cref="RemParameterValueCollection"/> from the given parameters.
		/// </summary>
		/// <returns>
		/// Returns a <see cref="RemParameterValueCollection"/> with the <paramref name="givenParameters"/> and all <paramref name="parameters"/> not covered by them. <br/>
		/// Given parameters take precedence over the values created from <paramref name="parameters"/>.
		/// </returns>
		public static async Task<RemParameterValueCollection> GetTextParameterValuesAsync(
			this IEnumerable<IParameter> parameters, IEnumerable<RemParameterValue> givenParameters,
			ILocalizationValuesService localizationValuesService, int lcid)
		{
			var parameterValues = new RemParameterValueCollection(localizationValuesService);

			// the given parameters should replace current parameter settings. (this is used to replace mdb sources from hmi commands)
			if (givenParameters != null)
			{
				foreach (var givenParameter in givenParameters)
				{
					parameterValues.AddOrUpdate(givenParameter);
				}
			}

			if (parameters != null)
			{
				foreach (var parameter in parameters)
				{
					// A definition is skipped when an existing value has the same Index or the
					// same Name; an existing value without an Index can match only by name.
					if (!parameterValues.Any(param => param.Parameter.Index.HasValue && param.Parameter.Index.Equals(parameter.Index) || param.Parameter.Name == parameter.Name))
					{
						var parameterValue = parameter.CreateParameterValue(localizationValuesService);
						await parameterValue.InitializeAsync(localizationValuesService, lcid).ConfigureAwait(false);
						// New values are initialized for the LCID and then read once before they
						// are added.
						await parameterValue.UpdateValueAsync(localizationValuesService).ConfigureAwait(false);
						parameterValues.AddOrUpdate(parameterValue);
					}
				}
			}

			return parameterValues;
		}
	}
}
