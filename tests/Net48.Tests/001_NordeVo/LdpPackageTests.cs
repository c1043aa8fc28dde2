/*
 * Before each test, the constructor builds a package from three files written under a Source
 * subfolder of a GUID temp folder. They are a main description Device.lxd whose text T1 is
 * "Motor", a de-DE string table giving T1 as "Antrieb", and a data file curve.csv. All three go
 * into a new LDP device package as one LXDFileStructure. The tests reopen the package to read it
 * back, to sign, tamper with and verify it, and to compare content hashes after changes. Dispose
 * deletes the whole folder.
 */
namespace Net48.Tests.NordeVo
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using global::NordeVo;
    using LanrovelXmlDocument;
    using Xceed.FileSystem;
    using Xunit;

    /// <summary>
    /// LDP packages made from a description, a German string table and a data file written for the test.
    /// </summary>
    public class LdpPackageTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own folder and
        /// package.
        /// </summary>
        private readonly DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Ldp_" + Guid.NewGuid().ToString("N")));
        private readonly string packagePath;

        public LdpPackageTests()
        {
            string mainDocument = this.Write("Device.lxd", "<LXD Culture=\"en-US\"><DescriptionInformation><Name TextId=\"T1\"/></DescriptionInformation><Dictionary><Text Id=\"T1\">Motor</Text></Dictionary><Parameters/></LXD>");
            // The structure starts from the main document. The string table is keyed by its
            // culture, and the data file is added as a plain path.
            var structure = new LXDFileStructure(mainDocument);
            structure.StringTablePathList.Add(CultureInfo.GetCultureInfo("de-DE"), this.Write("Device_de-DE.lxd", "<LXD Culture=\"de-DE\" Type=\"StringTable\"><Dictionary><Text Id=\"T1\">Antrieb</Text></Dictionary></LXD>"));
            structure.DataFilePathList.Add(this.Write("curve.csv", "1;2;3"));

            this.packagePath = Path.Combine(this.folder.FullName, "Device.ldp");
            var ldp = new LDP();
            // Create, Add and Close run in this order, so the file is written out before any test
            // opens it again.
            ldp.Create(this.packagePath, LDP.PackageContentTypeLDPDevice);
            ldp.Add(structure);
            ldp.Close();
        }

        public void Dispose()
        {
            this.folder.Delete(true);
        }

        [Fact]
        public void OpenedPackageGivesBackDocumentStringTableAndDataFile()
        {
            var ldp = new LDP();
            ldp.Open(this.packagePath, FileAccess.Read);

            Assert.Equal(new[] { "Device.lxd" }, ldp.GetMainDocumentNames());
            Assert.Equal(new[] { CultureInfo.GetCultureInfo("de-DE") }, ldp.GetCulturesOfStringTables("Device.lxd"));
            // When de-DE is requested, the German table's text for T1 appears. Without a culture
            // list, the main document's "Motor" is kept.
            Assert.Contains(">Antrieb<", WriteToString(ldp.GetLXD("Device.lxd", new[] { CultureInfo.GetCultureInfo("de-DE") })));
            Assert.Contains(">Motor<", WriteToString(ldp.GetLXD("Device.lxd")));

            // Single requires the exported structure to list exactly one data file, and its
            // content must match what was written.
            var exported = ldp.ExportLXDFileStructure("Device.lxd", Path.Combine(this.folder.FullName, "Export"));
            Assert.Equal("1;2;3", File.ReadAllText(exported.DataFilePathList.Single()));
        }

        [Fact]
        public void SignedPackageVerifiesUntilAFileIsChanged()
        {
            // A 1024-bit key made in memory. The full parameters sign, and only the public part is
            // used to verify.
            var rsa = new RSACryptoServiceProvider(1024);
            var ldp = new LDP();
            ldp.Open(this.packagePath, FileAccess.ReadWrite);
            ldp.SignContent(rsa.ExportParameters(true), "test key");
            ldp.Close();

            var signed = new LDP();
            signed.Open(this.packagePath, FileAccess.Read);
            Assert.Equal(LDP.SignatureVerificationResult.Valid, signed.VerifySignaturesOfLxdFileStructure("Device.lxd", rsa.ExportParameters(false)));
            // A data file name that is not in the package gives Unknown, not Invalid.
            Assert.Equal(LDP.SignatureVerificationResult.Unknown, signed.VerifySignatureOfDataFile("Device.lxd", "other.csv", rsa.ExportParameters(false)));

            // Rewriting the curve.csv entry through the zip library, outside LDP, changes the
            // content without signing it again.
            var zip = new Xceed.Zip.ZipArchive(new DiskFile(this.packagePath));
            using (var stream = zip.GetFiles(true, "curve.csv").Single().OpenWrite(true))
            {
                // Writes the 5 bytes of "9;9;9", the same length as the original "1;2;3".
                stream.Write(Encoding.UTF8.GetBytes("9;9;9"), 0, 5);
            }

            var changed = new LDP();
            changed.Open(this.packagePath, FileAccess.Read);
            // Only the changed entry and the structure that contains it fail. The untouched main
            // document still verifies.
            Assert.Equal(LDP.SignatureVerificationResult.Invalid, changed.VerifySignatureOfDataFile("Device.lxd", "curve.csv", rsa.ExportParameters(false)));
            Assert.Equal(LDP.SignatureVerificationResult.Invalid, changed.VerifySignaturesOfLxdFileStructure("Device.lxd", rsa.ExportParameters(false)));
            Assert.Equal(LDP.SignatureVerificationResult.Valid, changed.VerifySignatureOfMainDocument("Device.lxd", rsa.ExportParameters(false)));
        }

        [Fact]
        public void ContentHashIgnoresVersionAndDatesButNotContent()
        {
            string hash = LDP.CalculateContentHash(new DiskFile(this.packagePath));

            var ldp = new LDP();
            ldp.Open(this.packagePath, FileAccess.ReadWrite);
            // The version is changed alone, and the next assertion requires the hash to stay the
            // same.
            ldp.SetPackageVersion(new Version(2, 0, 0, 0));
            ldp.Close();
            Assert.Equal(hash, LDP.CalculateContentHash(new DiskFile(this.packagePath)));

            // The same LDP object is reopened after Close.
            ldp.Open(this.packagePath, FileAccess.ReadWrite);
            // Write replaces Source/curve.csv with "4;5;6" before it is added, so the package
            // content changes and the hash must differ.
            ldp.AddDataFile(this.Write("curve.csv", "4;5;6"), "Device.lxd");
            ldp.Close();
            Assert.NotEqual(hash, LDP.CalculateContentHash(new DiskFile(this.packagePath)));
        }

        /// <summary>
        /// Serialises an LXD into a string for substring checks. The writer is disposed before
        /// ToString so its output has been written into the builder.
        /// </summary>
        private static string WriteToString(LXD lxd)
        {
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text))
            {
                new LXDWriter().Write(lxd, writer);
            }

            return text.ToString();
        }

        /// <summary>
        /// Writes into folder/Source/name, creating Source on first use, and returns the full path.
        /// </summary>
        private string Write(string name, string content)
        {
            string path = Path.Combine(this.folder.FullName, "Source", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }
    }
}
