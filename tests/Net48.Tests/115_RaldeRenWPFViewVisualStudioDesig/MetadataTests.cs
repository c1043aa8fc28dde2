extern alias classicdesign;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using RaldeRen.Controls;
using Xunit;

namespace Net48.Tests.ClassicDesign
{
    /// <summary>
    /// Does the classic Visual Studio / Blend designer's part: the control library (here its
    /// stand-in) is loaded, the table provider is found through ProvideMetadata, and the
    /// initializers the table names run on a dropped item.
    /// </summary>
    public class MetadataTests
    {
        private static AttributeTable LoadTable()
        {
            var assembly = typeof(classicdesign::RaldeRen.Controls.Design.Metadata).Assembly;
            var provider = assembly.GetCustomAttributes<ProvideMetadataAttribute>().Single().MetadataProviderType;
            return ((IProvideAttributeTable)Activator.CreateInstance(provider)).AttributeTable;
        }

        private static ModelItem Drop(AttributeTable table, Type type)
        {
            var item = new ModelItem(type);
            // DefaultSizeInitializer also hands a WPF brush to one control, so Mono (which has no
            // PresentationCore) cannot compile it. The 116 test runs the sizes of its sibling there.
            foreach (var feature in table.GetCustomAttributes(type).OfType<FeatureAttribute>().Where(f => f.FeatureProviderType.Name != "DefaultSizeInitializer"))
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
            Assert.Equal(typeof(classicdesign::RaldeRen.Controls.Design.VariableNameDialogPropertyEditor).AssemblyQualifiedName,
                table.GetCustomAttributes(typeof(TextVarIn), "VariableName").OfType<EditorAttribute>().Single().EditorTypeName);

            var button = Drop(table, typeof(Button));
            Assert.Equal(new[] { "DefaultSizeInitializer", "TextPropertyInitializer" },
                table.GetCustomAttributes(typeof(Button)).OfType<FeatureAttribute>().Select(f => f.FeatureProviderType.Name));
            Assert.Equal("Button", button.Properties["Text"].ComputedValue);

            var comboBoxItem = Drop(table, typeof(ComboBoxItem));
            Assert.Equal("ComboBoxItem", comboBoxItem.Properties["Value"].ComputedValue);
        }
    }
}
