/*
 * Puts a per-client front on a ProviderProject. Reads and queries pass straight through to the
 * project. Data-page writes, node additions and removals, and saves go through only when project
 * info exists and the project file is not read-only. The internal Call methods raise the change
 * events with this communicator as sender. After Dispose the project reference is null, so any
 * later member call that reads it throws a NullReferenceException.
 */
using System;
using System.Collections;
using MelveLor.Development;


namespace MelveLor.PDB
{
  /// <summary>
  /// Deriving from MarshalByRefObject lets callers in another application domain reach this
  /// instance through a proxy instead of a copy.
  /// </summary>
  internal class Communicator : MarshalByRefObject, ICommunicatorInternal
	{
    private ProviderProject _parentProject;

    public event EventHandler DataChanged;
    public event NodeChangedEventHandler NodeAdded;
    public event NodeChangedEventHandler NodeUpdated;
    public event NodeChangedEventHandler NodeDeleted;
    public event LockStateChangedEventHandler LockStateChanged;
    public event EventHandler Disposed;
    public event SystemChangedEventHandler SystemAdded;
    public event SystemChangedEventHandler SystemRemove;
    public event EventHandler DateLastModifiedChanged;


    public ICollection Systems
    {
      get { return _parentProject.Systems; }
    }


    public IProvider Provider
    {
      // Unlike the other properties, the provider comes from the static PDB.Provider.GetObject()
      // and not from the parent project.
      get { return PDB.Provider.GetObject(); }
    }


    public IProjectInfo ProjectInfo
    {
      get { return _parentProject.ProjectInfo; }
    }


    public Communicator(ProviderProject parentProject)
    {
      _parentProject = parentProject;
    }


		/// <summary>
		/// Both language identifiers are cleared and Disposed is raised before the project
		/// reference is dropped, so handlers still see a usable communicator.
		/// </summary>
		public void Dispose()
		{
      this.ClearDevelopmentLCID();
      this.ClearFallbackLCID();

      // Invoking an event that has no subscribers would throw, hence the null check.
      if (Disposed != null)
        Disposed(this, EventArgs.Empty);

      _parentProject = null;
      NodeAdded = null;
      NodeUpdated = null;
      NodeDeleted = null;
      LockStateChanged = null;
      Disposed = null;
      DateLastModifiedChanged = null;
    }


    public bool IsVisibleSystem(SystemTypes systemType)
    {
      return _parentProject.IsVisibleSystem(systemType);
    }


    public RootNode GetSystemRoot(SystemTypes systemType)
    {
      return _parentProject.GetSystemRoot(systemType);
    }


    public void InitializeSystem(SystemTypes systemType)
    {
      _parentProject.InitializeSystem(systemType);
    }


    public IDataPage GetDataPage(SystemTypes systemType, string key, Guid editorGuid)
    {
      // Same as the four-argument overload with EditorTableTypes.Default.
      return _parentProject.GetDataPage(this, systemType, key, EditorTableTypes.Default, editorGuid);
    }


    public IDataPage GetDataPage(SystemTypes systemType, string key, EditorTableTypes editorTableTypes, Guid editorGuid)
    {
      return _parentProject.GetDataPage(this, systemType, key, editorTableTypes, editorGuid);
    }


    public void SetDataPage(IDataPage dp, Guid editorGuid)
    {
      // When writes are not allowed, the page is silently not stored and the caller gets no
      // signal.
      if ((_parentProject.ProviderProjectInfo != null) && (!_parentProject.ProviderProjectInfo.ProjectFileIsReadOnly))
        _parentProject.SetDataPage(this, dp, editorGuid);
    }


    public Node AddNode(SystemTypes systemType, string ParentKey)
    {
      if ((_parentProject.ProviderProjectInfo != null) && (!_parentProject.ProviderProjectInfo.ProjectFileIsReadOnly))
        return _parentProject.AddNode(this, systemType, ParentKey);
      // Null here means the write was blocked, so callers must check the result before using it.
      return null;
    }
    public bool RemoveNode(SystemTypes systemType, string Key)
    {
      // Because && short-circuits, the project's RemoveNode runs only when writable, and false
      // means either "blocked" or the project's own failure.
      return ((_parentProject.ProviderProjectInfo != null) && (!_parentProject.ProviderProjectInfo.ProjectFileIsReadOnly) && _parentProject.RemoveNode(this,systemType, Key));
    }


    public void Save()
    {
      if ((_parentProject.ProviderProjectInfo != null) && (!_parentProject.ProviderProjectInfo.ProjectFileIsReadOnly))
      {
        // The flag is read before saving so that DateLastModifiedChanged fires only if there were
        // changes at the moment of the call. A save with nothing changed raises no event.
        bool hasChanged = _parentProject.HasChanged;

        _parentProject.Save();

        if (hasChanged)
        {
          DateLastModifiedChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }
    

    internal void CallDataChanged(DataChangedEventArgs e)
    {
      if (DataChanged != null)
        DataChanged(this, e);
    }


    internal void CallNodeAdded(NodeEventArgs e)
    {
      if (NodeAdded != null)
        NodeAdded(this, e);
    }


    internal void CallNodeUpdated(NodeEventArgs e)
    {
      if (NodeUpdated != null)
        NodeUpdated(this, e);
    }


    internal void CallNodeDeleted(NodeEventArgs e)
    {
      if (NodeDeleted != null)
        NodeDeleted(this, e);
    }


    internal void CallLockStateChanged(string editorKey, bool canWrite)
    {
      // The arguments are built even when nobody is subscribed.
      LockStateChangedEventArgs e = new LockStateChangedEventArgs(editorKey, canWrite);

      if (LockStateChanged != null)
        LockStateChanged(this, e);
    }


    internal void CallSystemAdded(SystemChangedEventArgs e)
    {
      if (SystemAdded != null)
        SystemAdded(this, e);
    }


    internal void CallSystemRemove(SystemChangedEventArgs e)
    {
      if (SystemRemove != null)
        SystemRemove(this, e);
    }
	}
}
