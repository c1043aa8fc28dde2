using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile
{
  /// <summary>
  /// Recipe values/notes collection base implementation with custom recalling functionality on InsertItem/RemoveItem
  /// </summary>
  /// <typeparam name="T">The collection item type</typeparam>
  internal abstract class RecipeDataCollection<T> : Collection<T>
  {
    /// <summary>
    /// The parent class of this collection item
    /// </summary>
    private readonly XmlRecipeData parent;
    
    /// <summary>
    /// Custom base constructor
    /// </summary>
    /// <param name="parent">The parent class of this collection item</param>
    internal RecipeDataCollection(XmlRecipeData parent)
    {
      // parent must not be null, because every mutation calls SetDirty on it.
      this.parent = parent;
    }

    /// <summary>
    /// Clears the items.
    /// </summary>
    protected override void ClearItems()
    {
      // Marks the parent dirty even when the collection was already empty.
      base.ClearItems();
      parent.SetDirty();
    }

    /// <summary>
    /// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1" /> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
    /// <param name="item">The object to insert. The value can be null for reference types.</param>
    protected override void InsertItem(int index, T item)
    {
      // The base call comes first, so an out-of-range index throws before the parent is marked
      // dirty.
      base.InsertItem(index, item);
      parent.SetDirty();
    }

    /// <summary>
    /// Replaces the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to replace.</param>
    /// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
    protected override void SetItem(int index, T item)
    {
      // Only changes to membership mark the parent dirty. Editing the properties of an item
      // already in the collection does not.
      base.SetItem(index, item);
      parent.SetDirty();
    }

    /// <summary>
    /// Removes the element at the specified index of the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      parent.SetDirty();
    }
  }

  /// <summary>
  /// Represents the recipe value changes collection
  /// </summary>
  internal class RecipeValueChangeCollection : RecipeDataCollection<XmlRecipeValueChange>
  {
    /// <summary>
    /// Custom base constructor
    /// </summary>
    /// <param name="parent">The parent class of this collection item</param>
    public RecipeValueChangeCollection(XmlRecipeData parent) : base(parent)
    {
    }
  }

  /// <summary>
  /// Represents the recipe value collection
  /// </summary>
  internal class RecipeValueCollection : RecipeDataCollection<XmlRecipeValue>
  {
    /// <summary>
    /// Custom base constructor
    /// </summary>
    /// <param name="parent">The parent class of this collection item</param>
    public RecipeValueCollection(XmlRecipeData parent) : base(parent)
    {
    }
  }

  /// <summary>
  /// Represents the recipe notes collection
  /// </summary>
  internal class RecipeNoteCollection : RecipeDataCollection<XmlRecipeNote>
  {
    /// <summary>
    /// Custom base constructor
    /// </summary>
    /// <param name="parent">The parent class of this collection item</param>
    public RecipeNoteCollection(XmlRecipeData parent) : base(parent)
    {
    }
  }
  
  /// <summary>
  /// Represents an intermediate data structure to contain recipe values and notes
  /// </summary>
  internal class XmlRecipeData
  {
    /// <summary>
    /// This recipes values header
    /// </summary>
    internal RecipeIndex Index { get; private set; }

    /// <summary>
    /// This recipe values class name such as C1
    /// </summary>
    internal string ClassName { get { return Index.ClassName; } }
    
    /// <summary>
    /// This recipes values
    /// </summary>
    internal ICollection<XmlRecipeValue> Values { get; }

    /// <summary>
    /// This recipe notes
    /// </summary>
    internal ICollection<XmlRecipeNote> Notes { get; }

    /// <summary>
    /// This recipe value changes
    /// </summary>
    internal ICollection<XmlRecipeValueChange> Changes { get; }

    /// <summary>
    /// Gets whether this recipe has been changed since last resetting the flag or creation
    /// </summary>
    internal bool IsDirty { get { return this.isDirty; } }
    
    /// <summary>
    /// Reset the dirty flag and return the old value
    /// </summary>
    /// <returns>Dirty flag before performing the reset</returns>
    internal bool ResetDirty()
    {
      // Returns the previous state, so one call both resets the flag and tells whether there was
      // something to save.
      var old = this.isDirty;
      this.isDirty = false;
      return old;
    }

    /// <summary>
    /// Set the dirty flag to true indicating that this recipe changed since last resetting the flag or creation
    /// </summary>
    internal void SetDirty()
    {
      // The field is volatile, so a flag set on one thread is seen by another thread reading
      // IsDirty.
      this.isDirty = true;
    }

    /// <summary>
    /// A flag that is set on creation of a new recipe or modification of the recipe
    /// to indicate that the recipe has changed and should be saved on a flush operation
    /// </summary>
    private volatile bool isDirty = true;
    
    /// <summary>
    /// Create a recipe values/notes data set with the supplied principle header
    /// </summary>
    /// <param name="index">The recipe header a.k.a the index</param>
    internal XmlRecipeData(RecipeIndex index)
    {
      // isDirty starts true, so a freshly built recipe counts as changed until ResetDirty is
      // called. Passing this lets each collection report its mutations back to this instance.
      this.Index = index;
      this.Values = new RecipeValueCollection(this);
      this.Notes = new RecipeNoteCollection(this);
      this.Changes = new RecipeValueChangeCollection(this);
    }
  }

  /// <summary>
  /// Represents a collection of recipe data sets keyed by their class name
  /// </summary>
  internal class RecipeDataCollection : KeyedCollection<string, XmlRecipeData>
  {
    /// <summary>
    /// When implemented in a derived class, extracts the key from the specified element.
    /// </summary>
    /// <param name="item">The element from which to extract the key.</param>
    /// <returns>
    /// The key for the specified element.
    /// </returns>
    protected override string GetKeyForItem(XmlRecipeData item)
    {
      // Keyed by class name, so adding a second recipe with the same class name throws
      // ArgumentException. ClassName reads Index, so Index must be set.
      return item.ClassName;
    }

    /// <summary>
    /// Gets a value indicating whether this instance has at least one dirty recipe
    /// </summary>
    public bool HasChanges
    {
      get
      {
        // False for an empty collection.
        return this.Items.Any(rd => rd.IsDirty);
      }
    }
    
    /// <summary>
    /// Reset all dirty flags to false of all stored items
    /// </summary>
    public void ResetDirtyFlag()
    {
      foreach (var rd in this.Items)
      {
        rd.ResetDirty();
      }
    }
  }

  /// <summary>
  /// Collection of recipe XML index entries
  /// </summary>
  internal class RecipeIndexCollection : KeyedCollection<string, RecipeIndex>
  {
    /// <summary>
    /// When implemented in a derived class, extracts the key from the specified element.
    /// </summary>
    /// <param name="item">The element from which to extract the key.</param>
    /// <returns>
    /// The key for the specified element.
    /// </returns>
    protected override string GetKeyForItem(RecipeIndex item)
    {
      // KeyedCollection stores the key when the item is added. Change ClassName only before
      // adding, because afterwards the item stays under its old key.
      return item.Key;
    }

    /// <summary>
    /// Add all supplied recipe index items
    /// </summary>
    /// <param name="indexes">The recipe indexes to add</param>
    public void AddRange(IEnumerable<RecipeIndex> indexes)
    {
      foreach (var index in indexes)
      {
        // A duplicate key throws ArgumentException part way through, leaving the earlier indexes
        // added.
        this.Add(index);
      }
    }
  }
}
