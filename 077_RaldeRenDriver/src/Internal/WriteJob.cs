using RaldeRen.Driver;
namespace RaldeRen.Driver.Internal
{
    /// <summary>
    /// Write job for protocol
    /// </summary>
    class WriteJob : ReadWriteBaseJob
    {
        // -------------------------- Properties ---------------------------

        /// <summary>
        /// Value for writing
        /// </summary>
        internal object Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Bit number if protocol write bits
        /// </summary>
        internal int Bit
        {
            get;
            private set;
        }


        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="item"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="bit"></param>
        /// <param name="varValue"></param>
        /// <param name="transactionId"></param>
        internal WriteJob(Item item, int arrayIndex, int bit, object varValue, int transactionId)
        {
            // Fill base values
            Item = item;
            // The value is kept as given; for a bit write its meaning depends on Bit, and -1 in
            // ArrayIndex or Bit means it is not used.
            Value = varValue;
            TransactionID = transactionId;
            ArrayIndex = arrayIndex;
            Bit = bit;
        }

        /// <summary>
        /// Constructor for write Structures
        /// </summary>
        /// <param name="item"></param>
        /// <param name="memberValues"></param>
        /// <param name="transactionId"></param>
        internal WriteJob(Structure item, object[] memberValues, int transactionId)
        {
            // Fill base values
            Item = item;
            // For a structure the value is the member array, and ArrayIndex and Bit are forced to
            // -1 so the job is never treated as an array element or bit write.
            Value = memberValues;
            TransactionID = transactionId;
            // Not used for Structures
            ArrayIndex = -1;
            Bit = -1;
        }

    }

}
