/*
 * Defers filling a collection until first use. An optional Lazy factory supplies the items.
 * EnsureValuesCreated evaluates it once, hands the result to the subclass through
 * OnAddFromValueFactory, and then drops the factory.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections;
	using RaldeRen.Xaml;

	public abstract class LazyInitializedCollection : ILazyInitializedCollection
	{
		private Lazy<ICollection> valueFactory;

		public bool ValuesCreated
		{
			get
			{
				// The result is true when no factory is assigned and also once the Lazy has
				// produced its value.
				return this.valueFactory == null || this.valueFactory.IsValueCreated;
			}
		}

		public void EnsureValuesCreated()
		{
			if (this.ValuesCreated)
			{
				return;
			}

			var tempValueFactory = this.valueFactory;
			if (tempValueFactory != null)
			{
				// IsValueCreated is already true while the subclass adds the items. Any
				// EnsureValuesCreated call made during that step therefore returns at once instead
				// of recursing.
				OnAddFromValueFactory(tempValueFactory.Value);
			}
			this.valueFactory = null;
		}

		protected abstract void OnAddFromValueFactory(ICollection enumerable);

		protected void ClearFactory()
		{
			this.valueFactory = null;
		}

		public Lazy<ICollection> ValueFactory
		{
			get { return this.valueFactory; }
			// Assigning a new factory makes ValuesCreated false again, so the next access appends
			// that factory's items to any that are already held.
			set { this.valueFactory = value; }
		}
	}
}
