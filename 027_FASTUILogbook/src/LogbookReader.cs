using System;
using System.Globalization;
using System.IO;
using System.Text;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logbook.Properties;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// Reads the historical logbook file that the controller's LEM exports
    /// (LEM_ExportLogBookContentToFile). All numbers are little endian:
    /// <code>
    /// header   "LEMB", uint32 file version (1), uint32 entries held by the controller, uint32 record count
    /// record   uint32 entry number, uint64 time stamp (ms since 1970 UTC), uint32 instance id,
    ///          uint16 counter (component id), uint16 text list id, uint16 event id, uint8 severity,
    ///          uint16 layer, uint8 target group, uint8 parameter count,
    ///          per parameter: uint8 ParameterDataType, uint8 size, size bytes
    /// trailer  uint32 checksum: sum of all bytes before it
    /// </code>
    /// </summary>
    public class LogbookReader : ILogbookReader
    {
        public const uint SupportedLogbookFileVersion = 1;
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("LEMB");

        private CultureInfo _cultureInfo = CultureInfo.CurrentCulture;

        public ILogbook Logbook { get; private set; } = new Logbook(SupportedLogbookFileVersion);

        public uint NumberOfLogbookEntries { get; private set; }

        public CultureInfo SetCultureInfo(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
            Resources.Culture = _cultureInfo;
            return _cultureInfo;
        }

        public IResult ReadLogFile(Stream stream)
        {
            Logbook = new Logbook(SupportedLogbookFileVersion);
            NumberOfLogbookEntries = 0;

            byte[] content;
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                content = memory.ToArray();
            }

            // header (16) + checksum (4)
            if (content.Length < 20 || Encoding.ASCII.GetString(content, 0, 4) != Encoding.ASCII.GetString(Magic))
                return new Result(false, Resources.LogbookWrongFormat);

            uint checksum = 0;
            for (int i = 0; i < content.Length - 4; i++)
                checksum += content[i];
            if (checksum != BitConverter.ToUInt32(content, content.Length - 4))
                return new Result(false, Resources.InvalidChecksum);

            try
            {
                using (var reader = new BinaryReader(new MemoryStream(content, 4, content.Length - 8)))
                {
                    uint version = reader.ReadUInt32();
                    if (version != SupportedLogbookFileVersion)
                        return new Result(false, Resources.InvalidLogbookVersion);

                    var logbook = new Logbook(version) { Checksum = checksum };
                    uint numberOfEntries = reader.ReadUInt32();
                    uint count = reader.ReadUInt32();
                    for (uint i = 0; i < count; i++)
                    {
                        var item = new LogbookItem
                        {
                            EntryNumber = reader.ReadUInt32(),
                            TimeStamp = reader.ReadUInt64(),
                            InstanceId = reader.ReadUInt32(),
                            Counter = reader.ReadUInt16(),
                            TextListId = reader.ReadUInt16(),
                            EventId = reader.ReadUInt16(),
                            Severity = reader.ReadByte(),
                            Layer = reader.ReadUInt16(),
                            TargetGroup = reader.ReadByte()
                        };
                        byte parameterCount = reader.ReadByte();
                        for (int p = 0; p < parameterCount; p++)
                        {
                            var dataType = (ParameterDataType)reader.ReadByte();
                            byte size = reader.ReadByte();
                            byte[] value = reader.ReadBytes(size);
                            if (value.Length != size)
                                throw new EndOfStreamException();
                            item.Parameters.Add(new LogbookParameter(dataType, value));
                        }

                        logbook.AddItem(item);
                    }

                    Logbook = logbook;
                    NumberOfLogbookEntries = numberOfEntries;
                }
            }
            catch (EndOfStreamException)
            {
                return new Result(false, Resources.LogbookWrongFormat);
            }

            return new Result(true, Resources.ReadLogBookSucceeded);
        }
    }
}
