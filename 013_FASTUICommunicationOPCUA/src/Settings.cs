/*
 * Keeps connection parameters and namespace indexes in process-wide statics and turns them into
 * client configurations in two ways: a hard-coded default built in memory, or an XML file read
 * through XmlSerializer. It can also write a file-backed configuration back to XML. SetSettings
 * overwrites the shared URL and credentials, and LoadDefaults copies whatever those statics hold
 * when it runs, so SetSettings must come first for its values to reach the result. File loading
 * and saving report errors only on the console: a failed load returns null, and a failed save
 * returns nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnifiedAutomation.UaBase;


namespace FAST.UI.Communication.OPCUA
{
    public class Settings
    {
        /// <summary>
        /// These are mutable statics that are read each time LoadDefaults runs. A ushort is copied
        /// into each NodeId, so changing an index later leaves configurations that were already
        /// built untouched. Index 0 refers to the first entry of the configured namespace table.
        /// </summary>
        public static ushort NamespaceIndexAssets = 9;
        public static ushort NamespaceIndexCertificates = 0;
        public static ushort NamespaceIndexProcessItems = 4;
        public static ushort NamespaceIndexParameters = 6;
        public static ushort NamespaceIndexServer = 0;

        public static ushort MaxNumberOfBulkItems = 90;

        /// <summary>
        /// These values are used until SetSettings replaces them.
        /// </summary>
        public static string DiscoveryUrl = "opc.tcp://127.0.0.1:4855";
        public static string UserName = "";
        public static string Password = "";

        /// <summary>
        /// Stores all three values as given, with no checks. A null or malformed URL shows up only
        /// when a configuration built later tries to use it.
        /// </summary>
        public static void SetSettings(string discoveryUrl, string userName, string password)
        {
            DiscoveryUrl = discoveryUrl;
            UserName = userName;
            Password = password;
        }

        /// <summary>
        /// Builds a new ClientConfigurationInMemory with new lists on every call, so a caller that
        /// edits one result does not affect another.
        /// </summary>
        public static IClientConfiguration LoadDefaults()
        {
            // These parameters are used for the method AddPariNode, otherwise it is not supported by the FAST OPCUA nameplate server!
            uint attrListToRead = 0;
            uint pariParams = 0x00002001; // === LS_AF_DEVICE | LS_AF_VALUEINSTANCE, see also lsuacore.h (PARI constants)
            uint attributeAccessMode = 0;
            uint extendedAccessMode = 8;

            uint displayNameId = 5003;
            ushort displayNameNamespaceIndex = 10;

            // Reused below as BrowseVariableId. The first entry of ReadVariableIds is built from
            // the same id and namespace index, so both address the same node.
            var historyVariableId = new NodeId(IdType.Numeric, displayNameId, displayNameNamespaceIndex);

            // Built from NamespaceIndexCertificates at call time, so it follows any change made to
            // that static before LoadDefaults runs.
            var readCertificatesVariableIds = new List<NodeId>()
            {
                //ReadMaxTrustListSize
                new NodeId((uint)12643, NamespaceIndexCertificates),
            };

            // Left empty, so a default configuration writes nothing until a caller adds WriteValue
            // entries to this list.
            var writeVariables = new List<WriteValue>();

            // URIs in ConfiguredNamespaces get their index from their position, so reordering them
            // changes which namespace each index refers to. Connection takes the static URL and
            // credentials as they stand now. Each method entry pairs an object node with a method
            // node. MethodAddPariNode sends the four unsigned values declared above in exactly
            // that order. The certificate, connect and disconnect methods send empty argument
            // lists. Only the members shown here are set. It also fills ConfiguredNamespaces and
            // RegisteredNodes, which the interface does not expose.
            return new ClientConfigurationInMemory()
            {
                ConfiguredNamespaces = new NamespaceTable()
                {
                    "http://opcfoundation.org/UA/",
                    "urn:Lanrovel:FastFrame",
                    "urn:Lanrovel:Engineering:Parametermanager",
                    "urn:Lanrovel:PLCOpen",
                    "urn:Lanrovel:extended_server_diagnostic",
                },
                Connection = new ConnectionData()
                {
                    //  in theory this should be "opc.tcp://%s:12001," but it doesn't seem to still work like in the documentation.
                    DiscoveryUrl = DiscoveryUrl,
                    UserName = UserName,
                    Password = Password,
                    ClientUrlForReverseConnect = "",
                },
                ClientSettings = new ClientSettings(),
                ReadVariableIds = new List<NodeId>()
                { 
                    new NodeId(IdType.Numeric, displayNameId, displayNameNamespaceIndex),// display name of the server
                    new NodeId((uint)5018, NamespaceIndexParameters), // urn node
                    new NodeId("5021.0pari8193s0d8", NamespaceIndexParameters), // discrete output current
                },
                ReadCertificatesVariableIds = readCertificatesVariableIds,
                RegisteredNodes = new List<NodeId>(),
                WriteVariables = writeVariables,
                BrowseVariableId = historyVariableId,
                Method = new MethodDescription()
                {
                    ObjectId = new NodeId("Drive", (ushort)2),
                    MethodId = new NodeId("Drive_ChangeParameter", (ushort)2),
                    InputArguments = new List<Variant>() { new Variant(42.0), new Variant(13.0) }
                },
                MethodGetUrnLanrovelBaseModelNamespaceIndex = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)2255, NamespaceIndexServer),
                    MethodId = new NodeId((uint)2255, NamespaceIndexServer),
                    InputArguments = new List<Variant>() { }
                },
                MethodAddPariNode = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)5021, NamespaceIndexParameters),
                    MethodId = new NodeId((uint)5022, NamespaceIndexParameters),
                    InputArguments = new List<Variant>()
                    {
                        new Variant(attrListToRead),
                        new Variant(pariParams),
                        new Variant(attributeAccessMode),
                        new Variant(extendedAccessMode),
                    }
                },
                MethodReadRejectedList = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12637, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12777, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },
                MethodDeleteCertificate = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12642, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12670, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },
                MethodReadTrustListSize = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12642, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12643, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },
                MethodAddCertificate = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12642, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12668, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },
                MethodOpenTrustList = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12642, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12647, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },


                MethodReadTrustList = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12642, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12652, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },
                MethodCloseTrustList = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)12642, NamespaceIndexCertificates),
                    MethodId = new NodeId((uint)12650, NamespaceIndexCertificates),
                    InputArguments = new List<Variant>() { }
                },

                MethodConnect = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)5015, NamespaceIndexParameters),
                    MethodId = new NodeId((uint)5016, NamespaceIndexParameters),
                    InputArguments = new List<Variant>() { }
                },

                MethodDisconnect = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)5015, NamespaceIndexParameters),
                    MethodId = new NodeId((uint)5019, NamespaceIndexParameters),
                    InputArguments = new List<Variant>() { }
                },


                MethodDeleteAllPairNodes = new MethodDescription()
                {
                    ObjectId = new NodeId((uint)5021, NamespaceIndexParameters),
                    MethodId = new NodeId((uint)5028, NamespaceIndexParameters),
                    InputArguments = new List<Variant>() { }
                },
                EventId = ObjectIds.Server,
                EventOfTypeFilter = new NodeId((uint)1005, (ushort)1)
            };
        }

        /// <summary>
        /// Returns null instead of throwing on any failure, so callers must check the result.
        /// Failures include a missing or locked file and malformed XML or XML the serializer cannot
        /// map. The reader prohibits DTD processing and has no XmlResolver, so a document that
        /// carries a DTD raises an exception and also yields null.
        /// </summary>
        public static IClientConfiguration LoadFromFile(string path)
        {
            // This empty instance is always replaced: by the deserialized object on success, or by
            // null in the catch.
            ClientConfigurationInFromFile config = new ClientConfigurationInFromFile();
            try
            {
                var serializer = new XmlSerializer(typeof(ClientConfigurationInFromFile));
                // FileMode.Open throws when the file does not exist, and that exception lands in
                // the catch below.
                using (var stream = new FileStream(path, FileMode.Open))
                {
                    using (var stringReader = new StreamReader(stream))
                    using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        // Camp to convert from xml data to object data
                        config = (ClientConfigurationInFromFile)serializer.Deserialize(xmlReader);
                    }
                    // Printed only after deserialization has returned without throwing.
                    Console.WriteLine("\n Settings loaded successfully: " + path);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("\n load file failed: " + e.Message);
                // Discards any partial result, so a failed load never hands back a half-filled
                // configuration.
                config = null;
            }
            return config;
        }

        /// <summary>
        /// FileMode.Create truncates or creates the file at path, so an existing file is
        /// overwritten. Every exception is written to the console and swallowed, so the caller gets
        /// no signal that the save failed and may be left with a truncated file.
        /// </summary>
        public static void SaveToFile(string path, ClientConfigurationInFromFile config)
        {
            TextWriter writer = null;
            try
            {
                var serializer = new XmlSerializer(typeof(ClientConfigurationInFromFile));
                using (var stream = new FileStream(path, FileMode.Create))
                {
                    // Disposing the writer flushes the serialized XML into the stream before the
                    // FileStream itself is disposed.
                    using (writer = new StreamWriter(stream))
                    {
                        serializer.Serialize(writer, config);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("\n load file failed " + e.Message);
            }
            finally
            {
                writer?.Close();
            }
        }
    }
}
