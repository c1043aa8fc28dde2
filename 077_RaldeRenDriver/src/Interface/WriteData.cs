using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="WriteData_WriteData_Class">
    /// Class which implements the interface IWriteData. It contains the variable data as defined in the interface.
    /// </summary>
    /// <seealso cref="IWriteData">IWriteData</seealso>
    public class WriteData: ItemValue , IWriteData
    {
        /// <summary>
        /// Quality is taken first, unlike the AsyncWriteSingleResult constructor, where it comes
        /// last.
        /// </summary>
        internal WriteData(OPCQuality quality, IItemHandle clientHandle, IItemHandle serverHandle, object value):
            base(clientHandle, serverHandle, value)
        { 
            this.Quality = quality;        
        }

        #region public Interface Properties
        /// <summary class="engine" id="WriteData_get_Quality_IWriteData">
        /// Get/Set the state of the device variable after Write. (Code in correspondence to OPC state)
        /// </summary>
        /// <inheritdoc />
        public OPCQuality Quality { get; set; }

        #endregion public Interface Properties
    }
}
