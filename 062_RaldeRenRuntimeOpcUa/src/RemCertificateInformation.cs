/*
 * Describes a certificate whose identity is defined solely by Thumbprint. Two instances, or an
 * instance and an X509Certificate2, are equal when their thumbprints match by ordinal,
 * case-sensitive string comparison. The hash code follows the same field, so the type works as a
 * dictionary or set key.
 */
using System;
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    public class RemCertificateInformation
    {
        [Order(11)]
        public bool Valid { get; set; }
        [Order(14)]
        public RemCertificateStatus Status { get; set; }
        [Order(17)]
        public bool IsMachineCertificate { get; set; }
        [Order(23)]
        public string FriendlyName { get; set; }
        [Order(29)]
        public string IssuerName { get; set; }
        [Order(35)]
        public DateTime NotAfter { get; set; }
        [Order(41)]
        public DateTime NotBefore { get; set; }
        [Order(46)]
        public string SerialNumber { get; set; }
        [Order(52)]
        public string SubjectName { get; set; }
        [Order(57)]
        public string Thumbprint { get; set; }
        [Order(63)]
        public int Version { get; set; }
        [Order(69)]
        public bool IsNewlyAdded { get; set; }

        protected bool Equals(RemCertificateInformation other)
        {
            return string.Equals(Thumbprint, other.Thumbprint);
        }

        /// <summary>
        /// Reached only from Equals(object) when obj is exactly X509Certificate2; an object of a
        /// type derived from X509Certificate2 falls through to the GetType check and compares
        /// unequal.
        /// </summary>
        protected bool Equals(System.Security.Cryptography.X509Certificates.X509Certificate2 other)
        {
            return other != null && string.Equals(Thumbprint, other.Thumbprint);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() == typeof(System.Security.Cryptography.X509Certificates.X509Certificate2))
            {
                return Equals((System.Security.Cryptography.X509Certificates.X509Certificate2)obj);
            }

            // Uses an exact type match rather than is, so an instance of a derived class never
            // equals a base instance, which keeps equality symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((RemCertificateInformation)obj);
        }

        public override int GetHashCode()
        {
            // Two objects with null thumbprints are equal under string.Equals, and both hash to 0
            // here, matching that.
            if (Thumbprint == null)
            {
                return 0;
            }

            return (Thumbprint != null ? Thumbprint.GetHashCode() : 0);
        }

        public static bool operator ==(RemCertificateInformation left, RemCertificateInformation right)
        {
            // Static object.Equals returns true for two nulls and false for one null, and
            // otherwise calls the overridden Equals above.
            return Equals(left, right);
        }

        public static bool operator !=(RemCertificateInformation left, RemCertificateInformation right)
        {
            return !Equals(left, right);
        }

        public static bool operator ==(RemCertificateInformation left, System.Security.Cryptography.X509Certificates.X509Certificate2 right)
        {
            // A null left equals only a null right; otherwise the thumbprints are compared.
            return left?.Equals(right) ?? right == null;
        }

        public static bool operator !=(RemCertificateInformation left, System.Security.Cryptography.X509Certificates.X509Certificate2 right)
        {
            return !(left == right);
        }

        public static bool operator ==(System.Security.Cryptography.X509Certificates.X509Certificate2 left, RemCertificateInformation right)
        {
            return right?.Equals(left) ?? left == null;
        }

        public static bool operator !=(System.Security.Cryptography.X509Certificates.X509Certificate2 left, RemCertificateInformation right)
        {
            return !(left == right);
        }
    }
}
