namespace Lanrovel.Engineering.Adapter
    {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Represents the default trace adapter. This object may be used to initialize the used 
    /// trace adapter by using code only. 
    /// </summary>
    /// <example>
    /// namespace TestProject
    /// {
    ///     using System;
    ///     using Lanrovel.Engineering.Adapter;
    ///     
    ///     class Test
    ///     {
    ///         public Test()
    ///         {
    ///             DefaultTraceAdapter traceAdapter = new DefaultTraceAdapter();
    ///             Adapters.Set(typeof(ITraceAdapter), traceAdapter);
    ///             
    ///             ITracing tracing1 = traceAdapter.GetTracing(this);
    ///             ITracing tracing2 = traceAdapter.GetTracing("Test.Sub1.Sub2.SpecialClass");
    ///             tracing1.Debug("Hello World!");
    ///             tracing2.Debug("Hello World!");
    ///             
    ///             tracing1.IsDebugEnabled = false;
    ///             tracing1.IsDebugEnabled = false;
    ///             tracing1.Debug("Hello World!");
    ///             tracing2.Debug("Hello World!");
    ///         }
    ///     }
    /// }
    /// </example>
    public class DefaultTraceAdapter : TracingBase, ITraceAdapter
    {
        #region Member Declarations
        
        /// <summary>
        /// Shared no-op tracer handed out for null senders and for types outside the namespace
        /// filter.
        /// </summary>
        private readonly DummyTracing dummyTracing = new DummyTracing();
        /// <summary>
        /// An empty filter means every type is traced; once any entry exists, only matching types
        /// are.
        /// </summary>
        private readonly List<string> namespaceFilter = new List<string>();

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the DefaultTraceAdapter class.
        /// </summary>
        public DefaultTraceAdapter()
        {
            // Defaults to this instance so callers get a working tracer; replacing it redirects
            // every type that passes the filter.
            this.CurrentTracing = this;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current tracing object. This is used to 
        /// track calls to this adapter.
        /// </summary>
        public ITracing CurrentTracing { get; set; }
        
        #endregion

        #region Methods
        
        /// <summary>Gets the tracing object for the specified sender.</summary>
        /// <param name="sender"> The sender object for which to get the tracing object.</param>
        /// <returns>The tracing object for the specified sender.</returns>
        public ITracing GetTracing(object sender)
            {
            // A null sender gets the silent tracer instead of throwing.
            return sender != null ? this.GetTracing(sender.GetType()) : this.dummyTracing;
        }
        
        /// <summary>Gets the tracing object for the specified type.</summary>
        /// <param name="senderType">The type for which to get the tracing object.</param>
        /// <returns>The tracing object for the specified type.</returns>
            public ITracing GetTracing(Type senderType)
            {
            if (senderType == null)
                {
                return this.dummyTracing;
                }

            // With no filter entries every type passes, including generic parameters whose
            // FullName is null.
            if (this.namespaceFilter.Count == 0)
            {
                return this.CurrentTracing;
            }

            var fullName = senderType.FullName;
            // Type.FullName can be null, for example for open generic parameters; such types are
            // never traced once a filter is set.
            if (fullName == null)
            {
                return this.dummyTracing;
            }

            foreach (var filter in this.namespaceFilter)
            {
                // Prefix match, case-insensitive: the filter "Test.Sub1" also matches
                // "Test.Sub1Other.X", since no dot boundary is required.
                if (fullName.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                {
                    return this.CurrentTracing;
                }
            }

            return this.dummyTracing;
        }

        /// <summary>
        /// Writes the given text to the standard trace output.
        /// </summary>
        /// <param name="text">The line of text to write to the trace output.</param>
        protected override void WriteOutputLine(string text)
        {
            // Flushed after every line so output appears immediately in listeners.
            Trace.WriteLine(text);
            Trace.Flush();
        }

        /// <summary>
        /// Add to filterList the namespace that will by traced.
        /// </summary>
        /// <param name="value">Namespace to add to filterList.</param>
        public void AddNamespaceToFilter(string value)
        {
            // Duplicates are allowed; Remove below drops only one occurrence, so a namespace added
            // twice needs two removals.
            this.namespaceFilter.Add(value);
            }

        /// <summary>
        /// Remove namespace from filterList, so it will not be trace.
        /// </summary>
        /// <param name="value">Namespace to remove from filterList.</param>
        public void RemoveNamespaceToFilter(string value)
        {
            this.namespaceFilter.Remove(value); 
        }
        
        #endregion
    }
    }
