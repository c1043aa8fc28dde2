/*
 * Creates self-signed certificates with an ECDSA key on the curve named by the OID constant,
 * signed with SHA-256 and limited to digital signatures. The subject alternative name lists this
 * host's name and addresses, both loopback addresses, a fixed mail entry and the supplied
 * application URI.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace RaldeRen.Runtime.Security
{
    public static class CertificateFactory
    {
        private const string Secp256r1Oid = "1.2.840.10045.3.1.7";

        /// <summary>
        /// Exports the new certificate to PFX bytes and loads a new X509Certificate2 from them,
        /// using a fixed subject name.
        /// </summary>
        public static X509Certificate2 GenerateSelfSignedCertificate(string appIdentUri)
        {
            return new X509Certificate2(GenerateSelfSignedCertificate(appIdentUri, "RaldeRen Self-Signed-Cert").Export(X509ContentType.Pfx));
        }

        public static X509Certificate2 GenerateSelfSignedCertificate(string appIdentUri, string subjectName)
        {
            var certificateRequest = new CertificateRequest(new X500DistinguishedName($"CN={subjectName};O=TORREREL GmbH;C=DE", X500DistinguishedNameFlags.UseSemicolons), ECDsa.Create(ECCurve.CreateFromValue(Secp256r1Oid)), HashAlgorithmName.SHA256);

            certificateRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
            certificateRequest.CertificateExtensions.Add(BuildSubjectAlternativeName(appIdentUri));

            // Validity starts one day back, so a peer whose clock lags slightly does not see a
            // not-yet-valid certificate, and ends ten years ahead.
            var certificate = certificateRequest.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10));
            return certificate;
        }

        private static X509Extension BuildSubjectAlternativeName(string appIdentUri)
        {
            var sanBuilder = new SubjectAlternativeNameBuilder();
            sanBuilder.AddDnsName(Dns.GetHostName());
            sanBuilder.AddIpAddress(IPAddress.Loopback);
            sanBuilder.AddIpAddress(IPAddress.IPv6Loopback);
            // Every address the host name resolves to is added, so the result depends on the
            // machine's network setup at creation time.
            foreach (var ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                sanBuilder.AddIpAddress(ipAddress);
            }
            sanBuilder.AddEmailAddress("mailto:info@torrerel.example");
            // new Uri throws when appIdentUri is not an absolute URI.
            sanBuilder.AddUri(new Uri(appIdentUri));
            return sanBuilder.Build();
        }
    }
}
