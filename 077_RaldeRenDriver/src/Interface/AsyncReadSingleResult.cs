using System;
using System.Runtime.CompilerServices;


namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="AsyncReadSingleResult_AsyncReadSingleResult_Class">
    /// Class which implements the interface IAsyncReadSingleResult. It contains the Asynchronously read result item of a single device variable as defined in the interface.
    /// </summary>
    /// <seealso cref="IAsyncReadSingleResult">IAsyncReadSingleResult</seealso>
    public class AsyncReadSingleResult : ReadDataSingle, IAsyncReadSingleResult  
    {
        /// <summary>
        /// The transaction id links this result to the ReadStructRequest or single read request
        /// that caused it.
        /// </summary>
        internal AsyncReadSingleResult(int transactionId, DateTime timestamp, OPCQuality quality, IItemHandle clientHandle, IItemHandle serverHandle, object value):
            base(timestamp,  quality,  clientHandle,  serverHandle,  value)
        {
            this.TransactionID = transactionId;
        }
        #region public Interface Properties

        /// <summary class="engine" id="AsyncReadSingleResult_get_Result_IAsyncDriverResult">
        ///   Inherited from IAsyncDriverResult
        ///   Identifies the type of the IAyncDriverResult interface (IAsyncReadResult, IAsyncWriteResult, IAsyncReadStructResult etc.)
        /// </summary>
        /// <inheritdoc />
        public ResultType Result 
        { 
            get
            {
                // Converts the numeric value of CommandType.AsyncReadEvents to ResultType, so both
                // enums must keep that number in step.
                return (ResultType)(int)CommandType.AsyncReadEvents;
            }
        }

        /// <summary class="engine" id="AsyncReadSingleResult_get_TransactionID_IAsyncReadSingleResult">
        /// id of transaction this read item result belongs to.
        /// </summary>
        /// <inheritdoc />
        public int TransactionID { get; private set; }

        #endregion public Interface Properties
    }
}
