using System.Collections.Generic;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Interface for activation change
    /// </summary>
    public interface IItemActivationChange
    {
        /// <summary>
        /// Signal protocol about this changed items
        /// </summary>
        /// <param name="changedItems"></param>
        void ItemActivationChanged(System.Collections.Generic.ICollection<Item> changedItems);
    }
}
