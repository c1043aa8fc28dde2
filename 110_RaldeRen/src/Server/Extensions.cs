/*
 * Converts kernel interop values (alarm modes, recipe and trend structures, server states,
 * unmanaged arrays) into Rem types and back, plus small array and text-key helpers. The
 * pointer-based methods first copy the given number of elements out of unmanaged memory with
 * ComHelper, then map each one. Stored parameter values arrive as loose object arrays and are
 * rebuilt into typed Rem parameters. A second class clamps DateTime values to the range OLE
 * Automation dates can hold.
 */
using static RaldeRen.Runtime.ServerAdapter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Server.Interop;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Server
{
	internal static class IntPtrExtensions
	{
		/// <summary>
		/// Lazy: yields function(index, element) from starting to the end of the array, nothing if
		/// starting is at or past the end, and the array is read only while enumerating.
		/// </summary>
		public static IEnumerable<TR> ForLoop<TV, TR>(this TV[] source, int starting, Func<int, TV, TR> function)
		{
			for (int i = starting; i < source.Length; i++)
			{
				yield return function(i, source[i]);
			}
		}

		/// <summary>
		/// A null array counts as size 0.
		/// </summary>
		public static int GetSize<T>(this T[] array) => array?.Length ?? 0;

		public static T GetFirstElement<T>(this IEnumerable<T> names) => names == null ? default(T) : names.FirstOrDefault();

		/// <summary>
		/// A null sequence gives null, not an empty array.
		/// </summary>
		public static T[] ToKernelType<TRem, T>(this IEnumerable<TRem> names, Func<TRem, T> nameToId) => names?.Select(nameToId).ToArray();

		/// <summary>
		/// ACTIVE and REACTIVATED both become Active, CLEARED_PLC becomes Deleting, and any
		/// unlisted mode becomes None.
		/// </summary>
		public static RemAlarmStates KernelState2AlarmState(this ALARM_MODE State)
		{
			switch (State)
			{
				case ALARM_MODE.CLEARED_PLC:
					return RemAlarmStates.Deleting;
				case ALARM_MODE.CLEARED_USER:
					return RemAlarmStates.Cleared;
				case ALARM_MODE.INACTIVE:
					return RemAlarmStates.Inactive;
				case ALARM_MODE.CONFIRMED:
					return RemAlarmStates.ActiveAck;
				case ALARM_MODE.ACTIVE:
				case ALARM_MODE.REACTIVATED:
					return RemAlarmStates.Active;
				default:
					return RemAlarmStates.None;
			}
		}

		/// <summary>
		/// Not an exact inverse: Deleting, None, the combined Active|Inactive flags and any other
		/// value all map to CLEARED_PLC, so CLEARED_PLC round-trips while REACTIVATED comes back as
		/// ACTIVE.
		/// </summary>
		public static ALARM_MODE ToKernelState(this RemAlarmStates state)
		{
			switch (state)
			{
				case RemAlarmStates.Cleared:
					return ALARM_MODE.CLEARED_USER;
				case RemAlarmStates.Inactive:
					return ALARM_MODE.INACTIVE;
				case RemAlarmStates.ActiveAck:
					return ALARM_MODE.CONFIRMED;
				case RemAlarmStates.Active:
					return ALARM_MODE.ACTIVE;
				case RemAlarmStates.Active | RemAlarmStates.Inactive:
					return ALARM_MODE.CLEARED_PLC;
				default:
					return ALARM_MODE.CLEARED_PLC;
			}
		}

		/// <summary>
		/// Reads only a one-dimensional array whose elements are object[] of length 3 (name, type,
		/// value) or 4 (plus source); other elements are skipped, and an entry that throws is
		/// traced while the rest still get added.
		/// </summary>
		public static void AddStoredParameterValues(this RemParameterValueCollection parameterValues, object customParameters)
		{
			if (customParameters is Array arrayCustomParameter && arrayCustomParameter.Rank == 1)
			{
				for (int i = 0; i < arrayCustomParameter.Length; i++)
				{
					if (arrayCustomParameter.GetValue(i) is object[] customParameter)
					{
						try
						{
							switch (customParameter.Length)
							{
								case 3:
									// Three-element entries carry no source, so null is passed for
									// it.
									parameterValues.AddOrUpdate(CreateStoredParameterValue(customParameter[0], customParameter[1], customParameter[2], null));
									break;
								case 4:
									parameterValues.AddOrUpdate(CreateStoredParameterValue(customParameter[0], customParameter[1], customParameter[2], customParameter[3]));
									break;
							}
						}
						catch (Exception e)
						{
							TraceSource.Write(e);
						}
					}
				}
			}
		}

		public static RemRecipeInfoDetails ToRecipeInfoDetails(this REC_FILE_INFO fileInfo)
		{
			return new RemRecipeInfoDetails()
			{
				Description = fileInfo.bstrDescription,
				Name = fileInfo.bstrFile,
				Timestamp = fileInfo.dTimeStamp,
				Directory = fileInfo.bstrLocation,
				Machine = fileInfo.bstrMachine,
				User = fileInfo.bstrUser
			};
		}

		/// <summary>
		/// Combines the class's change flags with the file details; Recipe repeats the file name
		/// also found in Details.Name.
		/// </summary>
		public static RemRecipeResultData ToActionAsyncResult(this REC_CLASS_INFO recipeInfo, REC_FILE_INFO recipeFile, string className, RemRecipeActionSuccess result, RemRecipeMemberResult[] memberResults)
		{
			return new RemRecipeResultData
			{
				Class = className,
				Details = recipeFile.ToRecipeInfoDetails(),
				HasChangesForFile = recipeInfo.bHasChangesForFile,
				HasChangesForPlc = recipeInfo.bHasChangesForPLC,
				Error = result,
				MemberResults = memberResults,
				Recipe = recipeFile.bstrFile
			};
		}

		/// <summary>
		/// An unknown ParameterType throws ArgumentOutOfRangeException, which
		/// AddStoredParameterValues catches and traces.
		/// </summary>
		public static RemParameterValue CreateStoredParameterValue(object nameData, object parameterTypeData, object valueData, object sourceData)
		{
			RemParameter parameter;
			switch ((ParameterType)parameterTypeData)
			{
				case ParameterType.ILocalizableValueParameter:
					parameter = new RemLocalizableValueParameter();
					break;

				case ParameterType.IFixedValueParameter:
					parameter = new RemFixedValueParameter();
					break;

				case ParameterType.IVariableParameter:
					parameter = new RemVariableParameter();
					break;

				case ParameterType.IVariableTextParameter:
					parameter = new RemVariableTextParameter();
					break;

				case ParameterType.ILocalizableEnumerationParameter:
					parameter = new RemLocalizableEnumerationParameter();
					break;

				case ParameterType.ISystemTimeParameter:
					parameter = new RemSystemTimeParameter();
					break;

				case ParameterType.ILocalizableTextParameter:
					parameter = new RemLocalizableTextParameter();
					break;

				// Object text parameters are built as localizable text parameters, the same as
				// ILocalizableTextParameter.
				case ParameterType.IObjectTextParameter:
					parameter = new RemLocalizableTextParameter();
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}

			if (parameter != null)
			{
				// Name and source must be strings or null, otherwise the casts throw; every
				// rebuilt parameter is marked storable.
				parameter.Name = (string)nameData;
				parameter.Storable = true;
				parameter.SetSource((string)sourceData);

				RemParameterValue parameterValue = parameter.CreateParameterValue(null);
				parameterValue.SetValue(valueData);
				return parameterValue;
			}
			return null;
		}

		/// <summary>
		/// Lazy, so the unmanaged array is copied when enumeration starts; REACTIVATED entries are
		/// skipped, so fewer than count items can come back.
		/// </summary>
		public static IEnumerable<RemAlarmStateInfo> ToAlarmChanges(this IntPtr data, int count)
		{
			ALARM_STATE_3[] alarms = ComHelper<ALARM_STATE_3>.PtrToArray(data, count);
			for (int i = 0; i < count; i++)
			{
				if (alarms[i].AMState != ALARM_MODE.REACTIVATED)
				{
					yield return new RemAlarmStateInfo()
					{
						ID = (uint)alarms[i].lAlarmNo,
						Timestamp = alarms[i].dTimeStamp,
						State = alarms[i].AMState.KernelState2AlarmState(),
						User = alarms[i].bstrUser,
						Machine = alarms[i].bstrMachine
					};
				}
			}
		}

		/// <summary>
		/// Builds one RemTrendData per element, naming it through getTrendName from its trend id;
		/// Samples stays null when vX is not an array and the sample count is not exactly 1.
		/// </summary>
		public static RemTrendData[] ToRemTrendData(this IntPtr pData, Int32 lData, Func<int, string> getTrendName)
		{
			TREND_DATA[] vTrendReads = ComHelper<TREND_DATA>.PtrToArray(pData, lData);

			RemTrendData[] remTrendReads = new RemTrendData[lData];
			for (int i = 0; i < lData; i++)
			{
				RemTrendSample[] samples = null;
				remTrendReads[i] = new RemTrendData();
				remTrendReads[i].Trend = getTrendName(vTrendReads[i].lTrendID);

				if (vTrendReads[i].vX is Array)
				{
					// vY and vS must be arrays too, with at least lSamples elements, since index j
					// is read from all three.
					samples = new RemTrendSample[vTrendReads[i].lSamples];
					for (int j = 0; j < vTrendReads[i].lSamples; j++)
					{
						samples[j] = new RemTrendSample();
						samples[j].X = ((Array)vTrendReads[i].vX).GetValue(j);
						samples[j].YValue = ((Array)vTrendReads[i].vY).GetValue(j);
						samples[j].State = ((Array)vTrendReads[i].vS).GetValue(j).ToSampleStates();
					}
				}
				else if (vTrendReads[i].lSamples == 1)
				{
					samples = new RemTrendSample[1];
					samples[0] = new RemTrendSample();
					samples[0].X = vTrendReads[i].vX;
					samples[0].YValue = vTrendReads[i].vY;
					samples[0].State = vTrendReads[i].vS.ToSampleStates();
				}

				remTrendReads[i].Samples = samples;
			}
			return remTrendReads;
		}

		public static T[] ToArray<T>(this IntPtr intPtr, int arraySize)
			=> ComHelper<T>.PtrToArray(intPtr, arraySize);

		/// <summary>
		/// A null array gives Unknown; otherwise index i must be in range, and any reason above
		/// RuntimeData becomes Unknown.
		/// </summary>
		public static RemChangeSources ToChangeSource(this ushort[] wReasons, int i)
		{
			if (wReasons == null) return RemChangeSources.Unknown;
			ushort reason = wReasons[i];
			if (reason < 0 || reason > (ushort) RemChangeSources.RuntimeData) return  RemChangeSources.Unknown;
			return (RemChangeSources) reason;
		}


		/// <summary>
		/// A server still initializing counts as started, like an active one; every other state
		/// reports FailedAsync.
		/// </summary>
		public static RemStartServerSuccess ToStartServerSuccess(this SERVER_STATE status)
		{
			switch (status)
			{
				case SERVER_STATE.SERVER_ACTIVE:
				case SERVER_STATE.SERVER_ON_INIT:
					return RemStartServerSuccess.Successfully;

				case SERVER_STATE.SERVER_DOWN:
				case SERVER_STATE.SERVER_ON_EXIT:
				default:
					return RemStartServerSuccess.FailedAsync;
			}
		}

		/// <summary>
		/// Numeric ids get the "@$" prefix, e.g. 42 becomes "@$42"; 0 gives an empty string.
		/// </summary>
		public static string ToLocalizabelKey(this int id)
		{
			if (id != 0) return "@$" + id;
			return string.Empty;
		}

		public static string ToLocalizableKey(this string textId)
		{
			if (string.IsNullOrEmpty(textId) || textId[0] == '@') { return textId; }
			return "@" + textId;
		}

		public static string ToTextId(this string localizableKey)
		{
			if (localizableKey?.StartsWith("@$") == true) return localizableKey.Substring(1);
			return localizableKey;
		}

		/// <summary>
		/// Bit 31 of the state word marks empty data: for a negative int or a uint with it set, the
		/// bit is cleared and EmptyData is OR-ed in, e.g. uint 0x80000004 becomes 0x4 | EmptyData;
		/// any other object type gives Standard.
		/// </summary>
		public static RemSampleStates ToSampleStates(this object objState)
		{
			if (objState is int iState)
			{
				if (iState < 0)
				{
					iState &= int.MaxValue;
					iState |= (int)(RemSampleStates.EmptyData);
				}
				return (RemSampleStates)(iState);
			}

			if (objState is uint)
			{
				uint uState = (uint)objState;
				if ((uState & 0x80000000) != 0)
				{
					uState &= 0x7FFFFFFF;
					uState |= (uint)(RemSampleStates.EmptyData);
				}
				return (RemSampleStates)(uState);
			}

			return RemSampleStates.Standard;
		}
	}

	public static class OleDateTimeExtensions
	{
		/// <summary>
		/// OLE Automation <see cref="DateTime"/> lower limit.
		/// </summary>
		public static DateTime OleMinTime = DateTime.FromOADate(DateTime.MinValue.ToOADate());

		/// <summary>
		/// OLE Automation <see cref="DateTime"/> upper limit.
		/// </summary>
		public static DateTime OleMaxTime = DateTime.FromOADate(DateTime.MaxValue.ToOADate());

		/// <summary>
		/// Values below OleMinTime or above OleMaxTime are clamped to that limit; values in range
		/// pass through unchanged.
		/// </summary>
		public static DateTime ToOADateLimits(this DateTime timestamp)
		{
			return timestamp < OleMinTime ? OleMinTime : timestamp > OleMaxTime ? OleMaxTime : timestamp;
		}
	}
}
