/*
 * Holds quality as Data and Limit strings, two flag strings for good-or-uncertain and bad, and an
 * integer Value.
 */
using System.Xml.Serialization;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class Quality
    {
        public string Data { get; set; }
        public string Limit { get; set; }
        public string IsGoodOrUncertain { get; set; }

        public string IsBad { get; set; }

        public int Value { get; set; }
    }
}
