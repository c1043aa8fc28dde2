using System.Threading.Tasks;

namespace RaldeRen.Oem;

/// <summary>
/// Asynchronous so server and client components can share one contract.
/// </summary>
public interface IOemDeviceInfo
{
    /// <summary>
    /// Gets all device info entries
    /// </summary>
    Task<DeviceInfoEntry[]> GetEntriesAsync();

    /// <summary>
    /// Returns a value that is stored for specified key name
    /// </summary>
    Task<string> GetValueAsync(string keyName);

    /// <summary>
    /// Returns a value that is stored for specified key
    /// </summary>
    Task<string> GetValueAsync(uint key);

    /// <summary>
    /// Sets up a new value for specified key
    /// </summary>
    Task SetValueAsync(string keyName, string value);

    /// <summary>
    /// Sets up a new value for specified key
    /// </summary>
    Task SetValueAsync(uint key, string value);

    /// <summary>
    /// Returns the key name stored for the specified numeric key.
    /// </summary>
    Task<string> GetKeyNameAsync(uint key);

    /// <summary>
    /// Tells whether an entry exists for the specified numeric key.
    /// </summary>
    Task<bool> HasKeyAsync(uint key);

    /// <summary>
    /// Gets the numeric keys of all device info entries.
    /// </summary>
    Task<uint[]> GetKeysAsync();
}
