/*
 * Deserializes a licence report into the LLM model and checks its typed values. It then serializes
 * the model with JsonHandling.GetJson and checks that the JSON uses short keys.
 */
using System.Xml.Serialization;
using FAST.UI.DataProcessing;
using FAST.UI.LLM.Contracts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Net.Tests.FASTUILLMContracts
{
    public class LLMModelTests
    {
        private const string Llm = @"<?xml version=""1.0"" encoding=""utf-8""?>
<LanrovelXmlDocument SchemaVersion=""1.0"" Lang=""en"">
  <TotalApplicationCredit><TotalAvailable>100</TotalAvailable><TotalActiveNeeded>30</TotalActiveNeeded><TotalMaxNeeded>40</TotalMaxNeeded><TotalWorstCaseNeeded>50</TotalWorstCaseNeeded><TotalConfigured>60</TotalConfigured></TotalApplicationCredit>
  <LLM_Components>
    <Component><Name>WebClient</Name><InstancePath>Device/FastUI</InstancePath><InstanceID>0x1002</InstanceID><LanrovelLicenceClass>T1</LanrovelLicenceClass><Activated>1</Activated><BudgetName>Default</BudgetName></Component>
  </LLM_Components>
</LanrovelXmlDocument>";

        [Fact]
        public void ReadsTheLicenceReportAndPublishesItWithShortKeys()
        {
            var llm = (LLM.LanrovelXmlDocument)new XmlSerializer(typeof(LLM.LanrovelXmlDocument)).Deserialize(new StringReader(Llm));

            // TotalAvailable is unsigned, hence 100u.
            Assert.Equal(100u, llm.TotalApplicationCredit.TotalAvailable);
            var component = Assert.Single(llm.LLM_Components);
            Assert.Equal("0x1002", component.InstanceID);
            Assert.Equal(1u, component.Activated);

            var json = JObject.Parse(new JsonHandling().GetJson(llm));
            // TotalApplicationCredit is published as "TAC" and its TotalAvailable as "TA".
            Assert.Equal(100, (int)json["TAC"]["TA"]);
            // The LLM_Components list is published under "C", with each Name as "N".
            Assert.Equal("WebClient", (string)json["C"][0]["N"]);
            // SchemaVersion must not appear under its long name at the top level.
            Assert.Null(json["SchemaVersion"]);
        }
    }
}
