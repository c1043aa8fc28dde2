/*
 * Defines trace output for one sender, with level checks, plain and formatted messages, exception
 * logging and paired enter/leave markers. PackageManager calls EnterService on entry, LeaveService
 * on each normal return, and Exception on failure.
 */
namespace Lanrovel.Engineering
{
    using System;

    /// <summary>
    /// Writes trace messages of one module; handed out by an <see cref="ITraceAdapter"/>.
    /// </summary>
    public interface ITracing
    {
        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        /// <summary>
        /// Tells whether a named switch is on; WriteIf takes the same switch name.
        /// </summary>
        bool IsSwitchEnabled(string switchName);

        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Fatal(string message);

        void Debug(string format, params object[] args);

        void Info(string format, params object[] args);

        void Warn(string format, params object[] args);

        void Error(string format, params object[] args);

        void Fatal(string format, params object[] args);

        void Exception(Exception instance);

        void Exception(string message, Exception instance);

        void EnterMethod(params object[] args);

        void LeaveMethod(params object[] returnValues);

        void EnterService(params object[] args);

        /// <summary>
        /// Takes the values being returned, for example the extracted file or null.
        /// </summary>
        void LeaveService(params object[] returnValues);

        void WriteIf(string switchName, string format, params object[] args);
    }
}
