namespace SampleDriver
{
    using System;
    using RaldeRen.Driver;

    /// <summary>
    /// Buffer of one read: the sample object behind <see cref="ItemPath"/> writes the current value,
    /// quality and timestamp into it.
    /// </summary>
    internal class ItemResultEventArgs : EventArgs
    {
        internal ItemResultEventArgs(string itemPath)
        {
            this.ItemPath = itemPath;
            // Stays bad when no handler fills the buffer.
            this.Quality = DataQualities.Bad;
        }

        /// <summary>
        /// Address of the item read.
        /// </summary>
        public string ItemPath { get; private set; }

        /// <summary>
        /// Current value of the item.
        /// </summary>
        public object ItemValue { get; set; }

        /// <summary>
        /// Quality of the value.
        /// </summary>
        public DataQualities Quality { get; set; }

        /// <summary>
        /// Time the value was computed.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
