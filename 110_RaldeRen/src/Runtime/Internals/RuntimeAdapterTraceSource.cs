/*
 * Routes trace output to a trace group chosen from the caller's type argument. Types are
 * registered with a group through AddFunctionTracingGroup, for example inside the optional init
 * action that the constructor runs. WriteLine<T> and GetMethodTracker<T> then resolve the group
 * from T and hand it to the base trace source, so an unregistered type traces under None.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime.Internals
{
    public class RuntimeAdapterTraceSource : DebugTraceSource<RuntimeAdapterTraceGroups>
    {
        private readonly Dictionary<Type, RuntimeAdapterTraceGroups> autoTrace = new Dictionary<Type, RuntimeAdapterTraceGroups>();

        internal RuntimeAdapterTraceSource(Action<RuntimeAdapterTraceSource> initAction = null)
            : base(RuntimeTraceGroupNames.RuntimeAdapter)
        {
            if (initAction != null)
            {
                initAction(this);
            }
        }

        protected override Enum OnConvertToTrace(TraceEventType flags)
        {
            return RuntimeAdapterTraceGroups.None;
        }

        public void WriteLine<T>(DebugTraceLevel level, string text)
        {
            this.WriteLine(level, this.GetFunctionTracingGroup<T>(), text);
        }

        public FunctionInOut GetMethodTracker<T>([CallerMemberName] string methodName = "")
        {
            return this.GetMethodTracker(this.GetFunctionTracingGroup<T>(), methodName);
        }

        public void AddFunctionTracingGroup<T>(RuntimeAdapterTraceGroups traceGroup)
        {
            // Dictionary.Add throws if the same type is registered twice.
            this.autoTrace.Add(typeof(T), traceGroup);
        }

        /// <summary>
        /// Checks T itself, then only its direct base type, so a class two levels below a
        /// registered type gets None. Any exception during the lookup is swallowed and also yields
        /// None.
        /// </summary>
        private RuntimeAdapterTraceGroups GetFunctionTracingGroup<T>()
        {
            try
            {
                Type type = typeof(T);
                if (this.autoTrace.ContainsKey(type))
                {
                    return this.autoTrace[type];
                }
                else if (type.BaseType != null && this.autoTrace.ContainsKey(type.BaseType))
                {
                    return this.autoTrace[type.BaseType];
                }
            }
            catch
            {
            }

            return RuntimeAdapterTraceGroups.None;
        }
    }
}
