/*
 * Manages a collection of type T persisted in a file under the parent's project content directory.
 * Until loading starts, Collection exposes a parented cache instance. The first Load, LoadAsync,
 * GetDataAsync, Save or SaveAsync runs InternalLoadAsync once through the Lazy, handing the cache
 * over to the loader. The loader returns either the deserialized collection or that cache, and
 * Collection then returns that result. Between EnterSaving and LeaveSaving, Collection yields a
 * fresh empty T.
 */
using System.IO;
using System.Xml;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections;
	using System.Threading.Tasks;
	using System.Threading;

	public abstract class LoadableCollectionContainer<TParent, T> : ILoadableCollectionContainer
		where T : class, ILoadableCollection, IList, new()
		where TParent : class, IHierarchicalItem
	{
		private TParent parent;

		public TParent Parent
		{
			get
			{
				return this.parent;
			}
		}

		private readonly object dataCacheLock = new object();
		private T dataCache = new T();
		/// <summary>
		/// The Lazy makes every caller share one load task, so the file is read at most once per
		/// container.
		/// </summary>
		private readonly Lazy<Task<T>> collection;
		private bool hideData;

		protected abstract string OnGetFileName();

		public LoadableCollectionContainer(TParent parent)
		{
			this.parent = parent;
			// FilePath and Parent are read when loading first runs, not at construction, so
			// SetParent or CopyFrom called beforehand change what is loaded. GetDataCache(true)
			// moves the cache to the loader and clears the field.
			this.collection = new Lazy<Task<T>>(() => InternalLoadAsync(this.FilePath, this.Parent, GetDataCache(true), CancellationToken.None));

			this.dataCache = new T();
			// Parenting the cache here lets items added before loading already see their parent.
			this.dataCache.SetParent(parent);
		}

		public void SetParent(TParent parentItem)
		{
			this.parent = parentItem;
		}

		protected Task<T> GetDataAsync()
		{
			return this.collection.Value;
		}

		/// <summary>
		/// The lock keeps Collection reads and the loader's hand-over from interleaving. Passing
		/// true transfers ownership of the cache to the caller.
		/// </summary>
		private T GetDataCache(bool clearCache)
		{
			lock (this.dataCacheLock)
			{
				var result = this.dataCache;
				if (clearCache)
				{
					this.dataCache = null;
				}
				return result;
			}
		}

		/// <summary>
		/// The source's Collection becomes this container's cache, so it only takes effect if this
		/// container has not started loading.
		/// </summary>
		public void CopyFrom(LoadableCollectionContainer<TParent, T> loadableDataCollection)
		{
			lock (this.dataCacheLock)
			{
				this.dataCache = loadableDataCollection.Collection;
			}

			this.parent = loadableDataCollection.parent;
		}

		public void Load(bool loadCollectionsLazy = true)
		{
			// When the file is missing, no load starts, and Collection keeps returning the cache.
			if (!File.Exists(this.FilePath))
			{
				return;
			}

			this.collection.Value.GetAwaiter().GetResult();
			return;
		}

		public Task LoadAsync(CancellationToken cancellation)
		{
			return this.collection.Value;
		}

		/// <summary>
		/// The cache, or a new T if the cache is null, is returned when the file is missing or its
		/// root is not a T. A deserialized T replaces the cache entirely. Either way, the result is
		/// parented.
		/// </summary>
		protected static async Task<T> InternalLoadAsync(string fullFileName, TParent parent, T dataCache, CancellationToken cancellation)
		{
			T loadedCollection = dataCache;
			if (loadedCollection == null)
			{
				loadedCollection = new T();
			}

			loadedCollection.SetParent(parent);

			if (File.Exists(fullFileName))
			{

				using (var fileStream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
				{
					var root = await PowerFailSafeSerializer.DeserializeAsync(fileStream, cancellation).ConfigureAwait(false);

					var collection = root as T;

					if (collection != null)
					{
						collection.SetParent(parent);
						loadedCollection = collection;
					}
				}
			}

			return loadedCollection;
		}

		public void EnterSaving()
		{
			this.hideData = true;
		}

		public void LeaveSaving()
		{
			this.hideData = false;
		}

		public async Task SaveAsync(CancellationToken cancellation, XamlObjectSerializerAsync serializer = null, XmlWriterSettings settings = null)
		{
			serializer = serializer ?? XamlSerializer.CreateAsyncSerializer();

			// Awaiting the load first means saving an unloaded container writes back what the file
			// already held plus the cached items.
			T loadedCollection = await this.collection.Value;

			using (var stream = SafeStreamWriter.Create(this.FilePath))
			{
				await serializer.SerializeAsync(stream, loadedCollection, cancellation).ConfigureAwait(false);
				// End is reached only after serialization succeeds; an exception skips it.
				stream.End();
			}
		}

		public void Save(XamlObjectSerializer serializer = null, XmlWriterSettings settings = null)
		{
			serializer = serializer ?? new XamlObjectSerializer();
			settings = settings ?? new XmlWriterSettings
			{
				Indent = true,
				IndentChars = "\t"
			};

			// Blocks on the shared load task, as Load does.
			var loadedCollection = this.collection.Value.GetAwaiter().GetResult();

			using (var writer = XmlWriter.Create(this.FilePath, settings))
			{
				serializer.Serialize(writer, loadedCollection);
			}
		}

		public string FilePath
		{
			get
			{
				// An empty path makes File.Exists false, so Load, FileExists and the loader all
				// treat the file as absent.
				if (string.IsNullOrEmpty(this.FileName) || this.parent == null)
				{
					return string.Empty;
				}

				return Path.Combine(this.OnGetDirectory(), this.FileName);
			}
		}

		protected virtual string OnGetDirectory()
		{
			return this.parent.GetProjectFile().ContentDirectory;
		}

		public string FileName
		{
			get
			{
				return this.OnGetFileName();
			}
		}

		public T Collection
		{
			get
			{
				// Each read during saving returns a new empty T, so HasEntries is false.
				if (this.hideData)
				{
					return new T();
				}

				if (this.collection.IsValueCreated)
				{
					return this.collection.Value.GetAwaiter().GetResult();
				}

				return this.GetDataCache(false);
			}
		}

		public bool FileExists
		{
			get
			{
				return File.Exists(this.FilePath);
			}
		}

		public bool HasEntries
		{
			get
			{
				return Collection.Count > 0;
			}
		}
	}
}
