using System;
using System.Diagnostics;

namespace RaldeRen.Diagnostics
{    
    /// <summary>
    /// Class to trace at entry and exit of a function .
    /// </summary>
    public class DebugFunctionInOut : IDisposable
    {
        /// <summary>
        /// Creates an instance of the class DebugFunctionInOut.
        /// Automatically it logs the calling and leaving of the specified function.
        /// </summary>
        /// <param name="functionName">The name of the function to be traced.</param>
        /// <param name="type">Type of class the function belongs.</param>
        public DebugFunctionInOut(string functionName, Type type) : this (String.Format("{0}<{1}>", functionName, type.Name))
        {
        }

        /// <summary>
        /// Creates an instance of the class DebugFunctionInOut.
        /// Automatically it logs the calling and leaving of the specified function.
        /// </summary>
        /// <param name="functionName">The name of the function to be traced.</param>
        public DebugFunctionInOut(string functionName) { Initialize(functionName); }

        /// <summary>
        /// Creates an instance of the inherited classes.
        /// </summary>
        protected DebugFunctionInOut() { disposed = false; }

        /// <summary>
        /// Name of the traced function; null after the function has been left.
        /// </summary>
        protected string FunctionName { get; private set; }

        /// <summary>
        /// Logs the string that an exception should be called, for which the function is responsible.
        /// </summary>
        /// <param name="ex">specifies the exception to be traced.</param>
        public void ExceptionThrown(Exception ex)
        {
            // Marks the function as left so the later Dispose does not also write a normal leave
            // trace.
            disposed = true; // normal call of Dispose is not thrown due to the exception
            WriteDebugText(DebugTraceLevel.Exception, GetExceptionText(ex));
        }

        #region IDisposable Members

        /// <summary>
        /// Needed to trace the leaving of the function.
        /// </summary>
        public void Dispose()
        {
            // The first Dispose after a normal exit writes the leave trace; after ExceptionThrown
            // or a repeated Dispose only the cleanup runs.
            if (!disposed )
            {
                disposed = true;
                OnDispose(true);
            }
            else
            {
                OnDispose(false);
            }
        }

        #endregion

        /// <summary>
        /// Called, when an exception has been thrown. Should return 
        /// a text indicating leaving a function with an exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns>String to be logged.</returns>
        protected virtual string GetExceptionText(Exception ex)
        {
            // FunctionName is still set here, since it is cleared only in OnDispose.
            return LeaveFunctionPraefix + " '" + FunctionName + "': " + ex.Message + "\r\n";
        }

        /// <summary>
        /// Called to retrieve a string for logging the enter respectively leaving 
        /// of the function.
        /// </summary>
        /// <param name="enter">indicating enter or leave.</param>
        /// <returns>Log text string.</returns>
        protected virtual string GetDebugText(bool enter)
        {
            return (enter ? EnterFunctionPraefix : LeaveFunctionPraefix) + " '" + FunctionName + "'\r\n";
        }
        /// <summary>
        /// Called, when the object needs to be disposed, no matter if
        /// an exception has been thrown.
        /// </summary>
        /// <param name="disposing">Indicating leaving the function no matter what reason.</param>
        protected virtual void OnDispose(bool disposing) 
        {
            if (disposing)
            {
                // To avoid another output of the function tracing in the exception case
                string debugText = GetDebugText(false);
                WriteDebugText(DebugTraceLevel.FuncOut, debugText);
            }
            // Cleared on every dispose path, so traces built after disposal show an empty name.
            FunctionName = null;
        }

        /// <summary>
        /// Called for logging information.
        /// </summary>
        /// <param name="logLevel">Level of the log.</param>
        /// <param name="text">Text to be logged.</param>
        protected virtual void WriteDebugText(DebugTraceLevel logLevel, string text)
        {
        }

        /// <summary>
        /// Used to initialize the debug function. Traces the enter of the function right away.
        /// Please mind that the trace is not thread safe.
        /// </summary>
        /// <param name="functionName">name of the debugged function.</param>
        protected void Initialize(string functionName) 
        {
            // Must be set before the enter trace is built, since the text includes the name.
            FunctionName = functionName;
            string debugText = GetDebugText(true);
            WriteDebugText(DebugTraceLevel.FuncIn, debugText);
        }

        /// <summary><see cref="String"/> denoting an enter of a function.</summary>
        public static string EnterFunctionPraefix = "enter";
        /// <summary><see cref="String"/> denoting a leave of a function.</summary>
        public static string LeaveFunctionPraefix = "leave";

        /// <summary>A flag whether the function was left via exception or finished regularly.</summary>
        private bool disposed;
    }

    /// <summary>
    /// Class to trace at entry and exit of a function .
    /// </summary>
    public class FunctionInOut : DebugFunctionInOut
    {
        /// <summary>
        /// Creates an instance of the class DebugFunctionInOut.
        /// Automatically it logs the calling and leaving of the specified function.
        /// </summary>
        /// <param name="module">Name of the module in which the function is located.</param>
        /// <param name="debugGroup">Group of the trace (always in every trace info).</param>
        /// <param name="functionName">The name of the function to be traced.</param>
        public FunctionInOut(string module, Enum debugGroup, string functionName) 
        {
            // Fields are assigned before Initialize, because Initialize writes the enter trace
            // through the overridden WriteDebugText that reads them.
            moduleName = module;
            this.debugGroup = debugGroup;
            Initialize(functionName);
        }

        /// <summary>
        /// Creates an instance of the class DebugFunctionInOut.
        /// Automatically it logs the calling and leaving of the specified function.
        /// It specifies the debugger instance.
        /// </summary>
        /// <param name="module">Name of the module in which the function is located.</param>
        /// <param name="debugGroup">Group of the trace (always in every trace info).</param>
        /// <param name="functionName">The name of the function to be traced.</param>
        /// <param name="debugTracer">Instance of the debugger which should be involved. This function is
        /// disregarded, if debugger = null.</param>
        public FunctionInOut(string module, Enum debugGroup, string functionName, DebugTracer debugTracer) 
            : this(module, debugGroup, functionName) 
        {
            // Assigned only after the chained constructor has run, so the enter trace never uses
            // this tracer and goes through the static DebugTrace path instead.
            this.debugTracer = debugTracer;
        }        

        protected override void OnDispose(bool disposing) 
        {
            // The leave trace is written by the base before the module name and tracer are
            // cleared.
            base.OnDispose (disposing);
            moduleName = null;
            debugTracer = null;
        }

        protected override void WriteDebugText(DebugTraceLevel logLevel, string text) 
        {
            // Order of fallbacks: tracer instance, then static DebugTrace by module name, then the
            // base, which writes nothing.
            if (debugTracer != null)
            {
                debugTracer.WriteThis(moduleName, logLevel, debugGroup, text);
            }
            else if (debugTracer == null && moduleName != null)
            {
                DebugTrace.Write(logLevel, moduleName, debugGroup, text);
            }
            else
            {
                base.WriteDebugText(logLevel, text);
            }
        }
        
        /// <summary>A module name the log event shall be assigned.</summary>
        private string moduleName;
        /// <summary>Debug group a log event is applied to.</summary>
        private readonly Enum debugGroup;
        /// <summary>Instance of the debug tracer that processes the function enter and exit events.</summary>
        private DebugTracer debugTracer;
    }

    /// <summary>
    /// Additionally enters the duration the function is used to the debug traces.
    /// </summary>
    public class FunctionInOutTimer : FunctionInOut
    {
        /// <summary>
        /// Debug in out class that traces the ellapsed time between entering and leaving a function.
        /// </summary>
        /// <param name="module">Name of the module (for the debug tracer)</param>
        /// <param name="debugGroup">Group of the debug trace entry (always in every trace info)</param>
        /// <param name="functionName">Name of the function to trace the duration for</param>
        /// <param name="debugTracer">Instance of the debug tracer to use for the debug output</param>
        public FunctionInOutTimer(string module, Enum debugGroup, string functionName, DebugTracer debugTracer) 
            : base(module, debugGroup, functionName, debugTracer)
        {
            // Started after the base constructor, so the enter trace is already written and its
            // cost is outside the measured time.
            this.stopWatch = new Stopwatch();
            this.stopWatch.Start();
        }

        /// <summary>
        /// Enters the ellapsed time between entering and leaving the function using the debug tracer of this class.
        /// </summary>
        /// <param name="enter">indicating enter or leave.</param>   
        protected override string GetDebugText(bool enter) 
        {
            if (!enter)
                return String.Format(LeaveFunctionPraefix + "'{0}' duration: {1}ms\r\n", this.FunctionName, this.stopWatch.ElapsedMilliseconds);
            return base.GetDebugText(enter);
        }        

        /// <summary>
        /// Called, when the object needs to be disposed, no matter if
        /// an exception has been thrown.
        /// </summary>
        /// <param name="disposing">Indicating leaving the function no matter what reason.</param>
        protected override void OnDispose(bool disposing) 
        {
            // Stopped before the base writes the leave trace so the reported duration excludes the
            // trace output itself.
            this.stopWatch.Stop();
            base.OnDispose(disposing);
        }

        /// <summary>A stopwatch to measure the execution time of the function.</summary>
        private readonly Stopwatch stopWatch;
    }    
}
