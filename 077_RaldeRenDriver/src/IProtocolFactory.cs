using System;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Interface for protocol factory class.
    /// </summary>
    public interface IProtocolFactory
    {
        /// <summary>
        /// Can protocol write struct elements
        /// </summary>
        bool WriteStructElements { get; set; }

        /// <summary>
        /// Can protocol write struct branches
        /// </summary>
        bool WriteStructBranches { get; set; }

        /// <summary>
        /// Can protocol write train of values
        /// </summary>
        bool WriteArrayElements { get; set; }

        /// <summary>
        /// Can protocol write bits
        /// </summary>
        bool WriteBits { get; set; }

        /// <summary>
        /// Can protocol read stuct elements
        /// </summary>
        bool ReadStructElements { get; set; }

        /// <summary>
        /// Can protocol read struct branches
        /// </summary>
        bool ReadStructBranches { get; set; }

        /// <summary>
        /// Can protocol read array elements
        /// </summary>
        bool ReadArrayElements { get; set; }

        /// <summary>
        /// Can protocol support multithreading
        /// </summary>
        bool SupportMultiThreading { get; set; }

        /// <summary>
        /// Can protocol support multiline
        /// </summary>
        bool SupportMultilineProtocol { get; set; }

        /// <summary>
        /// How much multilines
        /// </summary>
        /// <remarks>
        /// Prorperty accessors must be threadsave
        /// </remarks>
        uint MaxProtocolLines { get; set; }

        /// <summary>
        /// Suppres all cyclic read jobs
        /// </summary>
        /// <remarks>
        /// Prorperty accessors must be threadsave
        /// </remarks>
        bool SkipAllCyclicReadJobs { get; set; }

        /// <summary>
        /// Suppress Cyclic Struct Read Jobs
        /// </summary>
        /// <remarks>
        /// Prorperty accessors must be threadsave
        /// </remarks>
        bool SkipCyclicStructReadJobs { get; set; }

        /// <summary>
        /// Suppress Cyclic Single Read Jobs
        /// </summary>
        /// <remarks>
        /// Prorperty accessors must be threadsave
        /// </remarks>
        bool SkipCyclicSingleReadJobs { get; set; }

        /// <summary>
        /// Can Struct branches be read?
        /// </summary>
        bool CanReadStructBranches { get; set; }

        /// <summary>
        /// Get version of this driver protocol
        /// </summary>
        string ProtocolVersion { get; }

        /// <summary>
        /// Create a new protocol class that realize IProtocol
        /// </summary>
        /// <returns></returns>
        IProtocol CreateNewProtocol();

        /// <summary>
        /// Create a new class that implements IItemSyntax
        /// </summary>
        /// <returns></returns>
        IItemSyntax CreateNewSyntaxCheck();

        /// <summary>
        /// Create a new class that implements IItemInfo
        /// </summary>
        /// <returns></returns>
        IItemInfo CreateNewItemInfoBlock();

        /// <summary>
        /// Initialize var errorTexts
        /// </summary>
        void InitializeErrorTexts();

        /// <summary>
        /// Initialize properties
        /// </summary>
        void InitializeProtocolProperties();
    }

}
