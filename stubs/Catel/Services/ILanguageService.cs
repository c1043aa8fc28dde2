// Stand-in for Catel.Services.ILanguageService (Catel.Core, not served here): the lookup of a
// localized string by resource name that 002 calls.
namespace Catel.Services
{
    public interface ILanguageService
    {
        /// <summary>
        /// The string of the current UI culture stored under the resource name, or null when none is.
        /// </summary>
        string GetString(string resourceName);
    }
}
