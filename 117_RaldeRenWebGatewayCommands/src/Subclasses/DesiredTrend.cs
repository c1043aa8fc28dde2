/*
 * Carries a single trend name, which its one constructor sets.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class DesiredTrend
    {
        public string TrendName { get; set; }

        public DesiredTrend(string trendName)
        {
            TrendName = trendName;
        }
    }
}
