/*
 * Exposes the online identification attributes of an import file as one text.
 */
namespace Lanrovel.Model.Packages
{
    public interface IOnlineIdentificationAttributes
    {
        string GetAttributeText { get; }
    }
}
