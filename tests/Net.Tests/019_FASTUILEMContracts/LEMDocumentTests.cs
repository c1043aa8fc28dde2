/*
 * Deserializes a sample LEM description with XmlSerializer and reads it through ILEM. It checks
 * that attributes, the nested DescriptionInformation and the repeated Component and Entry elements
 * land in the model's short-named properties.
 */
using System.IO;
using System.Xml.Serialization;
using FAST.UI.LEM.Contracts;
using Xunit;

namespace Net.Tests.LEMContracts
{
    public class LEMDocumentTests
    {
        /// <summary>
        /// The first component fills every component field and has two entries, and its second
        /// entry has only EventId and Severity; the second component has only Name and InstanceId,
        /// so absent elements are exercised.
        /// </summary>
        private const string LemXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<LanrovelXmlDocument SchemaVersion=""1.2"" Lang=""en"">
  <DescriptionInformation DocumentVersion=""3"" Creation=""2024-03-01T10:20:30"" PDBID=""PDB-7"">
    <Modification DateTime=""2024-03-02T08:00:00"">alarm list updated</Modification>
  </DescriptionInformation>
  <Component>
    <Name>Axis1</Name>
    <InstanceId>4711</InstanceId>
    <Layer>2</Layer>
    <TextRefId>T12</TextRefId>
    <ActHighestSeverity>3</ActHighestSeverity>
    <CmpInfo>drive</CmpInfo>
    <Entry>
      <EventId>0x10</EventId>
      <EventTextRefId>501</EventTextRefId>
      <EventState>1</EventState>
      <Severity>3</Severity>
      <TargetGroup>2</TargetGroup>
      <Priority>5</Priority>
      <Control>1</Control>
    </Entry>
    <Entry>
      <EventId>0x11</EventId>
      <Severity>1</Severity>
    </Entry>
    <EventTextRefId>501</EventTextRefId>
    <EventTimeStampLow>4000000000</EventTimeStampLow>
    <EventTimeStampHigh>7</EventTimeStampHigh>
    <EventId>16</EventId>
  </Component>
  <Component>
    <Name>Conveyor</Name>
    <InstanceId>4712</InstanceId>
  </Component>
</LanrovelXmlDocument>";

        [Fact]
        public void LemDescriptionXmlReadsIntoModel()
        {
            var serializer = new XmlSerializer(typeof(LEM.LanrovelXmlDocument));
            // The cast makes the test fail unless the deserialized document type implements ILEM.
            var lem = (ILEM)serializer.Deserialize(new StringReader(LemXml));

            // The SchemaVersion attribute "1.2" is read as a decimal.
            Assert.Equal(1.2m, lem.SchemaVersion);
            Assert.Equal("en", lem.Lang);
            Assert.Equal("PDB-7", lem.DescriptionInformation.PDBID);
            Assert.Equal("alarm list updated", lem.DescriptionInformation.Modification.Value);
            Assert.Equal(new[] { "Axis1", "Conveyor" }, lem.Component.ConvertAll(c => c.N));

            LEM.LEMComponent axis = lem.Component[0];
            // InstanceId stays text, while Layer, ActHighestSeverity and EventId become numbers.
            Assert.Equal("4711", axis.IID);
            Assert.Equal(2, axis.L);
            Assert.Equal(3, axis.AHS);
            // 4000000000 is above int.MaxValue, so the low timestamp half has to be unsigned.
            Assert.Equal(4000000000u, axis.ETSL);
            Assert.Equal(7u, axis.ETSH);
            Assert.Equal(16, axis.EID);
            Assert.Equal(2, axis.E.Count);
            // An entry's EventId keeps its hex text, unlike the component-level EventId, which
            // reads 16 as a number.
            Assert.Equal("0x10", axis.E[0].EID);
            Assert.Equal(501, axis.E[0].ETRID);
            // EventState, Severity, TargetGroup, Priority and Control are compared as bytes in
            // that order: 1, 3, 2, 5, 1.
            Assert.Equal(new byte[] { 1, 3, 2, 5, 1 }, new[] { axis.E[0].ES, axis.E[0].S, axis.E[0].TG, axis.E[0].P, axis.E[0].C });
            Assert.Equal(1, axis.E[1].S);
        }
    }
}
