/*
 * Turns paths into Uri values and path/name pairs into RemContextInfo for storage change events.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageHandler
{
    public static class RemContextInfoExtensions
    {
        /// <summary>
        /// Returns null for a null, empty or unparsable path instead of throwing.
        /// </summary>
        public static Uri ToUrl(this string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    return new Uri(path);
                }
            }
            catch
            {
            }

            return null;
        }

        public static RemContextInfo ToContextInfo(this (string path, string fileName) file)
        {
            return new RemContextInfo() { Name = file.fileName, Url = file.path.ToUrl() };
        }
    }
}
