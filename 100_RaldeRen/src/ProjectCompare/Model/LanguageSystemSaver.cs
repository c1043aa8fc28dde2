/*
 * Writes the results of a language-system comparison back to the left and right language systems.
 * SaveSystem builds an instance from the container's two systems and walks the comparison tree:
 * first the language configuration (font classes, fonts, then languages), then the text groups
 * with their nested groups and texts. For each compared item, the merged copy state and the get,
 * delete, insert and update delegates are passed to Lambda.WriteObjToSystems. A small extension at
 * the end turns a MainTextGroup value into its path name.
 */
using System.Linq;
using System.Windows;
using RaldeRen.Localization.Properties;
using RaldeRen.Localization.Shared;
using RaldeRen.Provider;
using RaldeRen.Provider.Exceptions;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Saver for the language system
    /// </summary>
    internal class LanguageSystemSaver
    {
        #region Constants

        /// <summary>
        /// Passed as the progress text, with value 0, just before the text groups are saved.
        /// </summary>
        private const string SavingTexts = "SavingTexts";

        #endregion

        #region Fields

        /// <summary>
        /// The left language system
        /// </summary>
        private readonly ILanguageSystem systemLeft;

        /// <summary>
        /// The right language system
        /// </summary>
        private readonly ILanguageSystem systemRight;

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so instances come only from SaveSystem. It passes the two systems that every
        /// write delegate below targets.
        /// </summary>
        private LanguageSystemSaver(ILanguageSystem systemLeft, ILanguageSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Saves one language-system comparison, then reports progress 1 even when the container is
        /// null, so the step completes either way.
        /// </summary>
        public static void SaveSystem(CompareContainer languageSystemCon, NestableProgress nestableProgress)
        {
            if (languageSystemCon != null)
            {
                // A system that is not an ILanguageSystem becomes null here instead of throwing.
                var systemLeft = languageSystemCon.SystemLeft as ILanguageSystem;
                var systemRight = languageSystemCon.SystemRight as ILanguageSystem;

                new LanguageSystemSaver(systemLeft, systemRight)
                    .SaveLanguageSystem(languageSystemCon, nestableProgress);
            }
            nestableProgress.Report(1);
        }

        private void SaveLanguageSystem(CompareContainer languageSystemCon, NestableProgress nestableProgress)
        {
            // The configuration is saved before the texts. A FindFirstOf result that is not a
            // container becomes null and is skipped by the null check in the callee.
            SaveLanguageConfig(languageSystemCon.FindFirstOf(CompareObjectType.LanguageConfiguration) as CompareContainer);

            nestableProgress.Report(0, SavingTexts);
            SaveTextGroups(languageSystemCon.FindFirstOf(CompareObjectType.TextGroups) as CompareContainer);
        }

        #endregion

        #region Private Methods

        #region Texts

        /// <summary>
        /// Called for the top-level TextGroups container and again from SaveTextGroup for each
        /// group, so nested groups are saved depth-first.
        /// </summary>
        private void SaveTextGroups(CompareContainer compareContainer)
        {
            if (compareContainer == null)
                return;

            foreach (var textGrpCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.TextGroup)
                .Cast<CompareContainer>())
            {
                SaveTextGroup(textGrpCon);
            }
        }

        private void SaveTextGroup(CompareContainer textGrpCon)
        {
            if (textGrpCon == null)
                return;

            var textGrpLeft = textGrpCon.ObjectLeft as TextGroup;
            var textGrpRight = textGrpCon.ObjectRight as TextGroup;

            // The container's own CopyState and the flags returned by pasting its edited
            // properties onto the objects are OR-ed together, so a flag set by either one reaches
            // the write.
            var copyState = textGrpCon.CopyState | textGrpCon.PastePropertiesToObjects();

            // A group is addressed by its parent's FullPath plus its own name. The group itself is
            // written before its subgroups and texts are saved.
            Lambda.WriteObjToSystems(systemLeft, systemRight, textGrpLeft, textGrpRight,
                copyState,
                s => s.GetTextGroup(textGrpCon.Parent.FullPath, textGrpCon.Name),
                s=>s.DeleteTextGroup(textGrpCon.Parent.FullPath, textGrpCon.Name),
                (s, o) => s.InsertTextGroup(textGrpCon.Parent.FullPath, o),
                (s, o) => s.UpdateTextGroup(textGrpCon.Parent.FullPath, textGrpCon.Name, o));

            // Nested groups are saved first, then this group's own texts.
            SaveTextGroups(textGrpCon);
            SaveTextGroupTexts(textGrpCon);
        }

        private void SaveTextGroupTexts(CompareContainer textGrpCon)
        {
            if (textGrpCon == null)
                return;

            // Each text is addressed by the enclosing group's FullPath plus the text name.
            foreach (var textCon in textGrpCon.FindAllOfFirstLevelChilds(CompareObjectType.Text)
                .Cast<CompareObject>())
            {
                var textLeft = textCon.ObjectLeft as Text;
                var textRight = textCon.ObjectRight as Text;

                var copyState = textCon.CopyState | textCon.PastePropertiesToObjects();

                var textInfos = textCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

                // Text infos are merged only when both databases support the TextInfos property,
                // checked by reflection. The flags they return join copyState before the write.
                if (typeof(Text).GetProperty("TextInfos").IsSupportedByBoth(textCon.DbInfo))
                    copyState |= textInfos.SaveTextInfos(textLeft, textRight, (o, v) => o.TextInfos = v);

                Lambda.WriteObjToSystems(systemLeft, systemRight, textLeft, textRight,
                    copyState,
                    s => s.GetText(textGrpCon.FullPath, textCon.Name),
                    s => s.DeleteText(textGrpCon.FullPath, textCon.Name),
                    (s, o) => s.InsertText(textGrpCon.FullPath, o),
                    (s, o) => s.UpdateText(textGrpCon.FullPath, textCon.Name, o));
            }
        }

        #endregion

        #region Language Configuration

        /// <summary>
        /// Saves font classes, then fonts, then languages, in that fixed order.
        /// </summary>
        private void SaveLanguageConfig(CompareContainer compareContainer)
        {
            if (compareContainer == null)
                return;

            SaveFontClasses(compareContainer.FindFirstOf(CompareObjectType.FontClasses) as CompareContainer);

            SaveFonts(compareContainer.FindFirstOf(CompareObjectType.Fonts) as CompareContainer);

            SaveLanguages(compareContainer.FindFirstOf(CompareObjectType.Languages) as CompareContainer);
        }

        #region Languages

        /// <summary>
        /// A language's compare name is its numeric key. For example, the name "1033" is parsed to
        /// 1033 for get, delete and update, so a non-numeric name throws FormatException.
        /// </summary>
        private void SaveLanguages(CompareContainer compareBase)
        {
            if (compareBase == null)
                return;

            foreach (var langObj in compareBase.FindAllOfFirstLevelChilds(CompareObjectType.Language)
                .Cast<CompareObject>())
            {
                var languageLeft = langObj.ObjectLeft as Language;
                var languageRight = langObj.ObjectRight as Language;

                var copyState = langObj.CopyState | langObj.PastePropertiesToObjects();


                Lambda.WriteObjToSystems(systemLeft, systemRight, languageLeft, languageRight,
                    copyState,
                    s => s.GetLanguage(int.Parse(langObj.Name)),
                    s =>
                    {
                        // A DevelopmentLCIDCanNotChangeException on delete or update is swallowed,
                        // and that language is left as it is. Get and insert are not guarded.
                        try
                        {
                            s.DeleteLanguage(int.Parse(langObj.Name));
                        }
                        catch (DevelopmentLCIDCanNotChangeException)
                        {
                            // Ignore
                        }
                    },
                    (s, o) => s.InsertLanguage(o),
                    (s, o) =>
                    {
                        try
                        {
                            s.UpdateLanguage(int.Parse(langObj.Name), o);
                        }
                        catch (DevelopmentLCIDCanNotChangeException)
                        {
                            // Ignore
                        }
                    });
            }
        }

        #endregion

        #region Fonts

        private void SaveFonts(CompareContainer compareBase)
        {
            if (compareBase == null)
                return;

            // A font is addressed by its compare name for get, delete and update. Insert takes
            // only the object.
            foreach (var fontObj in compareBase.FindAllOfFirstLevelChilds(CompareObjectType.FontType)
                .Cast<CompareObject>())
            {
                var fontLeft = fontObj.ObjectLeft as FontType;
                var fontRight = fontObj.ObjectRight as FontType;

                var copyState = fontObj.CopyState | fontObj.PastePropertiesToObjects();

                Lambda.WriteObjToSystems(systemLeft, systemRight, fontLeft, fontRight,
                    copyState,
                    s => s.GetFont(fontObj.Name),
                    s => s.DeleteFont(fontObj.Name),
                    (s, o) => s.InsertFont(o),
                    (s, o) => s.UpdateFont(fontObj.Name, o));
            }
        }

        #endregion

        #region Font Classes

        private void SaveFontClasses(CompareContainer compareBase)
        {
            if (compareBase == null)
                return;

            // Font classes are keyed by name, just like fonts.
            foreach (var fontClass in compareBase.FindAllOfFirstLevelChilds(CompareObjectType.FontClass)
                .Cast<CompareContainer>())
            {
                var fontClassLeft = fontClass.ObjectLeft as FontClass;
                var fontClassRight = fontClass.ObjectRight as FontClass;

                var copyState = fontClass.CopyState | fontClass.PastePropertiesToObjects();

                // The child FontClassInfo entries are pasted as a list onto the FontClassInfos
                // property of the left and right font classes before the write, so the write
                // carries those infos.
                fontClass.FindAllOfFirstLevelChilds(CompareObjectType.FontClassInfo).PasteObjectListAsProperty<FontClass, FontClassInfo>(fontClassLeft,
                    fontClassRight, (o, v) => o.FontClassInfos = v);

                Lambda.WriteObjToSystems(systemLeft, systemRight, fontClassLeft, fontClassRight,
                    copyState,
                    s => s.GetFontClass(fontClass.Name),
                    s => s.DeleteFontClass(fontClass.Name),
                    (s, o) => s.InsertFontClass(o),
                    (s, o) => s.UpdateFontClass(fontClass.Name, o));
            }
        }

        #endregion

        #endregion

        #endregion
    }

    internal static class MainTextGroupHelper
    {
        /// <summary>
        /// Maps a main group to its path name. Any value not listed, including Application itself,
        /// yields "Application".
        /// </summary>
        public static string ToPath(this MainTextGroup grp)
        {
            switch (grp)
            {
                case MainTextGroup.Application:
                default:
                    return "Application";
                case MainTextGroup.Components:
                    return "Components";
                case MainTextGroup.Dialogs:
                    return "Dialogs";
                case MainTextGroup.ApplicationServer:
                    return "ApplicationServer";
            }
        }
    }
}
