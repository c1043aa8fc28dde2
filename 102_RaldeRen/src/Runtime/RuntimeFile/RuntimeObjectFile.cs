using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.RuntimeFile
{
    using System.Threading;

    /// <summary>
    /// this class provides methods for manipulating the central runtime file
    /// </summary>
    public class RuntimeObjectFile : IRuntimeObjectFile, IPowerFailureCallback
    {

        #region Global File

        /// <summary>
        /// Instance of the global file
        /// </summary>
        public static RuntimeObjectFile GlobalRuntimeObjectFile { get; private set; }

        /// <summary>
        /// Tests wheter there is a global file
        /// </summary>
        public static bool HasGlobalFile
        {
            // Only one instance can be global at a time; see RegisterAsGlobal.
            get { return GlobalRuntimeObjectFile != null; }
        }

        /// <summary>
        /// Assigns the given runtime file as the global runtime file
        /// </summary>
        public static void RegisterAsGlobal(RuntimeObjectFile runtimeObjectFile)
        {
            // Passing null always succeeds and clears the registration, so a new file can only be
            // registered after the old one has been removed.
            if (GlobalRuntimeObjectFile != null && runtimeObjectFile != null)
                throw new NotSupportedException("Duplicate calls to RegisterAsGlobal are not supported! Call RegisterAsGlobal with <null> first, to remove the global registration.");

            GlobalRuntimeObjectFile = runtimeObjectFile;
        }

        #endregion

        #region Private inner classes

        /// <summary>
        /// Class to save all necessary Information about the Changes for the Runtime File
        /// <remarks>This is a Reference Type</remarks>
        /// </summary>
        private class RuntimeStorableObject
        {
            /// <summary>
            /// State of the element to save in the run time file.
            /// </summary>
            public RuntimeStorableObjectState State { get; set; }

            /// <summary>
            /// Parent of the Object, needed to get an object in a mergeable structure
            /// </summary>
            public object Parent { get; set; }

            /// <summary>
            /// Value to safe, which is changed compared tho the its initial value in
            /// the project file.
            /// </summary>
            public object Value { get; set; }

            /// <summary>
            /// Name of the databinding attribute for the current element.
            /// </summary>
            public string ParameterName { get; set; }
        }
        #endregion

        #region Variables

        /// <summary>
        /// Concurrent Dictionary
        /// </summary>
        private ConcurrentDictionary<string, RuntimeStorableObject> runtimeObjectList = new ConcurrentDictionary<string, RuntimeStorableObject>();

        /// <summary>
        /// Guards file writes against power failure and shutdown; SaveAsync runs inside it, and the
        /// power-fail callbacks move it into or out of the safe state.
        /// </summary>
        private PendingFileOperation fileOperation = new PendingFileOperation();
        
        #endregion
     
        #region Constructor / Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filePath">File path of the run time file.</param>
        public RuntimeObjectFile(string filePath)
        {
            Guard.ThrowIfStringIsNullOrWhitspace(nameof(filePath), filePath);
            FilePath = filePath;            
        }

        #endregion


        #region Public Properties, Methods



        /// <summary>
        /// File path of the run time file.
        /// </summary>
        public string FilePath { get; private set; }


        /// <summary>
        /// Tests if the given element has the state RuntimeStorableObjectState.Added.
        /// </summary>
        /// <typeparam name="TValue">Type of value to test <see cref="IHierarchicalItem"/> whether the given
        /// element is registered, as such that it will be written to the runtime
        /// file when the method <see cref="Save"/> is called. </typeparam>
        /// <param name="value">Value to test.</param>
        /// <returns>True, if the given element is registered to be added to the 
        /// run time file, otherwise false.</returns>
        public bool IsAdded<TValue>(TValue value) where TValue : IHierarchicalItem
        {
            return GetObjectState(value) == RuntimeStorableObjectState.Added;
        }


        /// <summary>
        /// Returns the type of the run time storable object type.
        /// </summary>
        /// <typeparam name="TValue">Type of element class <see cref="IHierarchicalItem"/> which must be
        /// of type <see cref="IValueContainer"/>.</typeparam>
        /// <param name="value">Element, of which the <see cref="RuntimeStorableObjectState"/>
        /// should be returned.</param>
        /// <returns>The <see cref="RuntimeStorableObjectState"/> of the element.</returns>
        public RuntimeStorableObjectState GetObjectState<TValue>(TValue value) where TValue : IHierarchicalItem
        {
            // Every entry is keyed by the hierarchical item key. Property changes use the key
            // followed by "." and the property name, e.g. "A.B" plus "Text" gives "A.B.Text".
            var key = value.GetHierarchicalItemKey();
            return GetState(key);
        }


        /// <summary>
        /// Returns the state of the object with the given <see cref="string"/> key.
        /// If the object is not stored in the runtime file, it returns 
        /// <see cref="RuntimeStorableObjectState.Unchanged"/>
        /// </summary>
        /// <param name="key">Key to get the state</param>
        /// <returns>State of the object with the key</returns>
        public RuntimeStorableObjectState GetState(string key)
        {
            // A key that is not in the list reports Unchanged; this is not an error.
            if (runtimeObjectList.ContainsKey(key))
            {
                return runtimeObjectList[key].State;
            }

            return RuntimeStorableObjectState.Unchanged;
        }

        #endregion


        #region Interface and helper methods

        /// <summary>
        /// Adds the given value to the list of an the runtime file.
        /// </summary>
        /// <typeparam name="TValue">Type of element class <see cref="IHierarchicalItem"/> which must be
        /// of type <see cref="IHierarchicalItem"/>.</typeparam>
        /// <param name="value">Element, which is added to the runtimeFile.</param>
        public void Add<TValue>(TValue value) where TValue : IHierarchicalItem
        {
            var parent = value.Parent as IHierarchicalItem;
            var key = value.GetHierarchicalItemKey();

            // Marking an item as Added replaces any earlier state for the same key, including
            // Removed.
            runtimeObjectList.AddOrUpdate(key,
                k => new RuntimeStorableObject { State = RuntimeStorableObjectState.Added, Parent = parent, Value = value },
                (k, rso) =>
                {
                    rso.State = RuntimeStorableObjectState.Added;
                    rso.Parent = parent;
                    rso.Value = value;
                    return rso;
                });
        }  

        /// <summary>
        /// Sets the <see cref="RuntimeStorableObjectState"/> of the element to removed in the 
        /// <see cref="runtimeObjectList"/>, unless no element is given with the given key.
        /// </summary>
        /// <typeparam name="TValue">Type of element class <see cref="IHierarchicalItem"/> which must be
        /// of type <see cref="IValueContainer"/>.</typeparam>
        /// <param name="value">Element, which should be marked as removed.</param>
        public void Remove<TValue>(TValue value) where TValue : IHierarchicalItem
        {
            var parent = value.Parent;
            var key = value.GetHierarchicalItemKey();

            if (runtimeObjectList.TryGetValue(key, out var rso))
            {
                // An item added at runtime and then removed simply disappears, because the project
                // file never contained it.
                if (rso.State == RuntimeStorableObjectState.Added)
                {
                    runtimeObjectList.TryRemove(key, out rso);
                    return;
                }
            }

            // Prefix match on the key drops the item's own entry and all of its property changes.
            // Sibling keys that merely start with the same text, such as "A.B" and "A.BC", are not
            // matched.
            var propertyKeyList = runtimeObjectList.Keys.Where(k => k == key || k.StartsWith(key + ".")).ToArray();

            if (propertyKeyList.Length > 0)
            {
                // Remove all sub properties
                foreach (var propertyKey in propertyKeyList)
                {
                    runtimeObjectList.TryRemove(propertyKey, out var r);
                }
            }

            // A Removed entry stores a lightweight embedded clone of the path to the item, so the
            // save can rebuild it without the live project tree. If no clone can be made, nothing
            // is recorded.
            var clone = value.CreateHierarchicalEmbeddedClone(out var clonedItem);

            if (clone != null)
            {
                runtimeObjectList.TryAdd(key, new RuntimeStorableObject { State = RuntimeStorableObjectState.Removed, Parent = clone, Value = clonedItem });
            }
        }

        /// <summary>
        /// Changes the  <see cref="RuntimeStorableObjectState"/> of the element in the 
        /// <see cref="runtimeObjectList"/>.
        /// </summary>
        /// <typeparam name="TObject">Type of the element, which value should be changed.
        /// of type <see cref="IHierarchicalItem"/> which must be
        /// of type <see cref="IValueContainer"/>.</typeparam>
        /// <typeparam name="TValue">Type of the element, which value should be changed.</typeparam>
        /// <param name="obj">Element which parameter should be changed.</param>                    
        /// <param name="parameterName">Parameter which should be changed.</param>
        /// <param name="value">Value which to change to.</param>
        public void Change<TObject, TValue>(TObject obj, string parameterName, TValue value) where TObject : IHierarchicalItem
        {
            RuntimeStorableObject rso = null;
            var key = obj.GetHierarchicalItemKey();
            var keyParameter = key + "." + parameterName;

            // A change to an item that was added or removed as a whole is not tracked per
            // property; the whole item is saved. If the item is only modified, just its state is
            // updated and the value is not stored here.
            if (runtimeObjectList.ContainsKey(key))
            {
                rso = runtimeObjectList[key];

                // Added and Removed take precedence over Modified and are never downgraded.
                if (rso.State != RuntimeStorableObjectState.Added &&
                    rso.State != RuntimeStorableObjectState.Removed)
                {                    
                    rso.State = RuntimeStorableObjectState.Modified;
                }
                return;
            }

            if (runtimeObjectList.ContainsKey(keyParameter))
            {
                rso = runtimeObjectList[keyParameter];

                if (rso.State != RuntimeStorableObjectState.Added &&
                    rso.State != RuntimeStorableObjectState.Removed)
                {
                    rso.State = RuntimeStorableObjectState.Modified;
                }

                rso.Value = value;
                return;
            }

            rso = 
            new RuntimeStorableObject
            {
                State = RuntimeStorableObjectState.Modified, 
                Parent = obj, 
                Value = value, 
                ParameterName = parameterName
            };

            // AddOrUpdate covers another thread inserting the same property key between the check
            // above and this call.
            runtimeObjectList.AddOrUpdate(keyParameter, rso,
                (s, o) =>
                {
                    if (o.State != RuntimeStorableObjectState.Added && o.State != RuntimeStorableObjectState.Removed)
                    {
                        o.State = RuntimeStorableObjectState.Modified;
                    }
                    o.Value = value;
                    return o;
                });
        }



        #endregion

        #region Save

        /// <summary>
        /// Saves the <see cref="RuntimeObjectFile" /> file.
        /// </summary>
        public void Save()
        {
            // Blocks on the async save; calling this on a thread with a single-threaded
            // synchronization context risks deadlock.
            SaveAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Saves the <see cref="RuntimeObjectFile" /> file.
        /// </summary>
        public async Task SaveAsync()
        {
            // An empty list has nothing to keep: a runtime file from an earlier save is deleted, so
            // changes that were all reverted are not replayed on the next start. The delete is a
            // file operation like the write below, so it is refused in the power-fail safe state.
            if (runtimeObjectList == null || runtimeObjectList.Count == 0)
            {
                using (fileOperation.Enter())
                {
                    if (File.Exists(FilePath)) File.Delete(FilePath);
                }
                return;
            }

            using (fileOperation.Enter())
            {
                ProjectFile mergedUpdateProject = null;
                var newCustomAttributeDictionary = new CustomAttributeDictionary();
                object changedElement = null;


                // Forech RuntimeObjectState --> build entire file and mark parts of the project, which shall be saved in the projectCopy(lightweight!) automatically marked for embedded serialization
                foreach (var runtimeStorableObject in runtimeObjectList.Values)
                {
                    // Aborts the save as soon as a power failure or shutdown has put the operation
                    // into the safe state.
                    fileOperation.ThrowExceptionOnSafeState();
                    
                    if (runtimeStorableObject != null)
                    {
                        switch (runtimeStorableObject.State)
                        {
                            case RuntimeStorableObjectState.Detached:
                            case RuntimeStorableObjectState.Unchanged: //do nothing
                                break;

                            case RuntimeStorableObjectState.Added:

                                if (runtimeStorableObject.Value is IHierarchicalItem obj)
                                {
                                    // we have to look if we can add a ProjectFile containing only this object in the tree structure (i.e. also ParentProjectFile, ParentTreeview)
                                    // or if we have to merge it into another object

                                    var objectKey = obj.GetHierarchicalItemKey();
                                    // changedElement is shared across loop iterations. A case that
                                    // sets nothing leaves the previous item's value, and the state
                                    // written below then applies to it.
                                    var clone = obj.CreateHierarchicalEmbeddedClone(out changedElement);

                                    if (clone != null)
                                    {
                                        if (mergedUpdateProject == null)
                                        {
                                            mergedUpdateProject = clone;
                                        }
                                        else
                                        {
                                            // The merge keeps what is already in the combined
                                            // project, except that the node at this object's key
                                            // is taken from the newly added clone.
                                            changedElement = mergedUpdateProject.GetHierarchicalItem(objectKey);
                                            
                                            var preferedElement = changedElement;
                                            mergedUpdateProject.Merge(clone,
                                                    lhObject =>
                                                        lhObject == preferedElement
                                                            ? MergeStrategy.PreferRight
                                                            : MergeStrategy.LeaveLeft);

                                            if (changedElement == null)
                                                changedElement = mergedUpdateProject.GetHierarchicalItem(objectKey);
                                        }
                                    }
                                }
                                break;

                            case RuntimeStorableObjectState.Removed:

                                // changedElement is set before the parent check, so the Removed
                                // state is recorded even when the stored parent is not a
                                // ProjectFile.
                                changedElement = runtimeStorableObject.Value;

                                if (runtimeStorableObject.Parent is ProjectFile clonedParentProject)
                                {
                                    if (mergedUpdateProject == null)
                                    {
                                        mergedUpdateProject = clonedParentProject;
                                    }
                                    else
                                    {
                                        mergedUpdateProject.Merge(clonedParentProject,
                                            lhObject =>
                                                lhObject == runtimeStorableObject
                                                    ? MergeStrategy.ForceRight
                                                    : MergeStrategy.LeaveLeft);
                                    }
                                }
                                break;

                            case RuntimeStorableObjectState.Modified:

                                if (runtimeStorableObject.Parent is IHierarchicalItem parent)
                                {
                                    var objectKey = parent.GetHierarchicalItemKey();
                                    var clone = parent.CreateHierarchicalEmbeddedClone(out changedElement);

                                    if (clone != null)
                                    {
                                        if (mergedUpdateProject == null)
                                        {
                                            mergedUpdateProject = clone;
                                        }
                                        else
                                        {
                                            mergedUpdateProject.Merge(clone,
                                                    lhObject =>
                                                        lhObject == runtimeStorableObject
                                                            ? MergeStrategy.ForceRight
                                                            : MergeStrategy.LeaveLeft);

                                            changedElement = mergedUpdateProject.GetHierarchicalItem(objectKey);
                                        }

                                        // Only the single changed parameter is written as a custom
                                        // attribute on the element in the combined project.
                                        newCustomAttributeDictionary.AddPropertyValue(
                                            changedElement,
                                            runtimeStorableObject.ParameterName,
                                            runtimeStorableObject.Value);
                                    }
                                }
                                break;

                            default:
                                // Any new state value must be handled above, or saving throws.
                                throw new NotSupportedException($@"RuntimeStorableObjectState ""{runtimeStorableObject.State}"" isn't supported");
                        }
                    }

                    if (changedElement != null && runtimeStorableObject != null)
                    {
                        // Save RuntimeObjectChanges info:
                        newCustomAttributeDictionary.SetRuntimeStorableObjectState(changedElement, runtimeStorableObject.State);
                    }
                }

                // Save enivorenmentfile
                using (var stream = SafeStreamWriter.Create(FilePath))
                {
                    // The whole runtime file is rewritten on every save. Passing the power-fail
                    // token lets a power event cancel the write, and End marks the file complete.
                    await newCustomAttributeDictionary.SaveAsync(stream, mergedUpdateProject, fileOperation.PowerfailToken).ConfigureAwait(false);
                    stream.End();
                }
            }
        }

        /// <summary>
        /// Replays a loaded runtime file onto the live project and rebuilds the in-memory list, so
        /// that the next save keeps writing the same changes.
        /// </summary>
        public void Initialize(ICustomAttributeDictionary newCustomAttributeDictionary,
            ProjectFile runtimeChanges, ProjectFile projectFile)
        {
            foreach (var propertiesInfo in newCustomAttributeDictionary)
            {
                if (propertiesInfo.HierarchicalItem != null)
                {
                    var objectKey = propertiesInfo.HierarchicalItem.GetHierarchicalItemKey();

                    switch (propertiesInfo.State)
                    {
                        case RuntimeStorableObjectState.Detached:
                        case RuntimeStorableObjectState.Unchanged:
                            break;

                        // object was added in runtime!
                        case RuntimeStorableObjectState.Added:

                            var parent = propertiesInfo.HierarchicalItem.Parent as IHierarchicalItem;
                            // An Added item whose parent no longer exists in the project is
                            // skipped, and it is not carried into later saves.
                            var projectFileParent = projectFile.GetHierarchicalItem(parent.GetHierarchicalItemKey());

                            if (projectFileParent == null)
                            {
                                // the object is added under an object which is already deleted in the project!?
                                // We refuse this changed property by not initializing this change 
                                continue;
                            }

                            var projectFileCollection = projectFileParent.GetPropertyByName<IList>(propertiesInfo.HierarchicalItem.PropertyName);

                            // When the target property is not a list, the added item is assigned
                            // directly as the property value.
                            if (projectFileCollection == null)
                            {
                                projectFileParent.SetPropertyByName(propertiesInfo.HierarchicalItem.PropertyName, propertiesInfo.HierarchicalItem);
                            }
                            else
                            {
                                try
                                {
                                    projectFileCollection.Add(propertiesInfo.HierarchicalItem);
                                }
                                catch (InvalidOperationException)
                                {
                                    // If Add throws InvalidOperationException on a hierarchical
                                    // collection, an element with the same name is removed first,
                                    // so the runtime item replaces it.
                                    if (projectFileCollection is IHierarchicalCollection hc)
                                    {
                                        hc.RemoveNamedElement(propertiesInfo.HierarchicalItem.GetName());
                                        projectFileCollection.Add(propertiesInfo.HierarchicalItem);
                                    }
                                }
                            }

                            runtimeObjectList.TryAdd(objectKey,
                                new RuntimeStorableObject
                                {
                                    State = RuntimeStorableObjectState.Added,
                                    Parent = projectFileParent,
                                    Value = propertiesInfo.HierarchicalItem
                                });
                            break;


                        // object was removed in runtime!
                        case RuntimeStorableObjectState.Removed:

                            var projectFileRemoveItem = projectFile.GetHierarchicalItem(objectKey);
                            if (projectFileRemoveItem == null)
                                continue;
                            var projectFileParentItem = (IHierarchicalItem)projectFileRemoveItem.Parent;
                            var collection = projectFileRemoveItem.Parent as IHierarchicalCollection ??
                                projectFileParentItem.GetPropertyByName<IHierarchicalCollection>(projectFileRemoveItem.PropertyName);

                            if (collection == null)
                            {
                                projectFileParentItem.SetPropertyByName(projectFileRemoveItem.PropertyName, null);
                            }
                            else
                            {
                                // The item is removed by name from the project collection, then
                                // recorded as Removed so the next save writes the removal again.
                                collection.RemoveNamedElement(projectFileRemoveItem.GetName());
                            }

                            var clone = propertiesInfo.HierarchicalItem.CreateHierarchicalEmbeddedClone(out var removedItem);

                            if (clone == null)
                                continue;

                            runtimeObjectList.TryAdd(objectKey,
                                    new RuntimeStorableObject
                                        {
                                            State = RuntimeStorableObjectState.Removed,
                                            Parent = clone,
                                            Value = removedItem
                                        });
                            break;


                        case RuntimeStorableObjectState.Modified:

                            var projectFileModifiedItem = projectFile.GetHierarchicalItem(objectKey);
                            if (projectFileModifiedItem == null)
                                continue;

                            RehabilitateModifiedProperties(projectFileModifiedItem,
                                propertiesInfo, objectKey);

                            break;
                    }
                }
            }
        }

        private void RehabilitateModifiedProperties(IHierarchicalItem projectFileItem,
            IChangedPropertiesInfo propertiesInfo, string objectKey)
        {
            foreach (var propertyAttribute in propertiesInfo.ChangedProperties)
            {
                // Name is skipped because it forms part of the hierarchical key used to find the
                // item.
                if (propertyAttribute.Name == "Name")
                    continue; // name cannot change!

                // A writable property gets the stored value assigned directly. A read-only
                // property holds a complex object, which instead takes the stored data merged into
                // it with the stored side always winning.
                if (propertyAttribute.PropertyInfo.CanWrite)
                {
                    // property is writable -> set new value
                    propertyAttribute.PropertyInfo.SetValue(projectFileItem, propertyAttribute.Value);
                }
                else
                {
                    // property is readonly -> construct complex objects and copy the property data

                    var obj = propertyAttribute.PropertyInfo.GetValue(projectFileItem);
                    obj.Merge(propertyAttribute.Value, MergeStrategy.ForceRight);
                }

                // Uses the same key format as Change, so a later Change to this property updates
                // this entry.
                var pkey = objectKey + "." + propertyAttribute.Name;
                runtimeObjectList.TryAdd(pkey,
                    new RuntimeStorableObject
                        {
                            State = RuntimeStorableObjectState.Modified,
                            Parent = projectFileItem,
                            ParameterName = propertyAttribute.Name,
                            Value = propertyAttribute.Value
                        });
            }
        }
        #endregion

        #region IPowerFailureCallback
        public string ModuleName => @"Runtime Object File";

        /// <summary>
        /// Called if the power failure situation <see cref="StoreCachedDataCause.PowerFail"/> or <see cref="StoreCachedDataCause.PowerDown"/>
        /// occurred and a modified file, marked as cache-critical should enter a safe state.
        /// This method must not fail and should only use primitive system functions. Locks and manual reset events should not 
        /// used at this point. (i.e. <see cref="System.Threading.Monitor"/>, <see cref="System.Threading.Mutex"/> or 
        /// <see cref="System.Threading.ManualResetEventSlim"/> should not be used)
        /// </summary>
        public async Task OnStoreCachedDataAsync(StoreCachedDataCause cause)
        {
            // Enters the safe state so that a save in progress stops at its next check or through
            // the power-fail token.
            await fileOperation.EnterSafeStateAsync(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Called when the imminent power loss is detected. The module should prepare for a power failure.
        /// The module should not allocate new resource or start new pending operations!
        /// </summary>
        public async Task OnQuickPowerDownAsync()
        {
            await fileOperation.EnterSafeStateAsync(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Called if a power failure callback registered by <see cref="PowerFailManager.RegisterCallbackChecked(IPowerFailureCallback)"/>
        /// must leave the safe state and resume normal operation.
        /// </summary>
        public async Task OnLeaveSafeStateAsync()
        {
            // Leaves the safe state so saves can run again.
            fileOperation.Leave();
        }

        /// <summary>
        /// Called by <see cref="IApplicationLifetime.ApplicationEnvironment"/>
        /// when the whole process should be terminated. This method is called when the SIGNAL_REBOOT_REQUEST/SIGNAL_DEMOSTOP or for <see cref="Environment.Exit"/> is called.
        /// This method should prepare the module for the imminent shutdown. For example set the <paramref name="cancellationToken"/> by
        /// calling <see cref="CancellationTokenSource.Cancel()"/> to interrupt pending network operations. 
        /// In addition the instance should stop all operations that might generate a <see cref="PowerLossException"/>. Other synchronous
        /// file operations are not important at this time since the process should finish as soon as possible and
        /// the next startup procedure will handle this.
        /// </summary>
        public async Task OnShutdownRequest(ShutDownRequestCause cause)
        {
            await fileOperation.EnterSafeStateAsync(false).ConfigureAwait(false);
        }
    }
    #endregion
}
