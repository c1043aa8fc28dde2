namespace Lanrovel.Engineering.Adapter
{
    using System;

    /// <summary>
    /// Null-object tracer: every level reports disabled and every write is a no-op, so callers can
    /// trace without checking for null.
    /// </summary>
    internal class DummyTracing : ITracing
    {
        #region Constructors

        public DummyTracing()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets if debugging is enabled.
        /// </summary>
        public bool IsDebugEnabled
        {
            get 
            { 
                // Constant false, so callers that guard expensive message building on this flag
                // skip it.
                return false;
            }
        }

        
        /// <summary>
        /// Gets if information output is enabled.
        /// </summary>
        public bool IsInfoEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets if warning output is enabled.
        /// </summary>
        public bool IsWarnEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets if error  output is enabled.
        /// </summary>
        public bool IsErrorEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets if fatal error output is enabled.
        /// </summary>
        public bool IsFatalEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets if switch for given name is enabled.
        /// </summary>
        /// <param name="switchName">The switch name.</param>
        /// <returns>True if switch name is enabled, otherwise false.</returns>
        public bool IsSwitchEnabled(string switchName)
        {
            // No switches exist here; WriteIf below never writes.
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
        }
        
        /// <summary>
        /// Writes an information message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Info(string message)
        {
        }

        /// <summary>
        /// Writes a warning message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Warn(string message)
        {
        }

        /// <summary>
        /// Writes an error message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Error(string message)
        {
        }

        /// <summary>
        /// Writes a fatal error message to the trace output.
        /// </summary>
        /// <param name="message">A message.</param>
        public void Fatal(string message)
        {
        }


        /// <summary>
        /// Writes a formatted debug message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Debug(string format, params object[] args)
        {
        }

        /// <summary>
        /// Writes a formatted information message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Info(string format, params object[] args)
        {
        }

        /// <summary>
        /// Writes a formatted warning message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Warn(string format, params object[] args)
        {
        }

        /// <summary>
        /// Writes a formatted error message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Error(string format, params object[] args)
        {
        }

        /// <summary>
        /// Writes a formatted fatal error message to the trace output.
        /// </summary>
        /// <param name="format">A formatted message.</param>
        /// <param name="args">Argument list to be used for building the formatted message.</param>
        public void Fatal(string format, params object[] args)
        {
        }


        /// <summary>
        /// Writes exception information to the trace output.
        /// </summary>
        /// <param name="instance">The exception instance.</param>
        public void Exception(Exception instance)
        {
        }

        /// <summary>
        /// Writes exception information to the trace output.
        /// </summary>
        /// <param name="message">The message which describes the exception.</param>
        /// <param name="instance">The exception instance.</param>
        public void Exception(string message, Exception instance)
        {
        }


        /// <summary>
        /// Trace the entering of a function.
        /// </summary>
        /// <param name="args">The function argument list.</param>
        public void EnterMethod(params object[] args)
        {
        }

        /// <summary>
        /// Trace the leaving of a function.
        /// </summary>
        /// <param name="returnValues">The function return values.</param>
        public void LeaveMethod(params object[] returnValues)
        {
        }


        /// <summary>
        /// Trace the entering of a service function.
        /// </summary>
        /// <param name="args">The function argument list.</param>
        public void EnterService(params object[] args)
        {
        }

        /// <summary>
        /// Trace the leaving of a service function.
        /// </summary>
        /// <param name="returnValues">The function return values.</param>
        public void LeaveService(params object[] returnValues)
        {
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
    }	
    
    #endregion
}
