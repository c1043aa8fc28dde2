using System;
using System.IO;
using System.Linq;
using System.Xaml;
using Parser.Sample;
using Parser.Sample.SampleData;
using RaldeRen.VariableImport.Model.Enums;
using Xunit;

namespace Net48.Tests.ParserSample
{
    /// <summary>
    /// SampleParser itself cannot be loaded under Mono: the IParser contract it implements names
    /// WPF's UserControl (PresentationFramework, which Mono lacks), and it reads its data file with
    /// WPF's XamlReader. This test reads the shipped data file with System.Xaml, the XAML engine
    /// that reader builds on, and converts it the way SampleParser's browse steps do.
    /// </summary>
    public class SampleDataTests
    {
        [Fact]
        public void ShippedAddressSpaceConvertsToVariablesWithTypesAndRights()
        {
            var folder = Path.GetDirectoryName(typeof(SampleDataSource).Assembly.Location);
            var root = (SampleAddresspace)XamlServices.Load(Path.Combine(folder, "Sample.Parser.Config.xaml"));

            var heartbeat = SampleDataToParserConverter.ConvertSampleItemInfoToParserVariable(root.SampleItems.First());
            Assert.Equal(("Heartbeat", TypeCode.UInt16, true, false, NodeType.Variable),
                ((string)heartbeat.Identifier, heartbeat.DataType, heartbeat.ReadRight, heartbeat.WriteRight, heartbeat.NodeType));

            var line1 = root.SampleBranches.Single(b => b.Name == "Line1");
            var line1Folder = SampleDataToParserConverter.ConvertSampleBranchToParserVariable(line1, "");
            Assert.Equal(("Line1", NodeType.Folder), ((string)line1Folder.Identifier, line1Folder.NodeType));
            var valves = SampleDataToParserConverter.ConvertSampleBranchToParserVariable(line1.SampleBranches.Single(), line1Folder.FullPath);
            Assert.Equal("Line1.Valves", valves.Identifier);

            var motor = SampleDataToParserConverter.ConvertSampleItemInfoToParserVariable(line1.SampleItems.Single(i => i.DisplayName == "Motor"));
            Assert.Equal(("Line1.Motor", TypeCode.Object, "ST_Motor", true, true),
                ((string)motor.Identifier, motor.DataType, motor.VariableStructureName, motor.ReadRight, motor.WriteRight));

            var structure = SampleDataToParserConverter.ConvertSampleStructureInfoToParserStructure(root.SampleStructures.Single(s => s.Name == "ST_Motor"));
            Assert.Equal(new[] { "Running:Boolean:0", "SetSpeed:Single:1", "Speed:Double:2", "Temperature:Object:3" },
                structure.Members.Select(m => $"{m.Name}:{m.DataType}:{m.OrderNumber}"));

            var nested = SampleDataToParserConverter.ConvertParserStructureMemberToSampleItemInfo(structure.Members[3], "Line1.Motor", "Read");
            Assert.Equal(("Line1.Motor.Temperature", "VT_STRUCT", "ST_Measurement"), (nested.ItemID, nested.DataType, nested.StructureName));
        }
    }
}
