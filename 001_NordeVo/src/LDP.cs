/*
 * Wraps a zip-based document archive as a package of main documents, each with culture-specific
 * string tables and extra data files, and adds versioning, RSA signatures and content hashing on
 * top. Create or Open must run first, since they set the archive, the LXD reader and the version
 * pair that every other instance member uses; Close then writes the in-memory version back before
 * closing. Every add or remove step goes through UpdateModificationData, which stamps the modifier
 * and bumps the revision, and drops any stored signature of a file it replaces or removes. Reading
 * merges a main document with string tables chosen by a culture fallback, while the static hash
 * methods walk a package's zip entries, blank its volatile metadata and reduce everything to one
 * SHA-256 value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Lanrovel.DocumentArchive;
using Lanrovel.DocumentArchive.Model;
using LanrovelXmlDocument;
using Xceed.FileSystem;
using Xceed.Zip;

namespace NordeVo
{
    /// <summary>
    /// <para xml:lang="de">Die Klasse NordeVo.LDP repräsentiert ein LDP-Dokument.</para>
    /// <para xml:lang="en">The class NordeVo.LDP represents an LDP document.</para>
    /// </summary>
    public class LDP
    {
		#region Inner Types

		#region StringTableType

		/// <summary>
		/// <para xml:lang="de">Die Enumeration NordeVo.LDP.StringTableType listet
		/// die unterstützten Typen von Stringtabellen auf.</para>
		/// <para xml:lang="en">The enumeration NordeVo.LDP.StringTableType lists the 
		/// supported types of string tables.</para>
		/// </summary>
		public enum StringTableType { Standard, SimpleTxt };

		#endregion // StringTableType

		#region SignatureVerificationResult

		/// <summary>
		/// <para xml:lang="de">Die Enumeration NordeVo.LDP.SignatureVerificationResult
		/// listet die möglichen Ergebnisse einer Signaturverifikation auf.</para>
		/// <para xml:lang="en">The enumeration NordeVo.LDP.SignatureVerificationResult
		/// lists the supported types possible results of a signature verification.</para>
		/// </summary>
		public enum SignatureVerificationResult { Valid, Invalid, Unknown };

		#endregion // SignatureVerificationResult

		#region LDPFileProperties

		/// <summary>
		/// Size and timestamps of one file stored in the package; the lookup methods return size 0
		/// with the current UTC time for both dates when the part or file is not found.
		/// </summary>
		public struct LDPFileProperties
        {
            public long Size;
            public DateTime Created;
            public DateTime Modified;

            public LDPFileProperties(long size, DateTime created, DateTime modified)
            {
                Size = size;
                Created = created;
                Modified = modified;
            }
        }
		#endregion // LDPFileProperties

		#endregion // Inner Types

		#region Constant members

		#region Consts for part content types

		/// <summary>
		/// <para xml:lang="de">Der Inhaltstyp "LDP/Application" kennzeichnet ein LDP-Dokument,
		/// das von Lanrovel via BMO (Business Message Object) an Lanrovel-Anwendungen (z.B. EASYgen)
		/// revolviert wird. Das LDP beinhaltet eine LXD-Datei sowie ggf. eine oder mehrere weitere LXD-Dateien
		/// und ggf. binäre Daten.</para>
		/// <para xml:lang="en">The content type "LDP/Application" characterizes an LDP document that 
		/// is sent from Lanrovel via BMO (Business Message Object) to a Lanrovel application (e.g. EASYgen).
		/// The LDP package contains an LXD file and, if applicable, one or more additional LXD files and/or
		/// binary data.</para>
		/// </summary>
		public const string PackageContentTypeLDPApplication = "LDP/Application";

		/// <summary>
		/// <para xml:lang="de">Der Inhaltstyp "LDP/Device" kennzeichnet ein LDP-Dokument,
		/// das eine LXD-Datei der Gerätebeschreibung enthält sowie ggf. eine oder mehrere weitere LXD-Dateien
		/// und ggf. binäre Daten.</para>
		/// <para xml:lang="en">The content type "LDP/Device" characterizes an LDP document that 
		/// contains an LXD file that represents the device description and, if applicable, 
		/// one or more additional LXD files and/of binary data.</para>
		/// </summary>
		public const string PackageContentTypeLDPDevice = "LDP/Device";

		/// <summary>
		/// The content type "LDP/DeviceModule" characterizes an LDP document that 
		/// contains an LXD file that represents a device module (e.g. jumper) and, if applicable, 
		/// one or more additional LXD files and/of binary data.
		/// </summary>
		public const string PackageContentTypeLDPDeviceModule = "LDP/DeviceModule";

		/// <summary>
		/// The content type "LDP/FBLibrary" characterizes an LDP document that 
		/// contains an LXD file that represents a library of function blocks
		/// and, if applicable, one or more additional LXD files and/of binary data.
		/// </summary>
		public const string PackageContentTypeLDPFBLibrary = "LDP/FBLibrary";

		/// <summary>
		/// The content type "LDP/Motor" characterizes an LDP document that 
		/// contains an LXD file that represents a motor description and, if applicable, 
		/// one or more additional LXD files and/of binary data.
		/// </summary>
		public const string PackageContentTypeLDPMotor = "LDP/Motor";

		/// <summary>
		/// The content type "LDP/Encoder" characterizes an LDP document that 
		/// contains an LXD file that represents an encoder description and, if applicable, 
		/// one or more additional LXD files and/of binary data.
		/// </summary>
		public const string PackageContentTypeLDPEncoder = "LDP/Encoder";

		/// <summary>
		/// The content type "Engineer/lxd" character a part of an LDP document that represents the main document.
		/// </summary>
		public const string PartContentTypeEngineerLXD = "Engineer/lxd";

		/// <summary>
		/// The content type "Engineer/lxd_strings" character a part of an LDP document that represents a string table.
		/// </summary>
		public const string PartContentTypeEngineerStringTable = "Engineer/lxd_strings";

		public static string PartContentTypeLDPStringTable = "LDP/StringTable";
		
		/// <summary>
		/// The content type "LDP/LXD" character a part of an LDP document that represents the main document.
		/// </summary>
		public const string PartContentTypeLDPLXD = "LDP/LXD";

		/// <summary>
		/// The content type "LDP/DataFile" character a part of an LDP document that represents a file with custom data.
		/// </summary>
		public const string PartContentTypeLDPDataFile = "LDP/DataFile";

		#endregion // Consts for part content types

		#region Consts for relations

		/// <summary>
		/// The relation type ""Rel/LDP/LXD" describes a relation between an LDP document and its main document.
		/// </summary>
		public const string RelationTypeMainDocument = "Rel/LDP/LXD";

		/// <summary>
		/// The relation type "Rel/LXD/StringTable" describes a relation between an LXD document
		/// and a string table that belongs to said LXD document.
		/// </summary>
		public const string RelationTypeStringTable = "Rel/LXD/StringTable";

		/// <summary>
		/// The relation type "Rel/LXD/DataFile" describes a relation between an LXD document
		/// and an arbitrary data file that belongs to said LXD document.
		/// </summary>
		public const string RelationTypeDataFile = "Rel/LXD/DataFile";

		/// <summary>
		/// The relation type "Rel/LXD/DataDirectory" describes a relation between an LXD document
		/// and an arbitrary directory that belongs to said LXD document.
		/// The directory itself isn't stored in the LDP, but a container with arbitrary data files 
		/// is stored within the LDP. Every data file of the container has the relation type 
		/// "Rel/LXD/DataFile". The relative path within the container provides information about 
		/// the sub-directories within the original directory that belonged to the LXD document.
		/// </summary>
		public const string RelationTypeDataDirectory = "Rel/LXD/DataDirectory";

		#endregion // Consts for relations

		/// <summary>
		/// string stored in the stringtable name if the simple text string tables is used.
		/// </summary>
		public const string SimpleTxtFragment = "SimpleTxt";

		#endregion // Constant members

		#region Constructors

		/// <summary>
		/// <para xml:lang="de">Erzeugt eine Instanz von NordeVo.LDP.</para>
		/// <para xml:lang="en">Creates an instance of NordeVo.LDP.</para>
		/// </summary>
		public LDP()
        {
            
        }

		#endregion // Constructors

		#region Public methods

		/// <summary>
		/// Writes the in-memory version into the archive properties just before closing, so
		/// revision bumps made by edits reach the saved package only here. If neither Create nor
		/// Open ran, archive is null and nothing happens.
		/// </summary>
		public void Close()
        {
            if (archive != null)
            {
                archive.Properties.Version = version;
                archive.Close();
            }
        }

        /// <summary>
        /// Uses low compression when no level is given.
        /// </summary>
        public void Create(string path, string contentType)
        {
            Create(path, contentType, CompressionLevel.Low);
        }

        public void Create(string path, string contentType, CompressionLevel compressionLevel)
        {
            packageFilePath = path;

            archive = LanrovelDocumentArchive.CreateArchive(new FileInfo(packageFilePath), compressionLevel);
            archive.Properties.ContentType = contentType;

            // The archive carries the saved version until Close replaces it with the working one.
            savedPackageVersion = new Version(0, 0, 0, 0);
            version = new Version(0, 0, 0, 1);
            archive.Properties.Version = savedPackageVersion;

            archive.Properties.Created = DateTime.UtcNow;
            // When the user's domain name, upper-cased, contains the fixed marker text, the author
            // is the machine name with a suffix instead of the user name; UpdateModificationData
            // applies the same rule to ModifiedBy.
            if (Environment.UserDomainName.ToUpperInvariant().Contains("LANROVEL"))
            {
                archive.Properties.CreatedBy = Environment.MachineName + " (Lanrovel)";
            }
            else
            {
                archive.Properties.CreatedBy = Environment.UserName;
            }
            archive.Properties.Modified = archive.Properties.Created;
            archive.Properties.ModifiedBy = archive.Properties.CreatedBy;

            // A fresh reader must exist before any Get method parses documents.
            lxdReader = new LXDReader();
        }

        /// <summary>
        /// An empty or null createdBy keeps the environment-derived author; ModifiedBy keeps the
        /// environment-derived value either way, because the base Create has already copied it.
        /// </summary>
        public void Create(string path, string contentType, string createdBy)
        {
            Create(path, contentType);

            if (!string.IsNullOrEmpty(createdBy))
            {
                archive.Properties.CreatedBy = createdBy;
            }
        }

        /// <summary>
        /// Opens an existing package with the given access. A stored version becomes both the saved
        /// and the working version, so opening and closing without edits writes it back unchanged;
        /// a package without a version is treated like a new one.
        /// </summary>
        public void Open(string path, FileAccess fileAccess)
        {
            packageFilePath = path;

            // OpenArchive is an instance method, so a throwaway archive object is created only to
            // call it.
            LanrovelDocumentArchive dummyArchive = new LanrovelDocumentArchive();
            archive = dummyArchive.OpenArchive(new FileInfo(packageFilePath), fileAccess);

            if (archive.Properties.Version != null)
            {
                savedPackageVersion = archive.Properties.Version;
                version = savedPackageVersion;
            }
            else
            {
                savedPackageVersion = new Version(0, 0, 0, 0);
                version = new Version(0, 0, 0, 1);
            }

            lxdReader = new LXDReader();
        }

		public void Add(LXDFileStructure lxdFileStructure)
		{
            string mainDocFileName = Path.GetFileName(lxdFileStructure.MainDocumentPath);
            AddMainDocumentFile(lxdFileStructure.MainDocumentPath);
            foreach (KeyValuePair<CultureInfo, string> pair in lxdFileStructure.StringTablePathList)
            {
                AddStringTableFile(pair.Value, pair.Key, StringTableType.Standard, mainDocFileName);
            }
            foreach (KeyValuePair<CultureInfo, string> pair in lxdFileStructure.SimpleTxtStringTablePathList)
            {
                AddStringTableFile(pair.Value, pair.Key, StringTableType.SimpleTxt, mainDocFileName);
            }
            foreach (string path in lxdFileStructure.DataFilePathList)
            {
                AddDataFile(path, mainDocFileName);
            }
            UpdateModificationData();
		}

        /// <summary>
        /// Returns a preview of every main document, without merging string tables.
        /// </summary>
        public IList<LXD> GetPreviewList()
        {
            return GetPreviewListPrivate(null);
        }

        /// <summary>
        /// Returns previews with string tables merged for the given cultures; GetLXDPrivate decides
        /// which table matches each culture.
        /// </summary>
        public IList<LXD> GetPreviewList(ICollection<CultureInfo> cultures)
        {
            return GetPreviewListPrivate(cultures);
        }

        /// <summary>
        /// Reads the main document in full without merging any string table.
        /// </summary>
        public LXD GetLXD(string mainDocumentName)
        {
            return GetLXDPrivate(archive.GetPart(mainDocumentName), false, null, StringTableType.Standard);
        }

        public LXD GetLXD(string mainDocumentName, ICollection<CultureInfo> cultures)
        {
            return GetLXDPrivate(archive.GetPart(mainDocumentName), false, cultures, StringTableType.Standard);
        }

        /// <summary>
        /// With a non-Standard type, the table of that type is merged after the base table for each
        /// resolved culture.
        /// </summary>
        public LXD GetLXD(string mainDocumentName, ICollection<CultureInfo> cultures, StringTableType stringTableType)
        {
            return GetLXDPrivate(archive.GetPart(mainDocumentName), false, cultures, stringTableType);
        }

        public static string GetVersionString(Version version)
        {
            string major = version.Major.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            string minor = version.Minor.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            string build = version.Build.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            string revision = version.Revision.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');

            return major + "." + minor + "." + build + "." + revision;
        }

        /// <summary>
        /// UpdateModificationData runs first so the modifier and time are stamped; its revision
        /// bump is then overwritten, so the working version ends up exactly packageVersion.
        /// </summary>
        public void SetPackageVersion(Version packageVersion)
        {
            UpdateModificationData();
            version = packageVersion;
        }

        /// <summary>
        /// Exports one main document and its parts into a layout a file structure can describe. For
        /// main document "Dev.lxd" and target "out", the document lands in out/Dev.lxd, each string
        /// table in out/&lt;culture name&gt;/, and each data file in out/Dev/. The returned
        /// structure can be passed back to Add.
        /// </summary>
        public LXDFileStructure ExportLXDFileStructure(string mainDocumentName, string targetDirectory)
        {
            ExportMainDocument(mainDocumentName, targetDirectory);
            LXDFileStructure lxdFiles = new LXDFileStructure(Path.Combine(targetDirectory, mainDocumentName));

            IDictionary<string, CultureInfo> exportedStringTables =
                ExportStringTables(mainDocumentName, null, targetDirectory, true);
            foreach (KeyValuePair<string, CultureInfo> pair in exportedStringTables)
            {
                string name = Path.GetFileName(pair.Key);
                if (!string.IsNullOrEmpty(name))
                {
                    // Tables are sorted into the two lists only by whether the exported file name
                    // contains SimpleTxtFragment, not by the table type stored in the archive.
                    if (name.Contains(SimpleTxtFragment)) // simle txt string table
                    {
                        lxdFiles.SimpleTxtStringTablePathList.Add(pair.Value, pair.Key);
                    }
                    else // standard string table
                    {
                        lxdFiles.StringTablePathList.Add(pair.Value, pair.Key);
                    }
                }
            }

            // Data files go into a subdirectory named after the main document without its
            // extension.
            IList<string> exportedDataFiles = ExportDataFiles(mainDocumentName, null, Path.Combine(targetDirectory, Path.GetFileNameWithoutExtension(mainDocumentName)));
            foreach (string dataFilePath in exportedDataFiles)
            {
                lxdFiles.DataFilePathList.Add(dataFilePath);
            }

            return lxdFiles;
        }

        /// <summary>
        /// Sets or overwrites a free-form package property; a null or empty name is ignored. Unlike
        /// file edits, this does not stamp the modifier or bump the revision.
        /// </summary>
        public void AddProperty(string propertyName, string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            if (archive.Properties.PropertyBag.ContainsKey(propertyName))
            {
                archive.Properties.PropertyBag[propertyName] = propertyValue;
            }
            else
            {
                archive.Properties.PropertyBag.Add(propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Returns null for a null or empty name and for a name that is not present.
        /// </summary>
        public string GetProperty(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName) && archive.Properties.PropertyBag.ContainsKey(propertyName))
            {
                return archive.Properties.PropertyBag[propertyName];
            }
            return null;
        }

        /// <summary>
        /// Replaces all stored signatures with fresh ones: every main document, string table and
        /// data file of every part is read fully into memory and signed with RSA over SHA-1, and
        /// the hex signature is stored under the file's full name. Signing does not bump the
        /// revision or stamp the modifier.
        /// </summary>
        public void SignContent(RSAParameters rsaParameters)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(rsaParameters);

            // Clearing first means signatures of files that no longer exist do not survive a
            // re-sign.
            Signatures.Clear();

            IList<string> mainDocumentNames = GetMainDocumentNames();
            foreach (string mainDocumentName in mainDocumentNames)
            {
                IArchivePart part = archive.GetPart(mainDocumentName);

                // Each part contributes its main document, then its string tables, then its data
                // files.
                SignArchiveFile(part.DescriptionFile, rsa);

                foreach (IStringTable stringTable in part.StringTables)
                {
                    SignArchiveFile(stringTable, rsa);
                }

                foreach (IArchiveFile dataFile in part.AdditionalFiles)
                {
                    SignArchiveFile(dataFile, rsa);
                }
            }
        }

        /// <summary>
        /// The key id is stored only after signing returns, so a signing failure leaves the
        /// previous id in place.
        /// </summary>
        public void SignContent(RSAParameters rsaParameters, string signatureKeyId)
        {
            SignContent(rsaParameters);

            SignatureKeyId = signatureKeyId;
        }

        /// <summary>
        /// Combines the results for a main document, its string tables and its data files: Invalid
        /// wins at once, any Unknown lowers the result to Unknown, and Valid needs every file to
        /// verify. A valid main document with one valid table and one unsigned data file gives
        /// Unknown; a tampered table gives Invalid whatever the others give. An unknown main
        /// document name gives Unknown.
        /// </summary>
        public SignatureVerificationResult VerifySignaturesOfLxdFileStructure(string mainDocumentName, RSAParameters rsaParameters)
        {
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.ImportParameters(rsaParameters);

            IArchivePart part = archive.GetPart(mainDocumentName);

            if (part == null)
            {
                return SignatureVerificationResult.Unknown;
            }

            SignatureVerificationResult result;

            result = VerifySingleFile(part.DescriptionFile, rsa);
            // An invalid main document skips the other files and is returned as is; an Unknown
            // main document still lets a later Invalid file decide.
            if (SignatureVerificationResult.Invalid != result)
            {
                foreach (IStringTable stringTable in part.StringTables)
                {
                    SignatureVerificationResult stringTableResult = VerifySingleFile(stringTable, rsa);
                    if (SignatureVerificationResult.Invalid == stringTableResult)
                    {
                        return SignatureVerificationResult.Invalid;
                    }
                    if (SignatureVerificationResult.Unknown == stringTableResult)
                    {
                        result = SignatureVerificationResult.Unknown;
                    }
                }

                foreach (IArchiveFile dataFile in part.AdditionalFiles)
                {
                    SignatureVerificationResult dataFileResult = VerifySingleFile(dataFile, rsa);
                    if (SignatureVerificationResult.Invalid == dataFileResult)
                    {
                        return SignatureVerificationResult.Invalid;
                    }
                    if (SignatureVerificationResult.Unknown == dataFileResult)
                    {
                        result = SignatureVerificationResult.Unknown;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks only the main document; a missing part or a missing signature gives Unknown.
        /// </summary>
        public SignatureVerificationResult VerifySignatureOfMainDocument(string mainDocumentName, RSAParameters rsaParameters)
        {
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.ImportParameters(rsaParameters);

            IArchivePart part = archive.GetPart(mainDocumentName);

            if (part == null)
            {
                return SignatureVerificationResult.Unknown;
            }

            return VerifySingleFile(part.DescriptionFile, rsa);
        }

        /// <summary>
        /// Finds the table by culture and type; a missing part or a missing table gives Unknown
        /// rather than Invalid.
        /// </summary>
        public SignatureVerificationResult VerifySignatureOfStringTable(string mainDocumentName, CultureInfo culture, StringTableType stringTableType, RSAParameters rsaParameters)
        {
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.ImportParameters(rsaParameters);

            IArchivePart part = archive.GetPart(mainDocumentName);

            if (part == null)
            {
                return SignatureVerificationResult.Unknown;
            }

            IStringTable stringTable = part.GetStringTable(culture, GetLdaStringTableType(stringTableType));

            if (stringTable == null)
            {
                return SignatureVerificationResult.Unknown;
            }

            return VerifySingleFile(stringTable, rsa);
        }

        /// <summary>
        /// Data files are looked up by name inside the part; a missing part or file gives Unknown.
        /// </summary>
        public SignatureVerificationResult VerifySignatureOfDataFile(string mainDocumentName, string dataFileName, RSAParameters rsaParameters)
        {
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.ImportParameters(rsaParameters);

            IArchivePart part = archive.GetPart(mainDocumentName);

            if (part == null)
            {
                return SignatureVerificationResult.Unknown;
            }

            IArchiveFile dataFile = part.GetAdditionalFile(dataFileName);

            if (dataFile == null)
            {
                return SignatureVerificationResult.Unknown;
            }

            return VerifySingleFile(dataFile, rsa);
        }

        /// <summary>
        /// Overwrites the author and time metadata and the working version directly, without
        /// calling UpdateModificationData, so the given values are kept until the next edit
        /// restamps them. ldpVersion goes to the working version and reaches the archive only on
        /// Close.
        /// </summary>
        internal void ResetMetaData(string creator, DateTime created, string lastModifiedBy, DateTime modified, Version ldpVersion)
        {
            Creator = creator;
            archive.Properties.Created = created;
            LastModifiedBy = lastModifiedBy;
            archive.Properties.Modified = modified;
            Version = ldpVersion;
        }

		#endregion // Public methods

		#region private implementation

        #region Main document

        /// <summary>
        /// Stores a file as a main document part named by its file name alone, so a file with the
        /// same name from another directory replaces the existing part, together with its string
        /// tables, data files and their signatures.
        /// </summary>
        public void AddMainDocumentFile(string externalPath)
        {
            if (archive.PartExists(Path.GetFileName(externalPath)))
            {
                RemoveMainDocument(Path.GetFileName(externalPath));
            }

            archive.AddPart(Path.GetFileName(externalPath), new FileInfo(externalPath));
            UpdateModificationData();
        }

        public LXD GetMainDocument(string mainDocumentName)
        {
            return GetLXDPrivate(archive.GetPart(mainDocumentName), false, null, StringTableType.Standard);
        }

        /// <summary>
        /// previewOnly makes the reader parse only a preview of the document; no string tables are
        /// merged.
        /// </summary>
        public LXD GetMainDocument(string mainDocumentName, bool previewOnly)
        {
            return GetLXDPrivate(archive.GetPart(mainDocumentName), previewOnly, null, StringTableType.Standard);
        }

        /// <summary>
        /// Returns the document names of all parts in archive order, or an empty list when there
        /// are none.
        /// </summary>
        public IList<string> GetMainDocumentNames()
        {
            List<string> list = new List<string>();
            if (archive.Parts != null && 0 < archive.Parts.Count)
            {
                foreach (IArchivePart part in archive.Parts)
                {
                    list.Add(part.DocumentName);
                }
            }
            return list;
        }

        /// <summary>
        /// A missing part yields size 0 and the current UTC time for both dates instead of an
        /// exception.
        /// </summary>
        public LDPFileProperties GetMainDocumentFileProperties(string mainDocumentName)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return new LDPFileProperties(0L, DateTime.UtcNow, DateTime.UtcNow);
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            return new LDPFileProperties(part.DescriptionFile.Size, part.DescriptionFile.CreationDateTime, part.DescriptionFile.LastWriteDateTime);
        }

        /// <summary>
        /// Does nothing for an unknown name; otherwise creates the target directory if needed and
        /// exports the description file there.
        /// </summary>
        public void ExportMainDocument(string mainDocumentName, string targetDirectory)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return;
            }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            archive.GetPart(mainDocumentName).DescriptionFile.Export(new DirectoryInfo(targetDirectory));
        }

        /// <summary>
        /// Drops the stored signatures of the main document, its string tables and its data files
        /// before removing the part, so no signature entry outlives the file it covers. Unknown
        /// names are ignored without bumping the revision.
        /// </summary>
        public void RemoveMainDocument(string mainDocumentName)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);

            if (Signatures != null && Signatures.ContainsKey(part.DescriptionFile.FullName))
            {
                Signatures.Remove(part.DescriptionFile.FullName);
            }
            foreach (IStringTable stringTable in part.StringTables)
            {
                if (Signatures != null && Signatures.ContainsKey(stringTable.FullName))
                {
                    Signatures.Remove(stringTable.FullName);
                }
            }
            foreach (IArchiveFile dataFile in part.AdditionalFiles)
            {
                if (Signatures != null && Signatures.ContainsKey(dataFile.FullName))
                {
                    Signatures.Remove(dataFile.FullName);
                }
            }

            archive.RemovePart(mainDocumentName);
            UpdateModificationData();
        }
        #endregion // Main document

        #region String table

        /// <summary>
        /// Adds the table as a Standard string table.
        /// </summary>
        public void AddStringTableFile(string externalPath, CultureInfo cultureInfo, string mainDocumentName)
        {
            AddStringTableFile(externalPath, cultureInfo, StringTableType.Standard, mainDocumentName);
        }

        /// <summary>
        /// Attaches a string table file to an existing part, one table per culture and type pair:
        /// an existing table for the same pair is removed first, along with its signature. If the
        /// part does not exist the call returns without error and without bumping the revision.
        /// </summary>
        public void AddStringTableFile(string externalPath, CultureInfo cultureInfo, StringTableType stringTableType, string mainDocumentName)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            Lanrovel.DocumentArchive.Model.StringTableType lxdStringTableType = GetLdaStringTableType(stringTableType);

            if (part.StringTableExists(cultureInfo, lxdStringTableType))
            {
                IStringTable existingStringTable = part.GetStringTable(cultureInfo, lxdStringTableType);
                if (Signatures != null && 0 < Signatures.Count)
                {
                    Signatures.Remove(existingStringTable.FullName);
                }
                part.RemoveStringTable(cultureInfo, lxdStringTableType);
            }

            part.AddStringTable(cultureInfo, lxdStringTableType, new FileInfo(externalPath));
            UpdateModificationData();
        }

        public LXD GetStringTable(string mainDocumentName, string tableFileNameValue)
        {
            return GetStringTable(mainDocumentName, tableFileNameValue, false);
        }

        /// <summary>
        /// Finds a table by its stored name and parses it; returns null when the part or name is
        /// unknown or when the parsed document is not a string table. The returned document's
        /// FileName is set to the table name.
        /// </summary>
        public LXD GetStringTable(string mainDocumentName, string tableFileNameValue, bool previewOnly)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return null;
            }

            IStringTable stringTable = null;
            foreach (IStringTable table in archive.GetPart(mainDocumentName).StringTables)
            {
                if (table.Name == tableFileNameValue)
                {
                    stringTable = table;
                    break;
                }
            }
            if (stringTable == null)
            {
                return null;
            }

            Stream tableStream = stringTable.OpenRead();
            XmlReader reader = XmlReader.Create(tableStream);
            LXD stringTableLXD = previewOnly ? lxdReader.ReadPreview(reader) : lxdReader.Read(reader);
            reader.Close();
            tableStream.Close();

            if (!stringTableLXD.IsStringTable)
            {
                return null;
            }

            stringTableLXD.FileName = stringTable.Name;
            return stringTableLXD;
        }

        /// <summary>
        /// Lists only Standard tables.
        /// </summary>
        public IList<string> GetStringTableNames(string mainDocumentName)
        {
            return GetStringTableNames(mainDocumentName, StringTableType.Standard);
        }

        /// <summary>
        /// Returns names of the part's tables whose stored type matches; an unknown part gives an
        /// empty list.
        /// </summary>
        public IList<string> GetStringTableNames(string mainDocumentName, StringTableType stringTableType)
        {
            List<string> list = new List<string>();
            if (!archive.PartExists(mainDocumentName))
            {
                return list;
            }

            Lanrovel.DocumentArchive.Model.StringTableType lxdStringTableType = GetLdaStringTableType(stringTableType);

            IArchivePart part = archive.GetPart(mainDocumentName);
            foreach (IStringTable table in part.StringTables)
            {
                if (table.StringTableType == lxdStringTableType)
                {
                    list.Add(table.Name);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the name of the first table for the culture, whatever its type, in the part's
        /// order; null if none.
        /// </summary>
        public string GetStringTableName(string mainDocumentName, CultureInfo culture)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return null;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            foreach (IStringTable table in part.StringTables)
            {
                if (table.Culture.Equals(culture))
                {
                    return table.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Like the overload above, but the table must also have the requested type.
        /// </summary>
        public string GetStringTableName(string mainDocumentName, CultureInfo culture, StringTableType stringTableType)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return null;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            foreach (IStringTable table in part.StringTables)
            {
                if (table.Culture.Equals(culture))
                {
                    if (table.StringTableType.Equals(GetLdaStringTableType(stringTableType)))
                    {
                        return table.Name;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects each culture once, in order of first appearance, so a culture with both a
        /// Standard and a SimpleTxt table appears a single time.
        /// </summary>
        public IList<CultureInfo> GetCulturesOfStringTables(string mainDocumentName)
        {
            List<CultureInfo> list = new List<CultureInfo>();
            if (!archive.PartExists(mainDocumentName))
            {
                return list;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            foreach (IStringTable table in part.StringTables)
            {
                bool isAlreadyInList = false;
                foreach (CultureInfo ci in list)
                {
                    if (ci.Equals(table.Culture))
                    {
                        isAlreadyInList = true;
                        break;
                    }
                }
                if (!isAlreadyInList)
                {
                    list.Add(table.Culture);
                }
            }
            return list;
        }

        /// <summary>
        /// Finds the table by stored name; a missing part or table gives size 0 and current UTC
        /// times.
        /// </summary>
        public LDPFileProperties GetStringTableFileProperties(string mainDocumentName, string tableFileNameValue)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return new LDPFileProperties(0L, DateTime.UtcNow, DateTime.UtcNow);
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            IStringTable stringTable = null;
            foreach (IStringTable table in part.StringTables)
            {
                if (table.Name == tableFileNameValue)
                {
                    stringTable = table;
                    break;
                }
            }
            if (stringTable == null)
            {
                return new LDPFileProperties(0L, DateTime.UtcNow, DateTime.UtcNow);
            }

            return new LDPFileProperties(stringTable.Size, stringTable.CreationDateTime, stringTable.LastWriteDateTime);
        }

        /// <summary>
        /// Exports the named tables, or every table when the name list is null, and maps each
        /// exported path to its culture. With separateSubDirectories each table goes into a
        /// subdirectory named after its culture, such as out/de-DE/; the invariant culture has an
        /// empty name and so lands in out itself. Without it all tables share targetDirectory, and
        /// two tables exporting to the same path make Dictionary.Add throw.
        /// </summary>
        public IDictionary<string, CultureInfo> ExportStringTables(string mainDocumentName, IList<string> stringTableFileNames, string targetDirectory, bool separateSubDirectories)
        {
            Dictionary<string, CultureInfo> list = new Dictionary<string, CultureInfo>();
            if (!archive.PartExists(mainDocumentName))
            {
                return list;
            }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            string directory = targetDirectory;
            foreach (IStringTable table in archive.GetPart(mainDocumentName).StringTables)
            {
                if (stringTableFileNames == null || stringTableFileNames.Contains(table.Name))
                {
                    if (separateSubDirectories)
                    {
                        directory = Path.Combine(targetDirectory, table.Culture.Name);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }
                    }

                    table.Export(new DirectoryInfo(directory));
                    list.Add(Path.Combine(directory, table.Name), table.Culture);
                }
            }
            return list;
        }

        /// <summary>
        /// Removes the named tables, or all of them when the list is null, together with their
        /// signatures. Matches are collected first so the part's table collection is not changed
        /// while it is being enumerated. The revision is bumped even when nothing matched.
        /// </summary>
        public void RemoveStringTables(string mainDocumentName, IList<string> stringTableFileNames)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            List<IStringTable> removeStringTables = new List<IStringTable>();

            foreach (IStringTable table in part.StringTables)
            {
                if (stringTableFileNames == null || stringTableFileNames.Contains(table.Name))
                {
                    removeStringTables.Add(table);
                }
            }

            foreach (IStringTable table in removeStringTables)
            {
                if (Signatures != null && Signatures.ContainsKey(table.FullName))
                {
                    Signatures.Remove(table.FullName);
                }
                part.RemoveStringTable(table.Culture, table.StringTableType);
            }
            UpdateModificationData();
        }

        #endregion // String table

        #region Data file

        /// <summary>
        /// Attaches a data file keyed by its file name; a data file with the same name is replaced
        /// and its signature dropped. Unknown parts are ignored silently.
        /// </summary>
        public void AddDataFile(string externalDataFilePath, string mainDocumentName)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            if (part.AdditionalFileExists(Path.GetFileName(externalDataFilePath)))
            {
                IArchiveFile dataFile = part.GetAdditionalFile(Path.GetFileName(externalDataFilePath));
                if (Signatures != null && 0 < Signatures.Count)
                {
                    Signatures.Remove(dataFile.FullName);
                }
                part.RemoveAdditionalFile(Path.GetFileName(externalDataFilePath));
            }

            part.AddAdditionalFile(new FileInfo(externalDataFilePath));
            UpdateModificationData();
        }

        /// <summary>
        /// Exports the named data files, or all when the list is null, flat into targetDirectory,
        /// which is created if needed, and returns the target paths.
        /// </summary>
        public IList<string> ExportDataFiles(string mainDocumentName, IList<string> dataFileNames, string targetDirectory)
        {
            List<string> list = new List<string>();
            if (!archive.PartExists(mainDocumentName))
            {
                return list;
            }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            foreach (IArchiveFile dataFile in archive.GetPart(mainDocumentName).AdditionalFiles)
            {
                if (dataFileNames == null || dataFileNames.Contains(dataFile.Name))
                {
                    dataFile.Export(new DirectoryInfo(targetDirectory));
                    list.Add(Path.Combine(targetDirectory, dataFile.Name));
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the names of the part's data files; empty for an unknown part.
        /// </summary>
        public IList<string> GetDataFileNames(string mainDocumentName)
        {
            List<string> list = new List<string>();
            if (!archive.PartExists(mainDocumentName))
            {
                return list;
            }

            foreach (IArchiveFile part in archive.GetPart(mainDocumentName).AdditionalFiles)
            {
                list.Add(part.Name);
            }
            return list;
        }

        /// <summary>
        /// Each of the three misses, an unknown part, an unknown file or a null lookup result,
        /// yields size 0 and current UTC times.
        /// </summary>
        public LDPFileProperties GetDataFileProperties(string mainDocumentName, string dataFileName)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return new LDPFileProperties(0L, DateTime.UtcNow, DateTime.UtcNow);
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            if (!part.AdditionalFileExists(dataFileName))
            {
                return new LDPFileProperties(0L, DateTime.UtcNow, DateTime.UtcNow);
            }

            IArchiveFile dataFile = part.GetAdditionalFile(dataFileName);
            if (dataFile == null)
            {
                return new LDPFileProperties(0L, DateTime.UtcNow, DateTime.UtcNow);
            }

            return new LDPFileProperties(dataFile.Size, dataFile.CreationDateTime, dataFile.LastWriteDateTime);
        }

        /// <summary>
        /// Same collect-then-remove pattern as RemoveStringTables; signatures of removed files are
        /// dropped and the revision is bumped even if nothing matched.
        /// </summary>
        public void RemoveDataFiles(string mainDocumentName, IList<string> dataFileNames)
        {
            if (!archive.PartExists(mainDocumentName))
            {
                return;
            }

            IArchivePart part = archive.GetPart(mainDocumentName);
            List<IArchiveFile> removeDataFiles = new List<IArchiveFile>();

            foreach (IArchiveFile dataFile in part.AdditionalFiles)
            {
                if (dataFileNames == null || dataFileNames.Contains(dataFile.Name))
                {
                    removeDataFiles.Add(dataFile);
                }
            }

            foreach (IArchiveFile dataFile in removeDataFiles)
            {
                if (Signatures != null && Signatures.ContainsKey(dataFile.FullName))
                {
                    Signatures.Remove(dataFile.FullName);
                }
                part.RemoveAdditionalFile(dataFile.Name);
            }
            UpdateModificationData();
        }
        #endregion // Data file

        #region Verifying signatures
        /// <summary>
        /// Returns Unknown when there is no signature dictionary, no entry under the file's full
        /// name, or a null entry. Otherwise the stored hex text is turned back into bytes, the
        /// whole file is read into memory and checked with RSA over SHA-1, the scheme
        /// SignArchiveFile uses; a mismatch gives Invalid. An entry with non-hex characters makes
        /// StringToByteArray throw instead of returning a result.
        /// </summary>
        private SignatureVerificationResult VerifySingleFile(IArchiveFile archiveFile, RSACryptoServiceProvider rsa)
        {
			if (Signatures == null)
            {
                return SignatureVerificationResult.Unknown;
            }
			if (!Signatures.ContainsKey(archiveFile.FullName))
            {
                return SignatureVerificationResult.Unknown;
            }

			string hexValue = Signatures[archiveFile.FullName];
            if (hexValue == null)
            {
                return SignatureVerificationResult.Unknown;
            }
            byte[] signatureValue = StringToByteArray(hexValue);

			// The file is buffered completely because VerifyData takes a byte array.
			Stream archiveFileStream = archiveFile.OpenRead();
            MemoryStream memoryStream = new MemoryStream();
            archiveFileStream.CopyTo(memoryStream);
            byte[] archiveFileBytes = memoryStream.ToArray();
            memoryStream.Close();
            archiveFileStream.Close();

            if (rsa.VerifyData(archiveFileBytes, new SHA1CryptoServiceProvider(), signatureValue))
            {
                return SignatureVerificationResult.Valid;
            }

            return SignatureVerificationResult.Invalid;
		}
        #endregion // Verifying signatures
        #endregion // private implementation

        #region Private implementation

        /// <summary>
        /// Builds one preview per part with Standard tables only; when cultures is null no tables
        /// are merged.
        /// </summary>
        private IList<LXD> GetPreviewListPrivate(IEnumerable<CultureInfo> cultures)
        {
            List<LXD> list = new List<LXD>();
            foreach (IArchivePart part in archive.Parts)
            {
                LXD lxd = GetLXDPrivate(part, true, cultures, StringTableType.Standard);
                list.Add(lxd);
            }
            return list;
        }

        /// <summary>
        /// Parses a table with the shared reader and merges its dictionaries into lxd; a file that
        /// does not parse as a string table is ignored.
        /// </summary>
        private void MergeStringTableForGetLXD(LXD lxd, IStringTable stringTable, bool previewOnly)
        {
            Stream stringTableStream = stringTable.OpenRead();
            XmlReader cultureSpecificReader = XmlReader.Create(stringTableStream);
            LXD cultureSpecificLxd = previewOnly ? lxdReader.ReadPreview(cultureSpecificReader) : lxdReader.Read(cultureSpecificReader);
            cultureSpecificReader.Close();
            stringTableStream.Close();

            if (!cultureSpecificLxd.IsStringTable)
            {
                return;
            }

            lxd.UpdateDictionaries(cultureSpecificLxd);
        }

        /// <summary>
        /// Reads the part's main document, then for each requested culture picks the closest table
        /// culture and merges it. The cascade is: exact match with the document's own culture,
        /// exact match among table cultures, a neutral culture with the same language (document
        /// first, then tables), and finally any culture with the same language. Cultures are
        /// processed in the given order, so a later culture can update entries set by an earlier
        /// one.
        /// </summary>
        private LXD GetLXDPrivate(IArchivePart part, bool previewOnly, IEnumerable<CultureInfo> cultures, StringTableType stringTableType)
        {
            Stream lxdStream = part.DescriptionFile.OpenRead();
            XmlReader reader = XmlReader.Create(lxdStream);
            LXD lxd = previewOnly ? lxdReader.ReadPreview(reader) : lxdReader.Read(reader);
            reader.Close();
            lxdStream.Close();
            // FileName is set to the part's name so callers can pass it back to the name-based
            // methods.
            lxd.FileName = part.DocumentName;

            if (cultures == null)
            {
                return lxd;
            }

            foreach (CultureInfo cultureInfo in cultures)
            {
                CultureInfo stringTableCulture = null;

                // For a request of de-AT with document culture en and table cultures de and fr-FR:
                // no exact match, en has another language, so the neutral search over the tables
                // picks de.
                if (cultureInfo.Equals(lxd.Culture))
                {
                    stringTableCulture = lxd.Culture;
                }
                else if (part.AvailableStringTableCultures.Contains(cultureInfo))
                {
                    stringTableCulture = cultureInfo;
                }
                else
                {
                    if (lxd.Culture.IsNeutralCulture && lxd.Culture.TwoLetterISOLanguageName.Equals(cultureInfo.TwoLetterISOLanguageName))
                    {
                        stringTableCulture = lxd.Culture;
                    }
                    else
                    {
                        foreach (CultureInfo availableCulture in part.AvailableStringTableCultures)
                        {
                            if (availableCulture.IsNeutralCulture && availableCulture.TwoLetterISOLanguageName.Equals(cultureInfo.TwoLetterISOLanguageName))
                            {
                                stringTableCulture = availableCulture;
                                break;
                            }
                        }
                    }
                    // Reached when no neutral culture matched: a request of de-AT with only a
                    // de-DE table falls through to here and picks de-DE by language alone.
                    if (stringTableCulture == null)
                    {
                        if (lxd.Culture.TwoLetterISOLanguageName.Equals(cultureInfo.TwoLetterISOLanguageName))
                        {
                            stringTableCulture = lxd.Culture;
                        }
                        else
                        {
                            foreach (CultureInfo availableCulture in part.AvailableStringTableCultures)
                            {
                                if (availableCulture.TwoLetterISOLanguageName.Equals(cultureInfo.TwoLetterISOLanguageName))
                                {
                                    stringTableCulture = availableCulture;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (stringTableCulture != null)
                {
                    // The one-argument lookup supplies the base table; when the chosen culture is
                    // the document's own and no table exists for it, nothing is merged.
                    IStringTable cultureSpecificTable = part.GetStringTable(stringTableCulture);
                    if (cultureSpecificTable != null)
                    {
                        MergeStringTableForGetLXD(lxd, cultureSpecificTable, previewOnly);
                    }

                    // For SimpleTxt the typed table is merged after the base table, so its entries
                    // take effect last.
                    if (stringTableType != StringTableType.Standard)
                    {
                        IStringTable stringTable = part.GetStringTable(stringTableCulture, GetLdaStringTableType(stringTableType));
                        if (stringTable != null)
                        {
                            MergeStringTableForGetLXD(lxd, stringTable, previewOnly);
                        }
                    }
                }
            }

            return lxd;
        }

        public static System.Version IncrementRevision(Version version)
        {
            int revision = 0;
            if (0 < version.Revision)
            {
                revision = version.Revision;
            }
            int build = 0;
            if (0 < version.Build)
            {
                build = version.Build;
            }
            int minor = 0;
            if (0 < version.Minor)
            {
                minor = version.Minor;
            }
            int major = 0;
            if (0 < version.Major)
            {
                major = version.Major;
            }
            return new Version(major, minor, build, revision + 1);
        }

        /// <summary>
        /// Called by every add and remove method: stamps the modification time in UTC and the
        /// modifier, using the same domain rule as Create, and bumps the working revision. The new
        /// version stays in memory and reaches the archive only when Close runs.
        /// </summary>
        private void UpdateModificationData()
        {
            archive.Properties.Modified = DateTime.UtcNow;
            if (Environment.UserDomainName.ToUpperInvariant().Contains("LANROVEL"))
            {
                archive.Properties.ModifiedBy = Environment.MachineName + " (Lanrovel)";
            }
            else
            {
                archive.Properties.ModifiedBy = Environment.UserName;
            }
            version = IncrementRevision(version);
        }

		/// <summary>
		/// Maps the public enum to the archive model's enum; any value outside the two known
		/// members falls back to Standard.
		/// </summary>
		private static Lanrovel.DocumentArchive.Model.StringTableType GetLdaStringTableType(StringTableType stringTableType)
		{
			if (stringTableType == StringTableType.Standard)
			{
				return Lanrovel.DocumentArchive.Model.StringTableType.Standard;
			}

			if (stringTableType == StringTableType.SimpleTxt)
			{
				return Lanrovel.DocumentArchive.Model.StringTableType.SimpleTxt;
			}

			return Lanrovel.DocumentArchive.Model.StringTableType.Standard;
		}

        /// <summary>
        /// Signs the file's whole content with RSA over SHA-1 and stores the signature as hex under
        /// the file's full name, the key VerifySingleFile and the remove methods use.
        /// </summary>
        private void SignArchiveFile(IArchiveFile archiveFile, RSACryptoServiceProvider rsa)
        {
			Stream archiveFileStream = archiveFile.OpenRead();
            MemoryStream memoryStream = new MemoryStream();
            archiveFileStream.CopyTo(memoryStream);
            byte[] archiveFileBytes = memoryStream.ToArray();
            memoryStream.Close();
            archiveFileStream.Close();

			byte[] signatureValue = rsa.SignData(archiveFileBytes, new SHA1CryptoServiceProvider());
            string hexValue = ByteArrayToString(signatureValue);

            AddSignature(archiveFile.FullName, hexValue);
		}

        /// <summary>
        /// Writes each byte as two uppercase hex digits, padding values below 0x10 with a leading
        /// zero: {0x0A, 0xFF} gives "0AFF". An empty array leaves the result null.
        /// </summary>
        private static string ByteArrayToString(byte[] array)
        {
            string stringValue = null;

            for (int i = 0; i < array.Length; ++i)
            {
                byte byteValue = array[i];
                if (byteValue < 0x10)
                {
                    stringValue = stringValue + "0" + byteValue.ToString("X", LXD.NUMERICFORMATPROVIDER);
                }
                else
                {
                    stringValue += byteValue.ToString("X", LXD.NUMERICFORMATPROVIDER);
                }
            }

			return stringValue;
		}

        /// <summary>
        /// Parses hex text back to bytes from the right end, two characters at a time, so an odd
        /// length gets an implied leading zero: "ABC" becomes {0x0A, 0xBC}. An empty string gives
        /// an empty array, and a non-hex character makes Byte.Parse throw FormatException.
        /// </summary>
        private static byte[] StringToByteArray(string stringValue)
        {
            int remainder;
            int arrayLength = Math.DivRem(stringValue.Length, 2, out remainder);
            if (remainder != 0)
            {
                ++arrayLength;
            }

			byte[] byteValues = new byte[arrayLength];

			int stringIndex = stringValue.Length - 1;
            int arrayIndex = arrayLength - 1;

			for (; stringIndex >= 0; stringIndex -= 2)
            {
                char lower = stringValue[stringIndex];
                // The leftmost character of an odd-length string has no partner, so it is paired
                // with '0' as the high digit.
                char upper = '0';
                if (stringIndex - 1 >= 0)
                {
                    upper = stringValue[stringIndex - 1];
                }

				string bytevalueString = upper.ToString(LXD.NUMERICFORMATPROVIDER) + lower.ToString(LXD.NUMERICFORMATPROVIDER);
                byteValues[arrayIndex] = Byte.Parse(bytevalueString, NumberStyles.HexNumber, LXD.NUMERICFORMATPROVIDER);

                --arrayIndex;
			}

			return byteValues;
		}
        /// <summary>
        /// Writes or overwrites the signature entry for a file path in the archive properties; a
        /// null or empty path is ignored.
        /// </summary>
        private void AddSignature(string internalFilePath, string signatureValue)
        {
			if (string.IsNullOrEmpty(internalFilePath))
            {
                return;
            }

            if (archive.Properties.Signatures.ContainsKey(internalFilePath))
            {
                archive.Properties.Signatures[internalFilePath] = signatureValue;
            }
            else
            {
                archive.Properties.Signatures.Add(internalFilePath, signatureValue);
            }
        }

		/// <summary>
		/// Rewinds a seekable stream before hashing so the whole content counts; the memory streams
		/// passed in by CalculateLxdHash and CalculateContentHash sit at their end after writing
		/// and would otherwise hash as empty. A non-seekable stream is hashed from its current
		/// position. The SHA-256 result is returned as Base64.
		/// </summary>
		private static string CalculateHash(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			if (stream.CanSeek)
			{
                stream.Position = 0;
			}

			SHA256 sha256 = SHA256.Create("System.Security.Cryptography.SHA256CryptoServiceProvider");
			byte[] hashValue = sha256.ComputeHash(stream);
            sha256.Dispose();

            return Convert.ToBase64String(hashValue);
        }

		/// <summary>
		/// Hashes an LXD file by its parsed content rather than its bytes: it is read, its
		/// DescriptionInformation element is removed, and the rest is written back out and hashed.
		/// Changes confined to DescriptionInformation, and differences the reader and writer
		/// normalize away, therefore leave the hash unchanged.
		/// </summary>
		private static string CalculateLxdHash(AbstractFile abstractFile)
		{
			if (abstractFile == null)
			{
				throw new ArgumentNullException("abstractFile");
			}

			Stream stream = abstractFile.OpenRead();
			XmlReader reader = XmlReader.Create(stream);
			LanrovelXmlDocument.LXD lxd = new LXDReader().Read(reader);
			reader.Close();
			stream.Close();

			if (lxd.DescriptionInformation != null)
			{
				lxd.RemoveChild(lxd.DescriptionInformation);
			}

			MemoryStream targetStream = new MemoryStream();
			XmlWriter writer = XmlWriter.Create(targetStream);
			new LXDWriter().Write(lxd, writer);
			// Closing the writer does not close targetStream, since XmlWriter.Create leaves
			// CloseOutput false by default, so the stream can still be hashed below.
			writer.Flush();
			writer.Close();

			string hash = CalculateHash(targetStream);
            targetStream.Close();

            return hash;
		}

        /// <summary>
        /// Computes one hash for a whole package that ignores its version, dates and authors. Every
        /// zip entry except properties.xml is hashed by kind: LXD files by content, zip files by
        /// their entries, nested packages recursively, anything else by raw bytes. The results,
        /// sorted by full path, are added to a copy of properties.xml whose volatile fields are
        /// blanked, and that document is serialized and hashed, so two saves of the same content
        /// give the same value.
        /// </summary>
        public static string CalculateContentHash(AbstractFile ldpAbstractFile)
        {
            if (ldpAbstractFile == null)
            {
                throw new ArgumentNullException("ldpAbstractFile");
            }

            // The package is opened as a zip and all files in all folders are listed.
            AbstractFile[] abstractFiles = new ZipArchive(ldpAbstractFile).RootFolder.GetFiles(true);
            SortedDictionary<string, string> hashData = new SortedDictionary<string, string>();
            AbstractFile propertiesXml = null;

            foreach (AbstractFile abstractFile in abstractFiles)
            {
                // Matched by name alone, case-insensitively, so a properties.xml in any folder is
                // taken; if there are several, the last one seen wins.
                if (abstractFile.Name.ToUpperInvariant().Equals("PROPERTIES.XML"))
                {
                    propertiesXml = abstractFile;
                    continue;
                }

                string extension = Path.GetExtension(abstractFile.Name);
                string hashValueString;

                if (extension.ToUpperInvariant().Equals(".LXD"))
                {
                    hashValueString = CalculateLxdHash(abstractFile);
                }
                else if (extension.ToUpperInvariant().Equals(".ZIP"))
                {
                    hashValueString = CalculateZipHash(abstractFile);
                }
                else if (extension.ToUpperInvariant().Equals(".LDP") && abstractFile is ZippedFile)
                {
                    MemoryFile memoryFile = new MemoryFile(ldpAbstractFile.FullName, abstractFile.FullName);
                    abstractFile.CopyTo(memoryFile, true);

                    hashValueString = CalculateContentHash(memoryFile);

                    memoryFile.Delete();
                }
                else
                {
                    Stream stream = abstractFile.OpenRead();
                    hashValueString = CalculateHash(stream);
                    stream.Close();
                }

                if (hashValueString == null)
                {
                    throw new Exception("HashValueString is NULL");
                }

                // The sorted dictionary fixes the order of the File elements written below, so the
                // hash does not depend on the order the zip lists its entries.
                hashData.Add(abstractFile.FullName, hashValueString);
            }

            // A package without properties.xml cannot be hashed and throws.
            if (propertiesXml == null)
            {
                throw new ArgumentNullException("propertiesXml");
            }

            Stream stream2 = propertiesXml.OpenRead();
            XmlReader reader = XmlReader.Create(stream2);
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(reader);
            reader.Close();
            stream2.Close();

            if (xmlDocument == null)
            {
                throw new Exception("xmlDocument is NULL");
            }

            if (xmlDocument.DocumentElement == null)
            {
                throw new Exception("xmlDocument.DocumentElement is NULL");
            }

            // Each volatile field is reset to a fixed value instead of removed, so the document
            // keeps its shape; a missing element stays missing. The dates become DateTime.MinValue
            // formatted invariantly, "01/01/0001 00:00:00".
            XmlElement versionElement = xmlDocument.DocumentElement.SelectSingleNode("Version") as XmlElement;
            if (versionElement != null)
            {
                versionElement.InnerText = "0.0.0.0";
            }

            XmlElement createdElement = xmlDocument.DocumentElement.SelectSingleNode("Created") as XmlElement;
            if (createdElement != null)
            {
                DateTime createdDateTime = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
                createdElement.InnerText = createdDateTime.ToString(CultureInfo.InvariantCulture);
            }

            XmlElement createdByElement = xmlDocument.DocumentElement.SelectSingleNode("CreatedBy") as XmlElement;
            if (createdByElement != null)
            {
                createdByElement.InnerText = string.Empty;
            }

            XmlElement modifiedElement = xmlDocument.DocumentElement.SelectSingleNode("Modified") as XmlElement;
            if (modifiedElement != null)
            {
                DateTime modifiedDateTime = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
                modifiedElement.InnerText = modifiedDateTime.ToString(CultureInfo.InvariantCulture);
            }

            XmlElement modifiedByElement = xmlDocument.DocumentElement.SelectSingleNode("ModifiedBy") as XmlElement;
            if (modifiedByElement != null)
            {
                modifiedByElement.InnerText = string.Empty;
            }

            // Appends a ContentHashValues element with one File element per entry: the Path
            // attribute holds the entry's full name and the text its hash.
            XmlElement contentHashValuesElement = xmlDocument.CreateElement("ContentHashValues");
            xmlDocument.DocumentElement.AppendChild(contentHashValuesElement);

            foreach (KeyValuePair<string, string> pair in hashData)
            {
                XmlElement fileElement = xmlDocument.CreateElement("File");
                contentHashValuesElement.AppendChild(fileElement);

                XmlAttribute pathAttribute = xmlDocument.CreateAttribute("Path");
                pathAttribute.Value = pair.Key;
                fileElement.Attributes.Append(pathAttribute);

                fileElement.InnerText = pair.Value;
            }

            // The serialization settings are part of the hashed bytes: UTF-8 with tab indentation;
            // changing them changes every content hash.
            MemoryStream memoryStream = new MemoryStream();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.IndentChars = "\t";
            XmlWriter writer = XmlWriter.Create(memoryStream, xmlWriterSettings);
            xmlDocument.WriteTo(writer);
            writer.Flush();
            writer.Close();

            string hash = CalculateHash(memoryStream);
            memoryStream.Close();

            return hash;
        }

        /// <summary>
        /// Hashes a zip by structure and content: it requires a .zip name, expands the archive into
        /// an in-memory folder, collects a hash of every folder name and every file's content keyed
        /// by full name, then concatenates key and value pairs in sorted order and hashes that
        /// text. Renaming an entry therefore changes the result just as editing it does.
        /// </summary>
        public static string CalculateZipHash(AbstractFile abstractFile)
        {
            if (abstractFile == null)
            {
                throw new ArgumentNullException("abstractFile");
            }

            if (abstractFile.Name == null)
            {
                throw new ArgumentNullException("abstractFile.Name is NULL");
            }

            if (!Path.GetExtension(abstractFile.Name).ToUpperInvariant().Equals(".ZIP"))
            {
                throw new ArgumentException("abstractFile with unexpected extension");
            }

            // The entries are copied into memory so they can be walked as folders and files
            // without extracting them to disk.
            ZipArchive zip = new ZipArchive(abstractFile);

            MemoryFolder memoryFolder = new MemoryFolder(abstractFile.Name, abstractFile.Name);
            zip.CopyFilesTo(memoryFolder, true, true);

            SortedDictionary<string, string> hashData = new SortedDictionary<string, string>();
            // add the zip file name - it's not influenced by content changes
            string hashValueString = GetHash(abstractFile.FullName);
            hashData.Add(abstractFile.FullName, hashValueString);

            CalculateZipFolderHash(memoryFolder, hashData);

            // Each key is written right before its value; since keys are full paths in sorted
            // order, the same set of entries always yields the same text.
            StringBuilder content = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in hashData)
            {
                content.Append(pair.Key);
                content.Append(pair.Value);
            }

            string hashValue = GetHash(content.ToString());
            return hashValue;
        }

        /// <summary>
        /// Recursive helper for CalculateZipHash: records a hash of the folder's own full name,
        /// then of each file in it, then recurses into each subfolder. A file that is itself a zip
        /// inside the archive is copied to memory and hashed with CalculateZipHash, so nested zips
        /// are followed. A null dictionary or folder, an empty folder name or a missing folder
        /// throws.
        /// </summary>
        private static void CalculateZipFolderHash(AbstractFolder abstractFolder, SortedDictionary<string, string> hashData)
        {
            if (hashData == null)
            {
                throw new ArgumentNullException("hashData");
            }

            if (abstractFolder == null)
            {
                throw new ArgumentNullException("abstractFolder");
            }

            if (String.IsNullOrEmpty(abstractFolder.Name))
            {
                throw new ArgumentException("abstractFolder");
            }

            if (!abstractFolder.Exists)
            {
                throw new DirectoryNotFoundException(abstractFolder.Name);
            }

            // add the file name - it's not influenced by content changes
            string hashValueString = GetHash(abstractFolder.FullName);
            hashData.Add(abstractFolder.FullName, hashValueString);

            AbstractFile[] abstractFiles = abstractFolder.GetFiles(false);
            foreach (AbstractFile abstractFile in abstractFiles)
            {
                if (abstractFile.Name.ToUpperInvariant().EndsWith(".ZIP") && abstractFile is ZippedFile)
                {
                    MemoryFile memoryFile = new MemoryFile(abstractFolder.Name, abstractFile.FullName);
                    abstractFile.CopyTo(memoryFile, true);

                    string hashValueStringZip = CalculateZipHash(memoryFile);

                    memoryFile.Delete();

                    hashData.Add(abstractFile.FullName, hashValueStringZip);
                }
                else
                {
                    Stream stream = abstractFile.OpenRead();
                    string hashValueStringFile = CalculateHash(stream);
                    stream.Close();
                    hashData.Add(abstractFile.FullName, hashValueStringFile);
                }
            }

            AbstractFolder[] delegationFolders = abstractFolder.GetFolders(false);
            foreach (AbstractFolder delegationFolder in delegationFolders)
            {
                CalculateZipFolderHash(delegationFolder, hashData);
            }
        }

        /// <summary>
        /// SHA-256 of the text, Base64-encoded; the text becomes bytes through Encoding.Default, so
        /// names with non-ASCII characters hash alike only where the default encoding is the same.
        /// </summary>
        private static string GetHash(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            byte[] sourceBytes = System.Text.Encoding.Default.GetBytes(text);
            SHA256 sha256 = SHA256.Create("System.Security.Cryptography.SHA256CryptoServiceProvider");

            byte[] hashValue = sha256.ComputeHash(sourceBytes);
            sha256.Dispose();

            return Convert.ToBase64String(hashValue);
        }

		#endregion // Private implementation

		#region Properties

		/// <summary>
		/// Passes through to the archive properties; like the other properties below, it needs
		/// Create or Open to have run.
		/// </summary>
		public string ContentType
        {
            get { return archive.Properties.ContentType; }
            set { archive.Properties.ContentType = value; }
        }

        /// <summary>
        /// Read-only here; set by Create and ResetMetaData.
        /// </summary>
        public DateTime? Created
        {
            get { return archive.Properties.Created; }
        }

        public string Creator
        {
            get { return archive.Properties.CreatedBy; }
            set { archive.Properties.CreatedBy = value; }
        }

        /// <summary>
        /// The working version: set by Create, Open, SetPackageVersion and ResetMetaData, bumped by
        /// each edit, and written to the archive only in Close.
        /// </summary>
        public Version Version
        {
            get { return version; }
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// Read-only here; stamped by Create, by each edit and by ResetMetaData.
        /// </summary>
        public DateTime? Modified
        {
            get { return archive.Properties.Modified; }
        }

        public string LastModifiedBy
        {
            get { return archive.Properties.ModifiedBy; }
            set { archive.Properties.ModifiedBy = value; }
        }

        /// <summary>
        /// The path given to the last Create or Open.
        /// </summary>
        public string PackageFilePath
        {
            get { return packageFilePath; }
        }

        public IDictionary<string, string> PropertyBag
        {
            get { return archive.Properties.PropertyBag; }
        }

        public Version SavedPackageVersion
        {
            get { return this.savedPackageVersion; }
        }

        /// <summary>
        /// The live signature dictionary of the archive, keyed by the files' full names and holding
        /// hex strings; changes to it go straight into the archive properties.
        /// </summary>
        public IDictionary<string, string> Signatures
        {
            get { return archive.Properties.Signatures; }
        }

        /// <summary>
        /// Set only through SignContent with a key id.
        /// </summary>
        public string SignatureKeyId
        {
            get { return archive.Properties.SignatureKeyId; }
            private set { archive.Properties.SignatureKeyId = value; }
        }
		#endregion // Properties

		#region Private members

		/// <summary>
		/// Created by Create or Open and shared by every read path.
		/// </summary>
		private LXDReader lxdReader;

        private string packageFilePath;

        /// <summary>
        /// Null until Create or Open; nearly every member dereferences it without a check.
        /// </summary>
        private IArchive archive;

        /// <summary>
        /// Both are replaced in Create and Open; the initial values only hold until then.
        /// </summary>
        private Version savedPackageVersion = new Version();
        private Version version = new Version();

		#endregion // Private members
	}
}
