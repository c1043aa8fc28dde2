namespace RaldeRen.Runtime
{
	/// <summary>
	/// Interface for setting the properties of a parameter for a recipe
	/// </summary>
	public interface IParameter
	{
		/// <summary>
		/// Gets or sets a comment that describes the parameter
		/// </summary>
		string Comment { get; set; }

		/// <summary>
		/// Gets and Sets the index of the parameter
		/// </summary>
		int? Index { get; set; }

		/// <summary>
		/// Gets or sets a string specifying the name or value of the parameter
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets the name of the parameter as it appeared in the project.
		/// This is the key to query the localized name of the parameter
		/// </summary>
		string LocalizableName { get; }

		/// <summary>
		/// Gets or sets a flag indicating whether a parameter is stored in a recipe
		/// </summary>
		bool Storable { get; set; }

		/// <summary>
		/// Gets an enumerated value that indicates the type of a parameter
		/// </summary>
		ParameterType Type { get; }
	}
}
