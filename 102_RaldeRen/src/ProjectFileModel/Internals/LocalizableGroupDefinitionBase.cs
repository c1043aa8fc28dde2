/*
 * Adds a localizable name to group definitions. NameTextId and GetServerTextId both pass text to
 * the owning project file's GetServerTextId, and NameTextId uses the text from the subclass's
 * GetLocalizableName.
 */
using System.Diagnostics;

namespace RaldeRen.ProjectFileModel.Internals
{
	[DebuggerDisplay("{DebugDisplayText}")]
	public abstract class LocalizableGroupDefinitionBase<TParentSystem, TElement> : GroupDefinitionBase<TParentSystem, TElement>
		where TParentSystem : SystemBase
		where TElement : class
	{
		protected abstract string GetLocalizableName();

		protected LocalizableGroupDefinitionBase()
		{
		}

		protected string GetServerTextId(string localizableText)
		{
			return this.GetProjectFile().GetServerTextId(localizableText);
		}

		public string NameTextId { get { return this.GetProjectFile().GetServerTextId(this.LocalizableName); } }
		public string LocalizableName { get { return this.GetLocalizableName(); } }
	}
}
