/*
 * Builds a RemHistoricalStorage descriptor from an open historical file and its handler, using the
 * current time as the end when the file has no finalized timestamp.
 */
using System;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageHandler
{
    public static class HistoricalFileStorageExtensions
    {
        public static RemHistoricalStorage ToRemHistoricalStorage<T>(this IHistoricalFileStorage file,
            FileStorageHandler<T> hsh) where T : IFileStorage, IDisposable, new()
        {
            return new RemHistoricalStorage
            {
                ServerName = hsh.ServerName,
                StorageHandlerName = hsh.Name,
                ContextName = file.Name,
                TimestampFrom = file.Timestamp,
                TimestampTo = file.FinalizedTimestamp ?? DateTimeOffset.Now
            };
        }
    }
}
