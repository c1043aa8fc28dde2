/*
 * Converts enum values to display strings, using the text of a DescriptionAttribute on the
 * matching enum field and falling back to the member name. Enums opt in by carrying a
 * TypeConverter attribute that names this class.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using System.Globalization;

namespace FAST.UI.Runtime
{
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type) : base(type)
        {
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {

                if (value != null)
                {
                    // GetField succeeds only when ToString yields one defined member name; an
                    // undefined numeric value such as 5 or a combined flags name gives null and
                    // ends in the empty string.
                    FieldInfo fi = value.GetType().GetField(value.ToString());
                    if (fi != null)
                    {
                        var obj = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                        if (obj.Length > 0) {
                            string des = ((DescriptionAttribute[])obj)[0].Description;
                            // A null or empty description falls back to the member name, so a
                            // defined member never converts to an empty string.
                            return !string.IsNullOrEmpty(des) ? des : value.ToString();
                        }
                        return value.ToString();
                    }
                }
                // A null value or a value with no matching field yields an empty string, not an
                // exception.
                return string.Empty;
            }
            // Destination types other than string keep EnumConverter's default behavior.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
