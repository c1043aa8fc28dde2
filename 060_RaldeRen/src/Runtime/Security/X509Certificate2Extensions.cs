/*
 * Turns the first certificate extension with the OID tested in the loop into a dictionary. It
 * formats the extension as multi-line text and splits each line at '='. Lines with the same name
 * are merged into one comma-separated value. If there is no such extension, or any exception
 * occurs, the result is an empty dictionary.
 */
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
                    if (extension.Oid == null || extension.Oid.Value != "2.5.29.17")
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
                            // A line without exactly one '=' gets an empty value, so "a=b=c" maps
                            // a to "".
                            var keyVal = s.Split('=');
                            return Tuple.Create(keyVal[0], keyVal.Length == 2 ? keyVal[1] : string.Empty);
                        })
                        .GroupBy(keyValuePair => keyValuePair.Item1)
                        .ToDictionary(group => group.Key, group => string.Join(", ", group.Select(keyValuePair => keyValuePair.Item2)));
                }
            }
            catch
            {
            }

            return new Dictionary<string, string>();
        }
    }
}
