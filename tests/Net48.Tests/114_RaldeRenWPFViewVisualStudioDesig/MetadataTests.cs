extern alias designtools;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using RaldeRen.Controls.Design;
using Xunit;

namespace Net48.Tests.DesignTools
{
    /// <summary>
    /// Does the Visual Studio 2022 designer's part: finds the table provider through the
    /// assembly's ProvideMetadata attribute, reads the table, and runs the initializers that the
    /// table's FeatureAttributes name on a dropped item.
    /// </summary>
    public class MetadataTests
    {
        private static AttributeTable LoadTable()
        {
            var assembly = typeof(designtools::RaldeRen.Controls.Design.Metadata).Assembly;
            var provider = assembly.GetCustomAttributes<ProvideMetadataAttribute>().Single().MetadataProviderType;
            return ((IProvideAttributeTable)Activator.CreateInstance(provider)).AttributeTable;
        }

        private static ModelItem Drop(AttributeTable table, string typeName)
        {
            var item = new ModelItem(new TypeDefinition(typeName));
            // DefaultSizeInitializer also hands a WPF brush to one control, so Mono (which has no
            // PresentationCore) cannot compile it. The 116 test runs the sizes of its sibling there.
            foreach (var feature in table.GetCustomAttributes(typeName).OfType<FeatureAttribute>().Where(f => f.FeatureProviderType.Name != "DefaultSizeInitializer"))
                ((DefaultInitializer)Activator.CreateInstance(feature.FeatureProviderType)).InitializeDefaults(item);
            return item;
        }

        [Fact]
        public void TableSetsAttributesOfSwitchAndTextVarIn_DroppedItemsGetTheirDefaults()
        {
            var table = LoadTable();

            Assert.False(table.GetCustomAttributes("RaldeRen.Controls.Switch", "Text").OfType<BrowsableAttribute>().Single().Browsable);
            Assert.True(table.GetCustomAttributes("RaldeRen.Controls.Switch", "LabelText").OfType<BrowsableAttribute>().Single().Browsable);
            var variableName = table.GetCustomAttributes("RaldeRen.Controls.TextVarIn", "VariableName").ToList();
            Assert.Equal(typeof(designtools::RaldeRen.Controls.Design.VariableNameDialogPropertyEditor).AssemblyQualifiedName,
                variableName.OfType<EditorAttribute>().Single().EditorTypeName);
            Assert.Equal(ItemDataTypeFilter.UnlimitedString,
                variableName.OfType<ItemSelectionDialogSettingsAttribute>().Single().Settings.ItemDataTypeFilter);

            var button = Drop(table, "RaldeRen.Controls.Button");
            Assert.Equal(new[] { "DefaultSizeInitializer", "TextPropertyInitializer" },
                table.GetCustomAttributes("RaldeRen.Controls.Button").OfType<FeatureAttribute>().Select(f => f.FeatureProviderType.Name));
            Assert.Equal("Button", button.Properties["Text"].ComputedValue);

            var listBoxItem = Drop(table, "RaldeRen.Controls.ListBoxItem");
            Assert.Equal("ListBoxItem", listBoxItem.Properties["Value"].ComputedValue);
        }
    }
}
