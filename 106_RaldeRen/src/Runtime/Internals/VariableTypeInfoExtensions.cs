/*
 * Converts, defaults, compares and bit-edits values whose type is given by a System.TypeCode,
 * mostly for variables described by RemVariableTypeInfo. ConvertType builds a starting value
 * through GetInitialValue and ToClrType, then converts scalars or each array element with the
 * Type-based TryChangeType. ChangeToDataType is the central TypeCode-driven conversion:
 * TryChangeType(TypeCode) wraps it, and ConvertToOrgTypeArray and ConvertToOrgTypeStruct use it to
 * merge a modified array into a copy of an original. Arrays come either as System.Array with
 * per-dimension lower bounds or as MultidimensionalArray. Every method is static and keeps no
 * shared state, so calls can be made in any order.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.Internals
{
	/// <summary>
	/// Provides method extensions to <see cref="RemVariableTypeInfo"/> and 
	/// <see cref="TypeCode"/>.
	/// </summary>
	public static class VariableTypeInfoExtensions
	{
		/// <summary>
		/// Gets the initialized object.
		/// </summary>
		/// <typeparam name="T">The type of the t.</typeparam>
		/// <param name="arrayOffset">The array offset.</param>
		/// <param name="arraySize">Size of the array.</param>
		/// <returns></returns>
		static object GetInitialValue<T>(int[] arrayOffset, int[] arraySize)
		{
			// No sizes means a scalar variable, so the result is default(T): 0, false, or null for
			// string.
			if (arraySize.IsNullOrEmpty())
			{
				return default(T);
			}

			Array arrayInstance;

			// Without offsets every dimension starts at 0. With them, CreateInstance uses them as
			// per-dimension lower bounds, so sizes {3} with offsets {1} give an array indexed
			// 1..3; both arrays need the same length.
			if (arrayOffset.IsNullOrEmpty())
			{
				arrayInstance = Array.CreateInstance(typeof(T), arraySize);
			}
			else
			{
				arrayInstance = Array.CreateInstance(typeof(T), arraySize, arrayOffset);
				arrayInstance.Initialize();
			}

			return arrayInstance;
		}

		/// <summary>
		/// Gets the initial value of the variable type.
		/// </summary>
		/// <param name="typeInfo">The variable type info.</param>
		/// <returns></returns>
		public static object GetInitialValue(this RemVariableTypeInfo typeInfo)
		{
			// Each supported TypeCode picks the element type for GetInitialValue<T>. Char,
			// Decimal, Object, Empty and DBNull fall to the default and give null, even when
			// FieldSize describes an array.
			switch (typeInfo.Type)
			{
				case TypeCode.Int16:
					return GetInitialValue<short>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.Int32:
					return GetInitialValue<int>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.Single:
					return GetInitialValue<float>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.Double:
					return GetInitialValue<double>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.DateTime:
					return GetInitialValue<DateTime>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.String:
					return GetInitialValue<string>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.Boolean:
					return GetInitialValue<bool>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.SByte:
					return GetInitialValue<sbyte>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.Byte:
					return GetInitialValue<byte>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.UInt16:
					return GetInitialValue<ushort>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.UInt32:
					return GetInitialValue<uint>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.Int64:
					return GetInitialValue<long>(typeInfo.FieldOffset, typeInfo.FieldSize);

				case TypeCode.UInt64:
					return GetInitialValue<ulong>(typeInfo.FieldOffset, typeInfo.FieldSize);

				default:
					return null;
			}
		}

		/// <summary>
		/// Converts the type.
		/// </summary>
		/// <param name="variableInfo">The variable info.</param>
		/// <param name="value">The value.</param>
		/// <param name="formatProvider">The format provider.</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Maintainable")]
		public static object ConvertType(this RemVariableTypeInfo variableInfo, object value, IFormatProvider formatProvider = null)
		{
			Guard.ThrowIfArgumentNull("variableInfo", variableInfo);
			string stringValue = value as string;
			// A null or "" value yields a fresh starting value: the scalar default, or an array of
			// defaults shaped by FieldSize.
			if (value == null || stringValue == string.Empty)
			{
				return variableInfo.GetInitialValue();
			}

			Type valueType = variableInfo.Type.ToClrType();

			// ToClrType returns null only for Empty and DBNull.
			if (valueType == null)
			{
				// one of vNote, vNULL, vSTR
				return null;
			}

			// Array path. A value that is not an array, or whose shape differs from the declared
			// sizes, is not converted, and the array of defaults is returned instead. An element
			// that fails conversion becomes its type's default, so one bad entry does not reject
			// the whole array.
			if (variableInfo.FieldSize != null)
			{
				Array defaultArray = (Array)variableInfo.GetInitialValue();
				Array valueArray = value as Array;

				if (valueArray != null && defaultArray.SizeEquals(valueArray))
				{
					valueArray.ForLoop(idx =>
					{
						object converted;
						if (valueType.TryChangeType(valueArray.GetValue(idx), out converted, formatProvider))
						{
							defaultArray.SetValue(converted, idx);
						}
						else
						{
							defaultArray.SetValue(valueType.GetDefault(), idx);
						}
					});
				}

				return defaultArray;
			}
			else
			{
				object converted;
				// Scalar path: a failed conversion gives the type default, so "abc" for an Int32
				// variable becomes 0.
				if (valueType.TryChangeType(value, out converted, formatProvider))
				{
					return converted;
				}
				else
				{
					return valueType.GetDefault();
				}
			}
		}

		/// <summary>
		/// Adds the value to a value by using the arithmetic addition (+) on the given values of the same <see cref="System.TypeCode"/>.
		/// </summary>
		/// <param name="left">The value the other value is added to.</param>
		/// <param name="right">The value that is added to the other value.</param>
		/// <param name="result">If the functionresult is true the variable contains the result of the addition, false in every other case.</param>
		/// <returns>True if the operation was successful.</returns>
		public static bool TryAddValueByType(this object left, object right, out object result)
		{
			// Null acts as the identity: adding to or from null returns the other operand
			// unchanged.
			if (left == null)
			{
				result = right;
				return true;
			}
			if (right == null)
			{
				result = left;
				return true;
			}

			var leftType = left.GetType();
			object righteValue;
			// The right operand is first converted to the left operand's runtime type, so int 3
			// plus string "4" gives 7. With "x" instead, the result is false and left is returned.
			if (!TryChangeType(leftType, right, out righteValue))
			{
				result = left;
				return false;
			}
			// AddValueByType throws for types outside its list, such as DateTime, and its casts
			// can fail. The catch turns either case into false, with left returned unchanged.
			try
			{
				result = AddValueByType(Type.GetTypeCode(leftType), left, righteValue);
				return true;
			}
			catch
			{
				result = left;
				return false;
			}
		}

		/// <summary>
		/// Adds the value.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>Returns the sum as an object.</returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		public static object AddValueByType(this TypeCode code, object left, object right)
		{
			// Boolean "addition" is logical OR. For byte, sbyte, short, ushort and char, C#
			// promotes the operands to int, so the boxed result is an int: (byte)200 + (byte)100
			// returns int 300.
			switch (code)
			{
				case TypeCode.Boolean:
					return (bool)left | (bool)right;
				case TypeCode.Byte:
					return (byte)left + (byte)right;
				case TypeCode.Char:
					return (char)left + (char)right;
				case TypeCode.Decimal:
					return (decimal)left + (decimal)right;
				case TypeCode.Double:
					return (double)left + (double)right;
				case TypeCode.Int16:
					return (short)left + (short)right;
				case TypeCode.Int32:
					return (int)left + (int)right;
				case TypeCode.Int64:
					return (long)left + (long)right;
				case TypeCode.SByte:
					return (sbyte)left + (sbyte)right;
				case TypeCode.Single:
					return (float)left + (float)right;
				case TypeCode.String:
					return (string)left + (string)right;
				case TypeCode.UInt16:
					return (ushort)left + (ushort)right;
				case TypeCode.UInt32:
					return (uint)left + (uint)right;
				case TypeCode.UInt64:
					return (ulong)left + (ulong)right;
				default:
					throw new InvalidOperationException(String.Format("Arithmetic addition is not available on type {0}", code));
			}
		}

		/// <summary>
		/// Generic wrapper over the Type-based overload. The final unboxing cast (T) needs an exact
		/// type match, and any failure yields false with default(T).
		/// </summary>
		public static bool TryChangeType<T>(object value, out T convertedValue, IFormatProvider formatProvider = null)
		{
			convertedValue = default(T);
			try
			{
				if (TryChangeType(typeof(T), value, out object converted, formatProvider))
				{
					convertedValue = (T)converted;
					return true;
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Tries the change type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="value">The value.</param>
		/// <param name="convertedValue">The converted value.</param>
		/// <param name="formatProvider">The format provider.</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "As simple as possible, as complex as necessary")]
		public static bool TryChangeType(this Type type, object value, out object convertedValue, IFormatProvider formatProvider = null)
		{
			convertedValue = null;
			try
			{
				// Bool from text: "True" or "false" parse directly. Otherwise integer text counts
				// as non-zero true, so "2" gives true and "0" false. Other text such as "yes"
				// returns false without trying Convert. Non-string values skip this block and
				// reach Convert.ChangeType below.
				if (type == typeof(bool))
				{
					// Special handling for bool conversion, because Convert ignores the text values, because both supported types (int, bool) are not extendable
					if (value is string strValue)
					{
						if (bool.TryParse(strValue, out bool boolResult))
						{
							convertedValue = boolResult;
							return true;
						}
						if (int.TryParse(strValue, out int intResult))
						{
							convertedValue = Convert.ChangeType(intResult, typeof(bool));
							return true;
						}
						return false;
					}
				}

				// Going through text keeps the short decimal form: 0.1f becomes 0.1 rather than
				// 0.10000000149011612, which direct widening gives. Parse and ToString both use
				// the current culture, so they agree.
				if (type == typeof(double) &&
					value is float)
				{
					// Special handling for float to double conversion, because the difference of precisions should be ignored
					string strValue = value.ToString();
					convertedValue = double.Parse(strValue);
					return true;
				}

				// A null value returns false with convertedValue null. Convert uses the invariant
				// culture unless a provider is passed, so "1.5" to double expects a dot.
				// FormatException, OverflowException and InvalidCastException all end in the
				// catch.
				if (value != null)
				{
					convertedValue = Convert.ChangeType(value, type, formatProvider ?? CultureInfo.InvariantCulture);
					return true;
				}
			}
			catch
			{
				// if the conversion fails here, the default value will be returned at the end of the method
			}

			return false;
		}

		/// <summary>
		/// Empty and DBNull map to null, which ConvertType treats as "no value". Codes not listed,
		/// such as Char, Decimal and Object, fall to typeof(object).
		/// </summary>
		public static Type ToClrType(this TypeCode remDataType)
		{
			switch (remDataType)
			{
				case TypeCode.Boolean:
					return typeof(bool);
				case TypeCode.String:
					return typeof(string);
				case TypeCode.DateTime:
					return typeof(DateTime);
				case TypeCode.Empty:
					return null; // type passed to receive function has invalid type (not on any of the remoting id lists)
				case TypeCode.SByte:
					return typeof(sbyte);
				case TypeCode.Int16:
					return typeof(short);
				case TypeCode.Int32:
					return typeof(int);
				case TypeCode.Int64:
					return typeof(long);
				case TypeCode.DBNull:
					return null; // one of vSTR, vNULL
				case TypeCode.Single:
					return typeof(float);
				case TypeCode.Double:
					return typeof(double);
				case TypeCode.Byte:
					return typeof(byte);
				case TypeCode.UInt16:
					return typeof(ushort);
				case TypeCode.UInt32:
					return typeof(uint);
				case TypeCode.UInt64:
					return typeof(ulong);
				default:
					return typeof(object);
			}
		}

		public static object GetDefault(this Type type)
		{
			// For a value type, Activator.CreateInstance yields its zero value, e.g. 0 for int or
			// false for bool.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		/// <summary>
		/// Tries the get number of bits.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="numberOfBits">The number of bits.</param>
		/// <returns></returns>
		public static bool TryGetNumberOfBits(this TypeCode type, out int numberOfBits)
		{
			// Width in bits per integer code, with Boolean counted as 1. Single, Double, Char,
			// Decimal, String and others return false with 0.
			switch (type)
			{
				case TypeCode.Boolean:
					numberOfBits = 1;
					break;

				case TypeCode.SByte:
				case TypeCode.Byte:
					numberOfBits = 8;
					break;
				case TypeCode.Int16:
				case TypeCode.UInt16:
					numberOfBits = 16;
					break;
				case TypeCode.Int32:
				case TypeCode.UInt32:
					numberOfBits = 32;
					break;
				case TypeCode.Int64:
				case TypeCode.UInt64:
					numberOfBits = 64;
					break;
				default:
					numberOfBits = 0;
					return false;
			}

			return true;
		}

		/// <summary>
		/// Checks whether the value is of type given by tc
		/// </summary>
		/// <param name="tc"></param>
		/// <param name="isArray"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsOfType(this TypeCode tc, bool isArray, object value)
		{
			// Object accepts any value, null included, so it is checked before the null test.
			if (tc == TypeCode.Object)
			{
				return true;
			}

			// Array-ness must match the flag: an int[] with isArray false is rejected, and so is a
			// plain int with isArray true.
			if (value == null || value is Array != isArray)
			{
				return false;
			}

			var valueTc = Type.GetTypeCode(value.GetType());
			// Arrays are compared by element type, so an int[,] matches Int32 when isArray is
			// true.
			if (value.GetType().HasElementType)
			{
				valueTc = Type.GetTypeCode(value.GetType().GetElementType());
			}

			// Char values are also accepted for Int16 variables.
			if (valueTc == TypeCode.Char && tc == TypeCode.Int16)
			{
				return true;
			}

			return valueTc == tc;
		}

		/// <summary>
		/// Sets or clears the bit at the given position of the given value.
		/// </summary>
		/// <param name="type">The given data type.</param>
		/// <param name="bitPosition">The given bit position.</param>
		/// <param name="bitState">The given bit state.</param>
		/// <param name="value">The given value</param>
		/// <param name="resultValue">The changed value or the value in the case of an error.</param>
		/// <returns>True if the given value could be change otherwise false.</returns>
		public static bool TrySetBit(this TypeCode type, int bitPosition, bool bitState, object value, out object resultValue)
		{
			try
			{
				// resultValue starts as the input, so every false path (bad position or
				// unsupported type) hands back the value unchanged.
				resultValue = value;
				switch (type)
				{
					// Boolean has only bit 0, and the requested bit state becomes the whole value.
					case TypeCode.Boolean:
						{
							if (bitPosition != 0)
							{
								return false;
							}
							resultValue = bitState;
							return true;
						}
					case TypeCode.SByte:
						{
							if (bitPosition < 0 || bitPosition > 7)
							{
								return false;
							}
							// Convert.ToSByte throws for out-of-range input such as 200, and the
							// catch below turns that into false. The bits are edited through byte
							// so the sign bit acts like any other: -1 with bit 7 cleared becomes
							// 127.
							sbyte byteValue = Convert.ToSByte(value);
							if (bitState)
							{
								byteValue = (sbyte)((byte)byteValue | (byte)(1 << bitPosition));
							}
							else
							{
								byteValue = (sbyte)((byte)byteValue & ~(byte)((1 << bitPosition)));
							}

							resultValue = byteValue;
							return true;
						}
					case TypeCode.Byte:
						{
							if (bitPosition < 0 || bitPosition > 7)
							{
								return false;
							}
							byte byteValue = Convert.ToByte(value);
							if (bitState)
							{
								byteValue |= (byte)(1 << bitPosition);
							}
							else
							{
								byteValue &= (byte)~(1 << bitPosition);
							}

							resultValue = byteValue;
							return true;
						}
					case TypeCode.Int16:
						{
							if (bitPosition < 0 || bitPosition > 15)
							{
								return false;
							}
							// Same approach through ushort, so setting bit 15 on 0 gives -32768.
							short shortValue = Convert.ToInt16(value);
							if (bitState)
							{
								shortValue = (short)((ushort)shortValue | (ushort)(1 << bitPosition));
							}
							else
							{
								shortValue &= ((short)((ushort)shortValue & ~(ushort)(1 << bitPosition)));
							}

							resultValue = shortValue;
							return true;
						}
					case TypeCode.UInt16:
						{
							if (bitPosition < 0 || bitPosition > 15)
							{
								return false;
							}
							ushort ushortValue = Convert.ToUInt16(value);
							if (bitState)
							{
								ushortValue |= (ushort)(1 << bitPosition);
							}
							else
							{
								ushortValue &= (ushort)~(1 << bitPosition);
							}

							resultValue = ushortValue;
							return true;
						}
					case TypeCode.Int64:
						{
							if (bitPosition < 0 || bitPosition > 63)
							{
								return false;
							}
							// 1L is shifted so positions 32..63 are reachable. An int 1 would have
							// its shift count masked to five bits.
							long longValue = Convert.ToInt64(value);
							if (bitState)
							{
								longValue = longValue | (1L << bitPosition);
							}
							else
							{
								longValue = longValue & ~((1L << bitPosition));
							}

							resultValue = longValue;
							return true;
						}
					case TypeCode.Int32:
						{
							if (bitPosition < 0 || bitPosition > 31)
							{
								return false;
							}
							// Example: 5 with bit 1 set gives 7, and 5 with bit 0 cleared gives 4.
							int intValue = Convert.ToInt32(value);
							if (bitState)
							{
								intValue |= (1 << bitPosition);
							}
							else
							{
								intValue &= ~(1 << bitPosition);
							}

							resultValue = intValue;
							return true;
						}
					case TypeCode.UInt64:
						{
							if (bitPosition < 0 || bitPosition > 63)
							{
								return false;
							}
							ulong ulongValue = Convert.ToUInt64(value);
							if (bitState)
							{
								ulongValue |= (1UL << bitPosition);
							}
							else
							{
								ulongValue &= ~(1UL << bitPosition);
							}

							resultValue = ulongValue;
							return true;
						}
					case TypeCode.UInt32:
						{
							if (bitPosition < 0 || bitPosition > 31)
							{
								return false;
							}
							uint uintValue = Convert.ToUInt32(value);
							if (bitState)
							{
								uintValue |= (uint)(1 << bitPosition);
							}
							else
							{
								uintValue &= ~(uint)(1 << bitPosition);
							}

							resultValue = uintValue;
							return true;
						}
				}
				// Single, Double, String, DateTime and other codes reach here: false, with the
				// value unchanged.
				return false;
			}
			catch (Exception)
			{
				// Conversion failures (overflow, format or invalid cast) end here with the input
				// returned.
				resultValue = value;
				return false;
			}
		}

		/// <summary>
		/// Gets the state of the bit with the given number of the given value.
		/// </summary>
		/// <param name="type">The given data type.</param>
		/// <param name="value">The given value.</param>
		/// <param name="bitNumber">The given bit number.</param>
		/// <param name="resultValue">The state of the bit.</param>
		/// <returns>True if the bit could be read otherwise false.</returns>
		public static bool TryGetBit(this TypeCode type, object value, int bitNumber, out bool resultValue)
		{
			// bitNumber is not range-checked here. Signed values widen to long with sign
			// extension, so a short -1 reports bit 40 as set. Unsigned values widen to ulong with
			// zero extension.
			switch (type)
			{
				case TypeCode.Boolean:
					{
						// Boolean ignores bitNumber and returns the value itself as the bit.
						resultValue = Convert.ToBoolean(value);
						return true;
					}
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
					{
						long longValue = Convert.ToInt64(value);
						resultValue = GetBit(longValue, bitNumber);
						return true;
					}
				case TypeCode.Byte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					{
						ulong ulongValue = Convert.ToUInt64(value);
						resultValue = GetBit(ulongValue, bitNumber);
						return true;
					}


			}
			resultValue = false;
			return false;
		}

		/// <summary>
		/// C# masks an int shift count to its low five bits, so bitNumber 33 tests bit 1. The long
		/// versions mask to six bits.
		/// </summary>
		public static bool GetBit(this int sourceValue, int bitNumber)
		{
			return (sourceValue & (1 << bitNumber)) != 0;
		}
		public static bool GetBit(this long sourceValue, int bitNumber)
		{
			return (sourceValue & (1L << bitNumber)) != 0;
		}
		public static bool GetBit(this ulong sourceValue, int bitNumber)
		{
			// Casting to long keeps the bit pattern, so bit 63 of ulong.MaxValue reads true.
			return (((long)sourceValue) & (1L <<   bitNumber)) != 0;
		}
		/// <summary>
		/// Defaults used by the runtime: string becomes "" rather than null, DateTime becomes
		/// MinValue, and every other type gets default(T).
		/// </summary>
		public static T GetDefaultObject<T>()
		{
			if (typeof(T) == typeof(DateTime))
			{
				return (T)(object)DateTime.MinValue;
			}
			else if (typeof(T) == typeof(string))
			{
				return (T)(object)string.Empty;
			}
			else
			{
				return default(T);
			}
		}

		public static MultidimensionalArray<T> GetDefaultObject<T>(int[] lengths, int[] lowerBounds)
		{
			// Every element is set to GetDefaultObject<T>(), so string arrays start filled with ""
			// rather than null.
			return GetInitializedObject(lengths, lowerBounds, GetDefaultObject<T>());
		}

		public static MultidimensionalArray<T> GetInitializedObject<T>(int[] lengths, int[] lowerBounds, T value)
		{
			var obj = new MultidimensionalArray<T>(lengths, lowerBounds);
			obj.Initialize(value);
			return obj;
		}

		public static IMultidimensionalArray GetDefaultArrayObject(this TypeCode variableDataType, int[] lengths, int[] lowerBounds)
		{
			// Null lengths give null. Codes not in the switch, such as Int64, UInt64, Char,
			// Decimal, Object and Empty, also give null.
			if (lengths != null)
			{
				switch (variableDataType)
				{
					case TypeCode.Boolean:
						return GetDefaultObject<bool>(lengths, lowerBounds);
					case TypeCode.SByte:
						return GetDefaultObject<sbyte>(lengths, lowerBounds);
					case TypeCode.Byte:
						return GetDefaultObject<Byte>(lengths, lowerBounds);
					case TypeCode.String:
						return GetDefaultObject<string>(lengths, lowerBounds);
					case TypeCode.Int16:
						return GetDefaultObject<Int16>(lengths, lowerBounds);
					case TypeCode.Single:
						return GetDefaultObject<Single>(lengths, lowerBounds);
					case TypeCode.UInt16:
						return GetDefaultObject<UInt16>(lengths, lowerBounds);
					case TypeCode.UInt32:
						return GetDefaultObject<UInt32>(lengths, lowerBounds);
					case TypeCode.Int32:
						return GetDefaultObject<Int32>(lengths, lowerBounds);
					case TypeCode.Double:
						return GetDefaultObject<double>(lengths, lowerBounds);
					case TypeCode.DateTime:
						return GetDefaultObject<DateTime>(lengths, lowerBounds);
				}
			}

			return null;
		}
		public static IMultidimensionalArray GetInitializedArrayObject(this TypeCode variableDataType, object value, int[] lengths, int[] lowerBounds)
		{
			if (lengths != null)
			{
				// These unboxing casts need the exact boxed type. Int32 with a boxed long 5 throws
				// InvalidCastException. Null for a value-type code throws NullReferenceException,
				// while String accepts null.
				switch (variableDataType)
				{
					case TypeCode.Boolean:
						return GetInitializedObject(lengths, lowerBounds, (bool)value);
					case TypeCode.SByte:
						return GetInitializedObject(lengths, lowerBounds, (sbyte)value);
					case TypeCode.Byte:
						return GetInitializedObject(lengths, lowerBounds, (Byte)value);
					case TypeCode.String:
						return GetInitializedObject(lengths, lowerBounds, (string)value);
					case TypeCode.Int16:
						return GetInitializedObject(lengths, lowerBounds, (Int16)value);
					case TypeCode.Single:
						return GetInitializedObject(lengths, lowerBounds, (Single)value);
					case TypeCode.UInt16:
						return GetInitializedObject(lengths, lowerBounds, (UInt16)value);
					case TypeCode.UInt32:
						return GetInitializedObject(lengths, lowerBounds, (UInt32)value);
					case TypeCode.Int32:
						return GetInitializedObject(lengths, lowerBounds, (Int32)value);
					case TypeCode.Double:
						return GetInitializedObject(lengths, lowerBounds, (double)value);
					case TypeCode.DateTime:
						return GetInitializedObject(lengths, lowerBounds, (DateTime)value);
				}
			}

			return null;
		}

		public static object GetDefaultObject(this TypeCode variableDataType)
		{
			// Scalar counterpart of GetDefaultArrayObject with the same type list, so Int64,
			// UInt64 and other unlisted codes give null. ChangeToDataType relies on this for null
			// and empty input.
			switch (variableDataType)
			{
				case TypeCode.Empty:
					return null; // type passed to receive function has invalid tpye (not on any of the remoting id lists)
				case TypeCode.Boolean:
					return GetDefaultObject<bool>();
				case TypeCode.SByte:
					return GetDefaultObject<sbyte>();
				case TypeCode.Byte:
					return GetDefaultObject<Byte>();
				case TypeCode.String:
					return GetDefaultObject<string>();
				case TypeCode.Int16:
					return GetDefaultObject<Int16>();
				case TypeCode.Single:
					return GetDefaultObject<Single>();
				case TypeCode.UInt16:
					return GetDefaultObject<UInt16>();
				case TypeCode.UInt32:
					return GetDefaultObject<UInt32>();
				case TypeCode.Int32:
					return GetDefaultObject<Int32>();
				case TypeCode.Double:
					return GetDefaultObject<double>();
				case TypeCode.DateTime:
					return GetDefaultObject<DateTime>();
			}

			return null;
		}

		/// <summary>
		/// Converts the value to a signed byte using its lowest eight bits.
		/// </summary>
		private static sbyte ConvertToSByte(object valueToConvert)
		{
			// The value is converted to Int32 (rounding doubles, parsing text invariantly), cut to
			// its low 8 bits and read as two's complement. 200 becomes ~200 & 0xFF = 55, then -55,
			// then -56, the same as 200 - 256. 300 becomes 44, and -1 becomes 255, then 0, then
			// -1.
			int converted = (int)Convert.ChangeType(valueToConvert, TypeCode.Int32, CultureInfo.InvariantCulture);
			converted &= 0xFF;
			if (converted > 127)
			{
				converted = ~converted;
				converted &= 0xFF;
				converted *= -1;
				converted--;
			}

			return Convert.ToSByte(converted);
		}

		/// <summary>
		/// Versuche Variant in natives Datenformat umzuwandeln
		/// </summary>
		public static bool TryParseValue(this TypeCode variableDataType, string stringValue, out object value)
		{
			// Parses text per type. Boolean also accepts integers, with non-zero as true.
			// DateTime, Double and Single use the invariant culture, while the other numeric
			// parses use the current culture with default styles. String always succeeds, even for
			// null. Unlisted codes such as Char or Object return false.
			switch (variableDataType)
			{
				case TypeCode.Boolean:
					if (Boolean.TryParse(stringValue, out bool boolVal))
					{
						value = boolVal;
						return true;
					}
					if (Int32.TryParse(stringValue, out int intVal))
					{
						value = (intVal != 0);
						return true;
					}
					break;
				case TypeCode.Byte:
					if (Byte.TryParse(stringValue, out byte byteVal))
					{
						value = byteVal;
						return true;
					}
					break;
				case TypeCode.DateTime:
					if (DateTime.TryParse(stringValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtVal))
					{
						value = dtVal;
						return true;
					}
					break;
				case TypeCode.Decimal:
					if (Decimal.TryParse(stringValue, out decimal dcVal))
					{
						value = dcVal;
						return true;
					}
					break;
				case TypeCode.Double:
					if (Double.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double dblVal))
					{
						value = dblVal;
						return true;
					}
					break;
				case TypeCode.Int16:
					if (Int16.TryParse(stringValue, out short shVal))
					{
						value = shVal;
						return true;
					}
					break;
				case TypeCode.Int32:
					if (Int32.TryParse(stringValue, out intVal))
					{
						value = intVal;
						return true;
					}
					break;
				case TypeCode.Int64:
					if (Int64.TryParse(stringValue, out long longVal))
					{
						value = longVal;
						return true;
					}
					break;
				case TypeCode.SByte:
					if (SByte.TryParse(stringValue, out sbyte sbVal))
					{
						value = sbVal;
						return true;
					}
					break;
				case TypeCode.Single:
					if (Single.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out float fVal))
					{
						value = fVal;
						return true;
					}
					else
					{
						value = null;
					}
					break;
				case TypeCode.String:
					value = stringValue;
					return true;
				case TypeCode.UInt16:
					if (UInt16.TryParse(stringValue, out ushort uShVal))
					{
						value = uShVal;
						return true;
					}
					break;
				case TypeCode.UInt32:
					if (UInt32.TryParse(stringValue, out uint uVal))
					{
						value = uVal;
						return true;
					}
					break;
				case TypeCode.UInt64:
					if (UInt64.TryParse(stringValue, out ulong uLongVal))
					{
						value = uLongVal;
						return true;
					}
					break;
			}

			value = null;
			return false;
		}

		public static bool TryChangeType(this TypeCode variableDataType, object valueToConvert, out object resultValue, IFormatProvider formatProvider = null)
		{
			// Any exception from ChangeToDataType becomes false with a null result.
			try
			{
				resultValue = variableDataType.ChangeToDataType(valueToConvert, formatProvider);
				return true;
			}
			catch
			{
				resultValue = null;
				return false;
			}
		}

		public static object ChangeToDataType(this TypeCode variableDataType, object valueToConvert, IFormatProvider formatProvider = null)
		{
			// Null gives GetDefaultObject's default. "" does too for every code except String,
			// which passes "" through. So Int32 with "" gives 0, DateTime gives MinValue, and
			// Int64 gives null.
			if (valueToConvert == null || (variableDataType != TypeCode.String && valueToConvert as string is string stringValue && stringValue == string.Empty))
			{
				return variableDataType.GetDefaultObject();
			}

			switch (variableDataType)
			{
				case TypeCode.Empty:
					return null; // type passed to change type function has invalid type (not on any of the remoting id lists)
				case TypeCode.String:
					return Convert.ToString(valueToConvert, formatProvider ?? CultureInfo.InvariantCulture);
				case TypeCode.Boolean:
					// Integer conversion is tried first, so "2", 2.0 or 1 become true, and 0.4
					// rounds to 0, giving false. Text such as "True" cannot become Int32, so it
					// throws and is parsed as Boolean in the catch.
					try
					{
						return (int)Convert.ChangeType(valueToConvert, TypeCode.Int32, formatProvider ?? CultureInfo.InvariantCulture) != 0;
					}
					catch
					{
						return Convert.ChangeType(valueToConvert, TypeCode.Boolean, formatProvider ?? CultureInfo.InvariantCulture);
					}
				case TypeCode.SByte:
					// SByte wraps to its low 8 bits instead of throwing, so 200 becomes -56.
					return ConvertToSByte(valueToConvert);
				case TypeCode.Int16:
					// These four codes convert to Int64 first and then keep the leading bytes of
					// BitConverter's machine-order output. On little-endian hardware those are the
					// low-order bytes, so 70000 gives Int16 4464 and -1 gives UInt16 65535. Values
					// beyond the Int64 range throw OverflowException.
					return BitConverter.ToInt16(BitConverter.GetBytes((Int64)Convert.ChangeType(valueToConvert, TypeCode.Int64, formatProvider ?? CultureInfo.InvariantCulture)), 0x00);
				case TypeCode.UInt16:
					return BitConverter.ToUInt16(BitConverter.GetBytes((Int64)Convert.ChangeType(valueToConvert, TypeCode.Int64, formatProvider ?? CultureInfo.InvariantCulture)), 0x00);
				case TypeCode.Int32:
					return BitConverter.ToInt32(BitConverter.GetBytes((Int64)Convert.ChangeType(valueToConvert, TypeCode.Int64, formatProvider ?? CultureInfo.InvariantCulture)), 0x00);
				case TypeCode.UInt32:
					return BitConverter.ToUInt32(BitConverter.GetBytes((Int64)Convert.ChangeType(valueToConvert, TypeCode.Int64, formatProvider ?? CultureInfo.InvariantCulture)), 0x00);
				case TypeCode.DateTime:
					// A double is read as an OLE Automation date: whole days from that epoch, with
					// the fractional part as the time of day.
					if (valueToConvert is double)
					{
						var valueAsDouble = (double)valueToConvert;
						return DateTime.FromOADate(valueAsDouble);
					}
					return Convert.ToDateTime(valueToConvert, formatProvider ?? CultureInfo.InvariantCulture);
				// Object values pass through unconverted.
				case TypeCode.Object:
					return valueToConvert;
				case TypeCode.Double:
					// Same float-to-double text conversion as in the Type-based TryChangeType.
					// Other inputs for Double continue to Convert below.
					if (valueToConvert is float)
					{
						string strValue = valueToConvert.ToString();
						return double.Parse(strValue);
					}
					break;
			}

			// Remaining codes (Byte, Int64, UInt64, Single, Decimal, Char, and Double from
			// non-float input) use Convert.ChangeType. Unlike the wrapping cases above, it throws
			// OverflowException for values out of range, such as 300 to Byte.
			return Convert.ChangeType(valueToConvert, variableDataType, formatProvider ?? CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Tries to get the min max values of the data type
		/// </summary>
		/// <param name="variableDataType"></param>
		/// <param name="minValue"></param>
		/// <param name="maxValue"></param>
		/// <returns>true if the value was converted to the requested type, otherwise false</returns>
		public static bool TryGetMinMaxValues<T>(this TypeCode variableDataType, out T minValue, out T maxValue)
		{
			minValue = default(T);
			maxValue = default(T);
			// The boxed limits are fetched and then each is converted to T. This fails when T
			// cannot hold them: Int64 limits with T = int overflow, so the result is false and
			// maxValue stays default(T).
			if (variableDataType.TryGetMinMaxValues(out object min, out object max))
			{
				if (TryChangeType(min, out minValue) && TryChangeType(max, out maxValue))
				{
					return true;
				}
			}

			return false;
		}

		public static bool TryGetMinMaxValues(this TypeCode variableDataType, out object minValue, out object maxValue)
		{
			minValue = maxValue = null;

			// String and Object have no range. Decimal, Char and DBNull reach the default branch
			// and return false.
			switch (variableDataType)
			{
				case TypeCode.Empty: return false;
				case TypeCode.Int16:
					minValue = Int16.MinValue;
					maxValue = Int16.MaxValue;
					break;
				case TypeCode.Int32:
					minValue = Int32.MinValue;
					maxValue = Int32.MaxValue;
					break;
				case TypeCode.Single:
					minValue = Single.MinValue;
					maxValue = Single.MaxValue;
					break;
				case TypeCode.Double:
					minValue = Double.MinValue;
					maxValue = Double.MaxValue;
					break;
				case TypeCode.DateTime:
					minValue = DateTime.MinValue;
					maxValue = DateTime.MaxValue;
					break;
				case TypeCode.String:
				case TypeCode.Object:
					return false;//no type conversion possible
				case TypeCode.SByte:
					minValue = SByte.MinValue;
					maxValue = SByte.MaxValue;
					break;
				case TypeCode.Byte:
					minValue = Byte.MinValue;
					maxValue = Byte.MaxValue;
					break;
				case TypeCode.UInt16:
					minValue = UInt16.MinValue;
					maxValue = UInt16.MaxValue;
					break;
				case TypeCode.UInt32:
					minValue = UInt32.MinValue;
					maxValue = UInt32.MaxValue;
					break;
				case TypeCode.Boolean:
					minValue = false;
					maxValue = true;
					break;
				case TypeCode.Int64:
					minValue = Int64.MinValue;
					maxValue = Int64.MaxValue;
					break;
				case TypeCode.UInt64:
					minValue = UInt64.MinValue;
					maxValue = UInt64.MaxValue;
					break;
				default:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true if the argument is an integral numerical type
		/// </summary>		
		/// <returns></returns>
		public static bool IsNumeric(this TypeCode variableDataType)
		{
			// Relies on TypeCode's numeric order: SByte through UInt64 are exactly the eight
			// integer codes, so Single, Double and Decimal are excluded.
			return variableDataType >= TypeCode.SByte && variableDataType <= TypeCode.UInt64;
		}

		/// <summary>
		/// Returns true if the dataType can be treated as number value
		/// </summary>		
		/// <returns></returns>
		public static bool IsNumber(this TypeCode variableDataType)
		{
			// Boolean plus the range up to Double, which adds Single and Double. Char and Decimal
			// lie outside it.
			return variableDataType == TypeCode.Boolean || (variableDataType >= TypeCode.SByte && variableDataType <= TypeCode.Double);
		}

		/// <summary>
		/// Returns true if the argument is a unit-convertible type
		/// </summary>
		/// <returns></returns>
		public static bool IsUnitConvertible(this TypeCode variableDataType)
		{
			// Unlike IsNumber, Boolean is excluded here.
			switch (variableDataType)
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
					return true;
				case TypeCode.Empty:
				case TypeCode.String:
				default:
					return false;
			}
		}

		/// <summary>
		/// changedElements holds per-element flags that persist across calls. A flag once set stays
		/// set and is not compared again. The method returns true if any element is flagged, old or
		/// new, and the flags must accept arr1's indices. Non-arrays or a shape mismatch return
		/// false with the flags untouched, and exceptions also return false.
		/// </summary>
		public static bool CompareArrays(this MultidimensionalArray<bool> changedElements, object obj1, object obj2)
		{
			try
			{
				// both objects must be arrays
				if (!((obj1 is Array) && (obj2 is Array)))
				{
					return false;
				}

				var arr1 = (Array)obj1;
				var arr2 = (Array)obj2;

				if (!arr1.SizeEquals(arr2))
				{
					return false;
				}

				bool comparison = false;
				arr1.ForLoop(idxs =>
				{
					bool alreadyChanged = changedElements.GetValue(idxs);
					if (!alreadyChanged)
					{
						alreadyChanged = !ValuesAreEqual(arr1.GetValue(idxs), arr2.GetValue(idxs));
						changedElements.SetValue(alreadyChanged, idxs);
					}
					comparison |= alreadyChanged;
				});

				return comparison;
			}
			catch
			{
				// error occurred
			}

			return false;
		}

		public static bool ValuesAreEqual(object obj1, object obj2)
		{
			// handle nulls
			if (obj1 == null)
			{
				return obj2 == null;
			}

			if (obj2 == null)
			{
				return false;
			}

			// both not null
			try
			{
				var tc1 = Type.GetTypeCode(obj1.GetType());
				var tc2 = Type.GetTypeCode(obj2.GetType());

				// obj1's type decides the comparison, and obj2 is converted to it. int 5 equals
				// "5", and also equals double 5.4, because Convert.ToInt32 rounds it to 5.
				// Conversion errors give false, and types not listed, such as Decimal or Object,
				// fall through to false.
				switch (tc1)
				{
					case TypeCode.Boolean:
						return ((bool)obj1) == Convert.ToBoolean(obj2);
					case TypeCode.Byte:
						return ((byte)obj1) == Convert.ToByte(obj2);
					case TypeCode.Char:
						return ((char)obj1) == Convert.ToChar(obj2);
					case TypeCode.DateTime:
						return ((DateTime)obj1) == Convert.ToDateTime(obj2);
					case TypeCode.Double:
						return ((double)obj1) == Convert.ToDouble(obj2);
					case TypeCode.Empty:
						return tc2 == TypeCode.Empty;
					case TypeCode.Int16:
						return ((Int16)obj1) == Convert.ToInt16(obj2);
					case TypeCode.Int32:
						return ((Int32)obj1) == Convert.ToInt32(obj2);
					case TypeCode.Int64:
						return (Convert.ToInt64(obj1)) == Convert.ToInt64(obj2);
					case TypeCode.SByte:
						return ((SByte)obj1) == Convert.ToSByte(obj2);
					case TypeCode.Single:
						return ((float)obj1) == Convert.ToSingle(obj2);
					case TypeCode.String:
						return ((string)obj1) == Convert.ToString(obj2);
					case TypeCode.UInt16:
						return ((UInt16)obj1) == Convert.ToUInt16(obj2);
					case TypeCode.UInt32:
						return ((UInt32)obj1) == Convert.ToUInt32(obj2);
					case TypeCode.UInt64:
						return ((UInt64)obj1) == Convert.ToUInt64(obj2);
				}
			}
			catch (Exception)
			{
				// error occurred
			}

			return false;
		}

		/// <summary>
		/// Converts the value to convert to the same type as the original array. The result is a copy of the original array in which the elements that differ are replaced.
		/// </summary>
		/// <param name="elementType">The element of the arrays.</param>
		/// <param name="objOrgArray">The original, not filtered source array.</param>
		/// <param name="valueToConvert">The value to convert to the original value.</param>
		/// <param name="changedElements">The state of the array elements. This array is dimensioned with the same length and lower bounds as the return value.</param>
		/// <param name="formatProvider">The format provider to format the string to double, single or datetime.</param>
		/// <returns>Returns the converted array.</returns>
		public static Array ConvertToOrgTypeArray(this TypeCode elementType, Array objOrgArray, Array valueToConvert, out MultidimensionalArray<bool> changedElements, IFormatProvider formatProvider = null)
		{
			changedElements = null;
			// A null new array gives a copy of the original, or null if both are null, with
			// changedElements null. A null original gives a copy of the new array with no
			// conversion.
			if (valueToConvert == null)
			{
				return (Array)objOrgArray?.Clone();
			}
			if (objOrgArray == null)
			{
				return (Array)valueToConvert.Clone();
			}
			// Array.Clone is shallow. changedElements takes the original's shape and starts all
			// false.
			var result = (Array)objOrgArray.Clone();

			var lengths = new int[objOrgArray.Rank];
			var lowers = new int[objOrgArray.Rank];
			for (int i = 0; i < objOrgArray.Rank; i++)
			{
				lengths[i] = objOrgArray.GetLength(i);
				lowers[i] = objOrgArray.GetLowerBound(i);
			}
			changedElements = new MultidimensionalArray<bool>(lengths, lowers);

			// Only the overlapping index range of the first dimmax dimensions is visited. If any
			// dimension has no overlap, the unchanged copy is returned.
			int dimmax = Math.Min(objOrgArray.Rank, valueToConvert.Rank);
			int[] idxs = new int[dimmax];
			int[] starts = new int[dimmax];
			int[] ends = new int[dimmax];
			for (int dim = 0; dim < dimmax; dim++)
			{
				starts[dim] = Math.Max(objOrgArray.GetLowerBound(dim), valueToConvert.GetLowerBound(dim));
				ends[dim] = Math.Min(objOrgArray.GetUpperBound(dim), valueToConvert.GetUpperBound(dim));
				if (ends[dim] < starts[dim])
				{
					return result;
				}
				idxs[dim] = starts[dim];
			}
			// Odometer walk with the last index fastest. Bounds [0..1] x [0..2] visit (0,0),
			// (0,1), (0,2), (1,0) and so on; after (1,2) the carry runs past dimension 0 and the
			// loop stops.
			while (dimmax > 0)
			{
				object orgObj = objOrgArray.GetValue(idxs);
				object newObj = valueToConvert.GetValue(idxs);
				// Conversion runs for every visited element, so a conversion exception reaches the
				// caller even for unchanged elements.
				object convObj = ChangeToDataType(elementType, newObj, formatProvider);
				// Object.Equals compares the original with the raw new element before conversion,
				// so both must match in boxed type as well as value to count as unchanged.
				if (!Equals(orgObj, newObj))
				{
					result.SetValue(convObj, idxs);
					changedElements.SetValue(true, idxs);
				}

				int d = dimmax - 1;
				while (d >= 0 && ++idxs[d] > ends[d])
				{
					idxs[d] = starts[d];
					d--;
				}
				if (d < 0)
				{
					break;
				}
			}

			return result;
		}

		public static object ConvertToOrgTypeStruct(this object valueToConvert, object objOrgStruct, out bool isChanged, IFormatProvider formatProvider = null)
		{
			isChanged = false;

			// If either side is not an array, the original is returned and isChanged stays false.
			if (!(objOrgStruct is Array orgArray && valueToConvert is Array arrModified))
			{
				return objOrgStruct;
			}

			// Changes are written into the array DeepArrayClone returns, and that array is the
			// result.
			Array orgStruct = orgArray.DeepArrayClone();
			isChanged = orgStruct.ConvertToOrgTypeStruct(arrModified, formatProvider);

			return orgStruct;
		}

		private static bool ConvertToOrgTypeStruct(this Array originalStructure, Array modifiedStructure, IFormatProvider formatProvider)
		{
			bool isChanged = false;
			// GetValue(int) requires single-dimension arrays. Trailing elements beyond the shorter
			// length are ignored.
			int length = Math.Min(originalStructure.Length, modifiedStructure.Length);
			for (int i = 0; i < length; i++)
			{
				var orgElement = originalStructure.GetValue(i);
				var newElement = modifiedStructure.GetValue(i);

				// Nested arrays recurse. If the new element is not an array, the original nested
				// element is kept as is.
				if (orgElement is Array arrOrigStruct)
				{
					if (newElement is Array arrNewStruct)
					{
						isChanged |= arrOrigStruct.ConvertToOrgTypeStruct(arrNewStruct, formatProvider);
					}

					continue;
				}

				// The type code comes from the original element, or from the new one if the
				// original is null. Both null gives Empty and then null, which counts as equal.
				// The comparison uses the converted value, so int 5 against "5" stays unchanged,
				// while "6" writes 6 and marks a change.
				var convObj = ChangeToDataType(Type.GetTypeCode((orgElement ?? newElement)?.GetType()), newElement, formatProvider);
				if (!Equals(orgElement, convObj))
				{
					originalStructure.SetValue(convObj, i);
					isChanged = true;
				}
			}

			return isChanged;
		}
	}
}
