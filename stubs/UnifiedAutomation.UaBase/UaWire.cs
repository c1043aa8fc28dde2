// Not an SDK type: the plain transport between this stand-in's client (UaClient.Session,
// Discovery) and the OPC UA server stand-in (stubs/OpcUaServerStandIn), used in place of the OPC UA
// binary protocol (opc.tcp), which the SDK implements and no served package brings here.
// A message is a service name (request) or a status code (response) followed by an array of
// values; values are the built-in scalars, byte[], DateTime, NodeId, QualifiedName, LocalizedText
// and object[] arrays.
using System;
using System.IO;
using System.Net.Sockets;

namespace UnifiedAutomation.UaBase.Transport
{
    public static class UaWire
    {
        public static void WriteRequest(BinaryWriter writer, string service, object[] args)
        {
            writer.Write(service);
            WriteValue(writer, args ?? Array.Empty<object>());
            writer.Flush();
        }

        public static (string Service, object[] Args) ReadRequest(BinaryReader reader)
        {
            string service = reader.ReadString();
            return (service, (object[])ReadValue(reader));
        }

        public static void WriteResponse(BinaryWriter writer, uint status, object[] results)
        {
            writer.Write(status);
            WriteValue(writer, results ?? Array.Empty<object>());
            writer.Flush();
        }

        public static (uint Status, object[] Results) ReadResponse(BinaryReader reader)
        {
            uint status = reader.ReadUInt32();
            return (status, (object[])ReadValue(reader));
        }

        /// <summary>Host and port of an "opc.tcp://host:port[/path]" URL.</summary>
        public static (string Host, int Port) ParseUrl(string url)
        {
            var uri = new Uri(url);
            return (uri.Host, uri.Port > 0 ? uri.Port : 4840);
        }

        public static TcpClient Connect(string url)
        {
            var (host, port) = ParseUrl(url);
            var client = new TcpClient();
            client.Connect(host, port);
            client.NoDelay = true;
            return client;
        }

        public static void WriteValue(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write((byte)0); break;
                case Variant v: WriteValue(w, v.Value); break;
                case ByteString b: WriteValue(w, b.Data); break;
                case StatusCode s: w.Write((byte)5); w.Write(s.Code); break;
                case bool x: w.Write((byte)1); w.Write(x); break;
                case byte x: w.Write((byte)2); w.Write(x); break;
                case ushort x: w.Write((byte)3); w.Write(x); break;
                case int x: w.Write((byte)4); w.Write(x); break;
                case uint x: w.Write((byte)5); w.Write(x); break;
                case long x: w.Write((byte)6); w.Write(x); break;
                case ulong x: w.Write((byte)7); w.Write(x); break;
                case float x: w.Write((byte)8); w.Write(x); break;
                case double x: w.Write((byte)9); w.Write(x); break;
                case string x: w.Write((byte)10); w.Write(x); break;
                case byte[] x: w.Write((byte)11); w.Write(x.Length); w.Write(x); break;
                case DateTime x: w.Write((byte)12); w.Write(x.ToBinary()); break;
                case NodeId x:
                    w.Write((byte)13); w.Write(x.NamespaceIndex); w.Write((byte)x.IdType);
                    if (x.IdType == IdType.Numeric) w.Write(Convert.ToUInt32(x.Identifier));
                    else if (x.Identifier is byte[] opaque) { w.Write(opaque.Length); w.Write(opaque); }
                    else w.Write(x.Identifier?.ToString() ?? "");
                    break;
                case ExpandedNodeId x: WriteValue(w, x.InnerNodeId); break;
                case QualifiedName x: w.Write((byte)14); w.Write(x.NamespaceIndex); w.Write(x.Name ?? ""); break;
                case LocalizedText x: w.Write((byte)15); w.Write(x.Locale ?? ""); w.Write(x.Text ?? ""); break;
                case sbyte x: w.Write((byte)17); w.Write(x); break;
                case short x: w.Write((byte)18); w.Write(x); break;
                case Enum x: w.Write((byte)4); w.Write(Convert.ToInt32(x)); break;
                case System.Collections.IEnumerable items:
                    var list = new System.Collections.Generic.List<object>();
                    foreach (object item in items) list.Add(item);
                    w.Write((byte)16); w.Write(list.Count);
                    foreach (object item in list) WriteValue(w, item);
                    break;
                default: throw new StatusException(StatusCodes.BadTypeMismatch, "Cannot encode a " + value.GetType().Name);
            }
        }

        public static object ReadValue(BinaryReader r)
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case 0: return null;
                case 1: return r.ReadBoolean();
                case 2: return r.ReadByte();
                case 3: return r.ReadUInt16();
                case 4: return r.ReadInt32();
                case 5: return r.ReadUInt32();
                case 6: return r.ReadInt64();
                case 7: return r.ReadUInt64();
                case 8: return r.ReadSingle();
                case 9: return r.ReadDouble();
                case 10: return r.ReadString();
                case 11: return r.ReadBytes(r.ReadInt32());
                case 12: return DateTime.FromBinary(r.ReadInt64());
                case 13:
                    ushort ns = r.ReadUInt16();
                    var idType = (IdType)r.ReadByte();
                    if (idType == IdType.Numeric) return new NodeId(r.ReadUInt32(), ns);
                    if (idType == IdType.Opaque) return new NodeId(idType, r.ReadBytes(r.ReadInt32()), ns);
                    return new NodeId(idType, r.ReadString(), ns);
                case 14: { ushort qns = r.ReadUInt16(); return new QualifiedName(r.ReadString(), qns); }
                case 15: { string locale = r.ReadString(); return new LocalizedText(locale.Length == 0 ? null : locale, r.ReadString()); }
                case 16:
                    var array = new object[r.ReadInt32()];
                    for (int ii = 0; ii < array.Length; ii++) array[ii] = ReadValue(r);
                    return array;
                case 17: return r.ReadSByte();
                case 18: return r.ReadInt16();
                default: throw new StatusException(StatusCodes.BadCommunicationError, "Unknown value tag " + tag);
            }
        }
    }
}
