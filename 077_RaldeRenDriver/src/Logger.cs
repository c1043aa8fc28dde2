/*
 * Wraps an optional debug trace and an optional application event log so callers can trace and log
 * without null checks; a call does nothing when its target is absent. The non-generic class works
 * with DriverCoreTraceGroups. Logger<TEnum> takes a driver-specific enum and reports its named
 * bits through OnGetDebugFlagInfo, and SetDebugTraceGroupsConfig passes those bits to the debug
 * trace. ToGenericLogger turns a plain logger into a generic one that shares the same trace and
 * event log.
 */
using RaldeRen.Driver.Diagnostic;
using System.Collections.Generic;
using System;
using RaldeRen.Driver;

namespace RaldeRen.Driver
{
	/// <summary>
	/// TEnum must be an enum with uint as its underlying type. The constraint allows any
	/// IConvertible, but the (Enum)(object) casts below throw InvalidCastException for non-enums,
	/// and CreateDebugFlagInfo rejects other underlying types.
	/// </summary>
	public class Logger<TEnum> : Logger where TEnum : IConvertible
	{
		/// <summary>
		/// Reports the TEnum trace groups, so the flags handed to the debug trace are the
		/// driver-specific TEnum bits.
		/// </summary>
		protected override IEnumerable<DriverDebugTraceFlagInfo> OnGetDebugFlagInfo()
		{
			return CreateDebugFlagInfo<TEnum>();
		}

		#region public methods
		/// <summary>
		/// Returns false without a debug trace; otherwise returns the CheckToTrace result.
		/// </summary>
		public bool IsTraceActive(TEnum traceGroup)
		{
			if (DebugTrace != null)
			{
				return DebugTrace.CheckToTrace((Enum)(object)traceGroup);
			}

			return false;
		}

		public IDisposable Track(TEnum traceGroup, string text)
		{
			if (DebugTrace != null)
			{
				return DebugTrace.GetTracker((Enum)(object)traceGroup, text);
			}
			return null;
		}

		public IDisposable TrackDuration(TEnum traceGroup, string text)
		{
			if (DebugTrace != null)
			{
				return DebugTrace.GetDurationTracker((Enum)(object)traceGroup, text);
			}
			return null;
		}

		public void Trace(TEnum traceGroup, string text)
		{
			if (DebugTrace != null)
			{
				DebugTrace.Trace((Enum)(object)traceGroup, text);
			}
		}

		public void Trace(TEnum traceGroup, string text, object param1)
		{
			if (DebugTrace != null)
			{
				DebugTrace.Trace((Enum)(object)traceGroup, text, param1);
			}
		}

		public void Trace(TEnum traceGroup, string text, params object[] parameters)
		{
			if (DebugTrace != null)
			{
				DebugTrace.Trace((Enum)(object)traceGroup, text, parameters);
			}
		}
		#endregion public methods
	}

	public class Logger
	{
		/// <summary>
		/// The value is 1 &lt;&lt; 16.
		/// </summary>
		public const int FirstProtocolTraceFlag = 65536;

		private IDriverDebugTrace debugTrace;
		private IApplicationEventLog logger;

		public IDriverDebugTrace DebugTrace
		{
			get
			{
				return debugTrace;
			}
		}

		/// <summary>
		/// The new logger gets the event log and the debug trace of the given logger.
		/// </summary>
		public static Logger<T> ToGenericLogger<T>(Logger logger) where T : IConvertible
		{
			// The new logger's event-log field starts as null, so the ExternalLogger setter takes
			// the given event log. The cast to Logger reaches the private debugTrace field, so
			// both loggers share one trace object.
			Logger<T> genericLogger = new Logger<T>() { ExternalLogger = logger.ExternalLogger };
			((Logger)genericLogger).debugTrace = logger.debugTrace;
			return genericLogger;
		}

		#region DebugTrace methods
		public IDisposable TrackThis(DriverCoreTraceGroups traceGroup, string text)
		{
			if (this.debugTrace != null)
			{
				return this.debugTrace.GetTracker(traceGroup, text);
			}

			return null;
		}

		public IDisposable TrackDuration(DriverCoreTraceGroups traceGroup, string text)
		{
			if (this.debugTrace != null)
			{
				return this.debugTrace.GetDurationTracker(traceGroup, text);
			}

			return null;
		}

		public void TraceThis(DriverCoreTraceGroups traceGroup, string text)
		{
			if (this.debugTrace != null)
			{
				this.debugTrace.Trace(traceGroup, text);
			}
		}

		public void TraceThis(DriverCoreTraceGroups traceGroup, string text, object param1)
		{
			if (this.debugTrace != null)
			{
				this.debugTrace.Trace(traceGroup, text, param1);
			}
		}

		public void TraceThis(DriverCoreTraceGroups traceGroup, string text, params object[] parameters)
		{
			if (this.debugTrace != null)
			{
				this.debugTrace.Trace(traceGroup, text, parameters);
			}
		}

		/// <summary>
		/// This runs as an iterator, so the type checks and their ArrayTypeMismatchException happen
		/// only when the result is enumerated, not when the method is called.
		/// </summary>
		protected static IEnumerable<DriverDebugTraceFlagInfo> CreateDebugFlagInfo<TEnum>()
		{
			Type enumType = typeof(TEnum);

			// generate an exception for value types without correct information and underlying type UInt32
			if (!enumType.IsEnum)
			{
				throw new ArrayTypeMismatchException(String.Format("Generic typeargumen '{0}'  of DebugTraceGroups is not Enum Type", enumType.Name));
			}

			Type baseType = enumType.GetEnumUnderlyingType();
			if (baseType != typeof(UInt32))
			{
				throw new ArrayTypeMismatchException(String.Format("Enum '{0}' of DebugTraceGroups has incorrekt baseType (not uint)", enumType.Name));
			}
			
			// Each of the 32 single-bit values is tested; a bit without a named member formats as
			// its number and is skipped. For example a member A with value 8 yields Name "A" and
			// BitOffset 3.
			for (int i = 0; i < 32; i++)
			{
				UInt32 enumValue = (UInt32)1 << i;
				TEnum enumObject = (TEnum)Enum.ToObject(enumType, enumValue);
				string enumString = enumObject.ToString();

				// skip empty values
				if (String.IsNullOrEmpty(enumString) || enumString == enumValue.ToString())
				{
					continue;
				}

				yield return new DriverDebugTraceFlagInfo() { Name = enumString, BitOffset = i };
			}
		}

		protected virtual IEnumerable<DriverDebugTraceFlagInfo> OnGetDebugFlagInfo()
		{
			return CreateDebugFlagInfo<DriverCoreTraceGroups>();
		}

		public void SetDebugTraceGroupsConfig()
		{
			if (this.debugTrace == null)
			{
				return;
			}

			var flagInfos = this.OnGetDebugFlagInfo();
			// The sequence is handed over unevaluated, so enum validation errors appear only when
			// the debug trace enumerates it.
			this.debugTrace.SetDebugTraceGroupsConfig(flagInfos);
		}
		#endregion DebugTrace methods

		#region public properties
		public IApplicationEventLog ExternalLogger
		{
			set
			{
				// Only the first non-null value sticks: later assignments are ignored once a
				// logger is set, and assigning null never clears it.
				logger = logger ?? value; // If logger is null set it to value else keep old logger
			}
			get
			{
				return logger;
			}
		}

		public int SystemLCID
		{
			get
			{
				// Without an event log the LCID defaults to 1033; ProtocolFactoryBase uses this
				// value to choose its error texts.
				return logger == null ? 1033 : logger.SystemLCID;
			}
		}

		public bool CanShowDialog
		{
			get
			{
				return true;
			}
		}
		#endregion public properties

		#region public methods
		public void AddLogText(string strTextIndex, string strLogText)
		{
			if (logger != null)
			{
				logger.AddLogText(strTextIndex, strLogText);
			}
		}

		/// <summary>
		/// Each LogMessage overload forwards to the Log overload with the same number of parameters
		/// and does nothing when no event log is set.
		/// </summary>
		public void LogMessage(EventCategory category, string logText)
		{
			if (logger != null)
			{
				logger.Log(category, logText);
			}
		}

		public void LogMessage(EventCategory category, string logText, object param1)
		{
			if (logger != null)
			{
				logger.Log(category, logText, param1);
			}
		}

		public void LogMessage(EventCategory category, string logText, object param1, object param2)
		{
			if (logger != null)
			{
				logger.Log(category, logText, param1, param2);
			}
		}

		public void LogMessage(EventCategory category, string logText, object param1, object param2, object param3)
		{
			if (logger != null)
			{
				logger.Log(category, logText, param1, param2, param3);
			}
		}
		#endregion public methods
	}

}
