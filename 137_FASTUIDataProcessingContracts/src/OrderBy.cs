namespace FAST.UI.DataProcessing.Contracts
{
    /// <summary>
    /// One sort key of a published list: the JSON field name of its items and the direction.
    /// </summary>
    public class OrderBy
    {
        public string field { get; set; }

        public Direction direction { get; set; }
    }

    /// <summary>
    /// 0 is descending: the logbook sorting (LEMServiceLogbookFilterOptions) sorts descending for
    /// a direction of 0 and ascending for any other value.
    /// </summary>
    public enum Direction
    {
        Descending = 0,
        Ascending = 1
    }
}
