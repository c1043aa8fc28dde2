/*
 * Wraps a zip file as a document archive. CreateArchive deletes any file at the path, opens the
 * zip as writable and writes Properties.xml at once; OpenArchive requires the file to exist and
 * makes the archive writable only when the requested access includes Write. Archive reads the
 * properties in its constructor, keeps them in memory as its own IArchiveProperties, and writes
 * them back on Close only when writable. Parts, string tables and additional files are never
 * cached: each call lists the zip folders again and wraps them in new Part, StringTable or
 * ArchiveFile objects, and a table's culture and type come from its parent folder names.
 */
namespace Lanrovel.DocumentArchive
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Model;
    using Xceed.FileSystem;
    using Xceed.Zip;

    /// <summary>
    /// Creates and opens document archives: zip files with one folder per main document
    /// ("Doc.lxd/Doc.lxd", string tables under "Doc.lxd/StringTables/&lt;type&gt;/&lt;culture&gt;/",
    /// additional files under "Doc.lxd/AdditionalFiles/") and the archive properties in Properties.xml.
    /// </summary>
    public class LanrovelDocumentArchive
    {
        /// <summary>
        /// Creates a new, empty archive file (an existing file is replaced).
        /// </summary>
        public static IArchive CreateArchive(FileInfo archiveFile, CompressionLevel compressionLevel)
        {
            if (archiveFile.Exists)
            {
                archiveFile.Delete();
            }

            // Writable is true here; the old file was deleted, so the constructor's ReadProperties
            // finds no Properties.xml and SaveProperties writes the defaults, with both dates as
            // DateTime.MinValue.
            var archive = new Archive(new ZipArchive(new DiskFile(archiveFile.FullName)), true);
            archive.SaveProperties();
            return archive;
        }

        /// <summary>
        /// Opens an archive file.
        /// </summary>
        public IArchive OpenArchive(FileInfo archiveFile, FileAccess fileAccess)
        {
            if (!archiveFile.Exists)
            {
                throw new FileNotFoundException("Archive file does not exist.", archiveFile.FullName);
            }

            // Only the Write bit counts: Read gives a read-only archive, and Write or ReadWrite
            // give a writable one; the flag is checked only in Close, to decide whether the
            // properties are saved.
            return new Archive(new ZipArchive(new DiskFile(archiveFile.FullName)), (fileAccess & FileAccess.Write) != 0);
        }

        /// <summary>
        /// One object serves as both the archive and its properties, so Properties returns this and
        /// the values live in these auto-properties.
        /// </summary>
        private sealed class Archive : IArchive, IArchiveProperties
        {
            private const string PropertiesFileName = "Properties.xml";
            private readonly ZipArchive zip;
            private readonly bool writable;

            public Archive(ZipArchive zip, bool writable)
            {
                this.zip = zip;
                this.writable = writable;
                this.ReadProperties();
            }

            /// <summary>
            /// A top-level folder counts as a part only if it holds a file named like the folder,
            /// e.g. Doc.lxd/Doc.lxd; other folders are skipped. The list is built anew on each get,
            /// so adding to it adds no part.
            /// </summary>
            public ICollection<IArchivePart> Parts =>
                this.zip.GetFolders(false).Where(f => f.GetFile(f.Name).Exists).Select(f => (IArchivePart)new Part(this, f)).ToList();

            public IArchiveProperties Properties => this;

            public Version Version { get; set; }

            public string ContentType { get; set; }

            public DateTime Created { get; set; }

            public string CreatedBy { get; set; }

            public DateTime Modified { get; set; }

            public string ModifiedBy { get; set; }

            public IDictionary<string, string> PropertyBag { get; } = new Dictionary<string, string>();

            public IDictionary<string, string> Signatures { get; } = new Dictionary<string, string>();

            public string SignatureKeyId { get; set; }

            public IArchivePart GetPart(string documentName) => this.PartExists(documentName) ? new Part(this, this.zip.GetFolder(documentName)) : null;

            /// <summary>
            /// Null or empty names return false before the zip is consulted, so GetPart returns
            /// null for them.
            /// </summary>
            public bool PartExists(string documentName) => !string.IsNullOrEmpty(documentName) && this.zip.GetFolder(documentName).GetFile(documentName).Exists;

            public IArchivePart AddPart(string documentName, FileInfo descriptionFile)
            {
                var folder = this.zip.GetFolder(documentName);
                // The description file is stored under the document name, not its disk name, so
                // the folder/file pairing that Parts and PartExists look for holds; an existing
                // file is overwritten.
                new DiskFile(descriptionFile.FullName).CopyTo(folder.GetFile(documentName), true);
                return new Part(this, folder);
            }

            public void RemovePart(string documentName)
            {
                // Deletes the whole folder, so the part's string tables and additional files go
                // with it.
                this.zip.GetFolder(documentName).Delete();
            }

            public void Close()
            {
                // Properties changed on a read-only archive are never written and are lost on
                // Close.
                if (this.writable)
                {
                    this.SaveProperties();
                }
            }

            /// <summary>
            /// Internal so CreateArchive can write the initial properties; the whole XML is rebuilt
            /// from the in-memory values on each save.
            /// </summary>
            internal void SaveProperties()
            {
                var document = new XmlDocument();
                var root = document.AppendChild(document.CreateElement("Properties"));
                Add(root, "ContentType", this.ContentType);
                Add(root, "Version", this.Version?.ToString());
                // The "o" round-trip format with the invariant culture lets ReadDate, using
                // RoundtripKind, restore both the value and its Kind.
                Add(root, "Created", this.Created.ToString("o", CultureInfo.InvariantCulture));
                Add(root, "CreatedBy", this.CreatedBy);
                Add(root, "Modified", this.Modified.ToString("o", CultureInfo.InvariantCulture));
                Add(root, "ModifiedBy", this.ModifiedBy);
                // Passing null text leaves an empty container element for the properties below.
                var bag = Add(root, "PropertyBag", null);
                foreach (var property in this.PropertyBag)
                {
                    var element = (XmlElement)Add(bag, "Property", property.Value);
                    element.SetAttribute("Name", property.Key);
                }

                var signatures = (XmlElement)Add(root, "Signatures", null);
                // KeyId is written only when set, and ReadProperties maps a missing attribute back
                // to null, so null and an empty key id stay distinct.
                if (this.SignatureKeyId != null)
                {
                    signatures.SetAttribute("KeyId", this.SignatureKeyId);
                }

                foreach (var signature in this.Signatures)
                {
                    var element = (XmlElement)Add(signatures, "Signature", signature.Value);
                    element.SetAttribute("Path", signature.Key);
                }

                // Properties.xml lies at the zip root beside the part folders; Parts looks only at
                // folders, so it never counts as a part.
                using (var stream = this.zip.GetFile(PropertiesFileName).OpenWrite(true))
                {
                    document.Save(stream);
                }
            }

            private void ReadProperties()
            {
                var file = this.zip.GetFile(PropertiesFileName);
                // An archive without Properties.xml keeps the default values instead of failing.
                if (!file.Exists)
                {
                    return;
                }

                var document = new XmlDocument();
                using (var stream = file.OpenRead())
                {
                    document.Load(stream);
                }

                var root = document.DocumentElement;
                this.ContentType = root["ContentType"]?.InnerText;
                string version = root["Version"]?.InnerText;
                // A missing or empty Version element gives null; malformed text makes the Version
                // constructor throw.
                this.Version = string.IsNullOrEmpty(version) ? null : new Version(version);
                this.Created = ReadDate(root["Created"]);
                this.CreatedBy = root["CreatedBy"]?.InnerText;
                this.Modified = ReadDate(root["Modified"]);
                this.ModifiedBy = root["ModifiedBy"]?.InnerText;
                foreach (XmlElement property in root.SelectNodes("PropertyBag/Property"))
                {
                    // Assigning through the indexer means a repeated Name keeps the last value
                    // instead of throwing.
                    this.PropertyBag[property.GetAttribute("Name")] = property.InnerText;
                }

                var signatures = root["Signatures"];
                if (signatures != null)
                {
                    this.SignatureKeyId = signatures.HasAttribute("KeyId") ? signatures.GetAttribute("KeyId") : null;
                    foreach (XmlElement signature in signatures.SelectNodes("Signature"))
                    {
                        this.Signatures[signature.GetAttribute("Path")] = signature.InnerText;
                    }
                }
            }

            /// <summary>
            /// Returns the appended node so callers can cast it to XmlElement to add attributes or
            /// children.
            /// </summary>
            private static XmlNode Add(XmlNode parent, string name, string text)
            {
                var element = parent.OwnerDocument.CreateElement(name);
                if (text != null)
                {
                    element.InnerText = text;
                }

                return parent.AppendChild(element);
            }

            private static DateTime ReadDate(XmlElement element)
            {
                DateTime value;
                // A missing element or unparsable text yields DateTime.MinValue rather than an
                // exception.
                return element != null && DateTime.TryParse(element.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value)
                    ? value
                    : DateTime.MinValue;
            }
        }

        /// <summary>
        /// A view on one part folder; it holds no state besides the folder, so every query reads
        /// the zip afresh.
        /// </summary>
        private sealed class Part : IArchivePart
        {
            private const string StringTablesFolder = "StringTables";
            private const string AdditionalFilesFolder = "AdditionalFiles";
            private readonly Archive archive;
            private readonly AbstractFolder folder;

            public Part(Archive archive, AbstractFolder folder)
            {
                this.archive = archive;
                this.folder = folder;
            }

            public string DocumentName => this.folder.Name;

            public IArchiveFile DescriptionFile => new ArchiveFile(this.folder.GetFile(this.folder.Name));

            /// <summary>
            /// Searches recursively, so every file anywhere under StringTables becomes a table,
            /// typed and cultured by its own path.
            /// </summary>
            public IEnumerable<IStringTable> StringTables =>
                this.folder.GetFolder(StringTablesFolder).GetFiles(true)
                    .Select(f => (IStringTable)new StringTable(f, this.TableCulture(f), this.TableType(f))).ToList();

            public IEnumerable<IArchiveFile> AdditionalFiles =>
                this.folder.GetFolder(AdditionalFilesFolder).GetFiles(false).Select(f => (IArchiveFile)new ArchiveFile(f)).ToList();

            /// <summary>
            /// Distinct because one culture can have both a Standard and a SimpleTxt table.
            /// </summary>
            public ICollection<CultureInfo> AvailableStringTableCultures =>
                this.StringTables.Select(t => t.Culture).Distinct().ToList();

            /// <summary>
            /// The one-argument overload always asks for the Standard type.
            /// </summary>
            public IStringTable GetStringTable(CultureInfo culture) => this.GetStringTable(culture, StringTableType.Standard);

            public IStringTable GetStringTable(CultureInfo culture, StringTableType stringTableType) =>
                this.StringTables.FirstOrDefault(t => t.Culture.Equals(culture) && t.StringTableType == stringTableType);

            public bool StringTableExists(CultureInfo culture, StringTableType stringTableType) => this.GetStringTable(culture, stringTableType) != null;

            public IStringTable AddStringTable(CultureInfo culture, StringTableType stringTableType, FileInfo file)
            {
                // The table keeps its disk file name inside its type and culture folder, e.g. a
                // German SimpleTxt table t.txt goes to StringTables/SimpleTxt/de-DE/t.txt; adding
                // the same name again overwrites it.
                var target = this.TableFolder(culture, stringTableType).GetFile(file.Name);
                new DiskFile(file.FullName).CopyTo(target, true);
                return new StringTable(target, culture, stringTableType);
            }

            public void RemoveStringTable(CultureInfo culture, StringTableType stringTableType)
            {
                // Deletes the whole type and culture folder, so every file in it is removed, not
                // just one table.
                this.TableFolder(culture, stringTableType).Delete();
            }

            public bool AdditionalFileExists(string name) => this.folder.GetFolder(AdditionalFilesFolder).GetFile(name).Exists;

            public IArchiveFile GetAdditionalFile(string name) => this.AdditionalFileExists(name) ? new ArchiveFile(this.folder.GetFolder(AdditionalFilesFolder).GetFile(name)) : null;

            public IArchiveFile AddAdditionalFile(FileInfo file)
            {
                var target = this.folder.GetFolder(AdditionalFilesFolder).GetFile(file.Name);
                new DiskFile(file.FullName).CopyTo(target, true);
                return new ArchiveFile(target);
            }

            public void RemoveAdditionalFile(string name)
            {
                var file = this.folder.GetFolder(AdditionalFilesFolder).GetFile(name);
                if (file.Exists)
                {
                    file.Delete();
                }
            }

            /// <summary>
            /// The invariant culture has an empty Name, so the folder "iv" stands for it;
            /// TableCulture maps "iv" back.
            /// </summary>
            private AbstractFolder TableFolder(CultureInfo culture, StringTableType type) =>
                this.folder.GetFolder(StringTablesFolder).GetFolder(type.ToString()).GetFolder(culture.Name.Length == 0 ? "iv" : culture.Name);

            private CultureInfo TableCulture(AbstractFile file)
            {
                // Splits on backslashes and takes the second-to-last segment, the parent folder:
                // for \Doc.lxd\StringTables\Standard\iv\t.xml that is "iv", giving the invariant
                // culture; any other folder name must be a culture GetCultureInfo knows, or it
                // throws.
                string cultureFolder = file.FullName.Split('\\').Reverse().Skip(1).First();
                return cultureFolder == "iv" ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(cultureFolder);
            }

            /// <summary>
            /// The third-to-last segment is the type folder; any name other than "SimpleTxt" is
            /// treated as Standard.
            /// </summary>
            private StringTableType TableType(AbstractFile file) =>
                file.FullName.Split('\\').Reverse().Skip(2).First() == StringTableType.SimpleTxt.ToString()
                    ? StringTableType.SimpleTxt
                    : StringTableType.Standard;
        }

        private class ArchiveFile : IArchiveFile
        {
            private readonly AbstractFile file;

            public ArchiveFile(AbstractFile file)
            {
                this.file = file;
            }

            public string Name => this.file.Name;

            public string FullName => this.file.FullName;

            public long Size => this.file.Size;

            public DateTime CreationDateTime => this.file.CreationDateTime;

            public DateTime LastWriteDateTime => this.file.LastWriteDateTime;

            public Stream OpenRead() => this.file.OpenRead();

            /// <summary>
            /// Creates the target directory if needed, then copies the file under its own name,
            /// overwriting an existing one.
            /// </summary>
            public FileInfo Export(DirectoryInfo targetDirectory)
            {
                targetDirectory.Create();
                var target = new FileInfo(Path.Combine(targetDirectory.FullName, this.Name));
                this.file.CopyTo(new DiskFile(target.FullName), true);
                // Refresh makes the returned FileInfo report the copied file's Exists and Length
                // instead of the state read before the copy.
                target.Refresh();
                return target;
            }
        }

        /// <summary>
        /// Carries the culture and type either parsed from the path by Part or given to
        /// AddStringTable.
        /// </summary>
        private sealed class StringTable : ArchiveFile, IStringTable
        {
            public StringTable(AbstractFile file, CultureInfo culture, StringTableType stringTableType)
                : base(file)
            {
                this.Culture = culture;
                this.StringTableType = stringTableType;
            }

            public CultureInfo Culture { get; }

            public StringTableType StringTableType { get; }
        }
    }
}
