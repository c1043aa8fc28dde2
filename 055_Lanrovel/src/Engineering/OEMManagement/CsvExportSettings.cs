/*
 * Carries the CSV export option that ExportFormatsSettings.Read fills from the configuration.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    public class CsvExportSettings
    {
        public bool ReduceHeader { get; internal set; }
    }
}
