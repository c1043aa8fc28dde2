using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace RaldeRen.Runtime.Security
{
    public static class X509Certificate2Extensions
    {
        public static Dictionary<string, string> GetSubjectAlternativeNames(this X509Certificate2 certificate)
        {
            try
            {
                foreach (var extension in certificate.Extensions)
                {
                    // Create an AsnEncodedData object using the extensions information.
                    if (extension is X509EnhancedKeyUsageExtension
                        || extension is X509BasicConstraintsExtension
                        || extension is X509KeyUsageExtension
                        || extension is X509SubjectKeyIdentifierExtension)
                    {
                        continue;
                    }

                    return new AsnEncodedData(extension.Oid, extension.RawData)
                        .Format(true).Split(new[]
                        {
                            "\r\n"
                        }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s =>
                        {
                            var keyVal = s.Split('=');
                            return Tuple.Create(keyVal[0], keyVal.Length == 2 ? keyVal[1] : string.Empty);
                        })
                        .ToDictionary(keyValuePair => keyValuePair.Item1, keyValuePair => keyValuePair.Item2);
                }
            }
            catch
            {
            }

            return new Dictionary<string, string>();
        }
    }
}
