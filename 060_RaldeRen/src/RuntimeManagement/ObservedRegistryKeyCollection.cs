using System;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Win32;

namespace RaldeRen.RuntimeManagement
{
  /// <summary>
  /// The keys a <see cref="RegistryKeyObserver"/> watches, keyed by the event each one signals. The
  /// first entry has no registry key: its manual-reset event only wakes the watcher thread so that
  /// it rebuilds its handle list or stops.
  /// </summary>
  internal class ObservedRegistryKeyCollection : KeyedCollection<EventWaitHandle, ObservedRegistryKeyCollection.ObservedRegistryKey>
  {
    public ObservedRegistryKeyCollection()
    {
      Add(new ObservedRegistryKey(false));
    }

    protected override EventWaitHandle GetKeyForItem(ObservedRegistryKey item)
    {
      return item.WaitHandle;
    }

    /// <summary>
    /// One watched key. The registry signals its event once per armed notification; an auto-reset
    /// event is ready again for the next one without being reset by hand.
    /// </summary>
    internal sealed class ObservedRegistryKey : IDisposable
    {
      public ObservedRegistryKey(bool autoReset)
      {
        WaitHandle = new EventWaitHandle(false, autoReset ? EventResetMode.AutoReset : EventResetMode.ManualReset);
      }

      public RegistryKey? RegistryKey { get; set; }

      public RegistryKeyNotificationTypes NotificationTypesFilter { get; set; }

      public EventWaitHandle WaitHandle { get; }

      public void Dispose()
      {
        WaitHandle.Dispose();
      }
    }
  }
}
