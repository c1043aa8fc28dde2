/*
 * Routes runtime adapter trace output by type. Callers register a trace group per type, either
 * through the constructor callback or through AddFunctionTracingGroup. The generic WriteLine and
 * GetMethodTracker then look up the group registered for T.
 */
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
			WriteLine(level, GetFunctionTracingGroup<T>(), text);
		}

		public FunctionInOut GetMethodTracker<T>([CallerMemberName] string methodName = "")
		{
			return base.GetMethodTracker(GetFunctionTracingGroup<T>(), methodName);
		}

		public void AddFunctionTracingGroup<T>(RuntimeAdapterTraceGroups traceGroup)
		{
			// Dictionary.Add throws if the type is already registered.
			autoTrace.Add(typeof(T), traceGroup);
		}

		private RuntimeAdapterTraceGroups GetFunctionTracingGroup<T>()
		{
			try
			{
				Type type = typeof(T);

				// Only T and its direct base type are checked. A grandchild of a registered type,
				// or any lookup failure, falls back to None.
				if (autoTrace.ContainsKey(type))
				{
					return autoTrace[type];
				}

				// ReSharper disable once AssignNullToNotNullAttribute
				if (type.BaseType != null && autoTrace.ContainsKey(type.BaseType))
				{
					return autoTrace[type.BaseType];
				}
			}
			catch
			{
				//ignored
			}

			return RuntimeAdapterTraceGroups.None;
		}
	}
}
