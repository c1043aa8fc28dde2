using System;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ChangeStructResult_ChangeStructResult_Class">
    /// Class which implements the interface IChangeStructResult. It contains the changed result of a device structure as defined in the interface.
    /// </summary>
    /// <seealso cref="IChangeDataStruct">IChangeDataStruct</seealso>
    public class ChangeStructResult : ReadStruct, IChangeDataStruct 
    {
        /// <summary>
        /// The structure counterpart of ChangeDataSingle, used for cyclic change notifications.
        /// </summary>
        internal ChangeStructResult(int clientHandle, int serverHandle, DateTime timestamp, OPCQuality quality, IReadMember[] memberValues) : 
            base(clientHandle, serverHandle, timestamp, quality ,memberValues)
        {
        }

        #region public Interface Properties

        /// <summary class="engine" id="ChangeStructResult_get_Result_IDriverResult">
        /// Inherited from interface IDriverResult.
        /// Enum of type ResultType
        /// </summary>
        /// <inheritdoc />
        public ResultType Result 
        { 
            get
            {
                // Synchronous, since no transaction id belongs to a cyclic change.
                return ResultType.Synchronous;
            }
        }

        #endregion public Interface Properties
    }
}
