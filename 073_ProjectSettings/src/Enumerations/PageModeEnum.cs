using EASY.UI.ProjectSettings;
using System.ComponentModel;

namespace ProjectSettings.Enumerations
{
    /// <summary>
    /// PageModeEnum-Enumeration
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum PageModeEnum
    {
        /// <summary>
        /// Cache
        /// </summary>
        [Description("Cache")]
        Cache = 0,


        /// <summary>
        /// None
        /// </summary>
        [Description("None")]
        None = 1,
    }
}
