namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Defines the sort for one field/column.
    /// </summary>
    public class OrderByClause : IOrderByClause
    {
        public OrderByClause()
        {
            // Ascending is the default, so a clause built with only FieldName sorts ascending.
            this.SortOrder = Sorting.Ascending;
        }

        /// <summary>
        /// Gets or sets the sort order to use for the <paramref name="OrderByClause.FieldName"/>d column.
        /// </summary>
        /// <value>
        /// The sort order.
        /// </value>
        public Sorting SortOrder { get; set; }

        /// <summary>
        /// Gets or sets the name of the field/column to sort.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public string FieldName { get; set; }
    }
}
