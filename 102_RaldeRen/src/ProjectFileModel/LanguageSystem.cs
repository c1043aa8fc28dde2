using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// Languages of the project with their texts, fonts and values, the font types and the text
    /// groups of the application texts. Server text ids ("@$" + number) are handed out per
    /// localizable key for the lifetime of this instance.
    /// </summary>
    public partial class LanguageSystem : SystemBase
    {
        private LanguageCollection languages;
        private FontTypeCollection fontTypes;
        private TextGroupCollection textGroups;

        private readonly ConcurrentDictionary<string, int> textIds = new ConcurrentDictionary<string, int>(StringComparer.Ordinal);
        private readonly ConcurrentDictionary<int, string> localizableTexts = new ConcurrentDictionary<int, string>();
        private int lastTextId;

        public LanguageCollection Languages
        {
            get { return this.languages ?? (this.languages = new LanguageCollection(this)); }
        }

        public FontTypeCollection FontTypes
        {
            get { return this.fontTypes ?? (this.fontTypes = new FontTypeCollection(this)); }
        }

        public TextGroupCollection TextGroups
        {
            get { return this.textGroups ?? (this.textGroups = new TextGroupCollection(this)); }
        }

        /// <summary>
        /// Returns the number that stands for the localizable key; the same key always gets the
        /// same number.
        /// </summary>
        public int GetTextId(string localizableText)
        {
            return this.textIds.GetOrAdd(localizableText ?? string.Empty, key =>
            {
                var id = Interlocked.Increment(ref this.lastTextId);
                this.localizableTexts[id] = key;
                return id;
            });
        }

        /// <summary>
        /// Turns a server text id ("@$12" or "$12") back into its localizable key; any other text
        /// is returned unchanged.
        /// </summary>
        public string GetLocalizableText(string textIdKey)
        {
            if (string.IsNullOrEmpty(textIdKey))
            {
                return textIdKey;
            }
            var idText = textIdKey.StartsWith("@$", StringComparison.Ordinal) ? textIdKey.Substring(2)
                : textIdKey.StartsWith("$", StringComparison.Ordinal) ? textIdKey.Substring(1) : null;
            if (idText != null && int.TryParse(idText, NumberStyles.None, CultureInfo.InvariantCulture, out var id)
                && this.localizableTexts.TryGetValue(id, out var localizableText))
            {
                return localizableText;
            }
            return textIdKey;
        }

        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            if (localizableKey.TryGetFullName("@LanguageSystem.Languages.", out var languageName))
            {
                hierarchicalItem = this.Languages[languageName];
                return hierarchicalItem != null;
            }

            // Application texts: "@Application." followed by the text group path and the text name.
            if (localizableKey.TryGetFullName("@Application.", out var fullName))
            {
                hierarchicalItem = this.TextGroups.FindHierarchicalItemByFullName(fullName, grp => grp.TextGroups, grp => grp.Texts);
                return hierarchicalItem != null;
            }
            return false;
        }
    }

    /// <summary>
    /// Group of application texts; groups nest.
    /// </summary>
    public partial class TextGroup : LocalizableGroupDefinitionBase<LanguageSystem, TextGroup>
    {
        private string name;
        private TextGroupCollection textGroups;
        private TextDefinitionCollection texts;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public TextGroupCollection TextGroups
        {
            get { return this.textGroups ?? (this.textGroups = new TextGroupCollection(this)); }
        }

        public TextDefinitionCollection Texts
        {
            get { return this.texts ?? (this.texts = new TextDefinitionCollection(this)); }
        }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@Application." + this.GetFullName();
    }

    public partial class TextDefinitionCollection : HierarchicalCollection<TextGroup, TextDefinition>
    {
        internal TextDefinitionCollection(TextGroup parent)
            : base(parent, "Texts")
        {
        }
    }

    /// <summary>
    /// One application text. Its key is "@Application." and the group path for user texts; texts
    /// below a system group ("@ItemSystem", ...) keep the system key.
    /// </summary>
    public partial class TextDefinition : ItemDefinitionBase<TextGroup>
    {
        private string name;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public override string GetName() => Name;

        public string LocalizableText
        {
            get
            {
                var fullName = this.GetFullName();
                return fullName.StartsWith("@", StringComparison.Ordinal) ? fullName : "@Application." + fullName;
            }
        }
    }

    /// <summary>
    /// The text of one localizable key in one language.
    /// </summary>
    public partial class LocalizedText : TreeItemBase<Language>
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Which font type a font class uses in one language.
    /// </summary>
    public partial class LocalizedFont : ItemDefinitionBase<Language>
    {
        private string name;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public string FontTypeName { get; set; }

        public override string GetName() => Name;

        public FontType FontType
        {
            get
            {
                var languageSystem = this.Parent?.Parent;
                return languageSystem != null && this.FontTypeName != null ? languageSystem.FontTypes.GetValueOrDefault(this.FontTypeName) : null;
            }
        }
    }

    /// <summary>
    /// A localized value held in a file of the project's content folder (an image, for example).
    /// </summary>
    public partial class LocalizedContentValue : TreeItemBase<Language>, ILocalizedValue
    {
        private object value;

        public string FileName { get; set; }

        public string TypeName { get; set; }

        /// <summary>
        /// The file in the content folder of the project; null while the value is not part of a
        /// project or has no file name.
        /// </summary>
        public string FullFilePath
        {
            get
            {
                var projectFile = this.GetProjectFile();
                return projectFile == null || string.IsNullOrEmpty(this.FileName) ? null : System.IO.Path.Combine(projectFile.ContentDirectory, this.FileName);
            }
        }

        /// <summary>
        /// Read from the file on first use.
        /// </summary>
        public object Value
        {
            get { return this.value ?? (this.value = this.GetDataFromFile()); }
        }

        public void SetValue(object newValue)
        {
            this.value = newValue;
        }
    }
}
