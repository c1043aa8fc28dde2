using System;
using RaldeRen.Driver.Internal;
using RaldeRen.Driver.Protocol;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ReadStruct_ReadStructResult_Class">
    /// Class which implements the interface IReadDataStruct. It contains the read result of a device structure with state and timestamp as defined in the interface.
    /// </summary>
    /// <seealso cref="IReadDataStruct">IReadDataStruct</seealso>
    public class ReadStruct : IReadDataStruct
    {
        #region internal Constructor
        /// <summary>
        /// The server handle can only be set here, while the client handle stays writable
        /// afterwards.
        /// </summary>
        internal ReadStruct(int clientHandle, int serverHandle, DateTime timestamp, OPCQuality quality, IReadMember[] memberValues)
        {
            ClientHandle = clientHandle;
            ServerHandle = serverHandle;
            this.TimeStamp = timestamp;
            this.Quality = quality;
            this.MemberValues = memberValues;
        }
        #endregion internal Constructor

        #region public Interface Properties

        /// <summary class="engine" id="ReadStruct_get_ClientHandle_IReadStructResult">
        ///   Property holds the client handle of the structure.
        /// </summary>
        public int ClientHandle { get; set; }

        /// <summary class="engine" id="ReadStruct_get_ServerHandle_IReadStructResult">
        ///   Property holds the server handle of the structure.
        /// </summary>
        public int ServerHandle { get; private set; }

        /// <summary class="engine" id="ReadStruct_get_TimeStamp_IReadDataStruct">
        /// Get/Set the timestamp when the structure variable is read.
        /// </summary>
        /// <inheritdoc />
        public DateTime TimeStamp { get; set; }

        /// <summary class="engine" id="ReadStruct_get_Quality_IReadDataStruct">
        /// Get/Set the the state as code, if the structure variable is read.
        /// </summary>
        /// <inheritdoc />
        public OPCQuality Quality { get; set; }
 
        /// <summary class="engine" id="ReadStruct_get_Type_IReadStructResult">
        /// enum of type CommandType, in this case enum value ReadStruct
        /// </summary>
        /// <inheritdoc />
        public CommandType Type
        {
            get
            {
                // Fixed as ReadStruct, and the derived async and change results report the same
                // type.
                return CommandType.ReadStruct;
            }
        }

        /// <summary class="engine" id="ReadStruct_get_MemberValues_IReadStructResult">
        /// array of member items
        /// </summary>
        /// <inheritdoc />
        public IReadMember[] MemberValues { get; set; }
        #endregion public Interface Properties
    }
}
