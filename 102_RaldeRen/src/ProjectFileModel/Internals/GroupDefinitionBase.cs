/*
 * Defines a base for group definitions that sit in a hierarchy under either a parent group or a
 * parent system. The parent and the name of the property that holds this item are recorded
 * together through SetParent. Attached parameters are created on first use and owned by this
 * instance. The debugger label joins the runtime type name with the name from the subclass's
 * GetName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaldeRen.ProjectFileModel.Internals
{
	[DebuggerDisplay("{DebugDisplayText}")]
	public abstract class GroupDefinitionBase<TParentSystem, TElement> : IHierarchicalItem, IEditAttachedParameters, ICloneable, IGroupDefinition<TParentSystem, TElement>
		where TParentSystem : SystemBase
		where TElement : class
	{
		public abstract string GetName();
		
		public GroupDefinitionBase()
		{
		}

		public string Comment { get; set; }

		/// <summary>
		/// This property and ParentSystem both reinterpret the single Parent value with an as-cast,
		/// so each yields null when Parent is unset or is not of the requested type.
		/// </summary>
		public TElement ParentGroup { get { return this.Parent as TElement; } }
		public TParentSystem ParentSystem { get { return this.Parent as TParentSystem; } }
		public object Parent
		{
			get; private set;
		}

		public string PropertyName
		{
			get; private set;
		}

		private ParameterCollection attachedParameters;
		/// <summary>
		/// The collection is created with this item as its owner on first read. GetParameters and
		/// GetEditableParameters return this same instance, so edits made through one are seen
		/// through the other.
		/// </summary>
		public ParameterCollection AttachedParameters
		{
			get
			{
				if (attachedParameters == null)
				{
					attachedParameters = new ParameterCollection(this);
				}
				return attachedParameters;
			}
		}

		/// <summary>
		/// This is the only way to change Parent and PropertyName, because both have private
		/// setters.
		/// </summary>
		public void SetParent(object parent, string propertyName)
		{
			this.Parent = parent;
			this.PropertyName = propertyName;
		}

		public IEnumerable<RaldeRen.Runtime.IParameter> GetParameters()
		{
			return AttachedParameters;
		}

		public ParameterCollection GetEditableParameters()
		{
			return AttachedParameters;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string DebugDisplayText
		{
			get { return this.GetType().Name + ": " + GetName(); }
		}

#pragma warning disable CA1033 // Interface methods should be callable by child types
		/// <summary>
		/// The cloning call receives a predicate that selects property values implementing
		/// IHierarchicalItem.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.CreateClone((propVal) => propVal is IHierarchicalItem);
		}
#pragma warning restore CA1033 // Interface methods should be callable by child types
	}

}
