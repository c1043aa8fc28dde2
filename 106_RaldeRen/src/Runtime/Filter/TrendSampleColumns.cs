/*
 * Columns of trend samples, implicitly numbered 0 (Trend) to 3 (State).
 */
namespace RaldeRen.Runtime.Filter
{
    public enum TrendSampleColumns
    {
        Trend,
        Timestamp,
        FileName,
        State
    }
}
