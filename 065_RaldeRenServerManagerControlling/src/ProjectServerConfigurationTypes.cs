/*
 * Descriptive metadata for project server configuration entries: which server versions an entry
 * applies to, whether it is read-only, its localized names and comments, and type-specific details
 * such as string source, numeric range and unit, or a boolean default. EnumMember pairs a named
 * value with its localized descriptions.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public class ProjectServerVersion
    {
        public string Version { get; set; }
        public ProjectFileType ServerType { get; set; }
    }

    public class LocalizedDescription
    {
        /// <summary>
        /// Windows locale identifier that selects the language of Name, Comment and CategoryName.
        /// </summary>
        public int Lcid { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string CategoryName { get; set; }
    }

    public abstract class ProjectServerEntryDescription
    {
        public ProjectServerVersion[] Versions { get; set; }
        public bool ProjectRegistration { get; set; }
        public bool ReadOnly { get; set; }
        public string Key { get; set; }
        public LocalizedDescription[] Descriptions { get; set; }
    }

    public class StringProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public string Default { get; set; }
        public StringSourceType SourceType { get; set; }
    }

    public class DwordProjectServerEntryDescription : ProjectServerEntryDescription
    {
        /// <summary>
        /// These are plain data; no code here checks Default against them.
        /// </summary>
        public uint Minimum { get; set; }
        public uint Maximum { get; set; }
        public uint Default { get; set; }
        public string Unit { get; set; }
    }

    public class BooleanProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public bool Default { get; set; }
    }
    
    public class EnumMember
    {
        public string Name { get; set; }
        public LocalizedDescription[] Descriptions { get; set; }
        public uint Value { get; set; }
    }
}
