namespace RaldeRen.ProjectFileModel
{
    public partial class TrendDataFilterConfigurationCollection
    {
        /// <summary>
        /// The trend's filter of the given kind, or null when it has none.
        /// </summary>
        public T GetConfigOrDefault<T>() where T : TrendDataFilterConfigurationBase
        {
            return this.TryGetConfig<T>(out var config) ? config : null;
        }
    }
}
