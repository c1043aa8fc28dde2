/*
 * Lists the compiled XAML views in two assemblies and checks each list against a fixed expected
 * list. BamlNames reads an assembly's generated resource container and keeps only the BAML entry
 * names. The test calls it once for the assembly that holds CompareViewModel and once for the one
 * that holds RepairInfoViewModel.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using Lanrovel.Setup.Frame.Gui.Content.RepairInfo;
using RaldeRen.ProjectCompare.ViewModel;
using Xunit;

namespace Net48.Tests.RaldeRenProjectCompare
{
    /// <summary>
    /// The views of Project Compare (100) and of the setup pages (059) are compiled from their .xaml
    /// files: each one's BAML is in its assembly's resources, where InitializeComponent loads it
    /// (read without WPF, which Mono lacks).
    /// </summary>
    public class CompiledViewsTests
    {
        private static string[] BamlNames(Assembly assembly)
        {
            // The build puts compiled XAML under the resource named after the assembly's simple
            // name plus ".g.resources". If that resource is missing, the null stream makes the
            // reader throw and the test fails.
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources")))
            {
                // Each entry is walked by hand with MoveNext, and only its key is used.
                IDictionaryEnumerator entries = reader.GetEnumerator();
                var names = new System.Collections.Generic.List<string>();
                while (entries.MoveNext())
                {
                    names.Add((string)entries.Key);
                }

                // Non-BAML entries are dropped. Sorting makes the result independent of the order
                // of the entries inside the resource file.
                return names.Where(n => n.EndsWith(".baml")).OrderBy(n => n).ToArray();
            }
        }

        [Fact]
        public void EachView_IsCompiledIntoItsAssembly()
        {
            // Assert.Equal on arrays compares both length and order. This list must therefore hold
            // exactly the assembly's views, sorted, so adding or removing any view in the project
            // breaks this line.
            Assert.Equal(new[]
            {
                "src/projectcompare/app.baml",
                "src/projectcompare/controls/projectinfocontrol.baml",
                "src/projectcompare/resources/ralderensymbols.baml",
                "src/projectcompare/view/aboutdialog.baml",
                "src/projectcompare/view/askcopyblockerdialog.baml",
                "src/projectcompare/view/compareobjectspage.baml",
                "src/projectcompare/view/comparepropertiespage.baml",
                "src/projectcompare/view/compareview.baml",
                "src/projectcompare/view/mainwindow.baml",
                "src/projectcompare/view/notcopiedelementsdialog.baml",
                "src/projectcompare/view/openprojectsdialog.baml",
                "src/projectcompare/view/optionsdialog.baml",
                "src/projectcompare/view/progressdialog.baml",
                "src/tools/messagebox.baml",
            }, BamlNames(typeof(CompareViewModel).Assembly));

            // The second assembly is found through a type it defines.
            Assert.Equal(new[]
            {
                "src/progress/progresscontrol.baml",
                "src/rebootselection/rebootselectioncontrol.baml",
                "src/remove/removecontrol.baml",
                "src/repair/repaircontrol.baml",
                "src/repairinfo/repairinfocontrol.baml",
                "src/terms/termscontrol.baml",
                "src/terms/termscontrolbrandlabel.baml",
            }, BamlNames(typeof(RepairInfoViewModel).Assembly));
        }
    }
}
