/*
 * Declares a collection that can be bound to a parent, and a container that loads and saves
 * through a file name and path. The container has synchronous and asynchronous forms, and
 * serializer and writer settings are optional. EnterSaving and LeaveSaving form a pair of calls,
 * and Load defaults to lazy collection loading.
 */
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel.Internals
{
    public interface ILoadableCollection
    {
        void SetParent<TParent>(TParent parent) where TParent : class, IHierarchicalItem;
    }

    public interface ILoadableCollectionContainer
    {
        void Save(XamlObjectSerializer serializer = null, XmlWriterSettings settings = null);

        Task SaveAsync( CancellationToken cancellation
                      , XamlObjectSerializerAsync serializer = null
                      , XmlWriterSettings settings = null);

        void Load(bool loadCollectionsLazy=true);

        Task LoadAsync(CancellationToken cancellation);


        string FileName { get; }
        string FilePath { get; }

        void EnterSaving();
        void LeaveSaving();
    }
}
