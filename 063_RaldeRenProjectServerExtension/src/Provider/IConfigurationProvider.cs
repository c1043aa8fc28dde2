using System.Collections.Generic;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectServerExtension.Provider
{
    /// <summary>
    /// Service provider for reading the legacy configuration as like as indirect folder paths from RaldeRen.
    /// Read the SybeRen documentation to get more information provided by this giving information.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Get available sections of the legacy configuration file.
        /// The section names are equal with others RUCPAR protocols like Usertime or MasterProtocol.
        /// </summary>
        /// <returns>An array with available sections. The name of an serctions could be used to get all values of the section (see <see cref="GetValueNames(string)"/>)</returns>
        string[] GetSections();

        /// <summary>
        /// Get all value names of a section from previously readed parameters.
        /// </summary>
        /// <param name="sectionName">The name of the section provided by <see cref="GetSections"/></param>
        /// <returns>Array of all available value names. Each value name could be used to get the value by <see cref="GetValue(string, string)"/></returns>
        string[] GetValueNames(string sectionName);

        /// <summary>
        /// Get all value names with values of the configuration section. This is a union method of <see cref="GetValueNames(string)"/> and <see cref="GetValue(string, string)"/>.
        /// </summary>
        /// <param name="sectionName">The name of the section provided by <see cref="GetSections"/></param>
        /// <returns>Dictionary with all valuenames/values in  configuration file. The key is the valuename in lower-case.</returns>
        IDictionary<string, object> GetValues(string sectionName);

        /// <summary>
        /// Get a value by section name and value name. Both informations could be given by <see cref="GetSections"/> and see <see cref="GetValueNames(string)" />
        /// </summary>
        /// <param name="section">The name of the section provided by <see cref="GetSections"/></param>
        /// <param name="name">The value name provided by <see cref="GetValueNames(string)" /></param>
        /// <returns>Returns the requested legacy parameter or null</returns>
        object GetValue(string section, string name);

        /// <summary>
        /// Get all information from RaldeRen about path properties (indirect folders).
        /// Read the SybeRen documeation to get more information.
        /// </summary>
        RemSpecialFolderValue[] GetProjectPathProperties();

        /// <summary>
        /// Gets the configuration from client if this enabled by <seealso cref="IExtensionContext.EnableExtensionClient"/>.
        /// </summary>
        RemClientInformation? ExtensionClient { get; }
    }
}
