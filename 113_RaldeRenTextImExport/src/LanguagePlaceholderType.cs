/*
 * Enumerates three language identifier forms: Lcid, Name and ThreeLetterWindowsLanguageName.
 */
namespace RaldeRen.TextImExport {
    public enum LanguagePlaceholderType {
        Lcid, Name, ThreeLetterWindowsLanguageName
    }
}
