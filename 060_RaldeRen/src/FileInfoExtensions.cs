/*
 * Returns a file's name without its extension, so "a.txt" gives "a".
 */
using System.IO;

namespace RaldeRen;

public static class FileInfoExtensions
{
    public static string GetSimpleName(this FileInfo fileInfo)
    {
        return fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);
    }
}
