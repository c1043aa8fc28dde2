/*
 * Deserialises a device description and a slave mapping with XmlSerializer, and reads the values
 * back through the ILXD interface. SchemaVersion and ProductRevision arrive as decimals, Number
 * and TextRefID arrive as ushorts, and string table entries keep document order.
 */
using System.Xml.Serialization;
using FAST.UI.LXD.Contracts;
using Xunit;

namespace Net.Tests.FASTUILXDContracts
{
    public class LXDModelTests
    {
        /// <summary>
        /// The single error points to its text by RID, while the second string table entry has no
        /// matching error.
        /// </summary>
        private const string Lxd = @"<?xml version=""1.0"" encoding=""utf-8""?>
<LanrovelXmlDocument SchemaVersion=""1.1"" Lang=""en"">
  <StringTable>
    <Entry RID=""Err_8201.17"">Overtemperature %d degrees</Entry>
    <Entry RID=""Err_8201.18"">Fan blocked</Entry>
  </StringTable>
  <Device>
    <Identity><VendorName>Lanrovel</VendorName><ProductNumber>i550</ProductNumber><ProductRevision>2.5</ProductRevision></Identity>
    <ErrorList>
      <Error Number=""17"" TextRefID=""8201"" RID=""Err_8201.17"">Overtemperature</Error>
    </ErrorList>
  </Device>
</LanrovelXmlDocument>";

        [Fact]
        public void ReadsADeviceDescriptionAndItsSlaveMapping()
        {
            var lxd = (LXD.LanrovelXmlDocument)new XmlSerializer(typeof(LXD.LanrovelXmlDocument)).Deserialize(new StringReader(Lxd));
            ILXD description = lxd;

            Assert.Equal(1.1m, description.SchemaVersion);
            Assert.Equal("Lanrovel", description.Device.Identity.VendorName);
            Assert.Equal(2.5m, description.Device.Identity.ProductRevision);
            var error = Assert.Single(description.Device.ErrorList);
            Assert.Equal((ushort)17, error.Number);
            Assert.Equal((ushort)8201, error.TextRefID);
            Assert.Equal("Err_8201.17", error.RID);
            // Entries are compared by RID in document order, and Value carries each element's
            // text.
            Assert.Equal(new[] { "Err_8201.17", "Err_8201.18" }, description.StringTable.Entry.Select(e => e.RID));
            Assert.Equal("Fan blocked", description.StringTable.Entry[1].Value);

            // Each slave device gives a communication path and the names of its package and
            // description files.
            var mapping = (SlaveMapping)new XmlSerializer(typeof(SlaveMapping)).Deserialize(new StringReader(
                @"<SlaveMapping SchemaVersion=""1.0""><SlaveDevice><CommunicationPath>EtherCAT/1001</CommunicationPath><LdpFile>i550.ldp</LdpFile><LxdFile>i550.lxd</LxdFile></SlaveDevice></SlaveMapping>"));
            var slave = Assert.Single(mapping.SlaveDevice);
            Assert.Equal("EtherCAT/1001", slave.CommunicationPath);
            Assert.Equal("i550.lxd", slave.LxdFile);
        }
    }
}
