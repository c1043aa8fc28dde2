/*
 * Async project database queries by item key: an item's properties, the child items of a
 * collection property, and its attached parameters.
 */
using System.Dynamic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
  public interface IAdapterProjectDataBase
  {
    Task<RemProjectDataBasePropertyBase[]> GetItemPropertiesAsync(string itemKey);

    Task<RemProjectDataBaseItem[]> GetCollectionItemsAsync(string parentItemKey, string collectionPropertyName);

    Task<RemParameter[]> GetAttachedParametersAsync(string itemKey);
  }
}
