using System;
using System.Diagnostics;
using System.Collections.Generic;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
	[DebuggerDisplay("{DebugDisplayText}")]
	public abstract class ParameterlessItemDefinitionBase<TParent> : IHierarchicalItem<TParent>, ICloneable
	{
		/// <summary>
		/// Implement by inheriting classes
		/// </summary>
		public abstract string GetName();

		public string Comment { get; set; }

		public TParent Parent { get; private set; }

		public string PropertyName { get; private set; }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string DebugDisplayText
		{
			get { return GetType().Name + ": " + GetName(); }
		}

		#region Optional useage depending on SBS implementation (also Item may not have any attached parameters)
		object IHierarchicalItem.Parent
		{
			get
			{
				return Parent;
			}
		}

		public void SetParent(TParent parent, string propertyName)
		{
			Parent = parent;
			PropertyName = propertyName;
		}

		#endregion

		/// <summary>
		/// Always null, never an empty sequence.
		/// </summary>
		public IEnumerable<IParameter> GetParameters()
		{
			return null;
		}

		/// <summary>
		///  Creates a deep clone (items that are no IHierarchicalItems as well)
		/// </summary>
		/// <returns>Item itself returned if nothing cloned because it is a root item.</returns>
		object ICloneable.Clone()
		{
			return this.CreateClone(propVal => propVal is IHierarchicalItem);
		}

		/// <summary>
		/// Returns the text unchanged when no project file is found.
		/// </summary>
		protected string GetServerTextId(string localizableText)
		{
			var projectFile = this.GetProjectFile();
			return projectFile.GetServerTextId(localizableText);
		}
	}
}
