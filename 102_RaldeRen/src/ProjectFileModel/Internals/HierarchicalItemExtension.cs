/*
 * Navigates, serializes and copies chains of hierarchical project items linked upward through
 * Parent. GetProjectFile and GetSystem climb until the parent is no longer an item; they take that
 * parent as the ProjectFile and the last item as the system. GetHierarchicalItemKey writes a
 * bracketed path, and GetHierarchicalItem walks that path back down by reflecting on property
 * names. The remaining members clone objects by reflection, rebuild a minimal ancestor chain
 * around a clone, describe properties for the remote service, and flatten trees depth-first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;
using RaldeRen.Xaml;
namespace RaldeRen.ProjectFileModel.Internals;
public static class HierarchicalItemExtension
{
    /// <summary>
    /// Uses the ProjectSystem's language id; without a ProjectSystem, the invariant culture's LCID
    /// is returned.
    /// </summary>
    public static int GetSystemLcid(this IHierarchicalItem element)
    {
        var syst = element.GetProjectFile().GetSystem<ProjectSystem>();
        if (syst == null)
        {
            return System.Globalization.CultureInfo.InvariantCulture.LCID;
        }
        return syst.GlobalConfig.Lcid;
    }
    /// <summary>
    /// Recurses to the topmost item and returns its parent as a ProjectFile. The result is null if
    /// that parent is missing or of another type.
    /// </summary>
    public static ProjectFile GetProjectFile(this IHierarchicalItem element)
    {
        if (element.Parent is IHierarchicalItem parent)
        {
            return parent.GetProjectFile();
        }
        return element.Parent as ProjectFile;
    }
    /// <summary>
    /// Returns the nearest ancestor of type T, including the non-item parent at the top. If no
    /// ancestor matches, the element itself is returned only when it has no item parent and is a T;
    /// otherwise the result is null.
    /// </summary>
    public static T GetParent<T>(this IHierarchicalItem element) where T : class
    {
        if (element.Parent is T parent)
        {
            return parent;
        }
        if (element.Parent is IHierarchicalItem hierarchical)
        {
            return hierarchical.GetParent<T>();
        }
        return element as T;
    }
    /// <summary>
    /// Only the topmost item in the chain is considered. A SystemBase further down is never
    /// returned, and a topmost item that is not a SystemBase gives null.
    /// </summary>
    public static SystemBase GetSystem(this IHierarchicalItem element)
    {
        if (element.Parent is IHierarchicalItem parent)
        {
            return parent.GetSystem();
        }
        return element as SystemBase;
    }
    public static string GetSystemName(this IHierarchicalItem element)
    {
        var system = element.GetSystem();
        return system != null ? system.GetName() : string.Empty;
    }
    public static string GetHierarchicalItemKey(this IHierarchicalItem element)
    {
        return element.GetHierarchicalItemKey(null, null);
    }
    public static string GetHierarchicalItemKey(this IHierarchicalItem element, StringBuilder fullNameBuilder, bool? propertyName)
    {
        fullNameBuilder ??= new StringBuilder();
        var isCollectionProperty = !string.IsNullOrEmpty(element.PropertyName);
        if (element.Parent is IHierarchicalItem parent)
        {
            GetHierarchicalItemKey(parent, fullNameBuilder, isCollectionProperty);
            // The dot goes before a collection segment, or after a parent that is not in a
            // collection.
            if (isCollectionProperty || string.IsNullOrEmpty(parent.PropertyName))
            {
                fullNameBuilder.Append(".");
            }
        }
        if (!isCollectionProperty)
        {
            if (!propertyName.HasValue)
            {
                fullNameBuilder.Append(element.GetName());
                fullNameBuilder.Append("]");
            }
            else
            {
                fullNameBuilder.Append(element.GetName());
            }
        }
        else
        {
            if (!propertyName.HasValue)
            {
                fullNameBuilder.Append(element.PropertyName);
                fullNameBuilder.Append("[");
                fullNameBuilder.Append(element.GetName());
                fullNameBuilder.Append("]");
            }
            else if (!propertyName.Value)
            {
                // When the child is not in a collection, this parent leaves its bracket open; the
                // child then appends its own name and the closing bracket.
                fullNameBuilder.Append(element.PropertyName);
                fullNameBuilder.Append("[");
                fullNameBuilder.Append(element.GetName());
            }
            else
            {
                fullNameBuilder.Append(element.PropertyName);
                fullNameBuilder.Append("[");
                fullNameBuilder.Append(element.GetName());
                fullNameBuilder.Append("]");
            }
        }
        return fullNameBuilder.ToString();
    }
    /// <summary>
    /// Splits one key token. "Items[G]" gives Items, G and true. "Name" gives Name, null and true.
    /// "Items[a" gives Items, a and false, meaning the element name contained dots and continues in
    /// later tokens.
    /// </summary>
    private static bool SplitHierarchicalToken(string token, out string propertyName, out string elementName)
    {
        Guard.ThrowIfStringIsNullOrWhitspace(nameof(token), token);
        var indexOfElementNameBegin = token.IndexOf('[');
        if (indexOfElementNameBegin == -1)
        {
            propertyName = token;
            elementName = null;
            return true;
        }
        propertyName = token.Substring(0, indexOfElementNameBegin);
        if (token.EndsWith("]"))
        {
            elementName = token.Substring(indexOfElementNameBegin + 1, token.Length - indexOfElementNameBegin - 2);
            return true;
        }
        elementName = token.Substring(indexOfElementNameBegin + 1, token.Length - indexOfElementNameBegin - 1);
        return false;
    }
    /// <summary>
    /// Rejoins a dotted element name that Split broke apart. With tokens Sys, Items[a and b] and
    /// startIndex 1, elementName a becomes "a.b". startIndex moves to 2, so the caller's loop
    /// resumes after the consumed token. Without a closing token, it returns an empty string with
    /// startIndex on the last token.
    /// </summary>
    internal static string GetSplittedElementName(this string[] tokens, ref int startIndex, string elementName)
    {
        var tempElementNameBuilder = new StringBuilder(elementName);
        for (var j = startIndex + 1; j < tokens.Length; j++)
        {
            tempElementNameBuilder.Append('.');
            var indexToken = tokens[j];
            startIndex = j;
            if (indexToken.EndsWith("]"))
            {
                tempElementNameBuilder.Append(indexToken.Substring(0, indexToken.Length - 1));
                return tempElementNameBuilder.ToString();
            }
            tempElementNameBuilder.Append(indexToken);
        }
        return string.Empty;
    }
    /// <summary>
    /// Reverses GetHierarchicalItemKey. Each token after the first resolved one names a public
    /// instance property of the current item. Its value is either a collection searched by the
    /// bracketed name or, for an unbracketed token, an item taken directly. Any unknown property or
    /// mismatched value returns null.
    /// </summary>
    public static IHierarchicalItem GetHierarchicalItem(this ProjectFile projectFile, string hierarchicalItemKey)
    {
        var hierarchicalTokens = hierarchicalItemKey.Split('.');
        IHierarchicalItem itemResult = null;
        for (var i = 0; i < hierarchicalTokens.Length; i++)
        {
            var hierarchicalToken = hierarchicalTokens[i];
            var result = SplitHierarchicalToken(hierarchicalToken, out var propertyName, out var elementName);
            if (!result)
            {
                elementName = hierarchicalTokens.GetSplittedElementName(ref i, elementName);
            }
            IHierarchicalCollection hierarchicalCollection = null;
            // While no item has been resolved yet, the token's element name is looked up in
            // projectFile.Systems and its property part is ignored.
            if (itemResult == null)
            {
                hierarchicalCollection = projectFile.Systems;
            }
            else
            {
                var property = itemResult.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                if (property == null)
                {
                    return null;
                }
                var value = property.GetValue(itemResult, null);
                // Only bracketed tokens treat the property value as a collection.
                if (elementName != null)
                {
                    hierarchicalCollection = value as IHierarchicalCollection;
                }
                if (hierarchicalCollection == null)
                {
                    if (value is IHierarchicalItem hierarchicalItem)
                    {
                        itemResult = hierarchicalItem;
                        continue;
                    }
                    return null;
                }
            }
            if (hierarchicalCollection == null)
            {
                return null;
            }
            itemResult = hierarchicalCollection.GetNamedElement(elementName);
        }
        return itemResult;
    }
    public static string GetFullName(this IHierarchicalItem element)
    {
        return element.GetFullName(parent => parent is SystemBase, null)?.ToString();
    }
    public static string GetFullName(this IHierarchicalItem element, Func<IHierarchicalItem, bool> breakingCondition)
    {
        return element.GetFullName(breakingCondition, null)?.ToString();
    }
    public static StringBuilder GetFullName(this IHierarchicalItem element, Func<IHierarchicalItem, bool> breakingCondition, StringBuilder fullNameBuilder)
    {
        fullNameBuilder ??= new StringBuilder();
        if (element.Parent is IHierarchicalItem parent)
        {
            // The condition is tested on the parent, so a matching parent ends the climb and is
            // itself left out.
            if (!breakingCondition(parent))
            {
                GetFullName(parent, breakingCondition, fullNameBuilder)?.Append(".");
            }
        }
        // Unnamed collections give null, which callers such as GetFullName(element) pass on as a
        // null name.
        if (string.IsNullOrEmpty(element.GetName()) && element is ICollection)
        {
            return null;
        }
        fullNameBuilder.Append(element.GetName());
        return fullNameBuilder;
    }
    /// <summary>
    /// Clones the element and wraps it in fresh instances of each ancestor type, each holding only
    /// its name and the single child. The child is attached through the property named by its
    /// PropertyName: it is added if that property holds an IList and assigned otherwise. If the
    /// type has no such property, the child is not attached. The topmost new object becomes the
    /// system of a new ProjectFile, and clonedElement returns the innermost clone.
    /// </summary>
    public static ProjectFile CreateHierarchicalEmbeddedClone<T>(this T element, out object clonedElement) where T : IHierarchicalItem
    {
        clonedElement = (T)element.CreateClone();

        var parentObject = clonedElement;
        var propertyName = element.PropertyName;

        for (var parent = element.Parent as IHierarchicalItem; parent != null; parent = parent.Parent as IHierarchicalItem)
        {
            var name = parent.GetName();
            var parentType = parent.GetType();

            // Activator.CreateInstance needs a public parameterless constructor on each ancestor
            // type.
            var newObject = Activator.CreateInstance(parentType);
            newObject.SetName(name);

            var prop = parentType.GetProperty(propertyName);
            if (prop != null)
            {
                if (prop.GetValue(newObject, null) is IList parentPropTarget)
                {
                    parentPropTarget.Add(parentObject);
                }
                else
                {
                    prop.SetValue(newObject, parentObject, null);
                }
            }
            parentObject = newObject;
            propertyName = parent.PropertyName;
        }

        var projectFile = new ProjectFile();
        var system = parentObject as SystemBase;
        projectFile.Systems.Add(system);
        return projectFile;
    }
    public static string GetNamePropertyName(this IHierarchicalItem element)
    {
        var propInfo = element.GetType().GetNameProperty();
        return propInfo?.Name;
    }
    /// <summary>
    /// A missing property gives default(TVal); an existing value is cast directly, so a mismatched
    /// type throws InvalidCastException.
    /// </summary>
    public static TVal GetPropertyByName<TVal>(this IHierarchicalItem element, string propertyName)
    {
        var prop = element.GetType().GetProperty(propertyName);
        if (prop == null)
        {
            return default;
        }
        return (TVal)prop.GetValue(element, null);
    }
    /// <summary>
    /// Throws ArgumentException when the property is missing or has no setter.
    /// </summary>
    public static void SetPropertyByName(this IHierarchicalItem element, string propertyName, object value)
    {
        var prop = element.GetType().GetProperty(propertyName);
        if (prop == null)
        {
            throw new ArgumentException($"Propertiy: {propertyName} does not exist!", propertyName);
        }
        if (!prop.CanWrite)
        {
            throw new ArgumentException($"Propertiy: {propertyName} does not have write access!", propertyName);
        }
        prop.SetValue(element, value, null);
    }
    /// <summary>
    /// Tells the collection holding the element about a rename, so it can update the entry under
    /// previousName. That collection is found through the parent's property named by PropertyName.
    /// Nothing happens without a parent, outside a collection property, or when the name is
    /// unchanged.
    /// </summary>
    public static void NameHasChanged(this IHierarchicalItem element, string previousName)
    {
        if (element.Parent != null && !string.IsNullOrEmpty(element.PropertyName) && element.GetName() != previousName)
        {
            var propInfo = element.Parent.GetType().GetProperty(element.PropertyName);
            var hierarchicalCollection = propInfo.GetValue(element.Parent, null) as IHierarchicalCollection;
            if (hierarchicalCollection != null)
            {
                hierarchicalCollection.HierarchicalItemNameChanged(element, previousName);
            }
        }
    }
    /// <summary>
    /// Uses static object.Equals, so equal values or equal strings leave the field untouched.
    /// </summary>
    public static void PropertyChangeRequest<T>(this IHierarchicalItem element, string propertyName, T newValue, ref T propertyField)
    {
        // A null field value is compared safely against the new value.
        if (!Equals(propertyField, newValue))
        {
            propertyField = newValue;
        }
    }
    /// <summary>
    /// ICloneable objects use their own Clone; all others go through the reflection copy without a
    /// skip filter.
    /// </summary>
    public static object CreateClone(this object objToClone)
    {
        if (objToClone == null)
        {
            return null;
        }
        if (objToClone is ICloneable clonableObj)
        {
            return clonableObj.Clone();
        }
        return objToClone.CreateClone((Func<object, bool>)null);
    }
    /// <summary>
    /// Copies each readable public instance property onto a new instance of the same type, and
    /// returns null if no instance can be created. Values for which checkToSkip returns true are
    /// left at the new instance's default for properties and are left out of lists.
    /// </summary>
    public static object CreateClone(this object objToClone, Func<object, bool> checkToSkip)
    {
        if (objToClone == null)
        {
            return null;
        }
        var objType = objToClone.GetType();
        var cloned = objType.CreateInstanceOrDefault();
        // currently not able to create instance - gives up
        if (cloned == null)
        {
            return null;
        }
        var properties = objType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        foreach (var property in properties)
        {
            if (!property.CanRead)
            {
                continue;
            }

            var valueToCopy = property.GetValueOrDefault(objToClone);
            // GetSetMethod() returns only a public setter, so properties with a non-public setter
            // are handled like read-only ones. If the new instance already holds a list there,
            // that list is filled with clones of the source items.
            if (!property.CanWrite || property.GetSetMethod() == null)
            {
                if (property.GetValueOrDefault(cloned) is IList listResult)
                {
                    CloneList(checkToSkip, listResult, valueToCopy as IEnumerable);
                }
            }
            else if (valueToCopy == null)
            {
                property.SetValue(cloned, null, null);
            }
            else if (checkToSkip == null || !checkToSkip(valueToCopy))
            {
                // IConvertible values, such as primitives, strings, enums, DateTime and decimal,
                // and TimeSpan values are assigned as they are.
                if (valueToCopy is IConvertible || property.PropertyType == typeof(TimeSpan))
                {
                    property.SetValue(cloned, valueToCopy, null);
                }
                else
                {
                    // possible cloneable
                    var valueToCopyType = valueToCopy.GetType();
                    if (valueToCopy is ICloneable cloneable)
                    {
                        // Arrays of reference types are rebuilt element by element with deep
                        // clones; arrays of value types fall through to Array.Clone.
                        if (valueToCopyType.IsArray && valueToCopyType.HasElementType)
                        {
                            var elementType = valueToCopyType.GetElementType();
                            if (!elementType.IsValueType)
                            {
                                var arrayResult = (Array)valueToCopy;
                                var count = arrayResult.Length;
                                var newArray = Array.CreateInstance(elementType, count);
                                for (var index = 0; index < count; index++)
                                {
                                    var val = arrayResult.GetValue(index);
                                    newArray.SetValue(val.CreateClone(checkToSkip), index);
                                }
                                property.SetValue(cloned, newArray, null);
                                continue;
                            }
                        }
                        property.SetValue(cloned, cloneable.Clone(), null);
                    }
                    else
                    {
                        object listCloned;

                        if (valueToCopy is IEnumerable listIterator && valueToCopy is IList)
                        {
                            // The list is recreated with its own type. If that fails, CloneList
                            // returns null and the property is set to null.
                            var localObj = valueToCopyType.CreateInstanceOrDefault() as IList; // try to create new instance like the current iterator
                            listCloned = CloneList(checkToSkip, localObj, listIterator);
                        }
                        else
                        {
                            listCloned = valueToCopy.CreateClone(checkToSkip);
                        }

                        property.SetValue(cloned, listCloned, null);
                    }
                }
            }
        }
        return cloned;
    }
    /// <summary>
    /// Adds a deep clone of each non-skipped source item to clonedList and returns it. A null list
    /// or a null source leaves clonedList unchanged.
    /// </summary>
    private static IList CloneList(Func<object, bool> checkToSkip, IList clonedList, IEnumerable listToCopy)
    {
        if (clonedList != null && listToCopy != null)
        {
            foreach (var listItem in listToCopy)
            {
                if (checkToSkip == null || !checkToSkip(listItem))
                {
                    clonedList.Add(listItem.CreateClone(checkToSkip));
                }
            }
        }

        return clonedList;
    }
    /// <summary>
    /// Builds a summary for the remote service holding the name, the bracketed key and the type
    /// name.
    /// </summary>
    public static RemProjectDataBaseItem ToProjectDataBaseItem(this IHierarchicalItem element)
    {
        return new RemProjectDataBaseItem()
        {
            Name = element.GetName(),
            Key = element.GetHierarchicalItemKey(),
            TypeName = element.GetType().Name
        };
    }
    /// <summary>
    /// Describes each readable public property that has a non-null value. IConvertible values carry
    /// the value itself, hierarchical items carry a reference by key, and hierarchical collections
    /// become a collection entry. A value that is both an item and a collection produces two
    /// entries, and other values are omitted. ReadOnly is true only when the property has no setter
    /// at all.
    /// </summary>
    public static RemProjectDataBasePropertyBase[] ToProjectDataBaseProperties(this IHierarchicalItem element)
    {
        if (element == null)
        {
            return null;
        }
        var properies = element.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        var properyResult = new System.Collections.Generic.List<RemProjectDataBasePropertyBase>();
        foreach (var prop in properies)
        {
            if (!prop.CanRead)
            {
                continue;
            }
            var value = prop.GetValueOrDefault(element);
            // Properties holding null are skipped.
            if (value == null)
            {
                continue;
            }
            var valueType = value.GetType();
            if (value is IConvertible)
            {
                properyResult.Add(new RemProjectDataBaseProperty()
                {
                    Name = prop.Name,
                    ReadOnly = !prop.CanWrite,
                    TypeName = value.GetType().Name,
                    Value = value
                });
            }
            else
            {
                if (value is IHierarchicalItem hierarchicalItemResult)
                {
                    properyResult.Add(new RemProjectDataBaseItemProperty()
                    {
                        Name = prop.Name,
                        ReadOnly = !prop.CanWrite,
                        TypeName = value.GetType().Name,
                        HierarchicalKey = hierarchicalItemResult.GetHierarchicalItemKey()
                    });
                }

                if (value is IHierarchicalCollection)
                {
                    // ElementTypeName is filled only for types with an element type, such as
                    // arrays; other collections get null.
                    properyResult.Add(new RemProjectDataBaseCollectionProperty()
                    {
                        Name = prop.Name,
                        ReadOnly = !prop.CanWrite,
                        TypeName = value.GetType().Name,
                        ElementTypeName = valueType.HasElementType ? valueType.GetElementType().Name : null,
                    });
                }
            }
        }
        return properyResult.ToArray();
    }
    /// <summary>
    /// Performs a lazy pre-order, depth-first walk: node A with children B (which has child D) and
    /// C yields A, B, D, C. getChildEnumerator is called twice per node, once for the null check
    /// and once to enumerate.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T> FlattenHierarchy<T>(this T node, Func<T, System.Collections.Generic.IEnumerable<T>> getChildEnumerator)
    {
        yield return node;

        if (getChildEnumerator(node) == null)
        {
            yield break;
        }

        foreach (var child in getChildEnumerator(node).SelectMany(child => child.FlattenHierarchy(getChildEnumerator)))
        {
            yield return child;
        }
    }
    public static System.Collections.Generic.IEnumerable<T> FlattenHierarchy<T>(this System.Collections.Generic.IEnumerable<T> elements, Func<T, System.Collections.Generic.IEnumerable<T>> getChildEnumerator)
    {
        return elements.SelectMany(child => child.FlattenHierarchy(getChildEnumerator));
    }
    /// <summary>
    /// Does the same walk as FlattenHierarchy and projects every visited node through selectFunc.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TRes> SelectFromFlattenHierarchy<T, TRes>(this System.Collections.Generic.IEnumerable<T> elements, Func<T, System.Collections.Generic.IEnumerable<T>> getChildEnumerator, Func<T, TRes> selectFunc)
    {
        return elements.SelectMany(child => child.FlattenHierarchy(getChildEnumerator), (child, flatChild) => selectFunc(flatChild));
    }
}
