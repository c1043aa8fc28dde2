using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.PDBLink
{
    public interface IPDBLinkBase
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        int Language { get; set; }

        /// <summary>
        /// Gets the LCID description.
        /// </summary>
        /// <param name="nLcid">The LCID.</param>
        /// <returns>System.String.</returns>
        string GetLCIDDescription(int nLcid);

        /// <summary>
        /// Get the list of available languages
        /// </summary>
        /// <returns>Tuple&lt;System.Int32[], System.String[]&gt;.</returns>
        Task<System.Tuple<int[],string[]>> GetProjectLanguagesAsync();

        /// <summary>
        /// Gets the client text format.
        /// </summary>
        /// <param name="lcid">The lcid.</param>
        /// <param name="localizableTextKey">The localizable text key.</param>
        /// <returns>System.String.</returns>
        Task<string> GetClientTextFormatAsync(int lcid, string localizableTextKey);

        /// <summary>
        /// Same as GetClientTextFormatAsync, but resolved for the named server alias.
        /// </summary>
        Task<string> GetServerTextFormatAsync(string serverAlias, int lcid, string localizableTextKey);

        /// <summary>
        /// Batch form that resolves many keys for one language in a single call.
        /// </summary>
        Task<RemLocalizedTextObject[]> GetClientTextObjectsAsync(int lcid, System.Collections.Generic.IEnumerable<string> localizableTextKeys);

        Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(string serverAlias, int lcid, System.Collections.Generic.IEnumerable<string> localizableTextKeys);


        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <param name="strFontClass">The string font class.</param>
        /// <returns>PDBFont.</returns>
        PDBFont GetFont(string strFontClass);


        /// <summary>
        /// Read-only through this interface. A design-mode link receives settings and configuration
        /// through EnterDesignMode.
        /// </summary>
        ClientSettings Settings { get;  }


        /// <summary>
        /// Returns the configuration object of the requested type.
        /// </summary>
        T GetConfigurationObject<T>();

        ClientConfig Configuration { get; }

    }
}
