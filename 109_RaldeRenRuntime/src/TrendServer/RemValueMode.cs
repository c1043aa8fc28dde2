namespace RaldeRen.Runtime.TrendServer
{
    /// <summary>
    /// Marks a numeric setting that is left as it is; the trend server reports it as the
    /// archive's MaxSamples, which it does not limit.
    /// </summary>
    public enum RemValueMode
    {
        NoChange = -1,
    }
}
