/*
 * Checks that an XmlRecipeFile saved with SaveAsync reads its recipe values back when reopened. It
 * covers three cases: a class added in memory after opening, the XML rewritten with no whitespace
 * between tags, and a decimal saved under a culture with a comma decimal separator. Each test
 * instance works in its own temp folder, which the constructor creates and Dispose deletes.
 * SaveTwoClassesAsync writes the shared Batch1.xml with classes Mixer and Oven, one value each. A
 * file is first created or opened, then classes are added, then it is saved or queried.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile;
using RaldeRen.Runtime.RecipeServer;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class XmlRecipeFileTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens. xUnit makes a new instance for each
        /// test, so every test gets its own folder and parallel tests never share Batch1.xml.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt109-xmlrecipe-" + Guid.NewGuid().ToString("N"));

        public XmlRecipeFileTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            // Failures to delete are swallowed, so a file still held open leaves the folder behind
            // instead of failing a test that passed.
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Every recipe shares the same name, user, machine and save time; only ClassName and the
        /// Description built from it differ, e.g. "Oven" gives "Oven recipe".
        /// </summary>
        private static RecipeIndex Info(string className) => new RecipeIndex
        {
            ClassName = className,
            Name = "Batch1",
            Description = className + " recipe",
            LastSavedByUser = "Operator",
            LastSavedFromMachine = "HMI1",
            LastSaved = new DateTimeOffset(2026, 3, 1, 10, 0, 0, TimeSpan.Zero),
        };

        /// <summary>
        /// DefinitionValueType comes from the boxed value itself, so 1200 is typed Int32 and 1.5m
        /// Decimal; a null value would throw here.
        /// </summary>
        private static IRecipeValue Value(string variableName, object value) =>
            new XmlRecipeValue { VariableName = variableName, Value = value, DefinitionValueType = value.GetType() };

        private async Task<string> SaveTwoClassesAsync()
        {
            var path = Path.Combine(root, "Batch1.xml");
            var file = new XmlRecipeFile();
            await file.CreateAsync(null, path, "Batch1", null);
            await file.AddAsync(Info("Mixer"), new[] { Value("Mixer.Speed", 1200) }, null, null);
            await file.AddAsync(Info("Oven"), new[] { Value("Oven.Temperature", 180) }, null, null);
            // The file is saved to disk before the path is returned, so callers reopen it with a
            // fresh XmlRecipeFile that holds no in-memory state.
            Assert.Equal(RemRecipeActionSuccess.Succeeded, await file.SaveAsync(false));
            return path;
        }

        // A file holding two classes is opened, a third class is added, and then the values of a class that is
        // in the file are asked for: they are read from the file.
        [Fact]
        public async Task Values_of_a_stored_class_are_found_after_another_class_was_added()
        {
            var path = await SaveTwoClassesAsync();

            var file = new XmlRecipeFile();
            Assert.True(await file.OpenAsync(null, path, false));
            // Filler is only added in memory and never saved, so the Oven query below must still
            // reach the class stored in the file.
            await file.AddAsync(Info("Filler"), new[] { Value("Filler.Volume", 5) }, null, null);

            var (values, result) = await file.GetRecipeValuesAsync("Oven");
            Assert.Equal(RemRecipeActionSuccess.Succeeded, result);
            var value = Assert.Single(values);
            Assert.Equal("Oven.Temperature", value.VariableName);
            // Assert.Equal compares as objects here, so it passes only if the value comes back as
            // a boxed Int32 180; a long or string 180 would not be equal.
            Assert.Equal(180, value.Value);
        }

        // The same recipe file written without indentation (compact XML, each cell's data directly followed by
        // the next tag) reads back every value.
        [Fact]
        public async Task A_recipe_file_without_indentation_reads_back_its_values()
        {
            var path = await SaveTwoClassesAsync();
            // The regex removes each whitespace run between a '>' and the next '<', e.g. ">\n
            // <" becomes "><". Text inside elements is left as it was.
            File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), @">\s+<", "><"));

            var file = new XmlRecipeFile();
            Assert.True(await file.OpenAsync(null, path, false));

            var (mixerValues, mixerResult) = await file.GetRecipeValuesAsync("Mixer");
            Assert.Equal(RemRecipeActionSuccess.Succeeded, mixerResult);
            var mixer = Assert.Single(mixerValues);
            Assert.Equal("Mixer.Speed", mixer.VariableName);
            Assert.Equal(1200, mixer.Value);

            var (ovenValues, ovenResult) = await file.GetRecipeValuesAsync("Oven");
            Assert.Equal(RemRecipeActionSuccess.Succeeded, ovenResult);
            var oven = Assert.Single(ovenValues);
            Assert.Equal("Oven.Temperature", oven.VariableName);
            Assert.Equal(180, oven.Value);
        }

        // A decimal recipe value saved on a machine with a comma decimal separator reads back unchanged.
        [Fact]
        public async Task A_decimal_value_saved_under_a_comma_culture_reads_back_unchanged()
        {
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE, culture-sensitive formatting writes 1.5m as "1,5". Both the save and
            // the read below run under that culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var path = Path.Combine(root, "Batch1.xml");
                var file = new XmlRecipeFile();
                await file.CreateAsync(null, path, "Batch1", null);
                await file.AddAsync(Info("Mixer"), new[] { Value("Mixer.Ratio", 1.5m) }, null, null);
                Assert.Equal(RemRecipeActionSuccess.Succeeded, await file.SaveAsync(false));

                var reopened = new XmlRecipeFile();
                Assert.True(await reopened.OpenAsync(null, path, false));
                var (values, result) = await reopened.GetRecipeValuesAsync("Mixer");
                Assert.Equal(RemRecipeActionSuccess.Succeeded, result);
                // Assert.Single also requires exactly one value, and the Decimal 1.5m must come
                // back as a Decimal to be equal.
                Assert.Equal(1.5m, Assert.Single(values).Value);
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave de-DE in place for
                // code that runs after this test.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
