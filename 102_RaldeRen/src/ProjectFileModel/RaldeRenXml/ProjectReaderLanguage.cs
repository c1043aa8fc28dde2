/*
 * Reads the LanguageSwitching branch of a project XML file into a LanguageSystem: language LCIDs
 * from Configuration, the tree of text groups and texts from TextSystem, and font types and
 * per-language font classes from FontSystem. Localized strings are not read here; each Language
 * whose text collection supports lazy initialization gets a factory that later opens a separate
 * "<name>.<LCID>.lng" file and walks its TextSystem with the same recursive group reader. That
 * recursion merges groups and texts by name, and a per-text callback decides what is collected:
 * parameter names in the project pass, localized strings in the language-file pass. All readers
 * advance one forward-only XmlReader and stop on depth or element-name checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RaldeRen.CFInteroperability;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
    internal class ProjectReaderLanguage : IProjectReader
    {
        public string RootElementName => "LanguageSwitching";

        private static SystemTextGroupConverter systemTextGroupConverter = new SystemTextGroupConverter();

        public SystemBase ReadProjectBranch(XmlReader reader)
        {
            var languageSystem = new LanguageSystem();
            // The loop covers only the children of LanguageSwitching: its end tag has the same
            // depth as its start tag, so Read reaching it ends the loop.
            var rootDepth = reader.Depth;
            while (reader.Read() && reader.Depth > rootDepth)
            {
                switch (reader.Name)
                {
                    case "Configuration":
                        ReadLanguages(reader, languageSystem.Languages);
                        break;

                    case "TextSystem":
                        // Project-file pass: each text's Params attribute is turned into
                        // variable-name parameters and appended to the list the callback's factory
                        // supplies, which is the text's own list or, inside system groups, the
                        // matching system object's editable list.
                        ReadAndFilterTextsRekursiv(reader, false, languageSystem, languageSystem.TextGroups, null, (rd, textkey, getTextAttributes) =>
                        {
                            var parameters = rd.GetAttribute("Params").ToVariableNamesParameters();
                            if (parameters != null) getTextAttributes().AddRange(parameters);
                        });
                        break;

                    case "FontSystem":
                        ReadFontSystem(reader, languageSystem);
                        break;

                }
            }
            return languageSystem;
        }

        public static void ReadFontSystem(XmlReader reader, LanguageSystem languageSystem)
        {
            // Only Fonts and FontClasses elements are acted on; every other node inside FontSystem
            // is passed over.
            var rootDepth = reader.Depth;
            while (reader.Read() && reader.Depth > rootDepth)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Fonts")
                {
                    ReadFonts(reader, languageSystem.FontTypes);
                }
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "FontClasses")
                {
                    ReadFontClasses(reader, languageSystem.Languages);
                }
            }
        }

        public static void ReadFonts(XmlReader reader, FontTypeCollection fontTypes)
        {
            // Moves forward to the Fonts element if not already on it, then reads consecutive Font
            // elements; the first node whose name is not Font ends the loop. A Font with no
            // attributes becomes Tahoma 8.25, not bold, struck out, underlined or italic, with a
            // null Name.
            while (reader.Name != "Fonts" && reader.Read())
            {}
            while (reader.Read() && reader.Name == "Font") 
            {
                var fontType = new FontType
                {
                    Name = reader.GetAttribute("Name"),
                    FontName = XmlHelper.ReadStringAttribute(reader, "FontName", "Tahoma"),
                    Size = XmlHelper.ReadFloatAttribute(reader, "Size", 8.25f),
                    Bold = XmlHelper.ReadBoolAttribute(reader, "Bold", false),
                    Strikeout = XmlHelper.ReadBoolAttribute(reader, "Strikeout", false),
                    Underline = XmlHelper.ReadBoolAttribute(reader, "Underline", false),
                    Italic = XmlHelper.ReadBoolAttribute(reader, "Italic", false),
                };
                fontTypes.Add(fontType);
            }
        }


        public static void ReadFontClasses(XmlReader reader, LanguageCollection languages)
        {
            // Moves to FontClasses, then handles each consecutive FontClass element the same way
            // Fonts are read.
            while (reader.Name != "FontClasses" && reader.Read())
            {}
            while (reader.Read() && reader.Name == "FontClass") 
            {
                string fontClassName = reader.GetAttribute("Name");
                // Attributes named L plus an LCID map the class to a font type for that language:
                // L1031="Big" adds a LocalizedFont named after the class with FontTypeName Big to
                // language 1031. Empty values, non-numeric suffixes and LCIDs not already read are
                // ignored, and the Name attribute fails the L check.
                for (int i = 0; i < reader.AttributeCount; i++) 
                {
                    reader.MoveToAttribute(i);
                    int lcid;
                    if (reader.Name.StartsWith("L") && !string.IsNullOrEmpty(reader.Value) && ParseHelper.Int32TryParse(reader.Name.Substring(1), out lcid) && languages.Contains(lcid))
                    {
                        languages[lcid].LocalizedFonts.Add(new LocalizedFont { Name = fontClassName, FontTypeName = reader.Value });
                    }
                }
            }
        }

        public static void ReadLanguages(XmlReader reader, LanguageCollection languages)
        {
            // Skips forward to Languages; every following Language element needs a numeric LCID
            // attribute, since int.Parse throws on a missing or bad one. The final Read steps past
            // the node that ended the loop.
            while (reader.Read() && reader.Name != "Languages")
            {}
            while (reader.Read() && reader.Name == "Language")
            {
                var newLanguage = new Language { Lcid = int.Parse(reader.GetAttribute("LCID")) };
                // The factory captures the new Language, so its .lng file is opened only when the
                // lazy collection asks for it, not while the project file is being read.
                if (newLanguage.LocalizedTexts is ILazyInitializedCollection)
                    (newLanguage.LocalizedTexts as ILazyInitializedCollection).ValueFactory = new Lazy<ICollection>(() => ReadLocalizedTexts(newLanguage));
                languages.Add(newLanguage);
            }
            reader.Read();
        }

        public static ICollection ReadLocalizedTexts(Language language)
        {
            try
            {
                // ReadLocalizedTexts takes the directory and name from Language.Parent.Parent, so
                // it only works once the language is placed in that hierarchy; e.g. name Plant in
                // directory C:\P with LCID 1031 reads C:\P\Plant.1031.lng.
                var textFilename = System.IO.Path.Combine(language.Parent.Parent.Directory, $"{language.Parent.Parent.Name}.{language.Lcid}.lng");

                var newLocalizedTextCollection = new ArrayList();
                var xmlReaderSettings = new XmlReaderSettings { IgnoreWhitespace = true };
                using (var reader = XmlReader.Create(textFilename, xmlReaderSettings))
                {
                    // Skips to the file's TextSystem element so the recursion starts from there.
                    while (reader.Read() && reader.Name != "TextSystem")
                    {}
                    // The file's groups are matched against the language system's own TextGroups,
                    // so unknown groups and texts are added there too; for each Text element its
                    // Text attribute is stored as a LocalizedText under the text's localizable
                    // key.
                    ReadAndFilterTextsRekursiv(reader, false, language.Parent, language.Parent.TextGroups, null, (rd, textkey, getTextAttributes) =>
                    {
                        var text = reader.GetAttribute("Text");
                        newLocalizedTextCollection.Add(new LocalizedText { Name = textkey, Text = text });
                    });
                }
                return newLocalizedTextCollection;

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or a broken parent chain, yields null
                // instead of a collection.
                var message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Recursive walk of Group and Text elements below the current element. texts is null only
        /// at the top level, where Text elements are ignored and groups named in
        /// systemTextGroupConverter count as system groups. A group or text with the same name is
        /// reused, otherwise a new one is added; a missing system group is created under its
        /// converted name but not added to textGroups. systemObject stays true for all descendants
        /// of a system group.
        /// </summary>
        private static void ReadAndFilterTextsRekursiv(XmlReader reader, bool systemObject, LanguageSystem system, TextGroupCollection textGroups, TextDefinitionCollection texts, Action<XmlReader, string, Func<ParameterCollection>> xmlDataAction)
        {
            var rootDepth = reader.Depth;
            while (reader.Read() && reader.Depth > rootDepth)
            {
                if (reader.Name == "Group") // Group
                {
                    var groupName = reader.GetAttribute("Name");
                    var group = textGroups.GetValueOrDefault(groupName);
                    var systemGroup = texts == null && systemTextGroupConverter.ContainsKey(groupName);
                    if (group == null)
                    {
                        if (systemGroup)
                            group = new TextGroup { Name = systemTextGroupConverter[groupName] };
                        else
                        {
                            group = new TextGroup { Name = groupName };
                            textGroups.Add(group);
                        }
                    }
                    // A self-closing Group has no children; recursing would read and lose the node
                    // that follows it.
                    if (!reader.IsEmptyElement)
                        ReadAndFilterTextsRekursiv(reader, systemObject || systemGroup, system, group.TextGroups, group.Texts, xmlDataAction);
                    continue;
                }
                if (reader.Name == "Text" && texts != null) // Text in Group
                {
                    var textName = reader.GetAttribute("Name");
                    var text = texts.GetValueOrDefault(textName);
                    if (text == null)
                    {
                        text = new TextDefinition
                        {
                            Name = textName,
                            Comment = reader.GetAttribute("Descr")
                        };
                        texts.Add(text);
                    }
                    // The callback gets the reader on the Text element, the text's localizable key
                    // and a factory for the parameter list. Under system groups the factory looks
                    // up the system object by that key and returns its editable parameters,
                    // throwing ApplicationException when no such object exists; elsewhere it
                    // returns the text's own attached parameters.
                    xmlDataAction?.Invoke(reader, text.LocalizableText, () =>
                    {
                        if (systemObject)
                        {
                            if (system.GetHierarchicalItemByLocalizableKey(text.LocalizableText) is IEditAttachedParameters systemObj)
                                return systemObj.GetEditableParameters();
                            else
                                throw new ApplicationException($"Systemobject with key'{text.LocalizableText}' does not exist!");
                        }
                        else
                            return text.AttachedParameters;
                    });
                }
            }
        }

        class SystemTextGroupConverter : Dictionary<string, string>
        {
            internal SystemTextGroupConverter()
            {
                Add("ItemSystem"   , "@ItemSystem");
                Add("AlarmSystem"  , "@AlarmSystem");
                Add("UserSystem"   , "@UserSystem");
                Add("ArchiveSystem", "@TrendSystem");
                Add("LoggingSystem", "@LoggingSystem");
                Add("RecipeSystem" , "@RecipeSystem");
            }
        }
    }
}
