using System;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ChangeDataSingle_ChangeDataSingle_Class">
    /// Class which implements the interface ChangeDataSingle. It contains the changed variable data with state and timestamp as defined in the interface.
    /// </summary>
    /// <seealso cref="IChangeDataSingle">IChangeDataSingle</seealso>
    public class ChangeDataSingle: ReadDataSingle, IChangeDataSingle
    {
        /// <summary>
        /// Change notifications from cyclic reads carry the same data as a single read result.
        /// </summary>
        internal ChangeDataSingle(DateTime timestamp, OPCQuality quality, IItemHandle clientHandle, IItemHandle serverHandle, object value) :
            base(timestamp, quality, clientHandle, serverHandle, value)
        {
        }

        #region public Interface properties

        /// <summary class="engine" id="ChangeDataSingle_get_Result_IDriverResult">
        /// Inherited from interface IDriverResult.
        /// Enum of type ResultType
        /// </summary>
        /// <inheritdoc />
        public ResultType Result 
        { 
            get
            {
                // Marked as synchronous because these come from the cyclic read loop, not from a
                // request with a transaction id.
                return ResultType.Synchronous;
            }
        }

        #endregion public Interface properties
    }
}
