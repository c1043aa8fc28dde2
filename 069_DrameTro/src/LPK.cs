using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using Lanrovel.SystemManagement.Utilities;

using DrameTro.Manifest;

using Xceed.FileSystem;
using Xceed.Zip;
using NordeVo;


namespace DrameTro
{
  /// <summary>
  /// Provides access to a Drametro (*.lpk)
  /// </summary>
  public class LPK
  {
    #region license Zip SDK

    /// <summary>
    /// The key is assigned once per process in the static constructor, so it is set before any
    /// archive in this class is created.
    /// </summary>
    static LPK()
    {
      // The license code is fixed for each Zip SDK license key.
      // Never change the license code!!!
      Licenser.LicenseKey = "YOUR-XCEED-ZIP-LICENSE-KEY";
    }

    #endregion

    #region fields

    private readonly FileAccess fileAccess;
    private readonly ZipArchive archive;

    #endregion

    #region ctors

    /// <summary>
    /// Package created empty in memory and always writable; the manifest gets a new id and no
    /// version until the first Save.
    /// </summary>
    private LPK()
    {
      this.archive = new ZipArchive(new MemoryFile());
      this.fileAccess = FileAccess.ReadWrite;
      this.PackageManifest = new PackageManifest();
    }

    /// <summary>
    /// With write access the whole disk file is copied into memory first, so every change stays in
    /// memory until Save writes it back. Read-only packages work directly on the disk file.
    /// </summary>
    private LPK(FileInfo lpkFile, FileAccess fileAccess)
    {
      this.fileAccess = fileAccess;
      if (IsWritable)
      {
        var memoryFile = new MemoryFile();
        var diskFile = new DiskFile(lpkFile.FullName);
        diskFile.CopyTo(memoryFile, true);
        this.archive = new ZipArchive(memoryFile);
      }
      else
      {
        this.archive = new ZipArchive(new DiskFile(lpkFile.FullName));
      }
    }

    #endregion

    #region properties

    public PackageManifest PackageManifest { get; private set; }

    /// <summary>
    /// Gets a value that indicates if the file was opened with write access.
    /// </summary>
    private bool IsWritable
    {
      get
      {
        // Both Write and ReadWrite carry the Write flag, so either counts as writable.
        return (fileAccess & FileAccess.Write) != 0;
      }
    }

    #endregion

    #region methods

    #region creating, opening files

    /// <summary>
    /// Creates a new package in memory
    /// </summary>
    /// <returns></returns>
    public static LPK Create()
    {
      return new LPK();
    }


    /// <summary>
    /// Opens a package file for reading or writing
    /// </summary>
    /// <param name="lpkFile"></param>
    /// <param name="fileAccess"></param>
    public static LPK Open(FileInfo lpkFile, FileAccess fileAccess)
    {
      if (lpkFile == null)
      {
        throw new ArgumentNullException("lpkFile");
      }

      if (!lpkFile.Exists)
      {
        throw new FileNotFoundException("Package file does not exist.");
      }

      var package = new LPK(lpkFile, fileAccess);
      package.PackageManifest = package.ReadPackageManifest();
      return package;
    }

    #endregion

    #region modules

    /// <summary>
    /// Adds a module (DLL or LDP) to the package. If a module with that name already exsits, it will be overritten.
    /// </summary>
    /// <param name="moduleFile">The module file to add. If relative to the current directory.</param>
    /// <param name="name">The name of the module. Must not contain special characters. If null, the filename is used.</param>
    /// <param name="version">The version of the module. If null, no version is applied.</param>
    public PackageModule AddModule(FileInfo moduleFile, string name, Version version)
    {
      if (moduleFile == null)
      {
        throw new ArgumentNullException("moduleFile");
      }

      if (!IsWritable)
      {
        throw new InvalidOperationException("Add module is not allowed at a package file which is opened with read-only access.");
      }

      var file = new DiskFile(moduleFile.FullName);
      // The file is copied to the archive root under its own name and replaces an entry of the
      // same name, so two modules with the same file name from different folders overwrite each
      // other.
      file.CopyTo(archive.RootFolder, true);

      var path = string.Format(CultureInfo.InvariantCulture, @"\{0}", moduleFile.Name);
      // The lookup goes by file name, not module name, so adding the same file again updates name
      // and version of the existing entry.
      var packageModule = GetModule(moduleFile);
      if (packageModule == null)
      {
        packageModule = new PackageModule(path, name, version);
        // The manifest keys modules by name, so a new module whose name equals an existing one
        // replaces that manifest entry.
        PackageManifest.AddModule(packageModule);
      }
      else
      {
        packageModule.Name = name;
        packageModule.Version = version;
      }

      return packageModule;
    }


    /// <summary>
    /// Gets all the modules included in the package
    /// </summary>
    public IEnumerable<PackageModule> Modules
    {
      get
      {
        return PackageManifest.Modules;
      }
    }

    /// <summary>
    /// Locates the module with the specified name.
    /// Returns null, if no module with the specified name is found.
    /// </summary>
    /// <param name="moduleName"></param>
    public PackageModule GetModule(string moduleName)
    {
      // Exact, case-sensitive comparison; a null module name in the manifest would throw here.
      return PackageManifest.Modules.FirstOrDefault(module => module.Name.Equals(moduleName));
    }

    /// <summary>
    /// Locates the module with the specified file name.
    /// Returns null, if no module with the specified file name is found.
    /// </summary>
    /// <param name="moduleFile"></param>
    public PackageModule GetModule(FileInfo moduleFile)
    {

      if (moduleFile == null)
      {
        return null;
      }

      return GetModuleByFileName(moduleFile.Name);
    }


    public PackageModule GetModuleByFileName(string moduleFileName)
    {
      if (string.IsNullOrEmpty(moduleFileName))
      {
        return null;
      }

      foreach (var packageModule in this.Modules)
      {
        // Matching uses the file name at the end of the path, ignoring case.
        if (packageModule.Path.EndsWith(@"\" + moduleFileName, StringComparison.OrdinalIgnoreCase))
        {
          return packageModule;
        }
      }

      return null;
    }

    /// <summary>
    /// Exports the specified module file to the specified directory
    /// </summary>
    /// <param name="packageModule"></param>
    /// <param name="targetDirectory"></param>
    /// <returns>FileInfo of the file in the target directory</returns>
    public FileInfo ExportModuleFile(PackageModule packageModule, DirectoryInfo targetDirectory)
    {
      if (targetDirectory == null)
      {
        throw new ArgumentNullException("targetDirectory");
      }

      if (!targetDirectory.Exists)
      {
        throw new DirectoryNotFoundException(targetDirectory.FullName);
      }

      // packageModule is not checked and must be non-null. Returns null when the file is not in
      // the archive.
      var file = archive.GetFile(packageModule.Path);
      if (file != null && file.Exists)
      {
        var targetFile = targetDirectory.AddFileName(file.Name);
        file.CopyTo(new DiskFile(targetFile.FullName), true);
        return targetFile;
      }
      else
      {
        return null;
      }
    }


    /// <summary>
    /// Removes a module with the specified name from the package.
    /// If no module with the name is contained, the method has no effect.
    /// </summary>
    /// <param name="moduleName"></param>
    public void RemoveModule(string moduleName)
    {
      var module = GetModule(moduleName);
      if (module == null)
      {
        return;
      }

      var file = archive.GetFile(module.Path);
      if (file != null && file.Exists)
      {
        file.Delete();
      }

      // The manifest entry is removed even if the archive held no file for it.
      PackageManifest.RemoveModule(module);
    }

    #endregion

    #region module properties

    /// <summary>
    /// Adds a property to the specified module. Use this property to add company specific module data to the package.
    /// If a property is already defined, it's value will be overwritten.
    /// </summary>
    /// <param name="packageModule"></param>
    /// <param name="propertyName"></param>
    /// <param name="propertyValue"></param>
    public static void AddModuleProperty(PackageModule packageModule, string propertyName, string propertyValue)
    {
      if (packageModule != null && !string.IsNullOrEmpty(propertyName))
      {
        packageModule.Properties[propertyName] = propertyValue;
      }
    }


    /// <summary>
    /// Gets all module properties for the specified module.
    /// </summary>
    /// <param name="packageModule"></param>
    public static PropertyCollection GetModuleProperties(PackageModule packageModule)
    {
      if (packageModule == null)
      {
        return null;
      }

      return packageModule.Properties;
    }

    /// <summary>
    /// Retrieves the value of the specified property
    /// </summary>
    /// <returns>Null, if the property was not defined</returns>
    /// <param name="packageModule"></param>
    /// <param name="propertyName"></param>
    public static string GetModulePropertyValue(PackageModule packageModule, string propertyName)
    {
      if (packageModule == null)
      {
        return null;
      }

      // Returns null for a null module and also for an unknown property.
      if (packageModule.Properties.ContainsKey(propertyName))
      {
        return packageModule.Properties[propertyName];
      }
      else
      {
        return null;
      }
    }


    #endregion

    #region saving

    /// <summary>
    /// Saves the package to the specified file.
    /// </summary>
    /// <param name="lpkFile"></param>
    public void Save(FileInfo lpkFile)
    {
      if (lpkFile == null)
      {
        throw new ArgumentNullException("lpkFile");
      }

      if (!IsWritable)
      {
        throw new InvalidOperationException("Save is not allowed at a package file which is opened with read-only access.");
      }

      // Each Save raises the minor version and drops build and revision, e.g. 2.3.4 becomes 2.4. A
      // manifest with no version starts at 1.0.
      if (PackageManifest.Version == null)
      {
        PackageManifest.Version = new Version(1, 0);
      }
      else
      {
        //Increase version  
        PackageManifest.Version = new Version(PackageManifest.Version.Major, PackageManifest.Version.Minor + 1);
      }

      // Write the manifest file...
      string manifestFileName;
      // An existing manifest keeps its file name. Otherwise it is named after the target file,
      // e.g. "Tools.lpk" gives "Tools.manifest".
      var manifestFiles = archive.GetFiles(false, "*.manifest");
      if (manifestFiles.Length != 0)
      {
        manifestFileName = manifestFiles[0].Name;
      }
      else
      {
        manifestFileName = Path.GetFileNameWithoutExtension(lpkFile.Name);
        manifestFileName = string.Format(CultureInfo.InvariantCulture, @"{0}.manifest", manifestFileName);
      }

      var manifestzStream = archive.CreateFile(manifestFileName, true).OpenWrite(true);
      PackageManifestWriter.Write(PackageManifest, manifestzStream);
      manifestzStream.Close();

      //Update package, save changed file to disk
      var diskFile = new DiskFile(lpkFile.FullName);
      // The manifest must be written to the archive before the in-memory host file is copied, or
      // the saved file would hold the old manifest.
      archive.HostFile.CopyTo(diskFile, true);
    }

    #endregion

    private PackageManifest ReadPackageManifest()
    {
      var manifestFiles = archive.GetFiles(false, "*.manifest");
      // Zero or several manifest files are both treated as unreadable.
      if (manifestFiles.Length != 1)
      {
        throw new PackageReadException("Package does not include a manifest file");
      }

      Stream stream = null;
      try
      {
        stream = manifestFiles[0].OpenRead();
        return PackageManifestReader.Read(stream);
      }
      finally
      {
        if (stream != null)
        {
          stream.Close();
        }
      }
    }


    private static string CreateValidFileName(string name)
    {
      // Every character outside letters, digits, German umlauts, ß, space and ~()._- becomes an
      // underscore, e.g. "a/b:c" gives "a_b_c".
      var regex = new Regex(@"[^~()0-9 a-zA-Z._äöüÄÖÜß-]");
      return regex.Replace(name, "_");
    }

    /// <summary>
    /// The hash covers a normalized manifest copy in which each module carries the hash of its
    /// file, so equal contents give equal hashes whatever the id, version or history.
    /// </summary>
    public string CalculateContentHash()
    {
      if (this.PackageManifest == null)
      {
        throw new ArgumentNullException("PackageManifest");
      }

      // Create a copy of the manifest with invariant id, version and history, because these are always changed without content update!
      var tempManifest = this.PackageManifest.GetCloneForContentHashCalculation();
      if (tempManifest == null)
      {
        throw new ArgumentNullException("tempManifest");
      }

      // update the ContentHash manifest properties of each module
      foreach (var packageModule in tempManifest.Modules)
      {
        var packageModuleContentHash = this.CalculateContentHash(packageModule);
        if (packageModuleContentHash == null)
        {
          throw new Exception("packageModuleContentHash is NULL");
        }
        // The property is set only on the copy, so the real manifest stays unchanged.
        packageModule.AddProperty("ContentHash", packageModuleContentHash);
      }

      // write new Manifest and calculate SHA256 content hash
      MemoryStream stream = new MemoryStream();
      try
      {
        PackageManifestWriter.Write(tempManifest, stream);

        //Calculate hash from temporary manifest
        return CalculateHash(stream);
      }
      finally
      {
        stream.Close();
      }
    }

    /// <summary>
    /// Nested .ldp and .zip entries are hashed through LDP, so only their content counts; other
    /// files are hashed byte for byte. A module whose file is missing throws.
    /// </summary>
    private string CalculateContentHash(PackageModule packageModule)
    {
      if (packageModule == null)
      {
        throw new ArgumentNullException("packageModule");
      }

      var file = this.archive.GetFile(packageModule.Path);
      if (file == null)
      {
        throw new ArgumentNullException("file");
      }

      if (string.IsNullOrEmpty(file.Name))
      {
        throw new Exception("Invalid file.Name");
      }

      string contentHash = null;
      if (file.Name.ToUpperInvariant().EndsWith(".LDP") && file is Xceed.Zip.ZippedFile)
      {
        // Package within Package: calculate hash of document package
        var moduleFileName = packageModule.Name;
        // A non-empty package name replaces the module name as the name of the temporary memory
        // file.
        if (this.PackageManifest.PackageName != null && !string.IsNullOrEmpty(this.PackageManifest.PackageName.Text))
        {
          moduleFileName = this.PackageManifest.PackageName.Text;
        }
        var memoryFile = new Xceed.FileSystem.MemoryFile(moduleFileName, file.FullName);
        file.CopyTo(memoryFile, true);
        contentHash = LDP.CalculateContentHash(memoryFile);
        memoryFile.Delete();
      }
      else if (file.Name.ToUpperInvariant().EndsWith(".ZIP") && file is Xceed.Zip.ZippedFile)
      {
        // zip within Package: calculate hash of document package zip
        var moduleFileName = packageModule.Name;
        if (this.PackageManifest.PackageName != null && !string.IsNullOrEmpty(this.PackageManifest.PackageName.Text))
        {
          moduleFileName = this.PackageManifest.PackageName.Text;
        }
        var memoryFile = new Xceed.FileSystem.MemoryFile(moduleFileName, file.FullName);
        file.CopyTo(memoryFile, true);
        contentHash = LDP.CalculateZipHash(memoryFile);
        memoryFile.Delete();
      }
      else
      {
        //Calculate hash
        Stream stream = file.OpenRead();
        {
          contentHash = CalculateHash(stream);
        }
        stream.Close();
      }

      return contentHash;

    }
      
    private static string CalculateHash(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      //resetting the position 
      stream.Position = 0;
      SHA256 sha256 = SHA256.Create("System.Security.Cryptography.SHA256CryptoServiceProvider");
      byte[] hash = sha256.ComputeHash(stream);

      // clean up the hash object
      sha256.Dispose();
      // The 32-byte digest is returned as a 44-character Base64 string.
      return Convert.ToBase64String(hash);
    }
  }

  #endregion
}
