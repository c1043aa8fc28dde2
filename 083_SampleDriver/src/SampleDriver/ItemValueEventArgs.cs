namespace SampleDriver
{
    using System;
    using System.Globalization;
    using RaldeRen.Driver;

    /// <summary>
    /// One write: the new value of the item behind <see cref="ItemPath"/>; the sample object sets
    /// the quality of the write.
    /// </summary>
    internal class ItemValueEventArgs : EventArgs
    {
        internal ItemValueEventArgs(string itemPath, object itemValue)
        {
            this.ItemPath = itemPath;
            this.ItemValue = itemValue;
            // Stays bad when no handler takes the value.
            this.Quality = DataQualities.Bad;
        }

        /// <summary>
        /// Address of the item written.
        /// </summary>
        public string ItemPath { get; private set; }

        /// <summary>
        /// Value to be written.
        /// </summary>
        public object ItemValue { get; private set; }

        /// <summary>
        /// Quality of the write.
        /// </summary>
        public DataQualities Quality { get; set; }

        /// <summary>
        /// The value to be written converted to <typeparamref name="T"/>.
        /// </summary>
        public T GetValue<T>()
        {
            return (T)Convert.ChangeType(this.ItemValue, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
