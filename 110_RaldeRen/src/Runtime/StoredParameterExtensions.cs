/*
 * Extension helpers that append parameter values to stored alarm and historical logging entries,
 * and wrap a raw first or second parameter value as a remote parameter value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.Shared;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Parameter;

namespace RaldeRen.Runtime
{
	public static class StoredParameterExtensions
	{
		internal static void AddToStoredParameterValues( this RemStoredAlarm storedAlarm, params RemParameterValue[] parameterValues )
		{
			// Copies the existing values, treating null as empty, appends the new ones in order
			// and assigns a fresh array, so duplicates are kept and the old array is left as it
			// was.
			var parameters = storedAlarm.StoredParameterValues == null ? new List<RemParameterValue>() : new List<RemParameterValue>( storedAlarm.StoredParameterValues );
			parameters.AddRange( parameterValues );
			storedAlarm.StoredParameterValues = parameters.ToArray();
		}

		internal static void AddToStoredParameters( this RemHistoricalLoggingEntry historicalLoggingEntry, params RemParameterValue[] parameterValues )
		{
			var parameters = historicalLoggingEntry.StoredParameterValues == null ? new List<RemParameterValue>() : new List<RemParameterValue>( historicalLoggingEntry.StoredParameterValues );
			parameters.AddRange( parameterValues );
			historicalLoggingEntry.StoredParameterValues = parameters.ToArray();
		}

		internal static RemParameterValue CreateParam1Value( this string param1Value )
		{
			// A leading '@' marks a localizable text key, so "@Alarm1" becomes LocalizableText
			// "Alarm1"; any other string, including an empty one, becomes a fixed value.
			if (param1Value.StartsWith( "@" ))
			{
				string txt = param1Value.Substring( 1 );

				return new RemLocalizableTextParameterValue()
				{
					Parameter = new RemLocalizableTextParameter() { Name = ParameterConstants.PARAM1 },
					LocalizableText = txt
				};
			}

			return new RemFixedValueParameterValue()
			{
				Parameter = new RemFixedValueParameter() { Name = ParameterConstants.PARAM1 },
				Value = param1Value
			};
		}

		/// <summary>
		/// The integer becomes a fixed value under the name produced by
		/// AttachedSystemParameterNames.EvenId.ToString().
		/// </summary>
		internal static RemParameterValue CreateParam2Value( this int param2Value )
		{
			return new RemFixedValueParameterValue()
			{
				Parameter = new RemFixedValueParameter()
				{
					Name = AttachedSystemParameterNames.EvenId.ToString()
				},
				Value = param2Value,
			};
		}
	}
}
