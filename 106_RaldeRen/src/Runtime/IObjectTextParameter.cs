namespace RaldeRen.Runtime
{
	/// <summary>
	/// Interface for setting the properties of a parameter for a recipe for HierarchicalKeys
	/// </summary>
	public interface IObjectTextParameter : IParameter
	{
		/// <summary>
		/// Gets and Sets the name of the HierarchicalKey
		/// </summary>
		string HierarchicalKey { get; set; }
	}
}
