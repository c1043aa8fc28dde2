using FAST.UI.Logbook;
using FAST.UI.Logbook.Contracts;
using Xunit;

namespace Net.Tests.FASTUILogbook
{
    public class LogbookReaderTests
    {
        /// <summary>
        /// A logbook export as the controller's LEM writes it (format in LogbookReader).
        /// </summary>
        private static byte[] Export(uint version, params (uint nr, ushort textList, ushort eventId, byte severity, (ParameterDataType type, byte[] value)[] parameters)[] records)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write("LEMB".ToCharArray());
            writer.Write(version);
            writer.Write((uint)(records.Length + 5));
            writer.Write((uint)records.Length);
            foreach (var r in records)
            {
                writer.Write(r.nr);
                writer.Write((ulong)DateTimeOffset.Parse("2026-12-13T10:00:00Z").ToUnixTimeMilliseconds());
                writer.Write(0x1001u);
                writer.Write((ushort)3);
                writer.Write(r.textList);
                writer.Write(r.eventId);
                writer.Write(r.severity);
                writer.Write((ushort)7);
                writer.Write((byte)12);
                writer.Write((byte)r.parameters.Length);
                foreach (var p in r.parameters)
                {
                    writer.Write((byte)p.type);
                    writer.Write((byte)p.value.Length);
                    writer.Write(p.value);
                }
            }
            writer.Flush();
            uint sum = 0;
            foreach (byte b in stream.ToArray())
                sum += b;
            writer.Write(sum);
            return stream.ToArray();
        }

        [Fact]
        public void ReadsAnExportIntoEntriesWithTheirErrorTexts()
        {
            var file = Export(1,
                (1, 8201, 17, 2, new[] { (ParameterDataType.INT, BitConverter.GetBytes((short)85)), (ParameterDataType.ASTRING, "fan\0\0"u8.ToArray()) }),
                (2, 8201, 18, 11, Array.Empty<(ParameterDataType, byte[])>()));
            var texts = new Dictionary<string, string> { ["Err_8201.17"] = "Overtemperature %d degrees at %s", ["Err_8201.18"] = "Fan blocked" };

            ILogbookReader reader = new LogbookReader();
            ILogbookItemParser parser = new LogbookItemParser();
            ILXDService lxd = new LXDService(null);
            IResult result = reader.ReadLogFile(new MemoryStream(file));

            Assert.True(result.Success, result.Message);
            Assert.Equal(7u, reader.NumberOfLogbookEntries);
            var items = reader.Logbook.Items.ToList();
            Assert.Equal(2, items.Count);
            var first = items[0];
            Assert.Equal("0x1001", parser.GetInstanceID(first, reader.Logbook.LogbookFileVersion));
            Assert.Equal("0x20090011", parser.GetEventId(first));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc), parser.GetTimeBaseType(first));
            Assert.Equal((byte)12, parser.GetTargetGroupBaseType(first, 1));
            Assert.Equal("Overtemperature 85 degrees at fan", lxd.ReplaceParameters(lxd.GetErrorText("Err_8201.17", texts), first));
            Assert.Equal("Fan blocked", lxd.ReplaceParameters(lxd.GetErrorText("Err_8201.18", texts), items[1]));
            Assert.Null(lxd.GetErrorText("Err_8201.99", texts));
        }

        [Fact]
        public void RefusesAFileWithABadChecksumVersionOrFormat()
        {
            var reader = new LogbookReader();
            var file = Export(1, (1, 8201, 17, 2, Array.Empty<(ParameterDataType, byte[])>()));
            file[20] ^= 0xFF;
            Assert.Equal("Invalid Checksum", reader.ReadLogFile(new MemoryStream(file)).Message);
            Assert.Empty(reader.Logbook.Items);

            Assert.Equal("Invalid Logbook version", reader.ReadLogFile(new MemoryStream(Export(2))).Message);
            Assert.Equal("Invalid Logbook format", reader.ReadLogFile(new MemoryStream(new byte[] { 1, 2, 3 })).Message);
            Assert.True(reader.ReadLogFile(new MemoryStream(Export(1))).Success);
        }
    }
}
