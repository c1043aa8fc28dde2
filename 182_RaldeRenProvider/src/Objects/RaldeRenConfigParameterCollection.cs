using System.Collections.ObjectModel;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The configuration parameters of a channel, found by their key.
    /// </summary>
    public class RaldeRenConfigParameterCollection : KeyedCollection<string, RaldeRenConfigParameter>
    {
        protected override string GetKeyForItem(RaldeRenConfigParameter item)
        {
            return item.Key;
        }
    }
}
