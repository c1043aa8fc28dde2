/*
 * Base class for protocol factories. It holds capability and read/write switches as plain
 * properties, and its public create and initialize methods forward to abstract hooks that a
 * concrete protocol implements. The Logger given to the constructor decides which error-text hook
 * runs.
 */
using System;
using RaldeRen.Driver;

namespace RaldeRen.Driver
{
    public abstract class ProtocolFactoryBase : IProtocolFactory
    {
        public bool WriteStructElements { get; set; }
        public bool WriteStructBranches { get; set; }
        public bool ReadStructElements { get; set; }
        public bool ReadStructBranches { get; set; }
        public bool WriteArrayElements { get; set; }
        public bool WriteBits { get; set; }
        public bool ReadArrayElements { get; set; }
        public bool SupportMultiThreading { get; set; }
        public bool SupportMultilineProtocol { get; set; }
        public uint MaxProtocolLines { get; set; }
        public bool SkipAllCyclicReadJobs { get; set; }
        public bool SkipCyclicStructReadJobs { get; set; }
        public bool SkipCyclicSingleReadJobs { get; set; }
        public bool CanReadStructBranches { get; set; }

        /// <summary>
        /// Derived factories can override this; the base returns a fixed text.
        /// </summary>
        public virtual string ProtocolVersion 
        {
            get
            {
                return "Undefined Version";
            }
        }

        public string ProjectName { get; set; }
        public string ChannelName { get; set; }

        public IProtocol CreateNewProtocol()
        {
            return OnCreateNewProtocol();
        }

        public IItemSyntax CreateNewSyntaxCheck()
        {
            return OnCreateNewSyntaxCheck();
        }

        public IItemInfo CreateNewItemInfoBlock()
        {
            return OnCreateNewItemInfoBlock();
        }

        /// <summary>
        /// The logger must be non-null. LCID 1031 selects OnInitialize1031ErrorTexts; any other
        /// value, including the 1033 default of a logger without an event log, selects
        /// OnInitialize1033ErrorTexts.
        /// </summary>
        public void InitializeErrorTexts()
        {
            if(logger.SystemLCID == 1031)
            {
                OnInitialize1031ErrorTexts();
            }
            else
            {
                OnInitialize1033ErrorTexts();
            }
        }

        public void InitializeProtocolProperties()
        {
            OnInitializeProtocolProperties();
        }

        protected abstract IProtocol OnCreateNewProtocol();

        protected abstract IItemSyntax OnCreateNewSyntaxCheck();

        protected abstract IItemInfo OnCreateNewItemInfoBlock();

        protected abstract void OnInitializeProtocolProperties();

        protected abstract void OnInitialize1031ErrorTexts();

        protected abstract void OnInitialize1033ErrorTexts();

        protected Logger logger;

        /// <summary>
        /// The logger is stored as given and read later by InitializeErrorTexts.
        /// </summary>
        public ProtocolFactoryBase(Logger logger)
        {
            this.logger = logger;
        }
    }
}
