/*
 * Checks that saving theme choices rewrites only the selected theme key in a settings file and
 * keeps every other key, and that the backup taken first still holds the old values. Each test
 * instance uses its own uniquely named file in the temp folder, and Dispose removes it along with
 * its .bak copy.
 */
using System;
using System.IO;
using EASY.UI.ThemeEditor;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Net48.Tests.ThemeEditor
{
    /// <summary>
    /// The theme editor writes the chosen run-time and design-time themes into the web client's
    /// appsettings JSON, keeping the keys it does not model.
    /// </summary>
    public class JSONHelperTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "appsettings-" + Guid.NewGuid().ToString("N") + ".json");

        [Fact]
        public void ChosenThemesAreWrittenAndOtherKeysKept()
        {
            File.WriteAllText(file, "{ \"WebSocketPort\": 0, \"WebSocketUriParameter\": \"ws\", \"StartDelay\": 5, " +
                "\"UI\": { \"Themes\": [\"lighttheme.json\", \"darktheme.json\"], \"RunTimeTheme\": \"lighttheme.json\", \"DesignTimeTheme\": \"lighttheme.json\", \"PrimaryColor\": \"#FF0A64\" } }");

            // The backup must come before the fill, because the last assertion reads the .bak file
            // and expects the light theme that was there before the change.
            JSONHelper.BackupAppSettings(file);
            // With the fourth argument true and the fifth false, the test expects only
            // RunTimeTheme to change, even though both theme arguments name the dark theme.
            JSONHelper.FillAppSettings(file, "darktheme.json", "darktheme.json", true, false);

            JObject written = JObject.Parse(File.ReadAllText(file));
            Assert.Equal("darktheme.json", (string)written["UI"]["RunTimeTheme"]);
            Assert.Equal("lighttheme.json", (string)written["UI"]["DesignTimeTheme"]);
            Assert.Equal("#FF0A64", (string)written["UI"]["PrimaryColor"]);
            Assert.Equal(5, (int)written["StartDelay"]);
            Assert.Equal("ws", (string)written["WebSocketUriParameter"]);
            Assert.Equal("lighttheme.json", (string)JObject.Parse(File.ReadAllText(file + ".bak"))["UI"]["RunTimeTheme"]);
        }

        public void Dispose()
        {
            File.Delete(file);
            File.Delete(file + ".bak");
        }
    }
}
