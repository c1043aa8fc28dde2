/*
 * Lists each network adapter's physical address as dash-separated uppercase hex, and matches a
 * license file name against those addresses. IsValidMacFileName accepts the bare fixed name
 * outright; any other name must begin with the fixed prefix followed by a current address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace RaldeRen.IniFile;

public static class MacInfo
{
    public static IEnumerable<string> GetMacs()
    {
        NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
        if (nics.Length < 1)
        {
            yield return "00-00-00-00-00-00";
            yield break;
        }

        foreach (NetworkInterface adapter in nics)
        {
            byte[]? bytes = adapter.GetPhysicalAddress()?.GetAddressBytes();
            string mac = string.Empty;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, so bytes 0A and 1B give "0A-1B".
                mac += bytes[i].ToString("X2");
                if (i != bytes.Length - 1)
                {
                    mac += "-";
                }
            }

            yield return mac;
        }
    }

    public static string? GetFirstMacAddress()
    {
        return GetMacs().FirstOrDefault();
    }

    public static bool IsValidMacFileName(string fileName)
    {
        var licenseFile = new FileInfo(fileName);
        if (licenseFile.Name.ToLowerInvariant() == "torrerel.lic")
        {
            return true;
        }

        if (!licenseFile.Name.ToLowerInvariant().StartsWith("torrerel"))
        {
            return false;
        }

        try
        {
            // The address sits after the 8-character prefix: six two-digit bytes plus five dashes
            // make 17 characters; a shorter name makes Substring throw, which is caught below as
            // false.
            string fileMac = licenseFile.Name.Substring(8, 17);
            if (GetMacs().Any(mac => mac.Equals(fileMac, StringComparison.InvariantCultureIgnoreCase)))
            {
                return true;
            }
        }
        catch
        {
            return false;
        }

        return false;
    }
}
