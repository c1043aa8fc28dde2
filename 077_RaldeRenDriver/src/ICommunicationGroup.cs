using System.Collections.Generic;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Communication Group, with all needed information for one Communication.
    /// Every group has an own communication channel.
    /// </summary>
    public interface ICommunicationGroup
    {
        /// <summary>
        /// List of all Communication elements of this group
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<ICommunicationBlock> CommunicationElements { get; }
    }

}
