/*
 * Declares the project communicator: per-system node trees, data pages read and written by key,
 * adding and removing nodes, saving, and change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MelveLor.PDB
{
    public interface ICommunicator : IDisposable
    {
        IProvider Provider { get; }

        ICollection Systems { get; }

        IProjectInfo ProjectInfo { get; }

        RootNode GetSystemRoot(SystemTypes systemType);

        bool IsVisibleSystem(SystemTypes systemType);

        /// <summary>
        /// The LCID extensions call this before GetSystemRoot for the same system.
        /// </summary>
        void InitializeSystem(SystemTypes systemType);

        IDataPage GetDataPage(SystemTypes systemType, string key, Guid editorGuid);

        /// <summary>
        /// The EditorTableTypes overload selects which table of the node the page exposes; the LCID
        /// list reads the Groups variant.
        /// </summary>
        IDataPage GetDataPage(SystemTypes systemType, string key, EditorTableTypes editorTableTypes, Guid editorGuid);

        /// <summary>
        /// Writes an edited page back; the LCID extensions call it after changing a Parameter row.
        /// </summary>
        void SetDataPage(IDataPage dp, Guid editorGuid);

        Node AddNode(SystemTypes systemType, string parentKey);

        bool RemoveNode(SystemTypes systemType, string key);

        void Save();

        event EventHandler DataChanged;

        #region Events
        event NodeChangedEventHandler NodeAdded;
        event NodeChangedEventHandler NodeUpdated;
        event NodeChangedEventHandler NodeDeleted;
        event LockStateChangedEventHandler LockStateChanged;

        event SystemChangedEventHandler SystemAdded;
        event SystemChangedEventHandler SystemRemove;
        #endregion Events

    }

    public interface ICommunicatorInternal : ICommunicator
    {
        event EventHandler DateLastModifiedChanged;
    }
}
