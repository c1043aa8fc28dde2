namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using RaldeRen.Runtime;

	[DebuggerDisplay("{DebugDisplayText}")]
	public abstract class ItemDefinitionBase<TParent> : IHierarchicalItem<TParent>, IEditAttachedParameters, ICloneable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string DebugDisplayText
		{
			get { return GetType().Name + ": " + GetName(); }
		}

		/// <summary>
		/// Set only through SetParent, which owning collections call on insert and clear on
		/// removal.
		/// </summary>
		public TParent Parent { get; private set; }

		// The property name has to be set in objects created from json
		// because the value of setting Parent does not contain the property name
		// of the parent which is calling this one.
		public string PropertyName { get; private set; }

		public string Comment { get; set; }

		private ParameterCollection attachedParameters;

		public abstract string GetName(); 

		public ItemDefinitionBase()
		{
		}
		/// <summary>
		/// A null property name keeps the current one, so reparenting without a name keeps the last
		/// known property.
		/// </summary>
		protected virtual void OnSetParent(TParent parent, string propertyName)
		{
			Parent = parent;
			if (propertyName != null)
			{
				PropertyName = propertyName;
			}
		}

		public System.Collections.Generic.IEnumerable<IParameter> GetParameters()
		{
			return AttachedParameters;
		}

		/// <summary>
		/// Created on first access, so reading it always allocates a collection owned by this item.
		/// </summary>
		public ParameterCollection AttachedParameters
		{
			get
			{
				return attachedParameters ?? (attachedParameters = new ParameterCollection(this));
			}
		}

		object IHierarchicalItem.Parent
		{
			get
			{
				return Parent;
			}
		}

		#region IEditAttachedParameters overloads
		/// <summary>
		/// Retrieves the Parameters for this Item, derived classes can Inherit this method to get an
		/// more specific collection of parameters
		/// </summary>
		/// <returns></returns>
		public ParameterCollection GetEditableParameters()
		{
			return AttachedParameters;
		}
		#endregion

		/// <summary>
		/// Values that are hierarchical items are skipped by the clone predicate.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.CreateClone(propVal => propVal is IHierarchicalItem);
		}

		public void SetParent(TParent parent, string propertyName)
		{
			OnSetParent(parent, propertyName);
		}
	}
}
