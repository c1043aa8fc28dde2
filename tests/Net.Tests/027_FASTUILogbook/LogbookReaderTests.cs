/*
 * Builds binary logbook exports in memory and checks the reading path. The file is written where
 * the LEM provider names its historical logbook, and LogbookService reads it through LogbookReader
 * and LogbookItemParser, taking entry texts from the provider's error dictionary. The LEM filter
 * options then select entries by severity. Two smaller tests cover the sign of an SINT parameter
 * in a text and the reader's refusal of a bad checksum, version or format.
 */
using FAST.UI.DataProcessing;
using FAST.UI.LEM;
using FAST.UI.Logbook;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logging;
using FAST.UI.Service.Provider;
using Xunit;

namespace Net.Tests.FASTUILogbook
{
    /// <summary>
    /// The export file lies where the LEM module's provider watches it (as with the native frame stand-in's export).
    /// </summary>
    [Collection("FastFrameComLib")]
    public class LogbookReaderTests
    {
        /// <summary>
        /// A logbook export as the controller's LEM writes it (format in LogbookReader).
        /// </summary>
        private static byte[] Export(uint version, params (uint nr, ushort textList, ushort eventId, byte severity, (ParameterDataType type, byte[] value)[] parameters)[] records)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // The magic "LEMB" is written as chars, one byte each in the writer's default UTF-8
            // encoding.
            writer.Write("LEMB".ToCharArray());
            writer.Write(version);
            // This header count is the record count plus five: with three records the read test
            // expects NumberOfLogbookEntries 8, so that property reports this field.
            writer.Write((uint)(records.Length + 5));
            writer.Write((uint)records.Length);
            foreach (var r in records)
            {
                writer.Write(r.nr);
                // Unix milliseconds as a ulong; the read test expects 2026-12-13 10:00 UTC back.
                writer.Write((ulong)DateTimeOffset.Parse("2026-12-13T10:00:00Z").ToUnixTimeMilliseconds());
                // A fixed instance id, read back as the entry's ID "0x1001".
                writer.Write(0x1001u);
                writer.Write((ushort)3);
                writer.Write(r.textList);
                writer.Write(r.eventId);
                writer.Write(r.severity);
                writer.Write((ushort)7);
                // A fixed byte, read back as the entry's TG of 12.
                writer.Write((byte)12);
                // Each parameter is written as a type byte, a length byte and the value bytes, so
                // a value must fit in 255 bytes.
                writer.Write((byte)r.parameters.Length);
                foreach (var p in r.parameters)
                {
                    writer.Write((byte)p.type);
                    writer.Write((byte)p.value.Length);
                    writer.Write(p.value);
                }
            }
            // Flushing first puts every written byte in the stream before the checksum is summed.
            writer.Flush();
            // The checksum is the uint sum of all preceding bytes, wrapping on overflow, and is
            // appended as the last four bytes.
            uint sum = 0;
            foreach (byte b in stream.ToArray())
                sum += b;
            writer.Write(sum);
            return stream.ToArray();
        }

        [Fact]
        public void ReadsAnExportIntoEntriesWithTheirErrorTexts()
        {
            // Text list 8201 and event 17 give the E value 0x20090011: 8201 is 0x2009 in the high
            // 16 bits and 17 is 0x11 in the low ones.
            var file = Export(1,
                (1, 8201, 17, 2, new[] { (ParameterDataType.INT, BitConverter.GetBytes((short)85)), (ParameterDataType.ASTRING, "fan\0\0"u8.ToArray()) }),
                (2, 8201, 18, 11, Array.Empty<(ParameterDataType, byte[])>()),
                (3, 8201, 99, 11, Array.Empty<(ParameterDataType, byte[])>()));

            // The LEM module (020 LEMService) reads the export that the LEM writes where its provider names it,
            // with the provider's error dictionary; the language server it hands in is never assigned there (null).
            var lemServiceProvider = new LEMServiceProvider(null, null, null, null, null)
            {
                ErrorDictionary = new Dictionary<string, string> { ["Err_8201.17"] = "Overtemperature %d degrees at %s", ["Err_8201.18"] = "Fan blocked" }
            };
            string path = Path.Combine(lemServiceProvider.LEMHistoricalLogbookFileDirectory, lemServiceProvider.LEMHistoricalLogbookFileName);
            // The directory must exist before WriteAllBytes can create the file there.
            Directory.CreateDirectory(lemServiceProvider.LEMHistoricalLogbookFileDirectory);
            File.WriteAllBytes(path, file);
            try
            {
                ILogbookService logbookService = new LogbookService(null, new LXDService(null), lemServiceProvider, new LogbookReader(), new LogbookItemParser());
                logbookService.Init();

                var entries = logbookService.GetLogbook(lemServiceProvider.ErrorDictionary, null);

                Assert.Equal(8u, logbookService.NumberOfLogbookEntries);
                Assert.Equal(3, entries.Count);
                var first = entries[0];
                Assert.Equal("0x1001", first.ID);
                Assert.Equal("0x20090011", first.E);
                Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc), first.T);
                Assert.Equal((byte)12, first.TG);
                // %d takes the INT 85, and %s takes the ASTRING "fan" without its trailing NUL
                // bytes.
                Assert.Equal("Overtemperature 85 degrees at fan", first.ET);
                Assert.Equal("Fan blocked", entries[1].ET);
                // Event 99 has no key Err_8201.99 in the dictionary, so its text stays null.
                Assert.Null(entries[2].ET);

                // The LEM module (020) filters the entries with the HMI's filter options (here: severity 11 only).
                var filterOptions = new LEMServiceLogbookFilterOptions(new Logger(new FileHandling()), null, new LMHServiceProvider(null), lemServiceProvider);
                var options = filterOptions.SetLogbookFilterOptionsInitial();
                // Only records 2 and 3 have severity 11; record 1 has severity 2.
                options.severities = new[] { 11 };
                var filtered = filterOptions.GetFilteredLogbook(entries, new List<ILogbookEntry>(), options);
                Assert.Equal(new uint[] { 2, 3 }, filtered.Select(e => e.NR));
            }
            finally
            {
                // Removing the export keeps it from being read by later tests that watch the same
                // path.
                File.Delete(path);
            }
        }

        /// <summary>
        /// A signed byte parameter (SINT) of a logbook entry fills its %d placeholder with its sign.
        /// </summary>
        [Fact]
        public void NegativeSignedByteParameterIsWrittenWithItsSign()
        {
            var parameters = new List<ILogbookParameter> { new LogbookParameter(ParameterDataType.SINT, new[] { (byte)0xFB }) };
            // The byte 0xFB read as a signed byte is -5.
            Assert.Equal("Offset -5 mm", new LXDService(null).ReplaceParameters("Offset %d mm", parameters, 8201));
        }

        [Fact]
        public void RefusesAFileWithABadChecksumVersionOrFormat()
        {
            var reader = new LogbookReader();
            var file = Export(1, (1, 8201, 17, 2, Array.Empty<(ParameterDataType, byte[])>()));
            // Byte 20 is the first byte of the first record's timestamp; flipping it changes the
            // byte sum, so the stored checksum no longer matches.
            file[20] ^= 0xFF;
            Assert.Equal("Invalid Checksum", reader.ReadLogFile(new MemoryStream(file)).Message);
            // A refused file leaves the logbook with no items.
            Assert.Empty(reader.Logbook.Items);

            // Export(2) carries a correct checksum, so only its version is refused.
            Assert.Equal("Invalid Logbook version", reader.ReadLogFile(new MemoryStream(Export(2))).Message);
            Assert.Equal("Invalid Logbook format", reader.ReadLogFile(new MemoryStream(new byte[] { 1, 2, 3 })).Message);
            // The same reader still accepts a valid version-1 export with no records after the
            // refusals.
            Assert.True(reader.ReadLogFile(new MemoryStream(Export(1))).Success);
        }
    }
}
