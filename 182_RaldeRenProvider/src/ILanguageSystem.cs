/*
 * Declares the editing contract for a project's language data (languages, text groups with their
 * texts, fonts and font classes), reached through IProject.GetSystem. Languages are keyed by an
 * int instead of a string name. Text groups and texts are nested under a parentName, while fonts,
 * font classes and languages stand at the top level. Each kind has get, list, insert, update and
 * delete on one object, with batch forms that take sequences, and every write returns a bool.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The language system: languages, text groups and texts, fonts and font classes.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface ILanguageSystem : ISystem
    {
        bool DeleteFont(string name);

        bool DeleteFontClass(string name);

        /// <summary>
        /// The parameter is called name but is an int, the same key that GetLanguage,
        /// UpdateLanguage and the batch language methods take; no string addresses a language.
        /// </summary>
        bool DeleteLanguage(int name);

        bool DeleteText(string parentName, string name);

        bool DeleteTextGroup(string parentName, string name);

        /// <summary>
        /// Fonts come back as FontType, and InsertFont, UpdateFont and the batch font methods take
        /// that same type.
        /// </summary>
        FontType GetFont(string name);

        FontClass GetFontClass(string name);

        IEnumerable<FontClass> GetFontClasses();

        IEnumerable<FontType> GetFonts();

        Language GetLanguage(int name);

        IEnumerable<Language> GetLanguages();

        /// <summary>
        /// Every text method takes parentName, so a text can be reached only once the caller knows
        /// which parent holds it; GetTexts lists that parent's texts.
        /// </summary>
        Text GetText(string parentName, string name);

        TextGroup GetTextGroup(string parentName, string name);

        IEnumerable<TextGroup> GetTextGroups(string parentName);

        IEnumerable<Text> GetTexts(string parentName);

        bool InsertFont(FontType item);

        bool InsertFontClass(FontClass item);

        bool InsertLanguage(Language item);

        bool InsertText(string parentName, Text item);

        bool InsertTextGroup(string parentName, TextGroup item);

        bool UpdateFont(string name, FontType item);

        bool UpdateFontClass(string name, FontClass item);

        bool UpdateLanguage(int name, Language item);

        bool UpdateText(string parentName, string name, Text item);

        bool UpdateTextGroup(string parentName, string name, TextGroup item);

        bool InsertTexts(string parentName, IEnumerable<Text> items);

        bool DeleteFontClasses(IEnumerable<string> names);

        bool DeleteFonts(IEnumerable<string> names);

        bool DeleteLanguages(IEnumerable<int> names);

        bool DeleteTextGroups(string parentName, IEnumerable<string> names);

        bool DeleteTexts(string parentName, IEnumerable<string> names);

        bool InsertFontClasses(IEnumerable<FontClass> items);

        bool InsertFonts(IEnumerable<FontType> items);

        bool InsertLanguages(IEnumerable<Language> items);

        bool UpdateFontClasses(IEnumerable<string> names, IEnumerable<FontClass> items);

        bool UpdateFonts(IEnumerable<string> names, IEnumerable<FontType> items);

        /// <summary>
        /// Batch language updates take a sequence of int keys and a separate sequence of Language
        /// items; the signature does not link them, so callers keep the two in step.
        /// </summary>
        bool UpdateLanguages(IEnumerable<int> names, IEnumerable<Language> items);

        bool UpdateTexts(string parentName, IEnumerable<string> names, IEnumerable<Text> items);
    }
}
