/*
 * Declares an asynchronous lookup by string key that returns the value together with a found flag,
 * and a tree item that carries a value and a settable type name.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.ProjectFileModel
{
    public interface ILocalizedValue : Internals.ITreeItem
        {
            object Value { get; }
            string TypeName { get; set; }
        }

public interface ILocalizableCollection<T>
  {
    Task< (T value, bool found) > TryGetValueAsync(string key, CancellationToken cancellation );
  }

}
