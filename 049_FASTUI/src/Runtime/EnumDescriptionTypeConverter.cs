using System;
using System.ComponentModel;
using System.Globalization;

namespace FAST.UI.Runtime;

// Repeat of FAST.UI.Runtime.EnumDescriptionTypeConverter, which is built from 035 (FAST.UI.Runtime);
// moved out of E_LEMTEXTREFID_TYPE.cs so that this copy stays out of the build.

/// <summary>
/// Converter to convert enums to friendly strings.
/// </summary>
public class EnumDescriptionTypeConverter(Type type) : EnumConverter(type)
{
    /// <summary>
    /// Converts the given value object to the specified destination type.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="culture">If null the culture <see cref="CultureInfo.CurrentCulture"/> is used for the conversion.</param>
    /// <param name="value">The <see cref="object"/> to convert.</param>
    /// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
    /// <returns>An <see cref="object"/> that represents the converted value.</returns>
    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        // Only string targets use descriptions. Every other destination type goes to EnumConverter
        // unchanged.
        if (destinationType == typeof(string))
        {
            // A null value skips the lookup and yields an empty string.
            if (value != null)
            {
                // The field is found by the name that ToString returns. A value with no named
                // member formats as digits, matches no field, and yields an empty string rather
                // than the number.
                var fieldInfo = value.GetType().GetField(value.ToString()!);
                if (fieldInfo != null)
                {
                    // Only attributes declared on the field itself are read, so at most one
                    // Description is expected.
                    var attribute = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    // A missing or empty description falls back to the member name, so the result
                    // is never blank for a named member.
                    return attribute.Length > 0 && !string.IsNullOrEmpty(attribute[0].Description)
                        ? attribute[0].Description
                        : value.ToString();
                }
            }
            // An empty string, not null, is returned whenever no named field was found.
            return string.Empty;
        }
        // Conversion to any type other than string, including its errors, keeps EnumConverter's
        // behaviour.
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
