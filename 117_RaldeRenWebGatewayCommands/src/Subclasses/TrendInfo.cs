/*
 * Describes a trend by its name, archive, comment, localizable text and trend variable, its filter
 * mode and depth, its hysteresis mode and value, and its minimum and maximum, with RemoteService
 * enum types for the modes.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class TrendInfo
    {
        public string Name { get; set; }
        public string ArchiveName { get; set; }
        public string Comment { get; set; }
        public RemTrendFilterModes Filter { get; set; }
        public int FilterDepth { get; set; }
        public RemHysteresisModes HysteresisMode { get; set; }
        public string LocalizableText { get; set; }
        public string TrendVariableName { get; set; }
        public double Hysteresis { get; set; }
        public double Maximum { get; set; }
        public double Minimum { get; set; }
    }
}
