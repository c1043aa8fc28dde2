using RaldeRen.Driver.Internal;
using System;
using System.Runtime.CompilerServices;


namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ReadDataSingle_ReadDataSingle_Class">
    /// Class which implements the interface IReadDataSingle. It contains the read variable result with state and timestamp as defined in the interface.
    /// </summary>
    /// <seealso cref="IReadDataSingle">IReadDataSingle</seealso>
    public class ReadDataSingle : ItemValue, IReadDataSingle
    {
        /// <summary>
        /// Timestamp and quality are set by the constructor and can be overwritten later through
        /// the properties.
        /// </summary>
        private System.DateTime timeStamp;
        private OPCQuality quality;
        #region internal Constructors

        internal ReadDataSingle(System.DateTime timestamp, OPCQuality quality, IItemHandle clientHandle, IItemHandle serverHandle, object value) :
            base(clientHandle, serverHandle, value)
        {
            this.timeStamp = timestamp;
            this.quality = quality;
        }
        #endregion internal Constructors

        #region public Interface Properties

        /// <summary class="engine" id="ReadDataSingle_get_Type_IReadSingleResult">
        /// enum of type CommandType, in this case enum value Read
        /// </summary>
        /// <inheritdoc />
        public CommandType Type 
        { 
            get
            {
                // Fixed as Read for all derived classes, including change data.
                return CommandType.Read;
            }
        }

        /// <summary class="engine" id="ReadDataSingle_get_TimeStamp_IReadDataSingle">
        /// Get/Set the timestamp when the device variable is read.
        /// </summary>
        /// <inheritdoc />
        public System.DateTime TimeStamp 
        {
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }

        /// <summary class="engine" id="ReadDataSingle_get_Quality_IReadDataSingle">
        /// Get/Set the the state as code, if the device variable is read or set as value.
        /// </summary>
        /// <inheritdoc />
        public OPCQuality Quality 
        {
            get 
            {
                return quality;
            }
            set
            {
                quality = value;
            }
        }

        #endregion public Interface Properties
    }
}
