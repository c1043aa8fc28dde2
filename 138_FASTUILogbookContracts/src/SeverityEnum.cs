/*
 * Maps each logbook severity byte to the runtime alarm class named in its Description attribute,
 * and reads that text back by reflection on the enum field whose name matches the value.
 */
using System;
using System.ComponentModel;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Severity of a logbook entry; the description is the runtime alarm class the entry is
    /// raised in.
    /// </summary>
    public enum SeverityEnum : byte
    {
        [Description("DEBUG_LEM")]
        DEBUG = 0,
        [Description("INFO_LEM")]
        INFO = 1,
        [Description("ERROR_LEM")]
        ERROR = 2,
        [Description("LMH_INFO_LEM")]
        LMH_INFO = 3,
        [Description("LMH_ATTENTION_LEM")]
        LMH_ATTENTION = 4,
        [Description("LMH_IMPORTANT_LEM")]
        LMH_IMPORTANT = 5,
        [Description("LMH_WARNING_LEM")]
        LMH_WARNING = 6,
        [Description("LMH_ERROR_LEM")]
        LMH_ERROR = 7,
        [Description("LMH_ANOMALY_LEM")]
        LMH_ANOMALY = 8,
        [Description("LMH_FALSEALARM_LEM")]
        LMH_FALSEALARM = 9,
        [Description("LMH_SPC_WARNING_LEM")]
        LMH_SPC_WARNING = 10,
        [Description("LMH_WARNING_NO_COMMUNICATION_LEM")]
        LMH_WARNING_NO_COMMUNICATION = 11
    }

    public static class EnumDescription
    {
        /// <summary>
        /// The [Description] text of an enum value, else its name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            // An undefined value such as (SeverityEnum)12 prints as digits, so no field matches
            // and the lookup below yields an empty array instead of failing.
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null
                ? Array.Empty<DescriptionAttribute>()
                : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // A missing or empty Description falls back to the value's name: ERROR gives
            // ERROR_LEM, while (SeverityEnum)12 gives "12".
            return attributes.Length > 0 && !string.IsNullOrEmpty(attributes[0].Description)
                ? attributes[0].Description
                : value.ToString();
        }
    }
}
