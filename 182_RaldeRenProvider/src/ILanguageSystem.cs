using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The language system: languages, text groups and texts, fonts and font classes.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface ILanguageSystem : ISystem
    {
        void DeleteFont(string name);

        void DeleteFontClass(string name);

        void DeleteLanguage(int name);

        void DeleteText(string parentName, string name);

        void DeleteTextGroup(string parentName, string name);

        FontType GetFont(string name);

        FontClass GetFontClass(string name);

        IEnumerable<FontClass> GetFontClasses();

        IEnumerable<FontType> GetFonts();

        Language GetLanguage(int name);

        IEnumerable<Language> GetLanguages();

        Text GetText(string parentName, string name);

        TextGroup GetTextGroup(string parentName, string name);

        IEnumerable<TextGroup> GetTextGroups(string parentName);

        IEnumerable<Text> GetTexts(string parentName);

        void InsertFont(FontType item);

        void InsertFontClass(FontClass item);

        void InsertLanguage(Language item);

        void InsertText(string parentName, Text item);

        void InsertTextGroup(string parentName, TextGroup item);

        void UpdateFont(string name, FontType item);

        void UpdateFontClass(string name, FontClass item);

        void UpdateLanguage(int name, Language item);

        void UpdateText(string parentName, string name, Text item);

        void UpdateTextGroup(string parentName, string name, TextGroup item);
    }
}
