namespace RaldeRen.Provider
{
    /// <summary>
    /// Trend configuration of a project, as its system hands it out.
    /// </summary>
    public class TrendConfiguration
    {
        public string Name { get; set; }
    }
}
