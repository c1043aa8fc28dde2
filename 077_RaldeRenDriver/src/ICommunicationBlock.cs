namespace RaldeRen.Driver
{
    /// <summary>
    /// One element of communication, means one Server handle.
    /// </summary>
    public interface ICommunicationBlock
    {
        /// <summary>
        /// Specific information about this Communication 
        /// </summary>
        string AccessInfo { get; }

        /// <summary>
        /// Get collection of all items of with this access information
        /// </summary>
        System.Collections.ObjectModel.Collection<Item> Items { get; }

        /// <summary>
        /// Specific path to access a group (i.e. for PLC Logo)
        /// </summary>
        string AccessPath { get; }
    }
}
