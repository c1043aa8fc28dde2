/*
 * Declares a runtime object file that saves synchronously or asynchronously and tracks
 * hierarchical items. It checks whether an item is added, adds and removes items, and records a
 * named parameter's new value.
 */
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime.RuntimeFile
{
    public interface IRuntimeObjectFile
    {
        void Save();
        Task SaveAsync();

        bool IsAdded<TValue>(TValue value) where TValue : IHierarchicalItem;
        void Add<TValue>(TValue value) where TValue : IHierarchicalItem;
        void Remove<TValue>(TValue value) where TValue : IHierarchicalItem;
        void Change<TObject, TValue>(TObject obj, string parameterName, TValue value) where TObject : IHierarchicalItem;
    }
}
