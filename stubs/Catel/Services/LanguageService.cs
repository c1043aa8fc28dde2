// Stand-in for Catel.Services.LanguageService (Catel.Core, not served here): no language source is
// registered in this tree, so every resource name answers null, as Catel does for a name it lacks.
namespace Catel.Services
{
    public class LanguageService : ILanguageService
    {
        public string GetString(string resourceName)
        {
            return null;
        }
    }
}
