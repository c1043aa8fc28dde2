namespace RaldeRen.Diagnostics
{
    using System;

    /// <summary>
    /// Class DebugTraceSourceExtensions adds an overload with group parameter to named DebugTraceLevel methods only
    /// </summary>
    public static class DebugTraceSourceExtensions
    {
        public static void TraceVerbose<TEnum>(this DebugTraceSource<TEnum> traceSource, TEnum group, string text)
            where TEnum : IConvertible
        {
            traceSource.WriteLine(DebugTraceLevel.Verbose, group, text);
        }

        public static void TraceVerbose<TEnum>(this DebugTraceSource<TEnum> traceSource, TEnum group, string format, params object[] args)
            where TEnum : IConvertible
        {
            traceSource.WriteLine(DebugTraceLevel.Verbose, group, format, args);
        }
    }
}
