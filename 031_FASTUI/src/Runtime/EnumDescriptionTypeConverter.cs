/*
 * Shows enum values as text: a member whose field carries a non-empty DescriptionAttribute shows
 * that description, and any other member shows its name.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace FAST.UI.Runtime
{
    // Repeat of FAST.UI.Runtime.EnumDescriptionTypeConverter, which is built from 035 (FAST.UI.Runtime);
    // moved out of FASTUIRuntime.cs so that this copy stays out of the build.

    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
        }

        public override object
        ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value != null)
                {
                    // A value that matches no single member, such as combined flags ("A, B") or an
                    // undefined number ("5"), finds no field and ends as an empty string.
                    FieldInfo fi = value.GetType().GetField(value.ToString());
                    if (fi != null)
                    {
                        var attributes =
                            (DescriptionAttribute[])fi.GetCustomAttributes(
                            typeof(DescriptionAttribute), false);
                        // Only the first DescriptionAttribute counts, and an empty description
                        // falls back to the member name.
                        return ((attributes.Length > 0)
                            && (!String.IsNullOrEmpty(attributes[0].Description)))
                            ? attributes[0].Description
                            : value.ToString();
                    }
                }

                return string.Empty;
            }

            // Other target types keep EnumConverter's behaviour.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
