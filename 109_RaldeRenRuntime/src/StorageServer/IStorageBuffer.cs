/*
 * A write buffer with flush interval, cache size and ring-buffer flag that can start, suspend,
 * resume, flush or stop, optionally forcing a flush.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IStorageBuffer
    {
        string Name { get; }
        TimeSpan FlushTimeSpan { get; }
        uint MaxCacheSize { get; }
        bool Ringbuffer { get; }
        Task FlushAsync(bool force = false);
        Task StartAsync();
        void Suspend();
        void Resume();
        Task StopAsync(bool forceFlush = false);
    }
}
