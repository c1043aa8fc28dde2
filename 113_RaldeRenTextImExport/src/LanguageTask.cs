/*
 * Distinguishes three language roles: source, target and additional languages.
 */
namespace RaldeRen.TextImExport {
    enum LanguageTask {
        Source, Target, Additional
    }
}
