using System;
using RaldeRen.Localization;

namespace RaldeRen.ProjectCompare
{
    /// <summary>
    /// The UI text of an enum value: the text resource named after the value.
    /// </summary>
    public static class EnumExtension
    {
        public static string Localize(this Enum value)
        {
            return TextRes.GetText(value.ToString());
        }
    }
}
