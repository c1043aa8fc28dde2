using System;
using System.Collections.Generic;
using System.Globalization;
using RaldeRen.Runtime.RecipeServer;

namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile
{
  /// <summary>
  /// Recipe index header
  /// </summary>
  public class RecipeIndex : XmlPropertyTableBase<RecipeIndex>, IRecipeInfo
  {
    /// <summary>
    /// Set property value actions
    /// </summary>
    static Dictionary<string, Action<RecipeIndex, object>> setPropertyActions;

    /// <summary>
    /// Theis class name
    /// </summary>
    public string ClassName { get; set; }

    /// <summary>
    /// This Name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// This description
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Last save by user
    /// </summary>
    public string LastSavedByUser { get; set; }

    /// <summary>
    /// Last saved from machine
    /// </summary>
    public string LastSavedFromMachine { get; set; }

    /// <summary>
    /// Last saved date
    /// </summary>
    public DateTimeOffset LastSaved { get; set; }

    /// <summary>
    /// The unique key name
    /// </summary>
    internal string Key { get { return GetRecipeValuesKey(ClassName, Name); } }

    /// <summary>
    /// The notes key name
    /// </summary>
    internal string NotesKey { get { return GetRecipeNotesKey(ClassName, Name); } }

    /// <summary>
    /// The Changes key name
    /// </summary>
    internal string ChangesKey { get { return GetRecipeChangesKey(ClassName, Name); } }

    /// <summary>
    /// Constructor, just used for deserialization
    /// </summary>
    public RecipeIndex()
    {
    }

    /// <summary>
    /// Create recipe index from a recipe info object
    /// </summary>
    /// <param name="info">Recipe info object</param>
    internal RecipeIndex(IRecipeInfo info)
    {
      // Copies the six header fields. info must not be null.
      this.ClassName = info.ClassName;
      this.Description = info.Description;
      this.Name = info.Name;
      this.LastSaved = info.LastSaved;
      this.LastSavedByUser = info.LastSavedByUser;
      this.LastSavedFromMachine = info.LastSavedFromMachine;
    }

    /// <summary>
    /// Gets the key name of the recipe values for the specified class name
    /// </summary>
    /// <param name="className">The class name such as C1</param>
    /// <param name="name">The Recipe name such as Generic</param>
    /// <returns>A human readable key for the specific class</returns>
    internal static string GetRecipeValuesKey(string className, string name)
    {
      // Example: className "C1" gives "C1_Values"; the notes and changes keys follow as "C1_Notes"
      // and "C1_Changes".
      return className + "_Values";
    }

    /// <summary>
    /// Gets the key name of the recipe notes for the specified class name
    /// </summary>
    /// <param name="className">The class name such as C1</param>
    /// <param name="name">The Recipe name such as Generic</param>
    /// <returns>A human readable key for the specific class</returns>
    internal static string GetRecipeNotesKey(string className, string name)
    {
      return className + "_Notes";
    }

    /// <summary>
    /// Gets the key name of the recipe changes for the specified class name
    /// </summary>
    /// <param name="className">The class name such as C1</param>
    /// <param name="name">The Recipe name such as Generic</param>
    /// <returns>A human readable key for the specific class</returns>
    internal static string GetRecipeChangesKey(string className, string name)
    {
      return className + "_Changes";
    }

    /// <summary>
    /// Static constructor
    /// </summary>
    static RecipeIndex()
    {
      // Built once and shared by all instances. The names are the keys TrySetPropertyByName looks
      // up, and their order is the order GetPropertyNames returns.
      setPropertyActions = new Dictionary<string, Action<RecipeIndex, object>>();
      // The string casts throw InvalidCastException for non-string values, while null is accepted.
      setPropertyActions.Add("ClassName", (ri, value) => { ri.ClassName = (string)value; });
      setPropertyActions.Add("Name", (ri, value) => { ri.Name = (string)value; });
      setPropertyActions.Add("Description", (ri, value) => { ri.Description = (string)value; });
      setPropertyActions.Add("LastSavedByUser", (ri, value) => { ri.LastSavedByUser = (string)value; });
      setPropertyActions.Add("LastSavedFromMachine", (ri, value) => { ri.LastSavedFromMachine = (string)value; });
      // A non-string value becomes null through the as-cast, and Parse then throws
      // ArgumentNullException. RoundtripKind keeps the offset written in the text, and the null
      // provider means the current culture.
      setPropertyActions.Add("LastSaved", (ri, value) => { ri.LastSaved = DateTimeOffset.Parse(value as string, null, DateTimeStyles.RoundtripKind); });
    }

    /// <summary>
    /// Legal property names
    /// </summary>
    protected override Dictionary<string, Action<RecipeIndex, object>> SetPropertyActions { get { return setPropertyActions; } }

    /// <summary>
    /// Fill in the supplied values list with the value objects
    /// in the same order as the property names returned
    /// by GetPropertyNames()
    /// </summary>
    /// <param name="values">List to fill in with all property</param>
    protected override void OnGetValues(IList<object> values)
    {
      // The order must match the Add calls in the static constructor, because names and values are
      // paired by position. LastSaved goes out as a DateTimeOffset, while its setter expects a
      // string.
      values.Add(this.ClassName);
      values.Add(this.Name);
      values.Add(this.Description);
      values.Add(this.LastSavedByUser);
      values.Add(this.LastSavedFromMachine);
      values.Add(this.LastSaved);
    }

    /// <summary>
    /// Setting a property by index is not supported for recipe indexes.
    /// </summary>
    /// <param name="originalIdx">Index starting from the first match at index 1 in SetPropertyActions</param>
    /// <param name="idx">Index as adjusted with the count of properties stored in SetPropertyActions as an offset</param>
    /// <param name="value">The property value to set</param>
    /// <returns>Whether or not the assignment was successful</returns>
    protected override bool OnSetPropertyByIndex(int originalIdx, int idx, object value)
    {
      // Because this throws, TrySetPropertyByIndex on a RecipeIndex throws instead of returning
      // false.
      throw new NotSupportedException("Function not supported");
    }
  }
}
