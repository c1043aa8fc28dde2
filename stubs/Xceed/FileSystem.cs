// Stand-in for Xceed FileSystem (Xceed Zip for .NET, commercial, not served): only the members this
// tree calls. Files and folders are kept as paths in a store (disk, memory or a zip archive).
namespace Xceed.FileSystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>A file or folder of any file system.</summary>
    public abstract class FileSystemItem
    {
        public abstract string Name { get; }

        public abstract string FullName { get; }

        public abstract bool Exists { get; }

        public abstract void Delete();

        public override string ToString() => this.FullName;

        internal static bool Matches(string name, object[] filters)
        {
            if (filters == null || filters.Length == 0)
            {
                return true;
            }

            // Only string filters are applied here, as wildcards matched against the whole name
            // without regard to case. Any other filter object is skipped, so a list holding no
            // string matches nothing. Xceed FileSystem also accepts its own filter objects.
            foreach (var filter in filters.OfType<string>())
            {
                var pattern = "^" + Regex.Escape(filter).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                if (Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>A file.</summary>
    public abstract class AbstractFile : FileSystemItem
    {
        public abstract long Size { get; }

        public virtual DateTime CreationDateTime => this.LastWriteDateTime;

        /// <summary>
        /// Files that do not override these dates report the current time each time the date is
        /// read, and their creation date is read from it too. This covers the memory and zip files
        /// here. In Xceed FileSystem, memory and zipped files keep dates of their own.
        /// </summary>
        public virtual DateTime LastWriteDateTime => DateTime.Now;

        public abstract Stream OpenRead();

        public abstract Stream OpenWrite(bool overwrite);

        public AbstractFile CopyTo(AbstractFile destinationFile, bool replaceExistingFiles)
        {
            if (destinationFile.Exists && !replaceExistingFiles)
            {
                throw new IOException("The destination file already exists: " + destinationFile.FullName);
            }

            using (var source = this.OpenRead())
            using (var target = destinationFile.OpenWrite(true))
            {
                source.CopyTo(target);
            }

            return destinationFile;
        }

        public AbstractFile CopyTo(AbstractFolder destinationFolder, bool replaceExistingFiles)
        {
            return this.CopyTo(destinationFolder.GetFile(this.Name), replaceExistingFiles);
        }
    }

    /// <summary>A folder.</summary>
    public abstract class AbstractFolder : FileSystemItem
    {
        public abstract AbstractFile GetFile(string relativeName);

        public abstract AbstractFolder GetFolder(string relativeName);

        public abstract AbstractFile[] GetFiles(bool recursive, params object[] filters);

        public abstract AbstractFolder[] GetFolders(bool recursive, params object[] filters);

        public AbstractFile CreateFile(string relativeName, bool overwrite)
        {
            var file = this.GetFile(relativeName);
            if (file.Exists && !overwrite)
            {
                throw new IOException("The file already exists: " + file.FullName);
            }

            using (file.OpenWrite(true))
            {
            }

            return file;
        }

        public void CopyFilesTo(AbstractFolder destinationFolder, bool recursive, bool replaceExistingFiles)
        {
            foreach (var file in this.GetFiles(false))
            {
                file.CopyTo(destinationFolder.GetFile(file.Name), replaceExistingFiles);
            }

            if (recursive)
            {
                foreach (var folder in this.GetFolders(false))
                {
                    folder.CopyFilesTo(destinationFolder.GetFolder(folder.Name), true, replaceExistingFiles);
                }
            }
        }
    }

    /// <summary>Files kept by path ("a/b.txt") with their bytes; folders follow from the paths.</summary>
    internal abstract class PathStore
    {
        public abstract IEnumerable<string> FilePaths { get; }

        public abstract byte[] Read(string path);

        public abstract void Write(string path, byte[] content);

        public abstract void Remove(string path);

        public abstract string FullNameOf(string path);

        public static string Normalize(string path) => (path ?? string.Empty).Replace('\\', '/').Trim('/');

        public static string Join(string folder, string name) => folder.Length == 0 ? Normalize(name) : folder + "/" + Normalize(name);

        public bool FileExists(string path) => this.FilePaths.Contains(path, StringComparer.OrdinalIgnoreCase);

        public bool FolderExists(string path) => path.Length == 0 || this.FilePaths.Any(p => p.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A file of a <see cref="PathStore"/>.</summary>
    public class StoredFile : AbstractFile
    {
        internal StoredFile(PathStore store, string path)
        {
            this.Store = store;
            this.Path = PathStore.Normalize(path);
        }

        internal PathStore Store { get; }

        internal string Path { get; }

        public override string Name => this.Path.Substring(this.Path.LastIndexOf('/') + 1);

        public override string FullName => this.Store.FullNameOf(this.Path);

        public override bool Exists => this.Store.FileExists(this.Path);

        public override long Size => this.Exists ? this.Store.Read(this.Path).LongLength : 0;

        public override Stream OpenRead()
        {
            if (!this.Exists)
            {
                throw new FileNotFoundException("File not found.", this.FullName);
            }

            return new MemoryStream(this.Store.Read(this.Path), false);
        }

        public override Stream OpenWrite(bool overwrite)
        {
            if (this.Exists && !overwrite)
            {
                throw new IOException("The file already exists: " + this.FullName);
            }

            this.Store.Write(this.Path, new byte[0]);
            return new CommitStream(bytes => this.Store.Write(this.Path, bytes));
        }

        public override void Delete() => this.Store.Remove(this.Path);

        private sealed class CommitStream : MemoryStream
        {
            private readonly Action<byte[]> commit;
            private bool committed;

            public CommitStream(Action<byte[]> commit) => this.commit = commit;

            protected override void Dispose(bool disposing)
            {
                if (!this.committed)
                {
                    this.committed = true;
                    this.commit(this.ToArray());
                }

                base.Dispose(disposing);
            }
        }
    }

    /// <summary>A folder of a <see cref="PathStore"/>.</summary>
    public class StoredFolder : AbstractFolder
    {
        internal StoredFolder(PathStore store, string path)
        {
            this.Store = store;
            this.Path = PathStore.Normalize(path);
        }

        internal PathStore Store { get; }

        internal string Path { get; }

        public override string Name => this.Path.Substring(this.Path.LastIndexOf('/') + 1);

        public override string FullName => this.Store.FullNameOf(this.Path) + (this.Path.Length == 0 ? string.Empty : "\\");

        /// <summary>
        /// Only the root, or a folder with at least one file somewhere beneath it, exists here,
        /// since folders follow only from file paths and cannot be created empty. Xceed FileSystem
        /// lets an empty folder be created and exist.
        /// </summary>
        public override bool Exists => this.Store.FolderExists(this.Path);

        public override void Delete()
        {
            foreach (var file in this.Store.FilePaths.Where(p => p.StartsWith(this.Path + "/", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                this.Store.Remove(file);
            }
        }

        public override AbstractFile GetFile(string relativeName) => this.CreateFileItem(PathStore.Join(this.Path, relativeName));

        public override AbstractFolder GetFolder(string relativeName) => this.CreateFolderItem(PathStore.Join(this.Path, relativeName));

        public override AbstractFile[] GetFiles(bool recursive, params object[] filters)
        {
            var prefix = this.Path.Length == 0 ? string.Empty : this.Path + "/";
            return this.Store.FilePaths
                .Where(p => p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                .Where(p => recursive || p.IndexOf('/', prefix.Length) < 0)
                .OrderBy(p => p, StringComparer.Ordinal)
                .Select(this.CreateFileItem)
                .Where(f => Matches(f.Name, filters))
                .ToArray();
        }

        public override AbstractFolder[] GetFolders(bool recursive, params object[] filters)
        {
            var prefix = this.Path.Length == 0 ? string.Empty : this.Path + "/";
            var folders = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var p in this.Store.FilePaths.Where(p => p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)))
            {
                var rest = p.Substring(prefix.Length).Split('/');
                for (int i = 1; i < rest.Length && (recursive || i == 1); i++)
                {
                    folders.Add(prefix + string.Join("/", rest.Take(i)));
                }
            }

            return folders.Select(this.CreateFolderItem).Where(f => Matches(f.Name, filters)).ToArray();
        }

        internal virtual AbstractFile CreateFileItem(string path) => new StoredFile(this.Store, path);

        internal virtual AbstractFolder CreateFolderItem(string path) => new StoredFolder(this.Store, path);
    }

    /// <summary>Memory roots by name, shared like the named memory file systems they stand for.</summary>
    internal sealed class MemoryStore : PathStore
    {
        private static readonly Dictionary<string, MemoryStore> Roots = new Dictionary<string, MemoryStore>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly string rootName;

        private MemoryStore(string rootName) => this.rootName = rootName;

        public static MemoryStore Get(string rootName)
        {
            lock (Roots)
            {
                if (!Roots.TryGetValue(rootName, out var store))
                {
                    Roots[rootName] = store = new MemoryStore(rootName);
                }

                return store;
            }
        }

        public override IEnumerable<string> FilePaths
        {
            get
            {
                lock (this.files)
                {
                    return this.files.Keys.ToList();
                }
            }
        }

        public override byte[] Read(string path)
        {
            lock (this.files)
            {
                return this.files[path];
            }
        }

        public override void Write(string path, byte[] content)
        {
            lock (this.files)
            {
                this.files[path] = content;
            }
        }

        public override void Remove(string path)
        {
            lock (this.files)
            {
                this.files.Remove(path);
            }
        }

        public override string FullNameOf(string path) => this.rootName + ":\\" + path.Replace('/', '\\');
    }

    /// <summary>A file held in memory.</summary>
    public class MemoryFile : StoredFile
    {
        public MemoryFile()
            : this(Guid.NewGuid().ToString("N"), "MemoryFile")
        {
        }

        public MemoryFile(string rootName, string fullName)
            : base(MemoryStore.Get(rootName), fullName)
        {
        }
    }

    /// <summary>A folder held in memory.</summary>
    public class MemoryFolder : StoredFolder
    {
        public MemoryFolder(string rootName, string fullName)
            : base(MemoryStore.Get(rootName), fullName)
        {
        }
    }

    /// <summary>A file on disk.</summary>
    public class DiskFile : AbstractFile
    {
        private readonly FileInfo file;

        public DiskFile(string fullName) => this.file = new FileInfo(fullName);

        public override string Name => this.file.Name;

        public override string FullName => this.file.FullName;

        public override bool Exists
        {
            get
            {
                this.file.Refresh();
                return this.file.Exists;
            }
        }

        public override long Size => this.Exists ? this.file.Length : 0;

        public override DateTime CreationDateTime => this.file.CreationTime;

        public override DateTime LastWriteDateTime => this.file.LastWriteTime;

        public override Stream OpenRead() => this.file.OpenRead();

        public override Stream OpenWrite(bool overwrite)
        {
            if (this.Exists && !overwrite)
            {
                throw new IOException("The file already exists: " + this.FullName);
            }

            this.file.Directory?.Create();
            return new FileStream(this.file.FullName, FileMode.Create, FileAccess.Write);
        }

        public override void Delete() => this.file.Delete();
    }
}
