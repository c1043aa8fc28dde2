/*
 * Writes and reads binary content files for localized and fixed content values. Setting data
 * records the file name and the value on the object, then writes the bytes to its FullFilePath.
 * Reading loads the whole file and reports failures to the project's exception trace instead of
 * throwing.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    using System;
    using System.IO;
    using Diagnostics;

    public static class LocalizedContentValueExtensions
    {
        public static bool SetNewDataValue(this ILocalizedValue localizedValue, string fileName, byte[] data)
        {
            // Values that are not a LocalizedContentValue return false and are left unchanged.
            return localizedValue is LocalizedContentValue value && SetNewDataValue(value, fileName, data);
        }

        public static bool SetNewDataValue(this LocalizedContentValue contentValue, string fileName, byte[] data)
        {
            // FileName and the value are updated even when nothing is written. FullFilePath is
            // read only after FileName is assigned.
            contentValue.FileName = fileName;
            contentValue.SetValue(data);
            return SaveDataToFile(contentValue.FullFilePath, data);
        }

        private static bool SaveDataToFile(string fullFilePath, byte[] data)
        {
            // Null data or an empty path returns false, and file errors here are not caught.
            if (data != null && !string.IsNullOrEmpty(fullFilePath))
            {
                // FileMode.Create replaces an existing file, so new data for the same file name
                // overwrites the previous content.
                using (var fs = new FileStream(fullFilePath, FileMode.Create))
                using (var bw = new BinaryWriter(fs))
                {
                    bw.Write(data);
                }

                return true;
            }

            return false;
        }

        internal static byte[] GetDataFromFile(this Runtime.IFixedValueParameter contentValue)
        {
            // Objects that are not a FixedContentParameter give a null path, so the result is
            // null.
            var fixedContentParameter = contentValue as FixedContentParameter;
            return GetDataFromFile(fixedContentParameter?.FullFilePath,
                (level, s) => fixedContentParameter?.GetProjectFile()?.TraceException(level, fixedContentParameter, s, "GetDataFromFile"));
        }

        internal static byte[] GetDataFromFile(this LocalizedContentValue contentValue)
        {
            return GetDataFromFile(contentValue?.FullFilePath, (level, s) => contentValue?.GetProjectFile()?.TraceException(level, contentValue, s, "GetDataFromFile"));
        }

        /// <summary>
        /// Returns null for an empty path, or on any exception after handing that exception to
        /// traceAction at Error level.
        /// </summary>
        private static byte[] GetDataFromFile(string fullFilePath, Action<DebugTraceLevel, Exception> traceAction)
        {
            if (string.IsNullOrEmpty(fullFilePath))
            {
                return null;
            }

            try
            {
                using (var fs = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var br = new BinaryReader(fs))
                {
                    var len = (int)fs.Length;
                    var data = new byte[len];
                    br.Read(data, 0, len);
                    return data;
                }
            }
            catch (Exception s)
            {
                traceAction.Invoke(DebugTraceLevel.Error, s);
            }

            return null;
        }
    }
}
