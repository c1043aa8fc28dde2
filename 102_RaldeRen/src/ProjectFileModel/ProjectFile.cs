/*
 * Models a project file: its includes, a keyed collection of systems, names and directories
 * derived from its path, merging with another project, and saving through its factory. Systems are
 * keyed by the simple name of the requested type, so GetSystem<ProjectSystem> looks up
 * "ProjectSystem". Serialization always writes the main file first. When the ProjectSystem's
 * global config enables explicit language storage, each registered loadable collection is then
 * saved to its own file inside a saving bracket; otherwise those collections' existing files are
 * deleted. Trace output goes to a callback installed by the caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Xaml;
using System.Linq;
using System.Threading;
using RaldeRen.Runtime.PowerFail;
using System.Collections.ObjectModel;

namespace RaldeRen.ProjectFileModel
{
    public class ProjectFile : IMergable
    {
        private System.Collections.ObjectModel.Collection<Include> includes;
        private SystemCollection systems;
        /// <summary>
        /// Volatile so that other threads observe changes made while entering or leaving the saving
        /// state.
        /// </summary>
        private volatile bool saving;
        public static Version Version
        {
            get { return DBVersion.Version; }
        }

        public System.Collections.ObjectModel.Collection<Include> Includes
        {
            get
            {
                // Allocated on first access. HasIncludes reads the field directly so that querying
                // it never allocates.
                if (this.includes == null)
                {
                    this.includes = new Collection<Include>();
                }
                return this.includes;
            }
        }

        public bool HasIncludes
        {
            get
            {
                return this.includes != null && this.includes.Count > 0;
            }
        }

        public SystemCollection Systems
        {
            get { return this.systems ?? (this.systems = new SystemCollection(this)); }
        }

        /// <summary>
        /// Filled by RegisterLoadableCollection. The synchronous save and load paths visit the
        /// containers in registration order.
        /// </summary>
        private Collection<ILoadableCollectionContainer> LoadableCollections { get; } = new Collection<ILoadableCollectionContainer>();

        /// <summary>
        /// Static, so one dictionary is shared by every ProjectFile instance in the process.
        /// </summary>
        public static Dictionary<String, Object> Settings { get; } = new Dictionary<String, Object>();

        public ProjectFile()
        {
        }

        public ProjectFile(ProjectFileFactory factory, string filePath)
        {
            this.Factory = factory;
            this.FilePath = filePath;
        }
        
        /// <summary>
        /// Marked to be ignored by attribute-driven merging, as is Factory below.
        /// </summary>
        [MergeProperty(Ignore = true)]
        public string FilePath { get; internal set; }

        [MergeProperty(Ignore = true)]
        public ProjectFileFactory Factory { get; internal set; }

        public string Name
        {
            get
            {
                // For example, "dir/Plant.VW7" gives "Plant"; a null or empty path gives an empty
                // name.
                return !string.IsNullOrEmpty(this.FilePath) ? Path.GetFileNameWithoutExtension(this.FilePath) : string.Empty;
            }
        }
        public string Directory
        {
            get
            {
                if (!string.IsNullOrEmpty(this.FilePath))
                {
                    FileInfo fileInfo = new FileInfo(this.FilePath);
                    return fileInfo.DirectoryName;
                }
                return string.Empty;
            }
        }

        public string ContentDirectory
        {
            get
            {
                // With an empty Directory, Combine returns the relative path "Content", which
                // resolves against the process working directory.
                string contentDirectory = System.IO.Path.Combine(this.Directory, "Content");
                if (!System.IO.Directory.Exists(contentDirectory))
                {
                    // Creation failures are swallowed. The existence check below decides the
                    // result and falls back to the project directory.
                    try
                    {
                        System.IO.Directory.CreateDirectory(contentDirectory);
                    }
                    catch { }
                }
                return System.IO.Directory.Exists(contentDirectory) ? contentDirectory : this.Directory;
            }
        }


        public T GetSystemOrDefault<T>() where T : SystemBase
        {
            // The as cast yields null when the stored system is not a T.
            return this.Systems.GetValueOrDefault(typeof(T).Name) as T;
        }

        public bool TryGetSystem<T>(out T system) where T : SystemBase
        {
            SystemBase systemBase;
            if (this.Systems.TryGetValue(typeof(T).Name, out systemBase))
            {
                // Direct cast: a system stored under T's name but of another type throws
                // InvalidCastException instead of returning false.
                system = (T)systemBase;
                return true;
            }
            system = null;
            return false;
        }

        public T GetSystem<T>() where T : SystemBase
        {
            // A stored system of another type yields null through the as cast.
            return this.Systems[typeof(T).Name] as T;
        }

        public void Save()
        {
            // Does nothing when no factory is set, as after the parameterless constructor.
            this.Factory?.SaveProjectFile(this.FilePath, this);
        }

        public object Merge(object rhObject, MergeStrategy strategy)
        {
            ProjectFile projectFileRightHand = rhObject as ProjectFile;
            // A right-hand object that is not a ProjectFile leaves this file unchanged, and this
            // file is still returned.
            if (projectFileRightHand != null)
            {
                foreach (SystemBase rightHand in projectFileRightHand.Systems)
                {
                    string key = rightHand.GetName();
                    // Systems present on both sides merge by the given strategy. Systems found
                    // only on the right are added to this collection.
                    if (this.Systems.Contains(key))
                    {
                        this.Systems[key].Merge<SystemBase>(rightHand, strategy);
                    }
                    else
                    {
                        this.Systems.Add(rightHand);
                    }
                }
            }
            return this;
        }

        public void RegisterLoadableCollection(ILoadableCollectionContainer loadableCollectionContainer)
        {
            this.LoadableCollections.Add(loadableCollectionContainer);
        }

        /// <summary>
        /// Runs the stored action on Dispose. This pairs SavingLoadableCollections with a using
        /// block, so the saving state is left even when serialization throws.
        /// </summary>
        private class FinalizerAction : IDisposable
        {
            private readonly Action finalizerAction;

            internal FinalizerAction(Action finalizerAction)
            {
                this.finalizerAction = finalizerAction;
            }

            public void Dispose()
            {
                this.finalizerAction?.Invoke();
            }
        }

        public bool IsStoreLanguagesExplicitEnabled
        {
            get
            {
                var projectFileSystem = this.GetSystemOrDefault<ProjectSystem>();
                // Comparing with true turns a missing system, a missing global config or a null
                // flag into false.
                return projectFileSystem?.GlobalConfig?.StoreLanguagesExplicit == true;
            }
        }

        internal void Serialize(XamlObjectSerializer serializer, XmlWriterSettings settings)
        {
            // Explicit storage off: everything is written into the main file, and any
            // per-collection files are deleted so none remain beside it.
            if (IsStoreLanguagesExplicitEnabled == false)
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(this.FilePath, settings))
                {
                    serializer.Serialize(xmlWriter, this);
                }

                foreach (var filePath in this.LoadableCollections.Select(lc => lc.FilePath).Where(File.Exists))
                {
                    File.Delete(filePath);
                }
            }
            else
            {
                // Collections enter the saving state before the main file is written and leave it
                // when the using block ends, also on exception.
                using (this.SavingLoadableCollections())
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(this.FilePath, settings))
                    {
                        serializer.Serialize(xmlWriter, this);
                    }

                    // Collections are saved one after another, after the main file.
                    foreach (var lc in this.LoadableCollections)
                    {
                        lc.Save(serializer, settings);
                    }
                }
            }
        }

        internal async Task SerializeAsync(XamlObjectSerializerAsync serializer, CancellationToken cancellation)
        {
            if (IsStoreLanguagesExplicitEnabled == false)
            {
                using (SafeStreamWriter stream = SafeStreamWriter.Create(this.FilePath))
                {
                    await serializer.SerializeAsync(stream, this, cancellation).ConfigureAwait(false);
                    // End runs only after serialization completes; an exception or cancellation
                    // skips it before the stream is disposed.
                    stream.End();
                }

                foreach (string filePath in this.LoadableCollections.Select(lc => lc.FilePath).Where(File.Exists))
                {
                    File.Delete(filePath);
                }
            }
            else
            {
                using (this.SavingLoadableCollections())
                {
                    using (SafeStreamWriter stream = SafeStreamWriter.Create(this.FilePath))
                    {
                        await serializer.SerializeAsync(stream, this, cancellation).ConfigureAwait(false);
                        stream.End();
                    }

                    // Collections save concurrently. The saving state is left only after every
                    // task has finished, and the first failure is rethrown after all complete.
                    await Task.WhenAll(this.LoadableCollections.Select(lc => lc.SaveAsync(cancellation, serializer, null))).ConfigureAwait(false);
                }
            }
        }

        private IDisposable SavingLoadableCollections()
        {
            // Sets the flag and marks every registered collection, then returns a disposable that
            // undoes both.
            this.saving = true;
            foreach (var lc in this.LoadableCollections)
            {
                lc.EnterSaving();
            }
            return new FinalizerAction(this.LeaveSavingLoadableCollections);
        }

        private void LeaveSavingLoadableCollections()
        {
            this.saving = false;
            foreach (var lc in this.LoadableCollections)
            {
                lc.LeaveSaving();
            }
        }

        public void LoadExplicitContent(XamlObjectDeserializer deserializer)
        {
            foreach (var lc in this.LoadableCollections)
            {
                // Each collection loads in turn, lazily when the deserializer has lazy collection
                // initialization enabled.
                lc.Load(deserializer.LazyCollectionInitializationEnabled);
            }
        }

        public async Task LoadExplicitContentAsync(CancellationToken cancellation)
        {
            // Loads all collections concurrently and completes when every load has finished.
            await Task.WhenAll(this.LoadableCollections.Select(lc => lc.LoadAsync(cancellation)));
        }

        private Action<DebugTraceLevel, string> traceAction;

        public void SetupTrace(Action<DebugTraceLevel, string> trace)
        {
            // Replaces any earlier callback; passing null turns tracing off.
            this.traceAction = trace;
        }

        public void TraceThis(DebugTraceLevel level, string text)
        {
            this.traceAction?.Invoke(level, text);
        }

        public void TraceException(DebugTraceLevel level, IHierarchicalItem item, Exception ex, [CallerMemberName] string method = null)
        {
            // The message names the calling member through CallerMemberName, along with the item's
            // name and hierarchical key. The null-conditional call skips building the message, and
            // touching item, when no callback is set.
            this.traceAction?.Invoke(level, $"{method} of element {item.GetName()} failed: {ex}. Path: {item.GetHierarchicalItemKey()}");
        }
    }
}
