using System;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="AsyncReadStructResult_AsyncReadStructResult_Class">
    /// Class which implements the interface IAsyncReadStructResult. It contains the Asynchronously read result of a device structure as defined in the interface.
    /// </summary>
    /// <seealso cref="IAsyncReadStructResult">IAsyncReadStructResult</seealso>
    public class AsyncReadStructResult : ReadStruct , IAsyncReadStructResult
    {
        /// <summary>
        /// Adds the transaction id to the plain structure read result so the caller can match the
        /// reply to its request.
        /// </summary>
        internal AsyncReadStructResult(int transactionId, int clientHandle, int serverHandle, DateTime timestamp, OPCQuality quality, IReadMember[] memberValues) :
            base(clientHandle, serverHandle, timestamp, quality, memberValues)
        {
            this.TransactionID = transactionId;
        }

        #region public Interface Properties

        /// <summary class="engine" id="AsyncReadStructResult_get_TransactionID_IAsyncReadStructResult">
        /// id of transaction this result belongs to.
        /// </summary>
        /// <inheritdoc />
        public int TransactionID { get; private set; }

        /// <summary class="engine" id="AsyncReadStructResult_get_Result_IAsyncDriverResult">
        /// enum of type ResultType, in this case enum value Asynchronous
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

        #endregion
    }
}
