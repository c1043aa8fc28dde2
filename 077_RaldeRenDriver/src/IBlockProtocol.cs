using System.Collections.Generic;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Block protocol interface (is used by driver core)
    /// </summary>
    public interface IBlockProtocol
    {
        /// <summary>
        /// List of all communication groups for this block driver
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<ICommunicationGroup> CommunicationGroups { get; }

        /// <summary>
        /// Build all communication groups with Items
        /// </summary>
        /// <returns></returns>
        bool BuildCommunicationBlocks();
    }
}
