namespace Lanrovel.Engineering.Adapter
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Diagnostics;
    using System.Threading;
    using System.Globalization;
    using System.Text;
    using System.Collections;

    /// <summary>
    /// A simple trace implementation. This implementation writes all information to the 
    /// standard trace (visible using thirdparty tools like DBGView).
    /// </summary>
    public abstract class TracingBase : ITracing
    {
        #region Member Declarations

        /// <summary>
        /// Serialises WriteOutputLine calls so lines from different threads never interleave
        /// mid-line.
        /// </summary>
        private readonly object traceLock = new object();
        /// <summary>
        /// Switches not present in the map count as disabled; entries are only added through
        /// SetSwitch.
        /// </summary>
        private readonly Dictionary<string, bool> switches = new Dictionary<string, bool>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TracingBase class. By default, all features are disabled.
        /// </summary>
        protected TracingBase()
        {
            // Disable error messages as default value
            this.IsFatalEnabled = false;
            // Everything starts off, so a new tracer writes nothing until levels are enabled
            // explicitly.
            this.IsErrorEnabled = false;
            this.IsWarnEnabled = false;
            this.IsInfoEnabled = false;
            this.IsDebugEnabled = false;

            // Disable method entering/leaving trace messages
            this.IsMethodTraceEnabled = false;
            this.IsServiceTraceEnabled = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets if debugging is enabled.
        /// </summary>
        public bool IsDebugEnabled { get; set; }

        /// <summary>
        /// Gets or sets if information output is enabled.
        /// </summary>
        public bool IsInfoEnabled { get; set; }

        /// <summary>
        /// Gets or sets if warning output is enabled.
        /// </summary>
        public bool IsWarnEnabled { get; set; }

        /// <summary>
        /// Gets or sets if error  output is enabled.
        /// </summary>
        public bool IsErrorEnabled { get; set; }

        /// <summary>
        /// Gets or sets if fatal error output is enabled.
        /// </summary>
        public bool IsFatalEnabled { get; set; }

        /// <summary>
        /// Gets or sets if method trace output is enabled.
        /// </summary>
        public bool IsMethodTraceEnabled { get; set; }

        /// <summary>
        /// Gets or sets if service trace output is enabled.
        /// </summary>
        public bool IsServiceTraceEnabled { get; set; }
        
        #endregion

        #region Methods

        #region Writing Trace Information

        /// <summary>
        /// Writes a debug message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Debug(string message)
        {
            // Check if message should be traced at all
            if (!this.IsDebugEnabled)
            {
                return;
            }

            // A null message is dropped silently inside WriteMessage.
            this.WriteMessage(MessageType.Debug, message);
        }

        /// <summary>
        /// Writes an information message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Info(string message)
        {
            // Check if message should be traced at all
            if (!this.IsInfoEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Info, message);
        }

        /// <summary>
        /// Writes a warning message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Warn(string message)
        {
            // Check if message should be traced at all
            if (!this.IsWarnEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Warn, message);
        }

        /// <summary>
        /// Writes an error message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Error(string message)
        {
            // Check if message should be traced at all
            if (!this.IsErrorEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Error, message);
        }

        /// <summary>
        /// Writes a fatal error message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Fatal(string message)
        {
            // Check if message should be traced at all
            if (!this.IsFatalEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Fatal, message);
        }


        /// <summary>
        /// Writes a formatted debug message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Debug(string format, params object[] args)
        {
            // Check if message should be traced at all
            if (!this.IsDebugEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Debug, format, args);
        }

        /// <summary>
        /// Writes a formatted information message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Info(string format, params object[] args)
        {
            // Check if message should be traced at all
            if (!this.IsInfoEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Info, format, args);
        }

        /// <summary>
        /// Writes a formatted warning message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Warn(string format, params object[] args)
        {
            // Check if message should be traced at all
            if (!this.IsWarnEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Warn, format, args);
        }

        /// <summary>
        /// Writes a formatted error message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Error(string format, params object[] args)
        {
            // Check if message should be traced at all
            if (!this.IsErrorEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Error, format, args);
        }

        /// <summary>
        /// Writes a formatted fatal error message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Fatal(string format, params object[] args)
        {
            // Check if message should be traced at all
            if (!this.IsFatalEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.Fatal, format, args);
        }


        /// <summary>
        /// Writes exception information to the trace output.
        /// </summary>
        /// <param name="instance">The exception instance.</param>
        public void Exception(Exception instance)
        {
            // Write the messge for which execption is traced
            if (instance != null)
            {
                // A null exception writes nothing at all, since WriteException also returns early
                // on null.
                this.WriteMessage(MessageType.Exception, instance.Message);
            }

            // Write details about exception (recursive)
            this.WriteException(instance);
        }

        /// <summary>
        /// Writes exception information to the trace output.
        /// </summary>
        /// <param name="message">The message which describes the exception.</param>
        /// <param name="instance">The exception instance.</param>
        public void Exception(string message, Exception instance)
        {
            // Write the messge for which execption is traced
            this.WriteMessage(MessageType.Exception, message);

            // Write details about exception (recursive)
            this.WriteException(instance);
        }


        /// <summary>
        /// Trace the entering of a function.
        /// </summary>
        /// <param name="args">The function argument list.</param>
        public void EnterMethod(params object[] args)
        {
            // Check if enter/leave method should be traced at all
            if (!this.IsMethodTraceEnabled)
            {
                return;
            }

            // The caller's stack frame is resolved inside BuildEnterMethodString, so the call
            // depth between here and there must stay fixed.
            this.WriteMessage(MessageType.EnterMethod, this.BuildEnterMethodString(args));
        }

        /// <summary>
        /// Trace the leaving of a function.
        /// </summary>
        /// <param name="returnValues">The function return values.</param>
        public void LeaveMethod(params object[] returnValues)
        {
            // Check if enter/leave method should be traced at all
            if (!this.IsMethodTraceEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.LeaveMethod, this.BuildLeaveMethodString(returnValues));
        }


        /// <summary>
        /// Trace the entering of a service function.
        /// </summary>
        /// <param name="args">The function argument list.</param>
        public void EnterService(params object[] args)
        {
            // Check if enter/leave service should be traced at all
            if (!this.IsServiceTraceEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.EnterService, this.BuildEnterMethodString(args));
        }

        /// <summary>
        /// Trace the leaving of a service function.
        /// </summary>
        /// <param name="returnValues">The function return values.</param>
        public void LeaveService(params object[] returnValues)
        {
            // Check if enter/leave service should be traced at all
            if (!this.IsServiceTraceEnabled)
            {
                return;
            }

            this.WriteMessage(MessageType.LeaveService, this.BuildLeaveMethodString(returnValues));
        }


        #region IsSwitchEnabled, WriteIf
        
        /// <summary>
        /// Gets if switch for given name is enabled.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <returns>True if switch name is enabled, otherwise false.</returns>
        public bool IsSwitchEnabled(string switchName)
        {
            // TryGetValue throws on a null switch name, so callers must pass a non-null name.
            bool switchNameIsEnabled;

            // Evaluate if trace switch is enabled
            if (!this.switches.TryGetValue(switchName, out switchNameIsEnabled))
            {
                switchNameIsEnabled = false;
            }

            return switchNameIsEnabled;
        }

        /// <summary>
        /// Enables or disables the trace switch with the given name.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <param name="value">True to enable the switch, otherwise false.</param>
        public void SetSwitch(string switchName, bool value)
        {
            this.switches[switchName] = value;
        }

        /// <summary>
        /// Trace the given info if the switch name is configured. 
        /// </summary>
        /// <param name="switchName">The name of the trace switch.</param>
        /// <param name="format">Formatted message with format items</param>
        /// <param name="args">Arguments which are replaced the format items.</param>
        public void WriteIf(string switchName, string format, params object[] args)
        {
            if (!IsSwitchEnabled(switchName))
            {
                return;
            }
            // The switch name itself becomes the line prefix, in place of a level name.
            this.WriteMessage(switchName, format, args);
           }

        #endregion

        #region Write Helper

        /// <summary>
        /// Builds the post part of the message - not directly relevant for the interface. The post
        /// part contains the current thread id, a time stamp and the message itself.
        /// </summary>
        /// <param name="messageType">The type of the message.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">An argument list.</param>
        protected virtual void WriteMessage(MessageType messageType, string message, params object[] args)
        {
            if (message == null)
            {
                return;
            }

            // Build message
            var extraPrefix = string.Empty;
            switch (messageType)
            {
            case MessageType.Debug:
                extraPrefix = "Debug";
                break;
            case MessageType.Info:
                extraPrefix = "Info";
                break;
            case MessageType.Warn:
                extraPrefix = "Warn";
                break;
            case MessageType.Error:
                extraPrefix = "Error";
                break;
            case MessageType.Fatal:
                extraPrefix = "Fatal";
                break;
            case MessageType.EnterMethod:
                extraPrefix = "Method enter";
                break;
            case MessageType.LeaveMethod:
                extraPrefix = "Method leave";
                break;
            case MessageType.EnterService:
                extraPrefix = "SERVICE ENTER";
                break;
            case MessageType.LeaveService:
                extraPrefix = "SERVICE LEAVE";
                break;
            case MessageType.Exception:
                extraPrefix = "### EXCEPTION ###";
                break;
            }

            // Unlisted message types fall through with an empty prefix rather than failing.
            this.WriteMessage(extraPrefix, message, args);
        }

        /// <summary>
        /// Builds the post part of the message - not directly relevant for the interface. The post
        /// part contains the current thread id, a time stamp and the message itself.
        /// </summary>
        /// <param name="extraPrefix">Extra prefix.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">An argument list.</param>
        protected virtual void WriteMessage(string extraPrefix, string message, params object[] args)
        {
            if (message == null)
            {
                return;
            }

            try
            {
                // Build the time stamp
                var currentTime = DateTime.Now;
                // Example: 09:05:03.007 followed by the raw tick count, which gives a sortable
                // value beyond the millisecond part.
                var timeString = string.Format(this.FormatProvider, "{0:00}:{1:00}:{2:00}.{3:000} {4}", currentTime.Hour, currentTime.Minute, currentTime.Second, currentTime.Millisecond,currentTime.Ticks);

                // Get thread id
                var threadIdentifier = string.Format(this.FormatProvider, "(TID {0,2})", Thread.CurrentThread.ManagedThreadId);

                // Get arguments as string list
                string[] argsAsStrings;
                if (args != null)
                {
                    argsAsStrings = new string[args.Length];
                    for (var i = 0; i < args.Length;  i++)
                    {
                        // Arguments are turned into strings first, so collections are rendered in
                        // the shortened form from GetString.
                        argsAsStrings[i] = this.GetString(args[i]);
                    }
                }
                else
                {
                    argsAsStrings = new string[0];
                }

                // Create a formatted string
                var traceMessage = message;
                // Without arguments the message is written as is, so literal braces in it need no
                // escaping; with arguments, braces must be doubled.
                if (argsAsStrings.Length != 0)
                {
                    traceMessage = string.Format(this.FormatProvider, message, argsAsStrings);
                }

                // Trace created message
                this.WriteLine(string.Format(this.FormatProvider, "{0} {1} >>> {2}: {3}", timeString, threadIdentifier, extraPrefix, traceMessage));
            }
            catch (Exception exception)
            {
                // A bad format string (for example "{2}" with one argument) lands here instead of
                // escaping to the caller.
                this.WriteLine("Error in trace!");
                this.WriteException(exception);
            }
        }

        /// <summary>
        /// Writes the given exception to the trace output.
        /// </summary>
        /// <param name="exception">The execption which should traced.</param>
        protected virtual void WriteException(Exception exception)
            {
            if (exception == null)
                {
                return;
            }

            // Inner and loader exceptions are written recursively after the outer one, so nested
            // chains are printed in full.
            this.WriteLine("#################### Exception ####################");
            this.WriteLine(string.Format(this.FormatProvider, "{0}: {1}", exception.GetType(), exception.Message));
            this.WriteLine("####################");
            this.WriteLine(exception.StackTrace);
            this.WriteLine("####################");
            if (exception.InnerException != null)
            {
                this.WriteLine("Inner exception:");
                this.WriteException(exception.InnerException);
            }

            var reflectionTypeLoadException = exception as ReflectionTypeLoadException;
            if (reflectionTypeLoadException != null && reflectionTypeLoadException.LoaderExceptions != null)
            {
                foreach (var loaderException in reflectionTypeLoadException.LoaderExceptions)
                {
                    this.WriteLine("Loader exception:");
                    this.WriteException(loaderException);
                }
            }
        }

        protected virtual IFormatProvider FormatProvider
            {
            get
            {
                // Trace in en-US format
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Writes a text to the trace output.
        /// </summary>
        /// <param name="text">The text which should be traced.</param>
        protected void WriteLine(string text)
        {
            // Only the actual output is locked; message building happens outside the lock.
            lock (this.traceLock)
            {
                this.WriteOutputLine(text);
            }
        }

        /// <summary>
        /// Abstract method, which writes the given text to the trace output.
        /// </summary>
        /// <param name="text">The line of text to write to the trace output.</param>
        protected abstract void WriteOutputLine(string text);

        #endregion

        #region Build EnterMethod/LeaveMethod

        /// <summary>
        /// Trace the entering of a function. Build output.
        /// </summary>
        /// <param name="args">The function argument list.</param>
        /// <returns>String representing the message.</returns>
        protected virtual string BuildEnterMethodString(params object[] args)
        {
            // Get the execution trace
            StackTrace executionTrace = new StackTrace();

            // Get the execution frames
            StackFrame[] executionFrames = executionTrace.GetFrames();

            // We need 2 elements for it (1. this function, 2. the entering function
            if (executionFrames == null || executionFrames.Length < 3)
            {
                // Frame 0 is this method, 1 is EnterMethod or EnterService, and 2 is the traced
                // method; overriding or inlining changes this depth and the name shown.
                return string.Empty;
            }

            // Now get the execution frame of the calling function
            StackFrame executionFrame = executionFrames[2];
            if (executionFrame == null)
            {
                return string.Empty;
            }

            // Get the enter function and its parameters
            MethodBase createFunction = executionFrame.GetMethod();
            if (createFunction == null)
            {
                return string.Empty;
            }

            // Build the output
            StringBuilder result = new StringBuilder(string.Format(this.FormatProvider, "{0}.{1} (", createFunction.DeclaringType.Name, createFunction.Name));

            // Find all parameter of this function
            ParameterInfo[] createFunctionParameters = createFunction.GetParameters();
            if (args != null)
            {
                // Take on all parameters, because we known the function and the parameters are identical.
                if (args.Length == createFunctionParameters.Length)
                    {
                    // Names are paired only when the counts match exactly; otherwise the values
                    // are listed without names.
                    for (int i = 0; i < createFunctionParameters.Length;  i++)
                        {
                        if (i != 0)
                            {
                                result.Append(", ");
                            }

                        ParameterInfo parameterinfo = createFunctionParameters[i];
                        result.Append(string.Format(this.FormatProvider, "{0} = {1}", parameterinfo.Name, this.GetString(args[i])));
                    }
                }
                else
                    {
                    for (int i = 0;  i < args.Length;  i++)
                        {
                        if (i != 0)
                            {
                            result.Append(", ");
                        }

                        result.Append(string.Format(this.FormatProvider, "{0}", this.GetString(args[i])));
                    }
                }
            }

            result.Append(")");

            return result.ToString();
        }

        /// <summary>
        /// Trace the leaving of a function. Build output.
        /// </summary>
        /// <param name="returnValues">The function return values.</param>
        /// <returns>String representing the message.</returns>
        protected virtual string BuildLeaveMethodString(params object[] returnValues)
        {
            // Get the execution trace
            StackTrace executionTrace = new StackTrace();

            // Get the execution frames
            StackFrame[] executionFrames = executionTrace.GetFrames();

            // We need 2 elements for it (1. this function, 2. the leaving function
            if (executionFrames == null || executionFrames.Length < 3)
            {
                // Frame 2 is the method that called LeaveMethod or LeaveService; fewer frames
                // yield an empty message.
                return string.Empty;
            }

            // Now get the execution frame of the calling function
            StackFrame executionFrame = executionFrames[2];
            if (executionFrame == null)
            {
                return string.Empty;
            }

            // Get the delete function and its parameters
            MethodBase deleteFunction = executionFrame.GetMethod();
            if (deleteFunction == null)
            {
                return string.Empty;
            }

            // Build the output
            StringBuilder result = new StringBuilder(string.Format(this.FormatProvider, "{0}.{1}", deleteFunction.DeclaringType.Name, deleteFunction.Name));

            // Find all parameter of this function
            if (returnValues == null)
            {
                // Only a null array gives "none"; an empty params call gives just the method name.
                result.Append(" => none");
            }
            else
            {
                for (int i = 0;  i < returnValues.Length;  i++)
                {
                    if (i == 0)
                    {
                        result.Append(" => ");
                    }
                    else
                    {
                            result.Append(", ");
                        }

                    result.Append(string.Format(this.FormatProvider, "{0}", this.GetString(returnValues[i])));
                }
            }

            return result.ToString();
        }

        #endregion

        #region GetString

        /// <summary>
        /// Returns a string representation of the object. If the object is a collection
        /// (IEnumerable), the method is being called for each item recursivly. If the object
        /// is null, the method returns "null" too.
        /// </summary>
        /// <param name="o">The object for which the method returns a string expression.</param>
        /// <returns>Returns a string representation of the object</returns>
        private string GetString(object o)
        {
            if (o == null)
            {
                return "null";
            }

            // Check if it is a string
            var s = o as string;
            if (s != null)
            {
                return s;
            }

            // Check if it is a dictionary entry
            if (o is DictionaryEntry)
            {
                var entry = (DictionaryEntry) o;
                return string.Format(this.FormatProvider, "<{0}: {1}>", this.GetString(entry.Key), this.GetString(entry.Value));
            }

            // Check if it is a dictionary
            var dictionary = o as IDictionary;
            if (dictionary != null)
            {
                var result = new StringBuilder();
                // The doubled braces are appended literally through StringBuilder, so the output
                // shows "{{" and "}}", not single braces.
                result.Append("{{");
                var count = 0;
                // Dictionaries are checked before IEnumerable so entries print as key/value pairs.
                foreach (DictionaryEntry item in dictionary)
                {
                    // At most ten items are shown; "..." marks the rest, and the count covers
                    // every item, so the whole sequence is enumerated.
                    if (count < 10)
                    {
                        if (count > 0)
                        {
                            result.Append(", ");
                        }

                        result.Append(this.GetString(item));
                    }
                    else if (count == 10)
                    {
                        result.Append(", ...");
                    }

                    count++;
                }

                result.Append(string.Format(this.FormatProvider, " [Count: {0}]", count));
                result.Append("}}");
                return result.ToString();
            }
            
            // Check if it is enumerable
            var enumerable = o as IEnumerable;
            if (enumerable != null)
            {
                var result = new StringBuilder();
                result.Append("{{");
                var count = 0;
                foreach (var item in enumerable)
                {
                    if (count < 10)
                    {
                        if (count > 0)
                        {
                            result.Append(", ");
                        }

                        result.Append(this.GetString(item));
                    }
                    else if (count == 10)
                    {
                        result.Append(", ...");
                    }

                    count++;
                }

                result.Append(string.Format(this.FormatProvider, " [Count: {0}]", count));
                result.Append("}}");
                return result.ToString();
            }

            return o.ToString();
            }

        #endregion

        #endregion
        /// <summary>
        /// Selects the line prefix in WriteMessage; add a case there when a member is added.
        /// </summary>
        protected enum MessageType
        {
            Debug,
            Info,
            Warn,
            Error,
            Fatal,
            Exception,
            EnterMethod,
            EnterService,
            LeaveMethod,
            LeaveService
        }

        #endregion
    }
}
