/*
 * Declares the operations on LEM records: async reads and writes, synchronous add, update and
 * delete by uint key, and synchronous lookup of LEMEntry sub-items by a uint and string key pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FAST.UI.Service.Contracts
{
    public interface ILEMService
    {
        Task<IEnumerable<LEM>> GetItems();
        Task<LEM> GetItem(int key);
        Task<bool> SetItem(LEM item, string key);
        Task<bool> SetItems(List<LEM> items, uint key1, string key2);
        IEnumerable<LEMEntry> GetSubItems();
        LEMEntry GetSubItem(uint key1, string key2);
        void AddItem(LEM newItem);
        void UpdateItem(uint key, LEM updatedItem);
        void DeleteItem(uint key);
        void UpdateItems(IEnumerable<LEM> updatedItems);
    }
}
