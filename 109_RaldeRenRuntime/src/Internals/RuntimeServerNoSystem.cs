using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime.Internals;

/// <summary>
/// Base class for runtime servers that do not need to read system variables from the project file.
/// </summary>
public abstract class RuntimeServerNoSystem<TEnum> : RuntimeServerAsync<RuntimeServerNoSystem<TEnum>.EmptySystem, TEnum>
	where TEnum : IConvertible
{
	protected RuntimeServerNoSystem(string serverName, string description, Version version)
		: base(serverName, description, version, false)
	{
	}

	public class EmptySystem : SystemBase
	{
		/// <summary>
		/// Never resolves a name: always returns false with a null item.
		/// </summary>
		public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
		{
			hierarchicalItem = null;
			return false;
		}
	}
}
