/*
 * Serializes an OPCUAChannelConfig to the XML configuration string an OPC UA channel reads, and
 * parses such a string back. ToXMLString writes fixed Global, OPCUA and Monitoring sections and
 * puts each listed config property on the Line1 element as an attribute named after the property,
 * via AddAttributeFromConfig. FromXMLString reverses this by looking up each writable property's
 * attribute on Configuration/OPCUA/Line1 by name and converting the text with Convert.ChangeType.
 * Both directions depend on attribute names being equal to property names.
 */
using System;
using System.Xml;
using RaldeRen.ProjectFileModel;
using System.Linq.Expressions;

namespace RaldeRen.Runtime.VariableServer
{
    static class OpcUaChannelObjectExtensions
    {
        /// <summary>
        /// deviceUrl and globalCertStore come from the caller rather than the config; the returned
        /// text has no XML declaration, since the document never gets one and InnerXml holds only
        /// the Configuration element.
        /// </summary>
        public static string ToXMLString(this OPCUAChannelConfig channelConfig, string deviceUrl, string globalCertStore)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement configElement = xmlDoc.CreateElement("Configuration");
            xmlDoc.AppendChild(configElement);

            XmlElement globalElement = xmlDoc.CreateElement("Global");
            globalElement.SetAttribute("ShowDiagnosticDialog", "0");
            configElement.AppendChild(globalElement);

            XmlElement opcUAElement = xmlDoc.CreateElement("OPCUA");
            opcUAElement.SetAttribute("CertificateStoreDirectory", globalCertStore);
            configElement.AppendChild(opcUAElement);

            XmlElement opcLine1Element = xmlDoc.CreateElement("Line1");
            // Always enabled, otherwise the OpcUA session is not working
            opcLine1Element.SetAttribute("Active", "1");
            opcUAElement.AppendChild(opcLine1Element);
            
            opcLine1Element.SetAttribute("DeviceUrl", deviceUrl);

            // Each lambda names one property: its name becomes the attribute name and its
            // ToString() result the attribute value, so a property missing from this list is never
            // written and reads back as absent.
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.DefaultAccessPath);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.UserName);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.Password);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.Security);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.Encryption);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.SecurityAndEncryptionOption);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.MaxOperationsAddMonitoredItems);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.MaxOperationsRegisterNodes);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.MaxOperationsReadNodes);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.MaxOperationsWriteNodes);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.MaxOperationsSetMonitoringMode);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.ServerCertificate);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.IgnoreBadQualityValues);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.NoInitValues);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.OPCRestart);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.ReReadItems);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.SampleInactiveOPCItems);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.StaticItems);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.StructureAccess);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.UseHalfScanTime);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.ReadFromDevice);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.ValueChangeByTimeStamp);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.WriteSingleFieldElements);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.NodesRegistrationMode);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.TrustAllCertificates);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.NoSingleStructureElements);
            opcLine1Element.AddAttributeFromConfig(() => channelConfig.CertificateLifetimeInMonths);

            XmlElement monitoringElement = xmlDoc.CreateElement("Monitoring");
            monitoringElement.SetAttribute("Groups", "0");
            monitoringElement.SetAttribute("Items", "0");
            configElement.AppendChild(monitoringElement);

            // For debugging purpose
            string config = xmlDoc.InnerXml;
            return config;
        }

        /// <summary>
        /// Only lambdas whose body is a property access are honoured; a field access, method call
        /// or constant returns without writing anything. The expression is compiled and run on
        /// every call to read the current value.
        /// </summary>
        public static void AddAttributeFromConfig<T>(this XmlElement line1, Expression<Func<T>> getPropertyExpression)
        { 
            if (!(getPropertyExpression.Body is MemberExpression memberExpression))
            {
                return;
            }

            if (!(memberExpression.Member is System.Reflection.PropertyInfo propertyInfo))
            {
                return;
            }

            // A null value leaves no attribute at all, so FromXMLString later sees an empty string
            // for that property.
            string propertyValue = getPropertyExpression.Compile().Invoke()?.ToString();
            if (propertyValue == null)
            {
                return;
            }

            line1.SetAttribute(propertyInfo.Name, propertyValue);
        }

        public static OPCUAChannelConfig FromXMLString(this string channelConfigString)
        {
            // Create new XML document and fill it with the string
            // Setting InnerXml throws XmlException on malformed input.
            XmlDocument xmlDoc = new XmlDocument { InnerXml = channelConfigString };

            // Select the 'Line1' element of the 'OPCUA' element
            XmlElement line1Element = xmlDoc.SelectSingleNode("Configuration/OPCUA/Line1") as XmlElement;
            
            // Each writable public property is filled from Line1; a missing attribute reads as an
            // empty string from GetAttribute, so a non-string property without its attribute makes
            // Convert.ChangeType throw.
            OPCUAChannelConfig channelConfig = new OPCUAChannelConfig();

            // Get all Properties attached to 'ChannelConfig' class and iterate over each
            foreach (System.Reflection.PropertyInfo channelConfigProperty in typeof(OPCUAChannelConfig).GetProperties())
            {
                // Checks if the selected property is writeable
                if (channelConfigProperty.CanWrite)
                {
                    // Get the value of the given attribute and convert it to the according data type
                    object propertyValue = Convert.ChangeType(line1Element.GetAttribute(channelConfigProperty.Name), channelConfigProperty.PropertyType);
                   
                    // Insert the given value in the 'ChannelConfig' object
                    channelConfigProperty.SetValue(channelConfig, propertyValue);
                }
            }

            return channelConfig;
        }
    }
}
