namespace RaldeRen.Runtime.Database.QueryBuilder
{
	/// <summary>
	/// SQL text that the query builder writes as it is, without quoting: a column reference or a
	/// command parameter name.
	/// </summary>
	public class SqlLiteral
	{
		public SqlLiteral(string value)
		{
			Value = value;
		}

		public string Value { get; set; }
	}
}
