using System;
using System.Collections.Generic;
using System.Globalization;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// All data need to create new server certificate.
    /// </summary>
    public class RemCreateCertificateInformation
    {
        #region Types Definition

        /// <summary>
        /// Allowed values for <see cref="RsaKeyStrength"/>.
        /// </summary>
        public enum RsaKeyStrengthEnum
        {
            /// <summary>
            /// 1024 bit strength.
            /// </summary>
            Rsa1024 = 1024,

            /// <summary>
            /// 2048 bit strength.
            /// </summary>
            Rsa2048 = 2048,

            /// <summary>
            /// 3072 bit strength.
            /// </summary>
            Rsa3072 = 3072,

            /// <summary>
            /// 4096 bit strength.
            /// </summary>
            Rsa4096 = 4096
        }

        /// <summary>
        /// Allowed values for <see cref="SignatureAlgorithm"/>.
        /// </summary>
        public enum SignatureAlgorithmEnum
        {
            /// <summary>
            /// sha1 - 160 bits.
            /// </summary>
            Sha1 = 160,

            /// <summary>
            /// sha224 - 224 bits.
            /// </summary>
            Sha224 = 224,

            /// <summary>
            /// sha256 - 256 bits.
            /// </summary>
            Sha256 = 256,

            /// <summary>
            /// sha384 - 384 bits.
            /// </summary>
            Sha384 = 384,

            /// <summary>
            /// sha512 - 512 bits.
            /// </summary>
            Sha512 = 512
        }

        #endregion
        #region Local Constants

        /// <summary>
        /// Used as a delimiter of a subject name parts.
        /// </summary>
        private const string SubjectNamePartSeparator = ", ";

        /// <summary>
        /// Operator which separates the key form value.
        /// </summary>
        private const string SubjectNamePartEqOp = "=";

        /// <summary>
        /// Key for a common name.
        /// </summary>
        private const string SubjectNameKeyCommonName = "CN";

        /// <summary>
        /// Key for a country.
        /// </summary>
        private const string SubjectNameKeyCountry = "C";

        /// <summary>
        /// Key for an organization.
        /// </summary>
        private const string SubjectNameKeyOrganization = "O";

        /// <summary>
        /// Key for a domain component.
        /// </summary>
        private const string SubjectNameKeyDomainComponent = "DC";

        /// <summary>
        /// Key for an organization unit.
        /// </summary>
        private const string SubjectNameKeyOrganizationUnit = "OU";

        /// <summary>
        /// Key for a locality.
        /// </summary>
        private const string SubjectNameKeyLocality = "L";

        /// <summary>
        /// Key for a state.
        /// </summary>
        private const string SubjectNameKeyState = "S";

        #endregion
        #region Public Properties

        /// <summary>
        /// Certificate common name which is a part of DN (distinguished name).
        /// </summary>
        /// <remarks>
        /// Mandatory.
        /// </remarks>
        [Order(61)]
        public string CommonName { get; set; }

        /// <summary>
        /// An organization name to include in the DN.
        /// </summary>
        /// <remarks>
        /// Mandatory.
        /// </remarks>
        [Order(70)]
        public string Organization { get; set; }

        /// <summary>
        /// An organization unit to include in the DN.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        [Order(76)]
        public string OrganizationUnit { get; set; }

        /// <summary>
        /// A locality (city) to include in the DN.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        [Order(82)]
        public string Locality { get; set; }

        /// <summary>
        /// A state to include in the DN.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        [Order(88)]
        public string State { get; set; }

        /// <summary>
        /// A country to include in the DN.
        /// </summary>
        /// <remarks>
        /// Optional.
        /// </remarks>
        [Order(97)]
        public string Country { get; set; }

        /// <summary>
        /// An URI of the server which uses the certificate.
        /// </summary>
        /// <remarks>
        /// Mandatory.
        /// This property includes also the host name. Therefore it should be
        /// explicitly checked if it ought to be hosted on the same machine
        /// as running this server.
        /// </remarks>
        [Order(103)]
        public string ApplicationUri { get; set; }

        /// <summary>
        /// A host name of the machine running the server (the one present in
        /// the <see cref="ApplicationUri"/>.
        /// </summary>
        /// <remarks>
        /// Mandatory
        /// </remarks>
        [Order(112)]
        public string Hostname { get; set; }

        /// <summary>
        /// A DNS domain where the server is hosted.
        /// </summary>
        /// <remarks>
        /// Mandatory.
        /// </remarks>
        [Order(121)]
        public string DomainName { get; set; }

        /// <summary>
        /// Strength of the RSA key.
        /// </summary>
        [Order(127)]
        public RsaKeyStrengthEnum RsaKeyStrength { get; set; }

        /// <summary>
        /// Signature algorithm.
        /// </summary>
        [Order(133)]
        public SignatureAlgorithmEnum SignatureAlgorithm { get; set; }

        /// <summary>
        /// A validity of the certificate (expressed in count of months).
        /// </summary>
        [Order(143)]
        public uint CertificateValidityMonths { get; set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Performs a validation of all data. Valid in case all data are valid.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValid()
        {
            // Each check is evaluated in turn and the first failure short-circuits the rest. The
            // optional checks always pass. Only IsValidCountry and the month range can reject
            // values beyond a missing mandatory string. IsValidFqdn is not part of this chain,
            // though its two parts already are.
            return
                this.IsValidCommonName() &&
                this.IsValidOrganization() &&
                this.IsValidOrganizationUnit() &&
                this.IsValidLocality() &&
                this.IsValidState() &&
                this.IsValidCountry() &&
                this.IsValidApplicationUri() &&
                this.IsValidHostname() &&
                this.IsValidDomainName() &&
                this.IsValidCertificateValidityMonths();
        }

        /// <summary>
        /// Performs a validation of a common name attribute. Valid in case
        /// some data is available.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidCommonName()
        {
            // Only null and "" are rejected. Whitespace such as " " counts as valid and would end
            // up in the subject name as "CN= ".
            return !string.IsNullOrEmpty(this.CommonName);
        }

        /// <summary>
        /// Performs a validation of an organization attribute. Valid in case
        /// some data is available.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidOrganization()
        {
            return !string.IsNullOrEmpty(this.Organization);
        }

        /// <summary>
        /// Performs a validation of an organization unit attribute.
        /// Always valid (attribute is optional).
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidOrganizationUnit()
        {
            // OrganizationUnit, Locality and State accept any value, including null.
            // CreateSubjectName skips them when they are null or empty.
            return true;
        }

        /// <summary>
        /// Performs a validation of a locality attribute.
        /// Always valid (attribute is optional).
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidLocality()
        {
            return true;
        }

        /// <summary>
        /// Performs a validation of a state attribute.
        /// Always valid (attribute is optional).
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidState()
        {
            return true;
        }

        /// <summary>
        /// Performs a validation of a country attribute. Valid in case nothing
        /// is provided or two characters ASCII string representing a valid
        /// country code.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidCountry()
        {
            // The country is valid when it is absent or exactly two characters long and accepted
            // by RegionInfo. Any other length is rejected without ever creating a region.
            bool isValid = false;
            if (string.IsNullOrEmpty(this.Country))
            {
                // An empty country is allowed, because CreateSubjectName then leaves out the "C="
                // part.
                isValid = true;
            }
            else if (
                !string.IsNullOrEmpty(this.Country) &&
                this.Country.Length == 2)
            {
                // RegionInfo throws for names it does not know, and the empty catch turns that
                // into "invalid". Which two-letter codes pass therefore depends on the regions
                // available on the running platform.
                try
                {
                    // Whenever the constructor returns, the result is non-null, so the comparison
                    // is true exactly when the code is accepted without an exception.
                    isValid = new RegionInfo(this.Country) != null;
                }
                catch
                {

                }
            }

            return isValid;
        }

        /// <summary>
        /// Performs a validation of an application URI attribute. Valid in
        /// case some data is available.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidApplicationUri()
        {
            return !string.IsNullOrEmpty(this.ApplicationUri);
        }

        /// <summary>
        /// Performs a validation of a hostname attribute. Valid in
        /// case some data is available.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidHostname()
        {
            return !string.IsNullOrEmpty(this.Hostname);
        }

        /// <summary>
        /// Performs a validation of a domain name attribute. Valid in
        /// case some data is available.
        /// </summary>
        /// <returns>
        /// Result of the verification.
        /// </returns>
        public bool IsValidDomainName()
        {
            return !string.IsNullOrEmpty(this.DomainName);
        }

        /// <summary>
        /// Performs a validation of a number of months the certificate would 
        /// be valid.
        /// </summary>
        /// <returns>
        /// Returns true for values 1 - 240.
        /// </returns>
        public bool IsValidCertificateValidityMonths()
        {
            // The range is 1 to 240 months, so 0 is rejected and 240 (20 years) is the upper
            // bound. The property is a uint, so it can never be negative.
            return
                this.CertificateValidityMonths > 0 &&
                this.CertificateValidityMonths <= 240;
        }

        /// <summary>
        /// Performs a validation whether the public FQDN out of
        /// <see cref="Hostname"/> can be created.
        /// </summary>
        /// <returns>
        /// Result of the validation.
        /// </returns>
        public bool IsValidFqdn()
        {
            // Both halves must be non-empty, otherwise GetFqdn would produce a dangling dot such
            // as "host." or ".example.com".
            return this.IsValidHostname() && this.IsValidDomainName();
        }

        /// <summary>
        /// Creates public FQDN out of <see cref="Hostname"/> and
        /// <see cref="DomainName"/>.
        /// </summary>
        /// <returns>
        /// Public FQDN or null.
        /// </returns>
        public string GetFqdn()
        {
            // Callers get null instead of a partial name, so they must check for null before using
            // the result.
            if (!this.IsValidFqdn())
            {
                return null;
            }
            else
            {
                // For example, Hostname "plc01" and DomainName "example.com" give
                // "plc01.example.com". Neither value is trimmed or checked for dots already
                // present.
                return this.Hostname + "." + this.DomainName;
            }
        }

        /// <summary>
        /// Creates a subject name out of other attributes. Only valid
        /// attributes would be included. The strings typically conains
        /// "CN=value1, O=value2" etc.
        /// </summary>
        /// <returns>
        /// Constructed subject name.
        /// </returns>
        public string CreateSubjectName()
        {
            // The parts are emitted in a fixed order: CN, C, O, DC, OU, L, S. Reordering the calls
            // changes the resulting subject string.
            List<string> parts = new List<string>();

            AddSubjectNamePart(
                parts,
                SubjectNameKeyCommonName,
                this.CommonName);
            AddSubjectNamePart(
                parts,
                SubjectNameKeyCountry,
                this.Country);
            AddSubjectNamePart(
                parts,
                SubjectNameKeyOrganization,
                this.Organization);
            // The DC part takes Hostname, not DomainName, so a host "plc01" yields "DC=plc01".
            AddSubjectNamePart(
                parts,
                SubjectNameKeyDomainComponent,
                this.Hostname);
            AddSubjectNamePart(
                parts,
                SubjectNameKeyOrganizationUnit,
                this.OrganizationUnit);
            AddSubjectNamePart(
                parts,
                SubjectNameKeyLocality,
                this.Locality);
            AddSubjectNamePart(
                parts,
                SubjectNameKeyState,
                this.State);

            // For example, CommonName "Srv", Country "DE", Organization "Acme" and Hostname
            // "plc01" give "CN=Srv, C=DE, O=Acme, DC=plc01". If every value is empty, the result
            // is "".
            return FormatSubjectParts(parts);
        }

        /// <summary>
        /// Test and possibly added an attribute into the list of subject name
        /// parts. Valid when both key and value are not empty.
        /// </summary>
        /// <param name="parts">
        /// Container for all valid parts.
        /// </param>
        /// <param name="key">
        /// Attribute.
        /// </param>
        /// <param name="value">
        /// Attribute value.
        /// </param>
        private static void AddSubjectNamePart(
            IList<string> parts,
            string key,
            string value)
        {
            // Values containing special characters such as a comma or "=" are enclosed in quotes,
            // with embedded quotes doubled.
            if (!string.IsNullOrEmpty(key) &&
                !string.IsNullOrEmpty(value))
            {
                parts.Add(key + SubjectNamePartEqOp + QuoteSubjectValue(value));
            }
        }

        /// <summary>
        /// Quotes a subject name value when it contains special characters.
        /// </summary>
        /// <param name="value">
        /// Attribute value.
        /// </param>
        /// <returns>
        /// Value safe to place into a subject name.
        /// </returns>
        private static string QuoteSubjectValue(string value)
        {
            if (value.IndexOfAny(new[] { ',', '=', '+', '<', '>', '#', ';', '"', '\\', '\r', '\n' }) < 0)
            {
                return value;
            }

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Formats subject name.
        /// </summary>
        /// <param name="parts">
        /// Subject attributes.
        /// </param>
        /// <returns>
        /// Formated subject name.
        /// </returns>
        private static string FormatSubjectParts(IList<string> parts)
        {
            string subjectName = string.Empty;

            foreach (string part in parts)
            {
                // The separator is added only between parts, so there is never a leading or
                // trailing ", ". An empty list yields string.Empty.
                if (subjectName.Length > 0)
                {
                    subjectName += SubjectNamePartSeparator;
                }
                subjectName += part;
            }

            return subjectName;
        }
        #endregion
    }
}
