/*
 * Generic form of the same operation set, where sub-items are T and fetched asynchronously; TKey2
 * keys single lookups and changes, TKey1 keys SetItem, and both key SetItems and GetSubItem.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FAST.UI.Service.Contracts
{
    public interface IService<T,TKey1, TKey2>
    {
        Task<IEnumerable<T>> GetItems();
        Task<T> GetItem(TKey2 key);
        Task<bool> SetItem(T item, TKey1 key);
        Task<bool> SetItems(List<T> items, TKey1 key1, TKey2 key2);
        Task<IEnumerable<T>> GetSubItems();
        Task<T> GetSubItem(TKey1 key1, TKey2 key2);
        void AddItem(T newItem);
        void UpdateItem(TKey2 key, T updatedItem);
        void DeleteItem(TKey2 key);
        void UpdateItems(IEnumerable<T> updatedItems);
    }
}
