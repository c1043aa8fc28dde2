namespace Lanrovel.DocumentArchive
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using Model;

    /// <summary>
    /// How strongly archive files are compressed.
    /// </summary>
    public enum CompressionLevel
    {
        None,
        Low,
        Normal,
        High
    }

    /// <summary>
    /// A document archive: parts (one main document each, with its string tables and additional
    /// files) and the archive properties.
    /// </summary>
    public interface IArchive
    {
        ICollection<IArchivePart> Parts { get; }

        IArchiveProperties Properties { get; }

        IArchivePart GetPart(string documentName);

        bool PartExists(string documentName);

        IArchivePart AddPart(string documentName, FileInfo descriptionFile);

        void RemovePart(string documentName);

        void Close();
    }

    /// <summary>
    /// The properties of a document archive, kept in its Properties.xml.
    /// </summary>
    public interface IArchiveProperties
    {
        Version Version { get; set; }

        string ContentType { get; set; }

        DateTime Created { get; set; }

        string CreatedBy { get; set; }

        DateTime Modified { get; set; }

        string ModifiedBy { get; set; }

        IDictionary<string, string> PropertyBag { get; }

        IDictionary<string, string> Signatures { get; }

        string SignatureKeyId { get; set; }
    }

    /// <summary>
    /// A main document of an archive with its string tables and additional files.
    /// </summary>
    public interface IArchivePart
    {
        string DocumentName { get; }

        IArchiveFile DescriptionFile { get; }

        IEnumerable<IStringTable> StringTables { get; }

        IEnumerable<IArchiveFile> AdditionalFiles { get; }

        ICollection<CultureInfo> AvailableStringTableCultures { get; }

        IStringTable GetStringTable(CultureInfo culture);

        IStringTable GetStringTable(CultureInfo culture, StringTableType stringTableType);

        bool StringTableExists(CultureInfo culture, StringTableType stringTableType);

        IStringTable AddStringTable(CultureInfo culture, StringTableType stringTableType, FileInfo file);

        void RemoveStringTable(CultureInfo culture, StringTableType stringTableType);

        bool AdditionalFileExists(string name);

        IArchiveFile GetAdditionalFile(string name);

        IArchiveFile AddAdditionalFile(FileInfo file);

        void RemoveAdditionalFile(string name);
    }

    /// <summary>
    /// A file inside an archive.
    /// </summary>
    public interface IArchiveFile
    {
        string Name { get; }

        string FullName { get; }

        long Size { get; }

        DateTime CreationDateTime { get; }

        DateTime LastWriteDateTime { get; }

        Stream OpenRead();

        FileInfo Export(DirectoryInfo targetDirectory);
    }

    /// <summary>
    /// A string table of a main document.
    /// </summary>
    public interface IStringTable : IArchiveFile
    {
        CultureInfo Culture { get; }

        StringTableType StringTableType { get; }
    }
}
