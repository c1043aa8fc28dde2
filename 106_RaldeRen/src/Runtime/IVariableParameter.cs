namespace RaldeRen.Runtime
{
	/// <summary>
	/// Interface for setting the properties of a variable parameter for a recipe
	/// </summary>
	public interface IVariableParameter : IParameter
	{
		/// <summary>
		/// Gets or sets a flag indicating whether values of a variable belonging to a recipe parameter should avoid using cache values
		/// </summary>
		bool AvoidCache { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether values of a variable belonging to a recipe parameter should use unit conversion.
		/// </summary>
		bool UseUnitConversion { get; set; }

		/// <summary>
		/// Gets or sets a string representing the name of the localizable variable.
		/// If the name of a variable was used as a recipe parameter, its name as it appeared
		/// in the project is stored here. This is the key to query the localized name of the variable.
		/// </summary>
		string VariableName { get; set; }
	}
}
