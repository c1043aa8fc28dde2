/*
 * Loads the designer's attribute table through the one ProvideMetadata attribute on the design
 * assembly. It checks the property attributes and runs every FeatureAttribute's initializer on a
 * new ModelItem to read its defaults. A second test builds the table in a separate AppDomain
 * against dynamically defined, memberless control types lacking two trend classes. A third writes
 * a de-DE documentation file and sets the locator's culture to see where descriptions come from,
 * resetting both afterwards.
 */
extern alias viewdesign;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using RaldeRen.Controls;
using RaldeRen.Controls.Design;
using RaldeRen.DesignInterfaces.WPFDesign;
using RaldeRen.WpfPropertyGrid;
using Xunit;

namespace Net48.Tests.ViewDesignWPF
{
    /// <summary>
    /// Does the studio view designer's part: the project's control library (here its stand-in)
    /// is loaded, the table provider is found through ProvideMetadata, and the initializers the
    /// table names run on a dropped item.
    /// </summary>
    public class MetadataTests
    {
        /// <summary>
        /// Single throws unless the assembly carries exactly one ProvideMetadata attribute. The
        /// provider is created through its parameterless constructor, so each call yields a freshly
        /// built table.
        /// </summary>
        private static AttributeTable LoadTable()
        {
            var assembly = typeof(viewdesign::RaldeRen.Controls.Design.Metadata).Assembly;
            var provider = assembly.GetCustomAttributes<ProvideMetadataAttribute>().Single().MetadataProviderType;
            return ((IProvideAttributeTable)Activator.CreateInstance(provider)).AttributeTable;
        }

        private static ModelItem Drop(AttributeTable table, Type type)
        {
            var item = new ModelItem(type);
            // Each feature provider must be a DefaultInitializer or the cast throws. The providers
            // run in the order the table returns the attributes.
            foreach (var feature in table.GetCustomAttributes(type).OfType<FeatureAttribute>())
                ((DefaultInitializer)Activator.CreateInstance(feature.FeatureProviderType)).InitializeDefaults(item);
            return item;
        }

        [Fact]
        public void TableSetsAttributesOfSwitchAndTextVarIn_DroppedItemsGetTheirDefaults()
        {
            var controlLibrary = typeof(Switch).Assembly;
            var table = LoadTable();

            Assert.False(table.GetCustomAttributes(typeof(Switch), "Text").OfType<BrowsableAttribute>().Single().Browsable);
            Assert.True(table.GetCustomAttributes(typeof(Switch), "LabelText").OfType<BrowsableAttribute>().Single().Browsable);
            var variableName = table.GetCustomAttributes(typeof(TextVarIn), "VariableName").ToList();
            Assert.Equal(typeof(viewdesign::RaldeRen.Controls.Design.VariableNameDialogPropertyEditor).AssemblyQualifiedName,
                variableName.OfType<EditorAttribute>().Single().EditorTypeName);
            Assert.Equal(ItemDataTypeFilter.Text, variableName.OfType<ItemSelectionDialogSettingsAttribute>().Single().Settings.ItemDataTypeFilter);
            // The attribute sits on the TextVarIn type itself rather than on a property, and names
            // the property it concerns.
            Assert.Equal("VariableName", table.GetCustomAttributes(typeof(TextVarIn)).OfType<DuplicateWithVariableSelectionAttribute>().Single().PropertyName);

            var button = Drop(table, typeof(Button));
            // ComputedValue is an object, so the boxed value must be a double: an int 145 would
            // not compare equal to 145d.
            Assert.Equal(145d, button.Properties["Width"].ComputedValue);
            Assert.Equal(40d, button.Properties["Height"].ComputedValue);
            Assert.Equal("Button", button.Properties["Text"].ComputedValue);

            var listBoxItem = Drop(table, typeof(ListBoxItem));
            Assert.Equal("ListBoxItem", listBoxItem.Properties["Value"].ComputedValue);
        }

        /// <summary>
        /// Reads the table in a domain of its own beside an older control library: the given
        /// control classes, without members.
        /// </summary>
        public class OlderControlLibrary : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the other domain. Every given name becomes an empty public type in a
            /// run-only dynamic assembly, and a Metadata table is then built there directly. Only
            /// the attributed types' full names come back, as a string array.
            /// </summary>
            public string[] ReadTable(string[] controlNames)
            {
                var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("OlderControls"), AssemblyBuilderAccess.Run).DefineDynamicModule("OlderControls");
                foreach (var name in controlNames)
                    module.DefineType(name, TypeAttributes.Public).CreateType();
                return new viewdesign::RaldeRen.Controls.Design.Metadata().AttributeTable.AttributedTypes.Select(type => type.FullName).ToArray();
            }
        }

        [Fact]
        public void AControlLibraryWithTrendCurveButNoTimeSpanContainerOrManipulation_StillGetsItsTable()
        {
            // Every exported type of the control library except the two trend classes.
            var controlNames = typeof(Switch).Assembly.GetExportedTypes().Select(type => type.FullName)
                .Except(new[] { "RaldeRen.Controls.TrendCurvesContainerTimeSpan", "RaldeRen.Controls.TrendCurveManipulation" }).ToArray();
            // The domain's folder holds the test's assemblies except the stand-in control library.
            string folder = Path.Combine(Path.GetTempPath(), "older-controls-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The control library's own file is left out, so the new domain cannot load it from
            // its ApplicationBase.
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(typeof(Switch).Assembly.Location), "*.dll").Where(file => file != typeof(Switch).Assembly.Location))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            var domain = AppDomain.CreateDomain("older control library", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                // OlderControlLibrary derives from MarshalByRefObject, so this is a proxy and
                // ReadTable runs in the other domain.
                var reader = (OlderControlLibrary)domain.CreateInstanceAndUnwrap(typeof(OlderControlLibrary).Assembly.FullName, typeof(OlderControlLibrary).FullName);
                Assert.Contains("RaldeRen.Controls.TrendCurve", reader.ReadTable(controlNames));
            }
            finally
            {
                // The domain is unloaded before the folder holding its copied assemblies is
                // deleted.
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DescriptionsComeFromTheCultureDocumentation_ElseFromTheTypeAndPropertyName()
        {
            var controlLibrary = typeof(GroupBox).Assembly;
            // Only HeaderText gets a summary. Content has none, so its description falls back to
            // the type's full name plus the property name, for example
            // "RaldeRen.Controls.GroupBox.Content".
            var folder = Path.Combine(Path.GetDirectoryName(typeof(viewdesign::RaldeRen.Controls.Design.Metadata).Assembly.Location), "de-DE");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "SybeRen.View.WPF.xml"),
                "<doc><members><member name=\"P:RaldeRen.Controls.GroupBox.HeaderText\"><summary>Kopfzeile</summary></member></members></doc>");
            // Set before LoadTable, because the table and its descriptions are built at that call.
            ProjectInfoLocator.Instance.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var table = LoadTable();
                Assert.Equal("Kopfzeile", table.GetCustomAttributes(typeof(GroupBox), "HeaderText").OfType<DescriptionAttribute>().Single().Description);
                Assert.Equal("RaldeRen.Controls.GroupBox.Content", table.GetCustomAttributes(typeof(GroupBox), "Content").OfType<DescriptionAttribute>().Single().Description);
            }
            finally
            {
                // Reset in finally so later tests do not see the de-DE culture, even when an
                // assert fails.
                ProjectInfoLocator.Instance.CurrentCulture = null;
                Directory.Delete(folder, true);
            }
        }
    }
}
