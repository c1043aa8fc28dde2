/*
 * Reads export options from an ExportFormats element; CsvExportSettings stays null unless a CSV
 * child exists.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    using System.Xml;

    public class ExportFormatsSettings
    {
        internal static ExportFormatsSettings Read(XmlElement parentElement)
        {
            var settings = new ExportFormatsSettings();

            var exportFormatsElement = parentElement.SelectSingleNode("ExportFormats");
            if (exportFormatsElement != null)
            {
                var csvSettingsElement = exportFormatsElement["CSV"];

                if (csvSettingsElement != null)
                {
                    // ReduceHeader depends only on whether a ReduceHeader element is present; its
                    // text is ignored, so <ReduceHeader>false</ReduceHeader> still sets it to
                    // true.
                    settings.CsvExportSettings = new CsvExportSettings()
                    {
                        ReduceHeader = csvSettingsElement["ReduceHeader"] != null
                    };
                }
            }

            return settings;
        }

        public CsvExportSettings CsvExportSettings { get; private set; }
    }
}
