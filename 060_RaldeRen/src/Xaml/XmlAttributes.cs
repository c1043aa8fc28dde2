/*
 * Plain holders for XML attribute data: a name, value and matching PropertyInfo, or a name with a
 * string value. Only this assembly can set them.
 */
using System.Reflection;

namespace RaldeRen.Xaml;

public class XmlPropertyAttribute
{
    public string Name { get; internal set; }

    public object Value { get; internal set; }

    public PropertyInfo PropertyInfo { get; internal set; }
}

public class XmlAttributeUnknown
{
    public string Name { get; internal set; }

    public string Value { get; internal set; }
}
