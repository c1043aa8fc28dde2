namespace RaldeRen.Communication.NetCommands.Builder;

using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication.NetCommand.Commands;

public static class EnumUtil
{
    public static Dictionary<string, int> GetNameValueMap(Type enumType)
    {
        var result = new Dictionary<string, int>();

        foreach (var name in Enum.GetNames(enumType))
        {
            // Enum.Parse with an int cast assumes the enum's underlying type is int.
            result.Add(name, (int)Enum.Parse(enumType, name));
        }

        return result;
    }

    public static Dictionary<string, int> GetNameValueMap<TEnum>()
        where TEnum : IConvertible
    {
        return GetNameValueMap(typeof(TEnum));
    }

    /// <summary>
    /// An enum counts as async when its leading names match AsyncCommandBase in order, ignoring the
    /// FirstCustomCommand marker.
    /// </summary>
    public static bool IsAsyncCommandBase(this Type enumType)
    {
        if (!enumType.IsEnum) return false;

        var baseEnumNames = Enum.GetNames(typeof(AsyncCommandBase)).WithoutLast(); // All but the Last "FirstCustomCommand" is of interest
        // A shorter enum gives fewer names, so SequenceEqual fails.
        var thisEnumNames = Enum.GetNames(enumType).Take(baseEnumNames.Count()); // Take as much names from our external enum, as we actually have in our AsyncCommandBase
        return baseEnumNames.SequenceEqual(thisEnumNames);
    }
}
