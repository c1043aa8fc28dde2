namespace RaldeRen.Runtime
{
	/// <summary>
	/// This enumeration defines a variable properties.
	/// </summary>
	public enum VariableProperties
	{
		/// <summary>
		/// Default variable value.
		/// </summary>
		DefaultValue = 1,

		/// <summary>
		/// UnitID of a variable.
		/// </summary>
		UnitID = 2,

		/// <summary>
		/// Decimal point of a variable.
		/// </summary>
		DecPoint = 3,

		/// <summary>
		/// Unit definition of a variable.
		/// </summary>
		Unit = 4,

		/// <summary>
		/// Comment of a variable.
		/// </summary>
		Comment = 5,

		/// <summary>
		/// Maximum value item of a variable.
		/// </summary>
		MaxValueItem = 6,

		/// <summary>
		/// Minimum value item of a variable.
		/// </summary>
		MinValueItem = 7,
	}
}
