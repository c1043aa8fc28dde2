/*
 * An EnumConverter that turns an enum value into the text of its DescriptionAttribute when it has
 * one, otherwise its name. Other conversions go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace EASY.UI.ProjectSettings
{
	public class EnumDescriptionTypeConverter : EnumConverter
	{
		public EnumDescriptionTypeConverter(Type type) : base(type)
		{
		}

		#region public
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value != null)
				{
					// Looks up the enum field by name. A value that names no single field, such as
					// a flag combination "A, B" or an undefined number, finds none.
					FieldInfo fi = value.GetType().GetField(value.ToString());
					if (fi != null)
					{
						DescriptionAttribute[] attributes = ((DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false));
						return ((attributes.Length > 0) && (!String.IsNullOrEmpty(attributes[0].Description))) ? attributes[0].Description : value.ToString();
					}
				}

				// Reached for a null value or when no matching field was found; both give an empty
				// string.
				return string.Empty;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
	}
}
