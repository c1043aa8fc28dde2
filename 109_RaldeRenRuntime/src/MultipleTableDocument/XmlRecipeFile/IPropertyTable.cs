/*
 * Lets a property set be written by index or by name and read back as name and value arrays.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile
{
    public interface IPropertyTable
    {
        bool TrySetPropertyByIndex(int idx, object value);
        bool TrySetPropertyByName(string propertyName, object value);
        string[] GetPropertyNames();
        object[] GetPropertyValues();
    }
}
