/*
 * A typed per-module front end over DebugTrace. Constructing it registers the module's group
 * config with DebugTrace, which queues it if DebugTrace has not been initialized yet. Each method
 * casts the TEnum group to Enum and forwards it with ModuleName. TraceEvent maps a
 * System.Diagnostics TraceEventType to a level and, unless a converter was supplied, to a group by
 * keeping only its activity bits. Methods marked Conditional("TRACE") drop out of call sites
 * compiled without the TRACE symbol.
 */
namespace RaldeRen.Diagnostics
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents the trace source of a module.
    /// </summary>
    /// <seealso cref="RaldeRen.Diagnostics.DebugTrace" />
    /// <remarks>
    /// A Class should create a static object of this type, e.g. DebugTraceSource&lt;MetaEnum&gt; debugTrace = new DebugTraceSource&lt;MetaEnum&gt;(MetaRework.ModuelName)
    /// </remarks>
    public class DebugTraceSource<TEnum>
        where TEnum : IConvertible
    {
        /// <summary>
        /// Optional; when null, OnConvertToTrace falls back to masking the event type.
        /// </summary>
        private readonly Func<TraceEventType,TEnum> traceGroupConverter;

        public string ModuleName
        {
            get;
            private set;
        }

        /// <summary>
        /// Modules created without an explicit level trace only at Error level unless their groups
        /// are enabled.
        /// </summary>
        public DebugTraceSource(string moduleName)
            : this(moduleName, DebugTraceLevel.Error)
        {
        }

        public DebugTraceSource(string moduleName, Func<TraceEventType, TEnum> traceGroupConverter)
            : this(moduleName, DebugTraceLevel.Error)
        {
            this.traceGroupConverter = traceGroupConverter;
        }

        public DebugTraceSource(string moduleName, DebugTraceLevel defaultTraceLevel)
        {
            this.ModuleName = moduleName;
            this.RegisterTraceGroup(defaultTraceLevel);
        }

        protected void RegisterTraceGroup(DebugTraceLevel defaultTraceLevel)
        {
            // Throws ArrayTypeMismatchException when TEnum is not a uint-based enum; this also
            // makes the (Enum)(object) casts below valid.
            DebugTrace.AddTraceModule(
                new DebugTraceGroupsConfigList(new DebugTraceFlagInfoList<TEnum>(this.ModuleName))
                {
                    Level = defaultTraceLevel,
                });
        }

        public FunctionInOut GetTracker(TEnum group, string text)
        {
            return DebugTrace.GetTracker(this.ModuleName, (Enum)(object)group, text);
        }

        /// <summary>
        /// CallerMemberName fills in the calling method's name when no name is passed.
        /// </summary>
        public FunctionInOut GetMethodTracker(TEnum group, [CallerMemberName] string name = null)
        {
            return DebugTrace.GetTracker(this.ModuleName, (Enum)(object)group, name);
        }

        /// <summary>
        /// Tracks the execution time of the code between the creation and dispose of the resulting object.
        /// Disposing the resulting object is mandatory as otherwise the execution time would never be traced.
        /// </summary>
        /// <param name="debugGroup">The debug group.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public IDisposable GetDurationTracker(TEnum debugGroup, string name)
        {
            // Null unless Verbose tracing passes for this group, so callers should dispose it with
            // a null-tolerant using statement.
            return DebugTrace.GetDurationTracker(this.ModuleName, (Enum)(object)debugGroup, name);
        }

        /// <summary>
        /// Tracks the execution time of the code between the creation and dispose of the resulting object.
        /// Disposing the resulting object is mandatory as otherwise the execution time would never be traced.
        /// The function name will be used as logging text.
        /// </summary>
        /// <param name="debugGroup">The debug group.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public IDisposable GetMethodDurationTracker(TEnum debugGroup, [CallerMemberName] string name = null)
        {
            return DebugTrace.GetDurationTracker(this.ModuleName, (Enum)(object)debugGroup, name);
        }

        public T Track<T>(TEnum group, string text, Func<T> function)
        {
            return DebugTrace.Track(this.ModuleName, (Enum)(object)group, text, function);
        }

        public void Track(TEnum group, string text, Action action)
        {
            DebugTrace.Track(this.ModuleName, (Enum)(object)group, text, action);
        }

        public void Write(Exception ex)
        {
            // Goes through the group-less path, so it is lost if DebugTrace has no tracer yet.
            DebugTrace.Write(this.ModuleName, ex);
        }

        public void WriteLine(DebugTraceLevel level, TEnum group, string text)
        {
            DebugTrace.WriteLine(level, this.ModuleName, (Enum)(object)group, text);
        }

        public void WriteLine(DebugTraceLevel level, TEnum group, string format, object arg0)
        {
            DebugTrace.WriteLine(level, this.ModuleName, (Enum)(object)group, format, arg0);
        }

        public void WriteLine(DebugTraceLevel level, TEnum group, string format, params object[] args)
        {
            DebugTrace.WriteLine(level, this.ModuleName, (Enum)(object)group, format, args);
        }

        [Conditional("TRACE")]
        public void TraceEvent(TraceEventType eventType, int id, string message)
        {
            // The level comes from the event type and the group from OnConvertToTrace.
            DebugTrace.WriteLine(eventType.TraceEventTypeToLevel(), this.ModuleName, this.OnConvertToTrace(eventType), message);
        }

        [Conditional("TRACE")]
        public void TraceEvent(TraceEventType eventType, int id, string format, params object[] args)
        {
            DebugTrace.WriteLine(eventType.TraceEventTypeToLevel(), this.ModuleName, this.OnConvertToTrace(eventType), format, args);
        }

        [Conditional("TRACE")]
        public void TraceInformation(string message)
        {
            // No group, so only the module level decides and the message is dropped before
            // Initialize.
            DebugTrace.WriteLine(DebugTraceLevel.Informational, this.ModuleName, message);
        }

        [Conditional("TRACE")]
        public void TraceInformation(string format, params object[] args)
        {
            DebugTrace.WriteLine(DebugTraceLevel.Informational, this.ModuleName, format, args);
        }

        public void TraceInformation(TEnum group, string text)
        {
            this.WriteLine(DebugTraceLevel.Informational, group, text);
        }

        public void TraceException(TEnum group, string text)
        {
            this.WriteLine(DebugTraceLevel.Exception, group, text);
        }

        public void TraceExceptionIf(bool condition, TEnum group, string text)
        {
            if (condition)
            {
                this.WriteLine(DebugTraceLevel.Exception, group, text);
            }
        }

        public void TraceError(TEnum group, string text)
        {
            this.WriteLine(DebugTraceLevel.Error, group, text);
        }

        public void TraceError(TEnum group, string format, params object[] args)
        {
            this.WriteLine(DebugTraceLevel.Error, group, format, args);
        }

        public void TraceInformation(TEnum group, string format, params object[] args)
        {
            this.WriteLine(DebugTraceLevel.Informational, group, format, args);
        }

        public void TraceException(TEnum group, string format, params object[] args)
        {
            this.WriteLine(DebugTraceLevel.Exception, group, format, args);
        }

        public void TraceVerbose(TEnum group, string text)
        {
            this.WriteLine(DebugTraceLevel.Verbose, group, text);
        }

        public void TraceVerbose(TEnum group, string format, params object[] args)
        {
            this.WriteLine(DebugTraceLevel.Verbose, group, format, args);
        }

        protected virtual Enum OnConvertToTrace(TraceEventType flags)
        {
            if (this.traceGroupConverter != null)
            {
                return (Enum)(object)this.traceGroupConverter(flags);
            }

            // Keeps only the activity bits 0x1F00; Error (2) becomes group 0, which never matches
            // a flag, while Start (256) passes through as a group only if TEnum defines that bit.
            return (Enum)(object)(TEnum)(object)((uint)flags & 0x1F00);
        }
    }

    internal static class TraceEventTypeExtensions
    {
        public static DebugTraceLevel TraceEventTypeToLevel(this TraceEventType traceEventType)
        {
            // Critical, Error and Warning map to Error, Information to Informational, and anything
            // else, such as Verbose or Start, to Verbose.
            if (traceEventType.HasFlag(TraceEventType.Critical)
                || traceEventType.HasFlag(TraceEventType.Error)
                || traceEventType.HasFlag(TraceEventType.Warning))
            {
                return DebugTraceLevel.Error;
            }

            if (traceEventType.HasFlag(TraceEventType.Information))
            {
                return DebugTraceLevel.Informational;
            }

            return DebugTraceLevel.Verbose;
        }

        internal static uint ConvertFlagToValue<T>(this TraceEventType traceEventType, TraceEventType flag)
        {
            // (0x1F00) = TraceEventType.Resume + TraceEventType.Start + TraceEventType.Stop + TraceEventType.Suspend + TraceEventType.Transfer;

            if (traceEventType.HasFlag(flag))
            {
                try
                {
                    // Parses the flag's name case-insensitively in T; if T has no such name or its
                    // values are not uint, the exception is swallowed and 0 is returned.
                    return (uint)Enum.Parse(typeof(T), flag.ToString(), true);
                }
                catch
                {
                    // no problem (e.g. no anchestor value)
                }
            }

            return 0;
        }

        public static T TraceEventTypeToTraceGroup<T>(this TraceEventType traceEventType)
        {
            // ORs the values that T defines under the five activity names; a Start|Stop event
            // gives T.Start | T.Stop, or 0 if T defines neither.
            return (T)(object)
                (0U
                | traceEventType.ConvertFlagToValue<T>(TraceEventType.Resume)
                | traceEventType.ConvertFlagToValue<T>(TraceEventType.Start)
                | traceEventType.ConvertFlagToValue<T>(TraceEventType.Stop)
                | traceEventType.ConvertFlagToValue<T>(TraceEventType.Suspend)
                | traceEventType.ConvertFlagToValue<T>(TraceEventType.Transfer));
        }
    }
}
