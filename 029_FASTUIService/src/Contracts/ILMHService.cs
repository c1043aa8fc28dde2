/*
 * Declares the LMH operations: async get and set calls plus synchronous add, update and delete
 * keyed by string, with SetItems taking an int and a string key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FAST.UI.Service.Contracts
{
    public interface ILMHService
    {
        Task<IEnumerable<LMH>> GetItems();
        Task<LMH> GetItem(string key);
        Task<bool> SetItem(LMH item, string key);
        Task<bool> SetItems(List<LMH> items, int key1, string key2);
        void AddItem(LMH newItem);
        void UpdateItem(string key, LMH updatedItem);
        void DeleteItem(string key);
        void UpdateItems(IEnumerable<LMH> updatedItems);
    }
}
