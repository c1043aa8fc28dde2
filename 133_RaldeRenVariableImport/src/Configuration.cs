using System.IO;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace RaldeRen.VariableImport.ViewModel.Configuration
{
    /// <summary>The configuration of a parser as the import saves it (XML).</summary>
    public class Configuration
    {
    }

    /// <summary>View model of a parser's configuration tabs.</summary>
    public class ConfigurationViewModel
    {
        public Configuration Configuration { get; set; }
    }
}

namespace RaldeRen.VariableImport.View.Configuration
{
    /// <summary>A tab a parser adds to the import's configuration dialog.</summary>
    public class ConfigurationTabUserControl : UserControl
    {
    }
}

namespace VariableImport
{
    public static class SharedUtils
    {
        /// <summary>Reads a configuration the import saved as XML; no text gives null.</summary>
        public static T DeSerializeConfiguration<T>(string configurationXml) where T : class
        {
            if (string.IsNullOrWhiteSpace(configurationXml)) return null;
            using (var reader = new StringReader(configurationXml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
