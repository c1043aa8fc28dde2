/*
 * Builds the comparison tree for the language data of two projects. CompareProject fetches each
 * project's ILanguageSystem, and LoadProject creates a root container with two branches:
 * configuration (font classes, fonts, languages) and texts (main text groups, nested groups read
 * recursively, and their texts). Progress is reported before each branch. Each step checks that
 * both sides support the data type through the parent's DbInfo and, if not, returns null or an
 * empty sequence. Children are paired by name, or by LCID as a string, through
 * CreateChildContainer and CreateChildObjects.
 */
using System.Collections.Generic;

using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    internal class LanguageSystemLoader
    {
        private const string ComparingLanguageConfig = "ComparingLanguageConfig";

        private const string ComparingTexts = "ComparingTexts";

        private readonly ILanguageSystem systemLeft;

        private readonly ILanguageSystem systemRight;

        public static CompareContainer CompareProject(IProject projectLeft, IProject projectRight, CompareContainer parent, NestableProgress nestableProgress)
        {
            return new LanguageSystemLoader(projectLeft.GetSystem<ILanguageSystem>(), projectRight.GetSystem<ILanguageSystem>()).LoadProject(parent, nestableProgress);
        }

        private LanguageSystemLoader(ILanguageSystem systemLeft, ILanguageSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private CompareContainer LoadProject(CompareContainer parent, NestableProgress nestableProgress)
        {
            // The root holds Dummy.Default on both sides and has no name; its children carry the
            // real data.
            CompareContainer current = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.LanguageSystem);

            // Progress is reported at 0 before the configuration and at 0.5 before the texts; no
            // 1.0 is reported here.
            nestableProgress.Report(0, ComparingLanguageConfig);
            current.AddContainer(CompareConfiguration(current));

            nestableProgress.Report(0.5d, ComparingTexts);
            current.AddContainer(CompareMainTextGroups(current));
            return current;
        }

        /// <summary>
        /// Application, Components and Dialogs are always added. ApplicationServer is added when
        /// either project type has it, so both systems are then queried for that path.
        /// </summary>
        private CompareContainer CompareMainTextGroups(CompareContainer parent)
        {
            CompareContainer current = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.TextGroups);

            current.AddContainer(CompareMainTextGroup(current, MainTextGroup.Application));

            if (systemLeft.Project.ProjectInfo.ProjectType.HasMainTextGroupApplicationServer() || systemRight.Project.ProjectInfo.ProjectType.HasMainTextGroupApplicationServer())
            {
                current.AddContainer(CompareMainTextGroup(current, MainTextGroup.ApplicationServer));
            }

            current.AddContainer(CompareMainTextGroup(current, MainTextGroup.Components));
            current.AddContainer(CompareMainTextGroup(current, MainTextGroup.Dialogs));

            return current;
        }

        private CompareContainer CompareMainTextGroup(CompareContainer parent, MainTextGroup mainTextGroup)
        {
            string name;
            // The name and FullPath both come from ToPath. Nested groups extend this path with
            // dots through DetermineFullGroupPath.
            string fullName = name = mainTextGroup.ToPath();
            CompareContainer current = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, name, parent, CompareObjectType.TextGroup)
            {
                FullPath = fullName
            };
            current.AddContainers(CompareTextGroups(current));
            current.AddObjects(CompareTextGroupTexts(current));

            return current;
        }

        /// <summary>
        /// Recursive and lazy: the queries run when AddContainers enumerates the result. FullPath
        /// must be set before recursing, because the child's own GetTextGroups and GetTexts calls
        /// use parent.FullPath.
        /// </summary>
        private IEnumerable<CompareContainer> CompareTextGroups(CompareContainer parent)
        {
            if (!typeof(TextGroup).IsSupportedByBoth(parent.DbInfo))
            {
                yield break;
            }

            IEnumerable<TextGroup> leftGroups = systemLeft.GetTextGroups(parent.FullPath).ThisOrEmpty();
            IEnumerable<TextGroup> rightGroups = systemRight.GetTextGroups(parent.FullPath).ThisOrEmpty();
            IEnumerable<CompareContainer> groups = leftGroups.CreateChildContainer(rightGroups, o => o.Name, parent, CompareObjectType.TextGroup);
            foreach (CompareContainer cc in groups)
            {
                cc.FullPath = Lambda.DetermineFullGroupPath(cc);
                cc.AddContainers(CompareTextGroups(cc));
                cc.AddObjects(CompareTextGroupTexts(cc));
                yield return cc;
            }
        }

        private IEnumerable<CompareObject> CompareTextGroupTexts(CompareContainer parent)
        {
            // Returns null, not an empty sequence, when the type is unsupported; callers pass it
            // straight to AddObjects.
            if (!typeof(Text).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            IEnumerable<Text> leftTexts = systemLeft.GetTexts(parent.FullPath).ThisOrEmpty();
            IEnumerable<Text> rightTexts = systemRight.GetTexts(parent.FullPath).ThisOrEmpty();
            return leftTexts.CreateChildObjects(rightTexts, t => t.Name, parent, CompareObjectType.Text);
        }

        private CompareContainer CompareConfiguration(CompareContainer parent)
        {
            CompareContainer current = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.LanguageConfiguration);

            current.AddContainer(CompareFontClasses(current));
            current.AddContainer(CompareFonts(current));
            current.AddContainer(CompareLanguages(current));

            return current;
        }

        private CompareContainer CompareLanguages(CompareContainer parent)
        {
            if (!typeof(Language).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            IEnumerable<Language> leftLanguages = systemLeft.GetLanguages().ThisOrEmpty();
            IEnumerable<Language> rightLanguages = systemRight.GetLanguages().ThisOrEmpty();
            CompareContainer container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.Languages);
            // The keys are LCID strings, so CreateChilds sorts them as text: "1031" comes before
            // "9".
            IEnumerable<CompareObject> compare = leftLanguages.CreateChildObjects(rightLanguages, f => f.LCID.ToString(), container, CompareObjectType.Language);
            container.AddObjects(compare);
            return container;
        }

        private CompareContainer CompareFonts(CompareContainer parent)
        {
            if (!typeof(FontType).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            IEnumerable<FontType> leftFonts = systemLeft.GetFonts().ThisOrEmpty();
            IEnumerable<FontType> rightFonts = systemRight.GetFonts().ThisOrEmpty();
            CompareContainer container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.Fonts);
            IEnumerable<CompareObject> compare = leftFonts.CreateChildObjects(rightFonts, f => f.Name, container, CompareObjectType.FontType);
            container.AddObjects(compare);
            return container;
        }

        private CompareContainer CompareFontClasses(CompareContainer parent)
        {
            if (!typeof(FontClass).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            IEnumerable<FontClass> leftClasses = systemLeft.GetFontClasses().ThisOrEmpty();
            IEnumerable<FontClass> rightClasses = systemRight.GetFontClasses().ThisOrEmpty();
            CompareContainer classContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.FontClasses);
            // FontClassInfos is left out of the font-class property comparison because the infos
            // are compared below as child objects of each class container.
            ISet<string> propsToIgnore = new SortedSet<string> { "FontClassInfos" };
            foreach (CompareContainer classContainerChild in leftClasses.CreateChildContainer(rightClasses, f => f.Name, classContainer, CompareObjectType.FontClass, propsToIgnore))
            {
                classContainerChild.AddObjects(CompareFontClassInfos(classContainerChild));
                classContainer.AddContainer(classContainerChild);
            }
            return classContainer;
        }

        private IEnumerable<CompareObject> CompareFontClassInfos(CompareContainer parent)
        {
            if (!typeof(FontClassInfo).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftFontClass = parent?.ObjectLeft as FontClass;
            var rightFontClass = parent?.ObjectRight as FontClass;
            // A class present on only one side has a null object on the other, so that side's
            // infos are null. CreateChilds treats null as empty, and every info then appears
            // one-sided.
            IEnumerable<FontClassInfo> leftInfos = leftFontClass?.FontClassInfos.ThisOrEmpty();
            IEnumerable<FontClassInfo> rightInfos = rightFontClass?.FontClassInfos.ThisOrEmpty();
            return leftInfos.CreateChildObjects(rightInfos, fci => fci.LCID.ToString(), parent, CompareObjectType.FontClassInfo);
        }
    }
}
