namespace RaldeRen.Driver
{
    using System;

    /// <summary>
    /// Provide all functions for communication
    /// </summary>
    public interface IProtocol
    {

        /// <summary>
        /// Line Index for this instance of protocol driver
        /// </summary>
        int LineIndex { get; set; }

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
        /// True, when the Initialization of the protocol succed
        /// </summary>
        bool InitializationSucceeded { get; set; }

        /// <summary>
        /// Initialize protocol object
        /// </summary>
        /// <param name="driverConfiguration"></param>
        /// <returns></returns>
        bool InitializeConfiguration(string driverConfiguration);

        /// <summary>
        /// Initialize item structur in protocol driver
        /// </summary>
        /// <param name="serverItems"></param>
        void AddItemList(Item[] serverItems);

        /// <summary>
        /// Initialize structur of this driver protocol
        /// </summary>
        void InitializeCommunication();

        /// <summary>
        /// Start protocol internal communication (is called when first client is connected)
        /// </summary>
        /// <returns></returns>
        bool StartCommunication();

        /// <summary>
        /// Stop protocol internal communication (is called when last client is disconnected)
        /// </summary>
        void StopCommunication();

        /// <summary>
        /// Exit the protocol driver object and release all used system resources
        /// </summary>
        void ExitCommunication();

        /// <summary>
        /// Read Item from device (for synchron read job)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="itemResult"></param>
        /// <returns></returns>
        OPCQuality ReadItem(Item item, int arrayIndex, ItemResult itemResult);

        /// <summary>
        /// Write item to device (for synchron write job)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        OPCQuality WriteItem(Item item, object value, int arrayIndex, int bit);

        /// <summary>
        /// Read Request for async read jobs
        /// </summary>
        /// <param name="item"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="transactionId"></param>
        void ReadItemRequest(Item item, int arrayIndex, int transactionId);

        /// <summary>
        /// Write Request for async write jobs
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="bit"></param>
        /// <param name="transactionId"></param>
        void WriteItemRequest(Item item, object value, int arrayIndex, int bit, int transactionId);

        /// <summary>
        /// Cancel a request
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        bool CancelRequest(int transactionId);

        /// <summary>
        /// An asynchron result in case of asynchron read job is comletted
        /// </summary>
        event EventHandler<AsyncReadResultEventArgs> AsyncReadResult;

        /// <summary>
        /// An asynchron result in case of asynchron write job is comletted
        /// </summary>
        event EventHandler<AsyncWriteResultEventArgs> AsyncWriteResult;

        /// <summary>
        /// An asynchron result in case of cyclic read job is comletted and there are changed values
        /// </summary>
        event EventHandler<ChangeDataResultEventArgs> CyclicReadResult;
    }
}
