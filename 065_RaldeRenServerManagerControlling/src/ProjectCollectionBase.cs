/*
 * Thread-safe keyed collection that wraps raw registration data of type TU in objects of type T,
 * which a supplied factory creates and the collection stores under a string key. Incoming data
 * flows through AddOrUpdate, which either creates a wrapper and raises ElementAdded or updates the
 * existing one and raises ElementChanged; Remove raises ElementRemoved. AddRange and Clear change
 * the contents without raising events. Lookups by name and version build the key with
 * ProjectRegistration.GetKey, so subclasses must produce keys in that same format.
 */
using System.Collections;
using System.Collections.Concurrent;

namespace RaldeRen.ServerManager.Controlling
{
    public abstract class ProjectCollectionBase<T, TU>: IEnumerable<T>
    {
        private readonly ConcurrentDictionary<string, T> dictionary = new ConcurrentDictionary<string, T>();
        private readonly Func<TU, T> createNewDataFunc;
        
        protected abstract string GetKey(T data);
        protected abstract string GetKey(TU data);
        protected abstract bool UpdateData(T data, TU innerData);

        protected ProjectCollectionBase(Func<TU, T> createNewDataFunc)
        {
            this.createNewDataFunc = createNewDataFunc;
        }

        public void AddRange(IEnumerable<TU> dataList)
        {
            foreach (TU? item in dataList)
            {
                // TryAdd keeps the first entry for a duplicate key; the wrapper for the later item
                // is still created and then dropped, and no event is raised.
                this.dictionary.TryAdd(GetKey(item), this.createNewDataFunc.Invoke(item));
            }
        }
        
        internal void Clear()
        {
            this.dictionary.Clear();
        }
        
        public bool Contains(string projectName, string runtimeVersion)
        {
            // For example, "Project1" and "7.2" look up the key "Project1(V7.2)".
            return this.dictionary.ContainsKey(ProjectRegistration.GetKey(projectName, runtimeVersion));
        }

        public bool TryGet(string projectName, string runtimeVersion, out T? projectRegistration)
        {
            return this.dictionary.TryGetValue(ProjectRegistration.GetKey(projectName, runtimeVersion), out projectRegistration);
        }

        public bool TryGet(string projectKey, out T? projectRegistration)
        {
            return this.dictionary.TryGetValue(projectKey, out projectRegistration);
        }

        public event EventHandler<T>? ElementAdded;
        public event EventHandler<T>? ElementRemoved;
        public event EventHandler<T>? ElementChanged;

        internal void AddOrUpdate(TU innerData)
        {
            if (this.createNewDataFunc == null)
            {
                // when createNewDataFunc is not set, only update
                if (this.dictionary.TryGetValue(GetKey(innerData), out T? existingProject) && UpdateData(existingProject, innerData))
                {
                    // Reached only when the key exists and UpdateData returned true; keys not yet
                    // in the dictionary are ignored.
                    this.ElementChanged?.Invoke(this, existingProject);
                }
            }
            else
            {
                var newElement = false;
                T result = this.dictionary.AddOrUpdate(
                    key: GetKey(innerData),
                    addValueFactory: _ =>
                    {
                        T project = this.createNewDataFunc.Invoke(innerData);
                        // The flag tells the code after the call which factory ran, since
                        // AddOrUpdate itself returns only the stored value.
                        newElement = true;
                        return project;
                    },
                    updateValueFactory: (_, existingProject) =>
                    {
                        UpdateData(existingProject, innerData);
                        return existingProject;
                    });

                if (newElement)
                {
                    this.ElementAdded?.Invoke(this, result);
                }
                else
                {
                    // This branch raises ElementChanged whatever UpdateData returned.
                    this.ElementChanged?.Invoke(this, result);
                }
            }
        }

        internal void Remove(string registrationProjectName, string registrationRuntimeVersion)
        {
            if (this.dictionary.TryRemove(ProjectRegistration.GetKey(registrationProjectName, registrationRuntimeVersion), out T? removedProjectRegistration))
            {
                this.ElementRemoved?.Invoke(this, removedProjectRegistration);
            }
        }
        
        public IEnumerator<T> GetEnumerator()
        {
            // Values is a snapshot of the dictionary, so enumeration does not see later adds or
            // removes.
            return this.dictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
