/*
 * Pairs a trend name with a result string.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class DesiredTrendResult
    {
        public string TrendName { get; set; }
        public string Result { get; set; }

        /// <summary>
        /// Leaves both TrendName and Result null until they are set.
        /// </summary>
        public DesiredTrendResult()
        {
        }

        public DesiredTrendResult(string name, string result)
        {
            TrendName = name;
            Result = result;
        }
    }
}
