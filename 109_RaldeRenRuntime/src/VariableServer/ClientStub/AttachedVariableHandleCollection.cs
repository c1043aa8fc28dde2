/*
 * Tracks which variable handles are attached on the client side, grouped by the handle of each
 * variable's value instance. Add and Remove keep each group's member set and its instance-active
 * flag in step, and drop a group once it has neither. TryGetValue and GetAllHandles read this
 * state. Every access goes through one lock, so the same dictionary can be shared across threads.
 */
using System.Collections.Generic;
using System.Linq;

using RaldeRen.Runtime.VariableServer.VariableObjects;

namespace RaldeRen.Runtime.VariableServer.ClientStub
{
  internal class AttachedVariableHandleCollection
  {
    /// <summary>
    /// Guards every read and write of the dictionary, including the lazy enumeration behind
    /// GetAllHandles.
    /// </summary>
    private readonly object attachedVariableHandlesLock = new object();
    /// <summary>
    /// Maps a value-instance handle to the group that holds that instance's active flag and its
    /// member variables.
    /// </summary>
    private readonly Dictionary<uint, ClientVariableValueCollection> attachedVariableHandles = new Dictionary<uint, ClientVariableValueCollection>();

    public bool TryGetValue(uint handle, out ClientVariableValueCollection result)
    {
      lock (this.attachedVariableHandlesLock)
      {
        return this.attachedVariableHandles.TryGetValue(handle, out result);
      }
    }

    /// <summary>
    /// Returns false only when the variable is the value instance itself and is already active.
    /// instanceIsAdded is true only when a new group was created, not on reactivation or when a
    /// member joins an existing group.
    /// </summary>
    internal bool Add(IVariableObject variableInfo, out bool instanceIsAdded)
    {
      instanceIsAdded = false;

      lock (this.attachedVariableHandlesLock)
      {
        // The variable's own handle is a group key, so it is a value instance whose group outlived
        // it because members remained.
        if (this.attachedVariableHandles.TryGetValue(variableInfo.VariableHandle, out var handleCollection))
        {
          // if variable object exists already in collection: reactivate object
          if (handleCollection.VariableInstanceIsActive)
          {
            return false;
          }
          handleCollection.VariableInstanceIsActive = true;
          return true;
        }

        // The variable belongs to an existing value instance, so it joins that group as a member.
        if (this.attachedVariableHandles.TryGetValue(variableInfo.ValueInstance.VariableHandle, out handleCollection))
        {
          handleCollection.Add(variableInfo);
          return true;
        }

        // key is the handle of the value instance and may be with or without instance handle
        // create new collection
        // try adding a new collection containing value variables to the attached variables
        var coll = new ClientVariableValueCollection(variableInfo);
        this.attachedVariableHandles.Add(coll.Handle, coll);
        instanceIsAdded = true;
        return true;
      }
    }

    /// <summary>
    /// Returns false when the group or member is unknown. isActive reports whether the group still
    /// exists after the removal.
    /// </summary>
    internal bool Remove(IVariableObject variableInfo, out bool isActive)
    {
      lock (this.attachedVariableHandlesLock)
      {
        isActive = false;
        if (!this.attachedVariableHandles.TryGetValue(variableInfo.ValueInstance.VariableHandle, out var variableValueCollection))
        {
          return false;
        }

        // Removing the value instance itself only clears the flag, so its members stay attached.
        if (variableInfo.ValueInstance.VariableHandle == variableInfo.VariableHandle)
        {
          variableValueCollection.VariableInstanceIsActive = false;
        }
        else
        {
          if (!variableValueCollection.TryRemove(variableInfo.VariableHandle, out var x))
          {
            return false;
          }
        }

        // A group is dropped only when both the instance is inactive and no members remain. For
        // example, an inactive instance whose last member is removed loses its key here.
        if (!variableValueCollection.VariableInstanceIsActive && variableValueCollection.Count == 0)
        {
          isActive = false;
          return this.attachedVariableHandles.Remove(variableValueCollection.Handle);
        }

        isActive = true;

        return true;
      }
    }

    /// <summary>
    /// ToArray runs inside the lock because EnumAllHandles is lazy and would otherwise read the
    /// dictionary unsynchronized.
    /// </summary>
    public uint[] GetAllHandles()
    {
      lock (this.attachedVariableHandlesLock)
      {
        return this.EnumAllHandles().ToArray();
      }
    }

    private IEnumerable<uint> EnumAllHandles()
    {
      foreach (var handleCollection in this.attachedVariableHandles.Values)
      {
        foreach (var h in handleCollection.Keys)
        {
          yield return h;
        }

        // Each group yields its member handles first, then its own value instance handle, only if
        // that instance is attached.
        if (handleCollection.VariableInstanceIsActive)
        {
          yield return handleCollection.Handle;
        }
      }
    }
  }
}
