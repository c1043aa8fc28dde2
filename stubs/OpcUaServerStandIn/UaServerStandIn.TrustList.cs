// Plain stand-in for the certificate management of the controller's OPC UA server (OPC UA Part 12
// ServerConfiguration: the trust list of the default application group and the rejected list),
// which 013's certificate handler calls through the methods of namespace 0. The trust list file is
// the binary encoding of a TrustListDataType (SpecifiedLists, TrustedCertificates, TrustedCrls,
// IssuerCertificates, IssuerCrls), read in chunks through Open/Read/Close.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnifiedAutomation.UaBase;

namespace OpcUaServerStandIn
{
    public sealed partial class UaServerStandIn
    {
        private const uint BadCertificateInvalid = 0x80120000;

        private readonly List<byte[]> m_trusted = new List<byte[]>();
        private readonly Dictionary<uint, MemoryStream> m_openFiles = new Dictionary<uint, MemoryStream>();
        private uint m_nextFileHandle;
        private UaNode m_trustListSize;

        /// <summary>Certificates the server has rejected (DER), returned by GetRejectedList.</summary>
        public List<byte[]> RejectedCertificates { get; } = new List<byte[]>();

        /// <summary>The trusted certificates (DER).</summary>
        public IReadOnlyList<byte[]> TrustedCertificates
        {
            get { lock (m_lock) return m_trusted.ToList(); }
        }

        /// <summary>Adds the ServerConfiguration nodes: trust list (Size, Open, Read, Close, AddCertificate, RemoveCertificate) and GetRejectedList.</summary>
        public void AddCertificateManagement()
        {
            var serverConfiguration = new NodeId(12637u, 0);
            var trustList = new NodeId(12642u, 0);
            AddChild(ObjectIds.Server, serverConfiguration, NodeClass.Object, "ServerConfiguration");
            AddChild(serverConfiguration, trustList, NodeClass.Object, "TrustList");
            m_trustListSize = AddChild(trustList, new NodeId(12643u, 0), NodeClass.Variable, "Size", 0UL);
            AddMethod(trustList, 12647u, "Open", Open);
            AddMethod(trustList, 12650u, "Close", Close);
            AddMethod(trustList, 12652u, "Read", Read);
            AddMethod(trustList, 12668u, "AddCertificate", AddCertificate);
            AddMethod(trustList, 12670u, "RemoveCertificate", RemoveCertificate);
            AddMethod(serverConfiguration, 12777u, "GetRejectedList", args =>
            {
                lock (m_lock) return new object[] { RejectedCertificates.Cast<object>().ToArray() };
            });
            lock (m_lock) m_trustListSize.Value = (ulong)EncodeTrustList().Length;
        }

        private void AddMethod(NodeId parent, uint id, string name, Func<object[], object[]> method)
        {
            AddChild(parent, new NodeId(id, 0), NodeClass.Method, name).Method = method;
        }

        private object[] Open(object[] args)
        {
            byte mode = Convert.ToByte(Arg(args, 0));
            if (mode != 1) throw new StatusException(StatusCodes.BadNotWritable); // only reading is offered
            lock (m_lock)
            {
                byte[] file = EncodeTrustList();
                m_trustListSize.Value = (ulong)file.Length;
                // File handles count up across all connections and stay valid after a session
                // closes, unlike the OPC UA FileType, whose handles belong to the session that
                // opened them.
                uint handle = ++m_nextFileHandle;
                m_openFiles[handle] = new MemoryStream(file, false);
                return new object[] { handle };
            }
        }

        private object[] Read(object[] args)
        {
            uint handle = Convert.ToUInt32(Arg(args, 0));
            int length = Convert.ToInt32(Arg(args, 1));
            lock (m_lock)
            {
                if (!m_openFiles.TryGetValue(handle, out var file) || length < 0) throw new StatusException(StatusCodes.BadInvalidArgument);
                var chunk = new byte[Math.Min(length, (int)(file.Length - file.Position))];
                file.Read(chunk, 0, chunk.Length);
                return new object[] { chunk };
            }
        }

        private object[] Close(object[] args)
        {
            uint handle = Convert.ToUInt32(Arg(args, 0));
            lock (m_lock)
            {
                if (!m_openFiles.Remove(handle)) throw new StatusException(StatusCodes.BadInvalidArgument);
                return Array.Empty<object>();
            }
        }

        private object[] AddCertificate(object[] args)
        {
            byte[] certificate = Arg(args, 0) as byte[];
            bool isTrusted = Convert.ToBoolean(Arg(args, 1));
            if (!isTrusted) throw new StatusException(StatusCodes.BadNotSupported); // issuer certificates are not kept
            try
            {
                X509CertificateLoader.LoadCertificate(certificate).Dispose();
            }
            catch (Exception)
            {
                throw new StatusException(BadCertificateInvalid);
            }
            // OPC UA Part 12 refuses AddCertificate while the trust list is open; this stub adds
            // the certificate anyway, and readers that already opened the list keep reading the
            // snapshot they were given.
            lock (m_lock)
            {
                if (!m_trusted.Any(c => c.SequenceEqual(certificate))) m_trusted.Add(certificate);
                m_trustListSize.Value = (ulong)EncodeTrustList().Length;
            }
            return Array.Empty<object>();
        }

        private object[] RemoveCertificate(object[] args)
        {
            // OPC UA Part 12 gives RemoveCertificate a second isTrustedCertificate argument, which
            // this stub ignores: only the trusted list is searched, by SHA-1 thumbprint in hex,
            // compared case-insensitively.
            string thumbprint = Arg(args, 0) as string ?? "";
            lock (m_lock)
            {
                int removed = m_trusted.RemoveAll(c => string.Equals(Convert.ToHexString(SHA1.HashData(c)), thumbprint, StringComparison.OrdinalIgnoreCase));
                if (removed == 0) throw new StatusException(StatusCodes.BadInvalidArgument);
                m_trustListSize.Value = (ulong)EncodeTrustList().Length;
            }
            return Array.Empty<object>();
        }

        private static object Arg(object[] args, int index)
        {
            if (args.Length <= index) throw new StatusException(StatusCodes.BadArgumentsMissing);
            return args[index];
        }

        /// <summary>OPC UA binary encoding of a TrustListDataType holding the trusted certificates.</summary>
        private byte[] EncodeTrustList()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(1u); // SpecifiedLists: TrustedCertificates
                writer.Write(m_trusted.Count);
                foreach (byte[] certificate in m_trusted)
                {
                    writer.Write(certificate.Length);
                    writer.Write(certificate);
                }
                writer.Write(-1); // TrustedCrls
                writer.Write(-1); // IssuerCertificates
                writer.Write(-1); // IssuerCrls
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
