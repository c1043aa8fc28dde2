using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile
{
  /// <summary>
  /// Base class which defines how to implement an IPropertyTable compatible property container.
  /// Subclasses of this one need to define the legal property names in a static Dictionary, as well
  /// as instance values to go with each one of those property names.
  /// </summary>
  public abstract class XmlPropertyTableBase<T> : IPropertyTable
    where T : IPropertyTable
  {
    /// <summary>
    /// Must be implemented in subclasses to return
    /// the Dictionary of name of property to action delegate to
    /// enable setting a value on an instance of this object
    /// </summary>
    protected abstract Dictionary<string, Action<T, object>> SetPropertyActions { get; }

    /// <summary>
    /// Fill in the supplied values list with the value objects
    /// in the same order as the property names returned
    /// by GetPropertyNames()
    /// </summary>
    /// <param name="values">List to fill in with all property</param>
    protected abstract void OnGetValues(IList<object> values);

    /// <summary>
    /// Method that takes a property name and a value, and sets
    /// the appropriate property value depending on the property
    /// name specified
    /// </summary>
    /// <param name="propertyName">Name of the property to set</param>
    /// <param name="value">Value to set, must not be <c>null</c> instead give an empty string</param>
    /// <returns>Whether or the property name is known</returns>
    public bool TrySetPropertyByName(string propertyName, object value)
    {
      Action<T, object> setPropertyAction;
      // Unknown names return false and change nothing. Exceptions thrown by a setter action
      // propagate.
      if (this.SetPropertyActions.TryGetValue(propertyName, out setPropertyAction))
      {
        // The cast goes through IPropertyTable because C# does not convert this to T directly. It
        // throws InvalidCastException unless T is the subclass's own type.
        setPropertyAction((T)(IPropertyTable)this, value);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Variant of the above method that enables accessing
    /// values via an index.  This is so that if we want to
    /// create a RecipeIndex object using this class,
    /// when fetching values it can use indices, which is what it does.
    /// 
    /// The indices start at one and are in sequential/numeric order
    /// to start with the values of the properties defined in SetPropertyActions array,
    /// so if you have three properties in SetPropertyActions, and an index of
    /// 2 is accessed, the name of the property is returned.  Index of 3 onwards,
    /// refers to the first value of any Values array that is
    /// part of this instance, and it keeps going until the values in all 
    /// value arrays have been exhausted
    /// </summary>
    /// <param name="idx">Index starting from 1 as set in this class in property SetPropertyActions</param>
    /// <param name="value">Property value to set</param>
    /// <returns>Whether the value could be set or not</returns>
    public bool TrySetPropertyByIndex(int idx, object value)
    {
      // Example: with the six names of RecipeIndex, idx 8 is passed on as 2, and idx 1 to 6 become
      // -5 to 0.
      return this.OnSetPropertyByIndex(idx, idx - this.SetPropertyActions.Count, value);
    }

    /// <summary>
    /// Return a list of the property names
    /// </summary>
    /// <returns>A list of the property names this object contains in the same
    /// order as the array of values is returned from GetPropertyValues()</returns>
    public string[] GetPropertyNames()
    {
      // This is the key order of the dictionary, and subclasses must add values in OnGetValues in
      // the same order.
      return this.SetPropertyActions.Keys.ToArray();
    }

    /// <summary>
    /// Return a list of the property values stored in this object
    /// in the same order as the property names returned from
    /// GetPropertyNames
    /// </summary>
    /// <returns>A list of values corresponding to their property names by index</returns>
    public object[] GetPropertyValues()
    {
      // A new array is built on each call, so callers may modify it.
      List<object> values = new List<object>();
      OnGetValues(values);
      return values.ToArray();
    }

    /// <summary>
    /// Allows all indices beyond the property names
    /// count to address the first item of the array
    /// that is stored in this object.  This is so that
    /// this object can be used as an RRDX object.
    /// </summary>
    /// <param name="originalIdx">Index starting from the first match at index 1 in SetPropertyActions</param>
    /// <param name="idx">Index as adjusted with the count of properties stored in SetPropertyActions as an offset</param>
    /// <param name="value">The property value to set</param>
    /// <returns>Whether or not the assignment was successful</returns>
    protected abstract bool OnSetPropertyByIndex(int originalIdx, int idx, object value);
  }
}
