/*
 * Declares a storage file's lifecycle: create it or open it, with a power-failure server, check
 * IsValid, change and save metadata, and close it. Metadata values must be IConvertible, so
 * numbers, strings, dates and booleans fit.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.PowerFail;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface IFileStorage
    {
        string FilePath { get; }
        string Name { get; }
        string Hash { get; }
        Task ChangeMetaDataAsync<T>(string name, T value) where T : IConvertible;
        Task SaveMetadataAsync();
        DateTimeOffset Timestamp { get; }
        Task<bool> OpenAsync(IPowerFailureServer server, string filePath, bool readOnly);
        Task CreateAsync(IPowerFailureServer server, string filePath, string originalName, string hash, DateTimeOffset? timestamp = null);
        bool IsValid();
        Task CloseAsync();
    }
}
