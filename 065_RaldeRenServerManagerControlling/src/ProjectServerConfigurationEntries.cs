/*
 * Configuration entry values identified by server version and key, with subclasses for string and
 * nullable 32-bit unsigned values, plus event data naming the version, project and changed
 * entries.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public class ConfigEntry
    {
        public ProjectServerVersion Version { get; set; }
        public string Key { get; set; }
    }

    public class StringConfigEntry : ConfigEntry
    {
        public string Value { get; set; }
    }
    public class DwordConfigEntry : ConfigEntry
    {
        public uint? Value { get; set; }
    }
    
    public class EntriesChangedEventArgs : EventArgs
    {
        public ProjectServerVersion Version { get; set; }
        public string ProjectName { get; set; }
        public ConfigEntry[] Entries { get; set; }
    }
}
