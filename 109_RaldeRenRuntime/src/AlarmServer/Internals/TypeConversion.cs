/*
 * Extension helpers that turn boxed values into 64-bit integers and test single bits. CastToUlong
 * keeps the bit pattern of signed inputs instead of checking their range.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	internal static class TypeConversion
	{
		#region public Methods

		internal static long CastToLong(this object objValue)
		{
			Guard.ThrowIfArgumentNull(nameof(objValue), objValue);
			// Strings are parsed with the invariant culture. Values outside the long range throw
			// OverflowException.
			return Convert.ToInt64(objValue, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// This method casts the given argument (if argument is of type String it will use the parse method or other way the ToUInt64() method of the corresponding Convert method.
		/// ) to an unsigned long.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		internal static ulong CastToUlong(this object objValue)
		{
			Guard.ThrowIfArgumentNull(nameof(objValue), objValue);
			var typeCode = Type.GetTypeCode(objValue.GetType());
			if(typeCode == TypeCode.String)
			{
				// A string is tried as Int32 first. uint.Parse then throws for any text that does
				// not fit an unsigned 32-bit number.
				if(CFInteroperability.ParseHelper.Int32TryParse((string)objValue, out int result))
				{
					typeCode = TypeCode.Int32;
					objValue = result;
				}
				else
				{
					objValue = uint.Parse((string)objValue);
					typeCode = TypeCode.UInt32;
				}
			}

			// Signed types copy only their own bytes, and the upper bytes stay zero. On a
			// little-endian machine, int -1 becomes 0xFFFFFFFF (4294967295), not all 64 bits set.
			var bytes = new byte[8];
			switch(typeCode)
			{
				case TypeCode.Boolean:
				{
					return ((bool)objValue) ? (uint)1 : (uint)0;
				}

				case TypeCode.Char:
				{
					return Convert.ToUInt64((char)objValue);
				}

				case TypeCode.SByte:
				{
					// The sbyte is widened to short first, so -1 becomes 0xFFFF, which is 65535.
					BitConverter.GetBytes((short)(sbyte)objValue).CopyTo(bytes, 0);
					break;
				}

				case TypeCode.Byte:
				{
					return (byte)objValue;
				}

				case TypeCode.Int16:
				{
					BitConverter.GetBytes((short)objValue).CopyTo(bytes, 0);
					break;
				}

				case TypeCode.UInt16:
				{
					return (ushort)objValue;
				}

				case TypeCode.Int32:
				{
					BitConverter.GetBytes((int)objValue).CopyTo(bytes, 0);
					break;
				}

				case TypeCode.UInt32:
				{
					return (uint)objValue;
				}

				case TypeCode.Int64:
				{
					BitConverter.GetBytes((long)objValue).CopyTo(bytes, 0);
					break;
				}

				case TypeCode.UInt64:
				{
					return (ulong)objValue;
				}

				default:
				{
					// Other type codes, such as Double, Decimal or DateTime, throw
					// InvalidCastException.
					throw new InvalidCastException($"Cannot cast {objValue} to long!");
				}
			}

			return BitConverter.ToUInt64(bytes, 0);
		}

		internal static bool TryCastLong(object objValue, out long val)
		{
			val = 0;
			try
			{
				val = objValue.CastToLong();
				return true;
			}
			catch
			{
				// Any exception, including the null guard in CastToLong, gives false with val left
				// at 0.
				return false;
			}
		}

		internal static bool HasBitSet(this ulong value, int bitNumber)
		{
			// The cast to long makes bit 63 testable. C# masks the shift count to its low 6 bits,
			// so bitNumber 64 tests bit 0.
			return ((long)value & (1L << bitNumber)) != 0;
		}

		internal static bool HasBitSet(this long value, int bitNumber)
		{
			return (value & (1L << bitNumber)) != 0;
		}

		#endregion
	}
}
