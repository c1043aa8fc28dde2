/*
 * Declares settings storage by context, section and entry name. Sections and entries can be
 * listed, read with a fallback default and written. One entry or a whole section can be deleted,
 * and write and delete report a bool.
 */
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface ICustomSettingsStorageHandler
    {
        Task<bool> DeleteEntryAsync(string contextName, string section, string entryName);
        Task<bool> DeleteSectionAsync(string contextName, string section);
        Task<RemArchiveConfigEntry[]> GetEntriesAsync(string contextName, string section);
        Task<string[]> GetSectionsAsync(string contextName);
        Task<bool> WriteEntryAsync(string contextName, string section, string entryName, object value);
        Task<object> ReadEntryAsync(string contextName, string section, string entryName, object defaultValue);
    }
}
