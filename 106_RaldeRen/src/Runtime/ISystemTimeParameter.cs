namespace RaldeRen.Runtime
{
	/// <summary>
	/// Interface for setting the properties of a system time parameter for a recipe
	/// </summary>
	public interface ISystemTimeParameter : IParameter
	{
		/// <summary>
		/// Gets or sets a flag indicating whether a system time parameter is in UTC values
		/// </summary>
		bool UTC { get; set; }
	}
}
