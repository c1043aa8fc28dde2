using FAST.UI.DataProcessing.Contracts;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Filter and page of the logbook that the HMI asks for. An empty or null array does not
    /// filter.
    /// </summary>
    public interface ILogbookFilterOptions
    {
        int lcid { get; set; }
        string instanceId { get; set; }
        int pageNumber { get; set; }
        int pageSize { get; set; }
        int[] severities { get; set; }
        int[] layers { get; set; }
        string[] componentNames { get; set; }
        int[] componentTypes { get; set; }
        int[] targetGroups { get; set; }
        OrderBy[] orderBy { get; set; }
    }

    public class LogbookFilterOptions : ILogbookFilterOptions
    {
        public int lcid { get; set; }
        public string instanceId { get; set; }
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
        public int[] severities { get; set; }
        public int[] layers { get; set; }
        public string[] componentNames { get; set; }
        public int[] componentTypes { get; set; }
        public int[] targetGroups { get; set; }
        public OrderBy[] orderBy { get; set; }
    }

    /// <summary>
    /// The filter options as the HMI writes them: inside the time stamp wrapper
    /// {"TS": ..., "V": options} (see IJsonHandling.GetJsonWithTimeStamp).
    /// </summary>
    public class LogbookFilterOptionsTimeStamp
    {
        public long TS { get; set; }
        public LogbookFilterOptions V { get; set; }
    }
}
