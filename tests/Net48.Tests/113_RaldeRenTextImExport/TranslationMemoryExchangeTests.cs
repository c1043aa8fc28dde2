/*
 * Builds a project with one development language and two texts, saves its translation memory and
 * loads it back from the project's folder. It then checks that both texts come back with their
 * translations under their full names.
 */
using System.IO;
using RaldeRen.TextImExport;
using RaldeRen.Tools;
using Xunit;

namespace Net48.Tests.TextImExport
{
    /// <summary>
    /// The translation memory file (.tmx) beside a project: saved, then loaded again.
    /// </summary>
    public class TranslationMemoryExchangeTests
    {
        [Fact]
        public void ProjectWithOnlyItsDevelopmentLanguageIsLoadedBackWithItsTexts()
        {
            string dir = Path.Combine(Path.GetTempPath(), "t113tmx_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            var german = new Language(1031);
            var project = new ProjectFile(Path.Combine(dir, "Demo.vw7")) { DevelopmentLanguage = german };
            project.Languages.Add(german);
            // With category "Application", this text is looked up below as "Application.Start",
            // the category and name joined by a dot.
            var start = new LocalizableText("Start", "Application");
            start.LocalizedTexts.Add(1031, "Starten");
            // The empty category leaves the full name's form to the code, so the lookup below uses
            // title.FullName instead of a literal.
            var title = new LocalizableText("Title", string.Empty);
            title.LocalizedTexts.Add(1031, "Anlage");
            project.Texts.Add(start);
            project.Texts.Add(title);

            TranslationMemoryExchange.Create(project).Save();
            // The test expects Save to have written "Demo.tmx" beside "Demo.vw7".
            var tmx = TranslationMemoryExchange.Load(Path.Combine(dir, "Demo.tmx"));
            // Deleted before the asserts, so a failing assert still leaves no folder behind.
            Directory.Delete(dir, true);

            Assert.Equal(2, tmx.Texts.Count);
            Assert.Equal("Starten", tmx.Texts.GetItem("Application.Start").LocalizedTexts.GetText(1031));
            Assert.Equal("Anlage", tmx.Texts.GetItem(title.FullName).LocalizedTexts.GetText(1031));
        }
    }
}
