/*
 * Lets a storage handler publish StorageChanged events.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IStorageHandlerEvents
    {

        event EventHandler<RemStorageChangedEventArgs> StorageChanged;
    }
}
