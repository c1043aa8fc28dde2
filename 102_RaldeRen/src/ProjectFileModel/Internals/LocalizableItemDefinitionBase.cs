/*
 * Gives item definitions a localizable name supplied by subclasses and exposes its server text ID,
 * resolved through the item's project file.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
	using System.Diagnostics;

	[DebuggerDisplay("{DebugDisplayText}")]
	public abstract class LocalizableItemDefinitionBase<TParent> : ItemDefinitionBase<TParent>
	{
		protected abstract string GetLocalizableName();

		public string NameTextId
		{
			get { return this.GetServerTextId(LocalizableName); }
		}

		public string LocalizableName
		{
			get { return GetLocalizableName(); }
		}

		protected virtual string GetServerTextId(string localizableText)
		{
			// If the project file has no language system, the ID is the plain localizable text.
			var projectFile = this.GetProjectFile();
			return projectFile.GetServerTextId(localizableText);
		}
	}
}
