/*
 * Deserializes a module registry into the LMH model: a flat Components list and an ApplicationView
 * tree of nested Component elements. It checks the values, then serializes through ILMH and checks
 * that InstanceID is published only as IID.
 */
using System.Xml.Serialization;
using FAST.UI.DataProcessing;
using FAST.UI.LMH.Contracts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Net.Tests.FASTUILMH
{
    public class LMHModelTests
    {
        private const string Lmh = @"<?xml version=""1.0"" encoding=""utf-8""?>
<LanrovelXmlDocument SchemaVersion=""1.0"" Lang=""en"">
  <Components>
    <Component><Name>Axis1</Name><InstancePath>Device/Axis1</InstancePath><ComponentType>3</ComponentType><ComponentSubtype>0</ComponentSubtype><Layer>7</Layer><InstanceID>0x1001</InstanceID><Active>1</Active><ParentProcessPID>42</ParentProcessPID></Component>
  </Components>
  <ApplicationView>
    <Component><Name>Device</Name><InstanceID>0x0</InstanceID>
      <Component><Name>Axis1</Name><InstanceID>0x1001</InstanceID></Component>
    </Component>
  </ApplicationView>
</LanrovelXmlDocument>";

        [Fact]
        public void ReadsTheModuleRegistryAndPublishesItWithShortKeys()
        {
            var lmh = (LMH.LanrovelXmlDocument)new XmlSerializer(typeof(LMH.LanrovelXmlDocument)).Deserialize(new StringReader(Lmh));

            var component = Assert.Single(lmh.Components);
            Assert.Equal("Axis1", component.Name);
            Assert.Equal("0x1001", component.InstanceID);
            // Layer is a byte and ParentProcessPID a uint, so the expected values are typed to
            // match.
            Assert.Equal((byte)7, component.Layer);
            Assert.Equal(42u, component.ParentProcessPID);
            var root = lmh.ApplicationView.Component;
            Assert.Equal("0x0", root.InstanceID);
            // The Component element nested in the root becomes the root's child list, holding the
            // one Axis1 node.
            Assert.Equal("0x1001", Assert.Single(root.Component).InstanceID);

            var json = JObject.Parse(new JsonHandling().GetJson<ILMH>(lmh));
            // Skipping the root's "0x0" finds an Axis1 IID, whether it comes from the flat list or
            // from the tree.
            Assert.Equal("0x1001", (string)json.Descendants().OfType<JProperty>().First(p => p.Name == "IID" && (string)p.Value != "0x0").Value);
            // No property anywhere in the JSON keeps the long name InstanceID.
            Assert.DoesNotContain(json.Descendants().OfType<JProperty>(), p => p.Name == "InstanceID");
        }
    }
}
