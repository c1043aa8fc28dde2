/*
 * Builds fixed-value parameter values and reads a fixed-value parameter's value as text or as a
 * number. The readers return an empty string or zero when the parameter is null or its value's
 * runtime type does not match exactly.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Internals
{
	public static class IFixedValueParameterExtensions
	{
		/// <summary>
		/// The parameter's Name is the index itself, not the index plus one, so index 3 gets the
		/// name "3".
		/// </summary>
		public static RemFixedValueParameterValue CreateNewFixedParameterValue(int index, object value)
		{
			return new RemFixedValueParameterValue()
			{
				Value = value,
				Parameter = new RemFixedValueParameter()
				{
					Index = index,
					Name = index.ToString()
				}
			};
		}

		public static string ParameterString(this IFixedValueParameter param)
		{
			if (param == null || param.Value == null)
			{
				return string.Empty;
			}

			return param.Value.ToString();
		}

		public static int ParameterIntValue(this IFixedValueParameter param)
		{
			// The type match is exact, so a boxed long 5 yields 0 rather than 5.
			if (param == null || param.GetValueType() != typeof(int))
			{
				return 0;
			}

			return System.Convert.ToInt32(param.Value);
		}

		public static double ParameterDoubleValue(this IFixedValueParameter param)
		{
			if (param == null || param.GetValueType() != typeof(double))
			{
				return 0.0;
			}

			return System.Convert.ToDouble(param.Value);
		}

		public static uint ParameterUintValue(this IFixedValueParameter param)
		{
			if (param == null || param.GetValueType() != typeof(uint))
			{
				return 0;
			}

			return System.Convert.ToUInt32(param.Value);
		}

		public static System.Type GetValueType(this IFixedValueParameter param)
		{
			// A null value reports object, so each typed reader above falls back to its zero
			// default.
			if (param.Value == null)
				return typeof(object);

			return param.Value.GetType();
		}
	}
}
