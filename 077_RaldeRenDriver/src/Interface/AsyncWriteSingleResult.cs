using System;
using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="AsyncWriteSingleResult_AsyncWriteSingleResult_Class">
    /// Class which implements the interface IAsyncWriteSingleResult. It contains the Asynchronously read result item of a single device variable as defined in the interface.
    /// </summary>
    /// <seealso cref="IAsyncWriteSingleResult">IAsyncWriteSingleResult</seealso>
    public class AsyncWriteSingleResult :  WriteData, IAsyncWriteSingleResult
    {
        /// <summary>
        /// The argument order differs from the base: quality comes last here but first in
        /// WriteData.
        /// </summary>
        internal AsyncWriteSingleResult(int transactionId, IItemHandle clientHandle, IItemHandle serverHandle, object value, OPCQuality quality):
            base(quality, clientHandle, serverHandle, value)
        { 
            this.TransactionID = transactionId;
        }

        #region public Interface Properties

        /// <summary class="engine" id="AsyncWriteSingleResult_get_Result_IAsyncDriverResult">
        /// enum of type ResultType
        /// </summary>
        /// <inheritdoc />
        public ResultType Result 
        { 
            get
            {
                // Converts the numeric value of CommandType.AsyncReadWriteEvents to ResultType, so
                // both enums must keep that number in step.
                return (ResultType)(int)CommandType.AsyncReadWriteEvents;
            }
        }

        /// <summary class="engine" id="AsyncWriteSingleResult_get_Type_IAsyncWriteSingleResult">
        /// enum of type CommandType, in this case enum value Read
        /// </summary>
        /// <inheritdoc />
        public CommandType Type 
        { 
            get
            {
                // Reports Read even though this object is a write result.
                return CommandType.Read;
            }
        }

        /// <summary class="engine" id="AsyncWriteSingleResult_get_TransactionID_IAsyncWriteSingleResult">
        /// id of transaction this result belongs to.
        /// </summary>
        /// <inheritdoc />
        public int TransactionID { get; private set; }

        #endregion public Interface Properties
    }
}
