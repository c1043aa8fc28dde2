namespace Lanrovel.Engineering.Adapter
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text;
    using System.Collections;

    /// <summary>
    /// A simple trace implementation. This implementation writes all information to the 
    /// standard trace (visible using thirdparty tools like DBGView).
    /// </summary>
    public class XmlTracing : ITracing
    {
        #region Constants
        
        /// <summary>
        /// Element names are kept short to keep the trace output small; readers of the output
        /// depend on them.
        /// </summary>
        private const string RootElementName = "Trace";
        private const string DebugElementName = "D";
        private const string InfoElementName = "I";
        private const string WarningElementName = "W";
        private const string ErrorElementName = "E";
        private const string FatalElementName = "F";
        private const string ExceptionElementName = "EXC";
        private const string EnterMethodElementName = "EM";
        private const string LeaveMethodElementName = "LM";
        private const string EnterServiceElementName = "ES";
        private const string LeaveServiceElementName = "LS";
        private const string TimeStampElementName = "T";
        private const string MessageElementName = "C";
        private const string ExceptionTypeElementName = "EXCT";
        private const string ExceptionMessageElementName = "EXCM";
        private const string StsackTraceElementName = "ST";
        private const string InnerExceptionElementName = "IEXC";
        private const string LoaderExceptionElementName = "LEXC";
        private const string MethodNameElementName = "MN";
        private const string ValueElementName = "V";
        private const string TypeAttributeName = "T";
        private const string NameAttributeName = "N";
        
        #endregion

        /// <summary>
        /// Locking on a string literal: interned literals are shared, so every instance, and any
        /// other code locking on the same literal, uses one lock.
        /// </summary>
        private object traceLock = "TraceLock";

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the XmlTracing class. By default, all features are disabled.
        /// </summary>
        public XmlTracing()
        {
            // Disable error messages as default value
            this.IsFatalEnabled = false;
            this.IsErrorEnabled = false;
            this.IsWarnEnabled = false;
            this.IsInfoEnabled = false;
            this.IsDebugEnabled = false;

            // Disable method entering/leaving trace messages
            this.IsMethodTraceEnabled = false;
            this.IsServiceTraceEnabled = false;
            
            // Write header
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "<{0}>", RootElementName));
            }

        /// <summary>
        /// The closing root tag is written only when the finalizer runs, which may be late or
        /// never, so the output is not always well-formed.
        /// </summary>
        ~XmlTracing()
        {
            Trace.WriteLine(string.Format(this.FormatProvider, "</{0}>", RootElementName));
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

        /// <summary>
        /// Gets if switch for given name is enabled.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <returns>Always false.</returns>
        public bool IsSwitchEnabled(string switchName)
        {
            // Switches are not supported here, and WriteIf never writes.
            return false;
        }
        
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

            this.WriteMessage(DebugElementName, message);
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

            this.WriteMessage(InfoElementName, message);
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

            this.WriteMessage(WarningElementName, message);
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

            this.WriteMessage(ErrorElementName, message);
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

            this.WriteMessage(FatalElementName, message);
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

            this.WriteMessage(DebugElementName, format, args);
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

            this.WriteMessage(InfoElementName, format, args);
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

            this.WriteMessage(WarningElementName, format, args);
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

            this.WriteMessage(ErrorElementName, format, args);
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

            this.WriteMessage(FatalElementName, format, args);
        }


        /// <summary>
        /// Writes exception information to the trace output.
        /// </summary>
        /// <param name="instance">The exception instance.</param>
        public void Exception(Exception instance)
        {
            // Write details about exception (recursive)
            this.WriteException(instance, null);
        }

        /// <summary>
        /// Writes exception information to the trace output.
        /// </summary>
        /// <param name="message">The message which describes the exception.</param>
        /// <param name="instance">The exception instance.</param>
        public void Exception(string message, Exception instance)
        {
            // Write details about exception (recursive)
            this.WriteException(instance, message);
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

            // GetMethod must be called directly from these four methods so frame 2 is the traced
            // method.
            this.WriteEnterMethod(EnterMethodElementName, GetMethod(), args);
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

            this.WriteLeaveMethod(LeaveMethodElementName, GetMethod(), returnValues);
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

            this.WriteEnterMethod(EnterServiceElementName, GetMethod(), args);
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

        this.WriteLeaveMethod(LeaveServiceElementName, GetMethod(), returnValues);
    }

    /// <summary>
    /// Trace the given info if the switch name is configured. 
    /// </summary>
    /// <param name="switchName">The name of the trace switch.</param>
    /// <param name="format">Formatted message with format items</param>
    /// <param name="args">Arguments which are replaced the format items.</param>
    public void WriteIf(string switchName, string format, params object[] args)
    {
    }

        #endregion

        #region Write Helper

        /// <summary>
        /// Builds the post part of the message - not directly relevant for the interface. The post
        /// part contains a time stamp and the message itself.
        /// </summary>
        /// <param name="messageType">The type of the message.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">An argument list.</param>
        protected virtual void WriteMessage(string messageType, string message, params object[] args)
        {
            // Each entry is built from several writes, so the lock keeps a whole element together
            // across threads.
            lock (this.traceLock)
            {
                try
                {
                    // write the start element
                    this.WriteStartElement(messageType);

                    // Build the time stamp
                    var currentTime = DateTime.Now;
                    // File time UTC: 100-nanosecond intervals since 1601, independent of local
                    // time zone.
                    this.WriteElementString(TimeStampElementName, string.Format(this.FormatProvider, "{0}", currentTime.ToFileTimeUtc()));

                    // Trace messages
                    if (message != null)
                    {
                        // Get arguments as string list
                        string[] argsAsStrings;
                        if (args != null)
                        {
                            argsAsStrings = new string[args.Length];
                            for (var i = 0; i < args.Length; i++)
                            {
                                argsAsStrings[i] = this.GetString(args[i]);
                            }
                        }
                        else
                        {
                            argsAsStrings = new string[0];
                        }

                        // Create a formatted string
                        var traceMessage = message;
                        if (argsAsStrings.Length != 0)
                        {
                            // Literal braces must be doubled when arguments are given, or Format
                            // throws and the exception is traced instead.
                            traceMessage = string.Format(this.FormatProvider, message, argsAsStrings);
                        }

                        this.WriteStartElement(MessageElementName);
                        // The message goes into CDATA unchanged; a message containing "]]>" ends
                        // the section early.
                        this.WriteCData(traceMessage);
                        this.WriteEndElement(MessageElementName);
                    }

                    this.WriteEndElement(messageType);
                }
                catch (Exception exception)
                {
                    // A failure can leave the start element unclosed and the indentation not
                    // restored.
                    this.WriteException(exception, null);
                }
            }
        }

        /// <summary>
        /// Writes the given exception to the trace output.
        /// </summary>
        /// <param name="exception">The execption which should traced.</param>
        /// <param name="message">The error message for the exception.</param>
        protected virtual void WriteException(Exception exception, string message)
            {
            lock (this.traceLock)
            {
                // Recursive calls for inner and loader exceptions re-enter the lock from the same
                // thread, which Monitor allows.
                this.WriteExceptionOutput(exception, message);
            }
            }

        private void WriteExceptionOutput(Exception exception, string message)
        {
            if (exception == null)
                    {
                return;
                }

            try
            {
                // Write head element
                this.WriteStartElement(ExceptionElementName);

                // Build the time stamp
                var currentTime = DateTime.Now;
                this.WriteElementString(TimeStampElementName, string.Format(this.FormatProvider, "{0}", currentTime.ToFileTimeUtc()));

                // Write the message describing the exception
                if (message != null)
                {
                    this.WriteStartElement(MessageElementName);
                    this.WriteCData(message);
                    this.WriteEndElement(MessageElementName);
                    }

                // Write exception details
                this.WriteExceptionDetails(exception);

                // Write inner exceptions
                if (exception.InnerException != null)
                    {
                    this.WriteStartElement(InnerExceptionElementName);
                    // Nested exceptions are wrapped in their own element so their chain stays
                    // distinguishable in the output.
                    this.WriteException(exception.InnerException, null);
                    this.WriteEndElement(InnerExceptionElementName);
                }

                // Write loader execption
                var reflectionTypeLoadException = exception as ReflectionTypeLoadException;
                if (reflectionTypeLoadException != null && reflectionTypeLoadException.LoaderExceptions != null)
                    {
                    foreach (var loaderException in reflectionTypeLoadException.LoaderExceptions)
                        {
                        this.WriteStartElement(LoaderExceptionElementName);
                        this.WriteException(loaderException, null);
                        this.WriteEndElement(LoaderExceptionElementName);
                        }
                    }

                // Write head end element
                this.WriteEndElement(ExceptionElementName);
            }
            catch (Exception)
                {
                // Do nothing, trace for exception is not working
                }
            }

        private void WriteExceptionDetails(Exception exception)
        {
            // Write type of exception
            this.WriteStartElement(ExceptionTypeElementName);
            this.WriteCData(exception.GetType().Name);
            this.WriteEndElement(ExceptionTypeElementName);

            // Write message of exception
            this.WriteStartElement(ExceptionMessageElementName);
            this.WriteCData(exception.Message);
            this.WriteEndElement(ExceptionMessageElementName);

            // Write stack trace of exception
            this.WriteStartElement(StsackTraceElementName);
            this.WriteCData(exception.StackTrace);
            this.WriteEndElement(StsackTraceElementName);
        }

        protected virtual IFormatProvider FormatProvider
            {
            get
            {
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Writes the entering of a method.
        /// </summary>
        /// <param name="messageType">The type of the message.</param>
        /// <param name="method">The method which is entered.</param>
        /// <param name="args">Argument list.</param>
        protected virtual void WriteEnterMethod(string messageType, MethodBase method, params object[] args)
        {
            lock (this.traceLock)
            {
                try
                {
                    // write the start element
                    this.WriteStartElement(messageType);

                    // Build the time stamp
                    var currentTime = DateTime.Now;
                    this.WriteElementString(TimeStampElementName, string.Format(this.FormatProvider, "{0}", currentTime.ToFileTimeUtc()));

                    // Trace messages
                    if (method != null)
                    {
                        // DeclaringType is null for global methods, which throws here and is then
                        // traced as an exception.
                        this.WriteElementString(MethodNameElementName, string.Format(this.FormatProvider, "{0}.{1}", method.DeclaringType.FullName, method.Name));

                        // Find all parameter of this function
                        ParameterInfo[] methodParameters = method.GetParameters();
                        if (args != null)
                        {
                            // Take on all parameters, because we known the function and the parameters are identical.
                            if (args.Length == methodParameters.Length)
                            {
                                // Names are attached only when argument and parameter counts match
                                // exactly.
                                for (int i = 0; i < methodParameters.Length;  i++)
                                {
                                    ParameterInfo parameterinfo = methodParameters[i];
                                    this.WriteValue(args[i], parameterinfo.Name);
                                }
                            }
                            else
                            {
                                foreach (var value in args)
                                {
                                    this.WriteValue(value, null);
                                }
                            }
                        }
                    }

                    this.WriteEndElement(messageType);
                }
                catch (Exception exception)
                {
                    this.WriteException(exception, null);
                }
            }
        }

        /// <summary>
        /// Writes the leaving of a method.
        /// </summary>
        /// <param name="messageType">The type of the message.</param>
        /// <param name="method">The method which is left.</param>
        /// <param name="returnValues">Return values of the leaving method.</param>
        protected virtual void WriteLeaveMethod(string messageType, MethodBase method, params object[] returnValues)
        {
            lock (this.traceLock)
            {
                try
                {
                    // write the start element
                    this.WriteStartElement(messageType);

                    // Build the time stamp
                    var currentTime = DateTime.Now;
                    this.WriteElementString(TimeStampElementName, string.Format(this.FormatProvider, "{0}", currentTime.ToFileTimeUtc()));

                    // Trace messages
                    if (method != null)
                    {
                        this.WriteElementString(MethodNameElementName, string.Format(this.FormatProvider, "{0}.{1}", method.DeclaringType.FullName, method.Name));
                    }

                    if (returnValues != null)
                    {
                        foreach (var value in returnValues)
                        {
                            this.WriteValue(value, null);
                        }
                    }

                    this.WriteEndElement(messageType);
                }
                catch (Exception exception)
                {
                    this.WriteException(exception, null);
                }
            }
        }

        /// <summary>
        /// The name attribute appears only for paired parameters and the type attribute only for
        /// non-null values.
        /// </summary>
        private void WriteValue(object value, string name)
        {
            var attributes = new Dictionary<string, string>();
            if (name != null)
            {
                attributes.Add(NameAttributeName, name);
            }

            if (value != null)
            {
                attributes.Add(TypeAttributeName, value.GetType().FullName);
            }

            this.WriteStartElement(ValueElementName, attributes);
            this.WriteCData(this.GetString(value));
            this.WriteEndElement(ValueElementName);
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
                result.Append("{{");
                var count = 0;
                foreach (DictionaryEntry item in dictionary)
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

        #region Helper

        /// <summary>
        /// Frame 0 is this method, 1 the public Enter/Leave method, 2 its caller; an extra wrapper
        /// shifts the result.
        /// </summary>
        private static MethodBase GetMethod()
            {
            // Get the execution trace
            var executionTrace = new StackTrace();

            // Get the execution frames
            StackFrame[] executionFrames = executionTrace.GetFrames();

            // We need 3 elements for it (1. this function, 2. EnterMethod/LeaveMethod/EnterService/LeaveService, 3. the calling function)
            if (executionFrames == null || executionFrames.Length < 3)
                {
                return null;
            }

            // Now get the execution frame of the calling function
            StackFrame executionFrame = executionFrames[2];
            if (executionFrame == null)
                    {
                return null;
                    }

            return executionFrame.GetMethod();
        }

        private void WriteStartElement(string name, IEnumerable<KeyValuePair<string, string>> attributes = null)
        {
            if (attributes == null)
            {
                Trace.WriteLine(string.Format(this.FormatProvider, "<{0}>", name));
            }
            else
                {
                // Attribute values are not escaped, so a quote or "<" in a name or type breaks the
                // markup.
                Trace.Write(string.Format(this.FormatProvider, "<{0}", name));
                foreach (var keyValuePair in attributes)
                {
                    Trace.Write(string.Format(this.FormatProvider, " {0}=\"{1}\"", keyValuePair.Key, keyValuePair.Value));
                }

                Trace.WriteLine(">");
            }

            // Indentation follows the nesting, so every start must be matched by WriteEndElement
            // to restore it.
            Trace.Indent();
            Trace.Flush();
        }

        private void WriteEndElement(string name)
        {
            Trace.Unindent();
            Trace.WriteLine(string.Format(this.FormatProvider, "</{0}>", name));
            Trace.Flush();
        }

        private void WriteElementString(string name, string content)
        {
            Trace.Write(string.Format(this.FormatProvider, "<{0}>", name));
            Trace.Write(content);
            Trace.WriteLine(string.Format(this.FormatProvider, "</{0}>", name));
            Trace.Flush();
        }

        private void WriteCData(string content)
        {
            Trace.WriteLine(string.Format(this.FormatProvider, "<![CDATA[{0}]]>", content));
            Trace.Flush();
        }
        #endregion
        #endregion
    }
}
