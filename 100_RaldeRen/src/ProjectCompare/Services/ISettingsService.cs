using System.Collections.Generic;
using RaldeRen.Tools;

namespace RaldeRen.ProjectCompare.Services
{
    /// <summary>
    /// Manages the access to the ".ini" file with persistent per-user-settings.
    /// </summary>
    public interface ISettingsService : IService
    {
        /// <summary>
        /// Gets the path separator used in this service.
        /// </summary>
        char PathSeparator { get; }

        /// <summary>
        /// Gets a setting with the specific type T.
        /// </summary>
        /// <typeparam name="T">The type to cast the setting.</typeparam>
        /// <param name="path">The path of the setting.</param>
        /// <param name="name">The name of the setting.</param>
        /// <param name="defaultValue">The default value of the setting, if it doesn't exist.</param>
        /// <returns>The value of the setting.</returns>
        T GetValue<T>(string path, string name, T defaultValue) where T : System.IConvertible;

        /// <summary>
        /// Sets a value of a setting with the specific type T.
        /// </summary>
        /// <typeparam name="T">The type to cast the setting.</typeparam>
        /// <param name="path">The path of the setting.</param>
        /// <param name="name">The name of the setting.</param>
        /// <param name="value">The value of the setting to set.</param>
        void SetValue<T>(string path, string name, T value) where T : System.IConvertible;

        /// <summary>
        /// Gets a list of setting names at a specific path.
        /// </summary>
        /// <param name="path">The path to the search directory.</param>
        /// <param name="nameFilter">The filter for the setting names.</param>
        /// <returns>The list of the setting names.</returns>
        List<string> GetNames(string path, string nameFilter);

        /// <summary>
        /// Gets a list of paths which start with a specific path.
        /// </summary>
        /// <param name="startPath">The start path to filter.</param>
        /// <param name="pathFilter">Additional filter for the paths.</param>
        /// <returns>The list of the paths.</returns>
        List<string> GetPaths(string startPath, string pathFilter);

        /// <summary>
        /// Removes a directory (path) with all its names and subdirectories (paths).
        /// </summary>
        /// <remarks>
        /// Do not use this method to remove a single setting, because a call with a name is not allowed. 
        /// Use <see cref="Remove(string, string)"/> instead.
        /// </remarks>
        /// <param name="path">The path to remove.</param>
        void Remove(string path);

        /// <summary>
        /// Removes a setting with the specific path and name.
        /// </summary>
        /// <param name="path">The path to the setting.</param>
        /// <param name="name">The name of the setting.</param>
        void Remove(string path, string name);

        /// <summary>
        /// Load takes the file name and the root name. GetValue, SetValue, GetNames, GetPaths,
        /// Remove and Save take neither, so Load has to run before any of them. The notification
        /// parameter defaults to null, so callers may leave it out.
        /// </summary>
        void Load(string fileName, string rootName, INotification notification = null);
        /// <summary>
        /// Save takes no file name, so it writes back to the file that was given to Load. Values
        /// changed with SetValue or Remove reach the ".ini" file only through this call.
        /// </summary>
        void Save();
    }
}
