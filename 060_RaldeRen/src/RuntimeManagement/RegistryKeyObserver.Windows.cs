/*
 * Watches Windows registry keys and raises an event on a background thread when one of them
 * changes. Register arms a native asynchronous change notification that signals the key's wait
 * handle. A single worker thread waits on all handles at once, re-arms the one that fired and
 * raises Changed. The entry at index 0 of the shared collection acts as a wake-up signal: setting
 * it makes the worker rebuild its handle array after registrations change, or stop during
 * disposal. One lock object guards the collection, and the running flag is volatile so the worker
 * sees shutdown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using Microsoft.Win32;

namespace RaldeRen.RuntimeManagement
{
  /// <summary>
  /// Provides a way to observe Windows Registry changes.
  /// </summary>
  public class RegistryKeyObserver : IDisposable
  {
    /// <summary>
    /// Occurs when the registry has changed.
    /// </summary>
    public event EventHandler<RegistryKeyChangedEventArgs> Changed;
    /// <summary>
    /// Guarded by syncRoot. The worker treats index 0 as the wake-up signal and every other index
    /// as a registered key, so positions must line up with the worker's snapshot of wait handles.
    /// </summary>
    private readonly ObservedRegistryKeyCollection observedRegistryKeys = new ObservedRegistryKeyCollection();
    private readonly object syncRoot = new object();
    /// <summary>
    /// Volatile because callers write it and the worker loop reads it without taking the lock.
    /// </summary>
    private volatile bool running;
    private Thread regNotifyChangeThread;

    /// <summary>
    /// Releases all resources used by the current instance of the <see cref="RegistryKeyObserver"/> class.
    /// </summary>
    public void Dispose()
    {
      // Register throws off Windows, so no thread or native notification exists there and
      // disposing does nothing.
      if (!IsRunningOnWindows)
      {
        return;
      }
      this.OnDispose(true);
    }

    /// <summary>
    /// Gets a value indicating whether the observer is running on supported platform or not.
    /// </summary>
    public bool IsRunningOnWindows
    {
      get
      {
        // Every platform except a Unix platform ID counts as Windows here.
        return !Environment.OSVersion.IsCrossPlatform();
      }
    }

    private void EnsureRunningOnWindows()
    {
      if (!IsRunningOnWindows)
      {
        throw new NotSupportedException("Registry access ist not supported on this platform.");
      }
    }

    /// <summary>
    /// Registers a specific <see cref="RegistryKey"/> instance for change notification.
    /// </summary>
    /// <remarks>
    /// Do not use the <see cref="RegistryKey"/> class to open keys under HKEY_LOCAL_MACHINE\Software\Classes. This includes keys such as HKEY_CLASSES_ROOT and HKEY_CURRENT_USER\Software\Classes. Instead, use the <see cref="Registry.ClassesRoot"/> registry key. To open the HKEY_USERS\&lt;UserName&gt;\Software\Classes\ subkeys, use the GetUserClassesRegistrationForCurrentUser method.
    /// </remarks>
    public void Register(RegistryKey registryKey, RegistryKeyNotificationTypes notificationTypes)
    {
      this.EnsureRunningOnWindows();

      ObservedRegistryKeyCollection.ObservedRegistryKey item = new ObservedRegistryKeyCollection.ObservedRegistryKey(true)
      {
        NotificationTypesFilter = notificationTypes,
        RegistryKey = registryKey
      };

      lock (this.syncRoot)
      {
        this.observedRegistryKeys.Add(item);
        // Armed while still holding the lock, so the worker cannot pick up the new handle before
        // the native notification is attached.
        Advapi32RegNotifyChangeKeyValue(item);
        // Ensure _observedRegistryKeys[0].WaitHandle won't block
        this.observedRegistryKeys.First().WaitHandle.Set();
      }

      // Only the first registration starts the worker; later registrations join its wait set
      // through the wake-up signal set above.
      if (this.running)
      {
        return;
      }

      this.running = true;

      // A thread left from an earlier run is kept only while it is alive; otherwise a new
      // background thread is created, which does not keep the process running.
      if (this.regNotifyChangeThread == null || !this.regNotifyChangeThread.IsAlive)
      {
        this.regNotifyChangeThread = new Thread(this.RegNotifyChangeThread)
        {
          IsBackground = true
        };
        this.regNotifyChangeThread.Start();
      }
    }

    /// <summary>
    /// Unregisters an observation notification registration.
    /// </summary>
    public void Unregister(string registryKey, RegistryKeyNotificationTypes notificationTypes)
    {
      // Unlike Register, this returns quietly off Windows instead of throwing.
      if (!IsRunningOnWindows)
        return;

      lock (this.syncRoot)
      {
        // Matches on the key's full name and exactly the same filter, so a different combination
        // of types finds nothing and returns; only the first match is removed.
        var item = this.observedRegistryKeys.FirstOrDefault(itm => itm.RegistryKey?.Name == registryKey && itm.NotificationTypesFilter == notificationTypes);

        if (item == null)
        {
          return;
        }

        this.observedRegistryKeys.Remove(item.WaitHandle);
        item.Dispose();
        // Ensure _observedRegistryKey[0].WaitHandle won't block
        this.observedRegistryKeys.First().WaitHandle.Set();
      }
    }

    [SupportedOSPlatform("Windows")]
    protected virtual void OnChanged(RegistryKey registryKey, RegistryKeyNotificationTypes notificationTypes)
    {
      if (this.Changed == null)
      {
        return;
      }

      RegistryKeyChangedEventArgs eventArgs = new RegistryKeyChangedEventArgs
      {
        RegistryKey = registryKey,
        NotificationType = notificationTypes
      };

      // Raised on the worker thread. The reported type is the registration's filter, because the
      // native notification does not say which kind of change occurred.
      this.Changed(this, eventArgs);
    }

    [SupportedOSPlatform("Windows")]
    private static void Advapi32RegNotifyChangeKeyValue(ObservedRegistryKeyCollection.ObservedRegistryKey observedRegistryKey)
    {
      // A missing key and a zero handle are both rejected before the native call.
      var handle = observedRegistryKey.RegistryKey?.Handle.DangerousGetHandle() ?? IntPtr.Zero;
      if (handle == IntPtr.Zero)
      {
        throw new ArgumentException("Invalid registry key", observedRegistryKey.RegistryKey.ToString());
      }
      // Watches the whole subtree asynchronously: the call returns at once, and the wait handle is
      // signaled on the next matching change. One call reports one change, so the worker must call
      // this again after each signal to keep observing. The filter is cast directly to the native
      // flags, so RegistryKeyNotificationTypes must use the same bits.
      int result = Advapi32.RegNotifyChangeKeyValue(
        handle,
        /* subKey = */  true,
        (Advapi32.REG_NOTIFY_CHANGE)observedRegistryKey.NotificationTypesFilter,
        observedRegistryKey.WaitHandle.SafeWaitHandle.DangerousGetHandle(),
        /* asynchronous = */ true
      );

      // A nonzero result is the Win32 error code, wrapped in a Win32Exception that carries it.
      if (result != 0)
      {
        throw new Win32Exception(result);
      }
    }

    // adapt from http://msdn.microsoft.com/en-us/library/b1hhef45.aspx
    private void OnDispose(bool disposing)
    {
      if (disposing)
      {
        GC.SuppressFinalize(this);
      }
      // Cleared before signaling, so the worker, woken at index 0, sees running as false and
      // leaves its loop. Join then waits for the worker to end before the keys are disposed under
      // the lock.
      this.running = false;
      lock (this.syncRoot)
      {
        // Ensure _observedRegistryKeys[0].WaitHandle won't block
        this.observedRegistryKeys.First().WaitHandle.Set();
      }
      this.regNotifyChangeThread?.Join();
      this.regNotifyChangeThread = null;
      lock (this.syncRoot)
      {
        foreach (var itm in this.observedRegistryKeys)
        {
          itm.Dispose();
        }
      }
    }

    [SupportedOSPlatform("Windows")]
    private void RegNotifyChangeThread()
    {
      WaitHandle[] waitHandles;
      lock (this.syncRoot)
      {
        // Works on a snapshot so that WaitAny runs without holding the lock; the snapshot is
        // refreshed only when index 0 fires.
        waitHandles = this.observedRegistryKeys.Select(itm => itm.WaitHandle).ToArray();
      }

      try
      {
        while (this.running)
        {
          int handleIndex = WaitHandle.WaitAny(waitHandles);

          // Index 0 means the set of registrations changed or shutdown has begun.
          if (handleIndex == 0)
          {
            // Dummy handle
            if (!this.running)
              break;

            lock (this.syncRoot)
            {
              // reset dummy wait handle
              this.observedRegistryKeys[0].WaitHandle.Reset();

              waitHandles = this.observedRegistryKeys.Select(itm => itm.WaitHandle).ToArray();
            }
          }
          else
          {
            ObservedRegistryKeyCollection.ObservedRegistryKey? observedRegistryKey;
            lock (this.syncRoot)
            {
              // The collection may have shrunk since the snapshot was taken; an index past its end
              // is skipped.
              if (this.observedRegistryKeys.Count <= handleIndex) continue;
              observedRegistryKey = this.observedRegistryKeys[handleIndex];
              // Re-armed before the event is raised, so changes made while handlers run are still
              // caught; closed handles are not re-armed.
              if (!observedRegistryKey.WaitHandle.SafeWaitHandle.IsClosed && observedRegistryKey.RegistryKey?.Handle.IsClosed != true)
                Advapi32RegNotifyChangeKeyValue(observedRegistryKey);
            }

            // Called outside the lock, so handlers do not hold up Register, Unregister or Dispose
            // calls on other threads.
            this.OnChanged(observedRegistryKey.RegistryKey!, observedRegistryKey.NotificationTypesFilter);
          }
        }
      }
      catch (Exception)
      {
        // task aborted occurs when the DLL is unloaded
      }
    }

    [SupportedOSPlatform("Windows")]
    internal static class Advapi32
    {
      [Flags]
      public enum REG_NOTIFY_CHANGE : uint
      {
        /// <summary>
        /// These flags combine by OR; for example NAME | LAST_SET is 0x5, which watches for subkeys
        /// being added or deleted and for values being written.
        /// </summary>
        NAME = 0x1,
        ATTRIBUTES = 0x2,
        LAST_SET = 0x4,
        SECURITY = 0x8,
      }

      private const string DllName = "Advapi32.dll";
      [DllImport(DllName, EntryPoint = "RegNotifyChangeKeyValue", SetLastError = true)]
      internal static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool watchSubtree, REG_NOTIFY_CHANGE notifyFilter, IntPtr hEvent, bool asynchronous);
    }

  }

  /// <summary>
  /// Carries the observed key and the registration's filter, not the specific change that occurred.
  /// </summary>
  public class RegistryKeyChangedEventArgs : EventArgs
  {
    public RegistryKeyNotificationTypes NotificationType { get; set; }

    public RegistryKey? RegistryKey { get; set; }
  }
}
