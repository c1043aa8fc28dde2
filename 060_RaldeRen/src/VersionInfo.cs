/*
 * Extension helpers that read an assembly's version and file version and reduce a dotted version
 * string to a formatted major/minor pair. A null assembly or name yields null instead of throwing.
 */
using System;
using System.Reflection;

namespace RaldeRen;

public static class VersionInfo
{
    public static string GetRuntimeVersion(this Assembly assembly) => assembly == null ? null : assembly.GetName().GetRuntimeVersion();

    public static string GetRuntimeVersion(this AssemblyName assembly) =>
        assembly == null ? null : GetMajorMinorVersion(assembly.Version.ToString(), "{0}.{1}");

    public static string GetMajorMinorVersion(this Assembly assembly) =>
        assembly == null ? null : GetMajorMinorVersion(assembly.GetAssemblyVersion(), "{0}{1:D2}");

    public static string GetMajorMinorVersion(string fullVersionString, string formatString)
    {
        if (string.IsNullOrEmpty(fullVersionString))
            return null;

        var versionParts = fullVersionString.Split('.');
        // A string such as "4" has only one part and gives null.
        if (versionParts.Length < 2)
            return null;

        // Convert.ToInt32 throws FormatException when a part is not numeric, for example "4.x".
        int major = Convert.ToInt32(versionParts[0]);
        int minor = Convert.ToInt32(versionParts[1]);
        return string.Format(formatString, major, minor);
    }

    public static string GetAssemblyVersion(this Assembly assembly) => assembly is object ? assembly.GetName().Version.ToString() : null;

    public static string GetAssemblyFileVersion(this Assembly assembly)
    {
        if (assembly == null)
            return null;
        // Inherited attributes are not searched, and only the first matching attribute is used.
        object[] fileVersionAttribute = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
        if (fileVersionAttribute.Length == 0)
            return null;
        var versionInfo = fileVersionAttribute[0] as AssemblyFileVersionAttribute;
        return versionInfo?.Version;
    }
}
