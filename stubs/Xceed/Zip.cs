// Stand-in for Xceed Zip for .NET (commercial, not served): only the members this tree calls. The zip
// work is handed on to System.IO.Compression; every change is written back to the host file at once.
// Encrypted (password-protected) entries cannot be read by System.IO.Compression.
namespace Xceed.Zip
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using Xceed.FileSystem;

    /// <summary>Holds the component licence key set by the caller; the stand-in does not check it.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>The entries of a zip file, read from and written back to its host file.</summary>
    internal sealed class ZipStore : PathStore
    {
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public ZipStore(AbstractFile hostFile)
        {
            this.HostFile = hostFile;
            if (hostFile.Exists && hostFile.Size > 0)
            {
                using (var stream = hostFile.OpenRead())
                using (var zip = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Read))
                {
                    foreach (var entry in zip.Entries.Where(e => !e.FullName.EndsWith("/")))
                    {
                        using (var entryStream = entry.Open())
                        using (var buffer = new MemoryStream())
                        {
                            entryStream.CopyTo(buffer);
                            this.files[Normalize(entry.FullName)] = buffer.ToArray();
                        }
                    }
                }
            }
        }

        public AbstractFile HostFile { get; }

        public override IEnumerable<string> FilePaths => this.files.Keys.ToList();

        public override byte[] Read(string path) => this.files[path];

        public override void Write(string path, byte[] content)
        {
            this.files[path] = content;
            this.Save();
        }

        public override void Remove(string path)
        {
            if (this.files.Remove(path))
            {
                this.Save();
            }
        }

        public override string FullNameOf(string path) => "\\" + path.Replace('/', '\\');

        private void Save()
        {
            using (var buffer = new MemoryStream())
            {
                using (var zip = new System.IO.Compression.ZipArchive(buffer, ZipArchiveMode.Create, true))
                {
                    foreach (var file in this.files.OrderBy(f => f.Key, StringComparer.Ordinal))
                    {
                        using (var entryStream = zip.CreateEntry(file.Key).Open())
                        {
                            entryStream.Write(file.Value, 0, file.Value.Length);
                        }
                    }
                }

                using (var host = this.HostFile.OpenWrite(true))
                {
                    buffer.Position = 0;
                    buffer.CopyTo(host);
                }
            }
        }
    }

    /// <summary>A file inside a zip archive.</summary>
    public class ZippedFile : StoredFile
    {
        internal ZippedFile(ZipStore store, string path)
            : base(store, path)
        {
        }
    }

    /// <summary>A folder inside a zip archive.</summary>
    public class ZippedFolder : StoredFolder
    {
        internal ZippedFolder(ZipStore store, string path)
            : base(store, path)
        {
        }

        internal override AbstractFile CreateFileItem(string path) => new ZippedFile((ZipStore)this.Store, path);

        internal override AbstractFolder CreateFolderItem(string path) => new ZippedFolder((ZipStore)this.Store, path);
    }

    /// <summary>A zip file seen as a folder.</summary>
    public class ZipArchive : ZippedFolder
    {
        public ZipArchive(AbstractFile zipFile)
            : base(new ZipStore(zipFile), string.Empty)
        {
        }

        public AbstractFile HostFile => ((ZipStore)this.Store).HostFile;

        public ZippedFolder RootFolder => this;

        public override string Name => this.HostFile.Name;

        public override bool Exists => this.HostFile.Exists;

        public string DefaultDecryptionPassword { get; set; }
    }
}
