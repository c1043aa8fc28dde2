/*
 * Parses a variable address into a base name plus an optional structure member, array indices and
 * a bit or bit-range selector, and reads or writes the addressed part of a value. The part inside
 * the last brace (or the older angle bracket) is peeled from the right: bit range end, bit number,
 * array index, then the rest becomes the structure alias. AccessType flags record which parts are
 * present, and the Set/Clear methods keep flags, bit fields and the cached mask in step. GetValue
 * extracts the addressed element or bits, while GetCacheElementValue merges a new value into the
 * current one.
 */
using System;
using System.Globalization;
using System.Linq;

using RaldeRen.Runtime.MultidimensionalArrays;

namespace RaldeRen.Runtime.Internals
{
	public class VariableAddressInfo
	{
		const long NoBitMask = 0;
		const int UnsetBitNo = -1;

		int[] arrayIndices;
		int bitCount;
		long bitMask;
		int bitNo;
		/// <summary>
		/// Used by CreateFromMemberName so that parsing starts from an unset bit number.
		/// </summary>
		private VariableAddressInfo()
		{
			arrayIndices = null;
			bitCount = 0;
			bitNo = UnsetBitNo;
			AccessType = VariableAccessType.Default;
			bitMask = NoBitMask;
		}

		/// <summary>
		/// Indices are cloned, so the copy does not share its array with the source.
		/// </summary>
		private VariableAddressInfo(VariableAddressInfo tocopy)
		{
			if (tocopy == null)
			{
				arrayIndices = null;
				bitCount = 0;
				bitNo = UnsetBitNo;
				AccessType = VariableAccessType.Default;
				bitMask = NoBitMask;
				return;
			}

			// Reads ArrayIndex, which is null unless the array flag is set, so a non-array
			// address copies no indices.
			arrayIndices = (int[])tocopy.ArrayIndex?.Clone();
			BaseVariableName = tocopy.BaseVariableName;
			StructAlias = tocopy.StructAlias;
			bitCount = tocopy.BitCount;
			bitNo = tocopy.bitNo;
			AccessType = tocopy.AccessType;
			bitMask = tocopy.bitMask;
		}

		/// <summary>
		/// Copies name, alias, indices and access type, with the bit number, count and cached mask
		/// reset.
		/// </summary>
		public VariableAddressInfo CopyAsArrayElement()
		{
			return new VariableAddressInfo(this)
			{
				bitCount = 0,
				bitNo = UnsetBitNo,
				bitMask = NoBitMask,
			};
		}

		/// <summary>
		/// Example: "Var{.Member[2].3..5}" gives base name "Var" and passes ".Member[2].3..5" on
		/// for parsing.
		/// </summary>
		public VariableAddressInfo(string variableAddress)
		{
			if (string.IsNullOrEmpty(variableAddress))
				return;

			var ix = -1;
			if (variableAddress.EndsWith(VariableFullNameConstants.ClosingBrac.ToString()))
			{
				ix = variableAddress.LastIndexOf(VariableFullNameConstants.OpeningBrac);
			}

			if (ix == -1)
			{
				if (variableAddress.EndsWith(VariableFullNameConstants.ClosingBracOld.ToString()))
				{
					ix = variableAddress.LastIndexOf(VariableFullNameConstants.OpeningBracOld);
				}
			}

			// With no bracket, or a bracket at position 0, the whole text is the base name, so
			// "{x}" stays "{x}".
			if (ix <= 0)
			{
				BaseVariableName = variableAddress;
				return;
			}

			BaseVariableName = variableAddress.Substring(0, ix);
			// Length - ix - 2 drops both the opening and the closing bracket.
			CalculateAddressExtensions(variableAddress.Substring(ix + 1, variableAddress.Length - ix - 2));
		}

		private void CalculateAddressExtensions(string strStruct)
		{
			// For ".Member[2].3..5", ".." is found at position 12 and "5" parses as the range end.
			// A ".." at position 0 discards the whole text.
			var ixSecondBitRangeOffset = strStruct.LastIndexOf("..", StringComparison.Ordinal);
			int bitRangeEnd;
			if (ixSecondBitRangeOffset > 0 && int.TryParse(strStruct.Substring(ixSecondBitRangeOffset + 2), out bitRangeEnd))
			{
				strStruct = strStruct.Substring(0, ixSecondBitRangeOffset);
			}
			else
			{
				if (ixSecondBitRangeOffset == 0)
					strStruct = string.Empty;
				bitRangeEnd = UnsetBitNo;
			}

			var ixFirstBit = strStruct.LastIndexOf(".", StringComparison.Ordinal);

			int bitOffset;
			// For ".Member[2].3" the text after the last dot, "3", becomes the bit, leaving
			// ".Member[2]". For ".3" the dot is at 0, so nothing remains.
			if (int.TryParse(strStruct.Substring(ixFirstBit + 1), out bitOffset))
			{
				bitCount = 1;
				if (ixFirstBit > 0)
					strStruct = strStruct.Substring(0, ixFirstBit);
				if (ixFirstBit == 0)
					strStruct = string.Empty;
			}
			else
			{
				bitOffset = UnsetBitNo;
			}

			if (bitOffset >= 0)
			{
				bitNo = bitOffset;

				// The range end must be above the start, so ".3..3" becomes single bit 3. In the
				// example, 3..5 gives bitCount 3.
				if (bitRangeEnd > 0 && bitRangeEnd > bitOffset)
				{
					bitCount = bitRangeEnd - bitOffset + 1;
					AccessType = VariableAccessType.BitSection;
				}
				else
				{
					AccessType = VariableAccessType.SingleBit;
				}
			}

			// The remaining ".Member[2]" yields index text "2" and leaves ".Member"; the flag is
			// set only if indices come back.
			if (strStruct.EndsWith(VariableFullNameConstants.ClosingArrayBracText))
			{
				var arrayStartIndex = strStruct.LastIndexOf(VariableFullNameConstants.OpeningArrayBrac);
				if (arrayStartIndex >= 0)
				{
					var arrayIndexPart = strStruct.Substring(arrayStartIndex + 1, strStruct.Length - arrayStartIndex - 2);
					strStruct = strStruct.Substring(0, arrayStartIndex);
					arrayIndices = ArrayIndexExtensions.IndicesFromString(arrayIndexPart);
					if (arrayIndices != null)
						AccessType |= VariableAccessType.ArrayElement;
				}
			}

			if (string.IsNullOrEmpty(strStruct))
				return;

			// Whatever remains, including its leading dot, becomes the structure alias.
			AccessType |= VariableAccessType.StructureElement;
			StructAlias = strStruct;
		}

		public VariableAccessType AccessType { get; private set; }

		public bool IsArrayElementType => (AccessType & VariableAccessType.ArrayElement) != 0;

		/// <summary>
		/// Stored indices are hidden unless the array flag is set.
		/// </summary>
		public int[] ArrayIndex => ! IsArrayElementType ? null : arrayIndices;

		public string BaseVariableName { get; }

		/// <summary>
		/// Only the base name and the structure alias are kept; array and bit parts are left out.
		/// </summary>
		public string VariableObjectName => BaseVariableName + (IsStructureElementType ? VariableFullNameConstants.OpeningBrac + StructAlias + VariableFullNameConstants.ClosingBrac : string.Empty);

		public int BitCount => bitCount;

		/// <summary>
		/// Without bit access this is -1, with all bits set. Otherwise the mask is computed once
		/// and cached until a setter resets it. Bits 3..5 give 8 + 16 + 32 = 56.
		/// </summary>
		public long BitMask
		{
			get {
				if ((AccessType & (VariableAccessType.SingleBit | VariableAccessType.BitSection)) == 0)
				{
					// Everything is a valid bitmask
					return UnsetBitNo;
				}

				if (bitMask != NoBitMask)
				{
					// if calculated already return it...
					return bitMask;
				}

				for (var i = bitNo; i < bitNo + bitCount; i++)
				{
					bitMask += (long)1 << i;
				}

				return bitMask;
			}
		}

		public int BitNo => bitNo;

		/// <summary>
		/// A non-negative bit switches to single-bit access, clears the section flag and resets the
		/// cached mask; a negative one clears all bit access.
		/// </summary>
		public void SetBitNo(int bitNo)
		{
			if (bitNo >= 0)
			{
				this.bitNo = bitNo;
				AccessType |= VariableAccessType.SingleBit;
				bitCount = 1;
				bitMask = NoBitMask;
				AccessType &= ~VariableAccessType.BitSection;

			}
			else
			{
				ClearBitNo();
			}
		}

		public void ClearBitNo()
		{
			bitNo = UnsetBitNo;
			bitMask = NoBitMask;
			bitCount = 0;
			AccessType &= ~(VariableAccessType.SingleBit | VariableAccessType.BitSection);
		}

		/// <summary>
		/// Offset 4 with count 4 selects bits 4..7, whose mask is 240. A negative offset or a count
		/// of 0 clears all bit access.
		/// </summary>
		public void SetBitRange(int offset, int count)
		{
			if (offset >= 0 && count > 0)
			{
				bitNo = offset;
				AccessType &= ~VariableAccessType.SingleBit;
				bitCount = count;
				bitMask = NoBitMask;
				AccessType |= VariableAccessType.BitSection;
			}
			else
			{
				ClearBitRange();
			}
		}

		public void ClearBitRange()
		{
			bitNo = UnsetBitNo;
			bitMask = NoBitMask;
			bitCount = 0;
			AccessType &= ~(VariableAccessType.SingleBit | VariableAccessType.BitSection);
		}

		public void SetArray(int[] indices)
		{
			if (indices != null)
			{
				// Stores the caller's array itself, so later changes to it show through.
				arrayIndices = indices;
				AccessType |= VariableAccessType.ArrayElement;
			}
			else
			{
				ClearArray();
			}
		}

		public void ClearArray()
		{
			arrayIndices = null;
			AccessType &= ~VariableAccessType.ArrayElement;
		}

		public void SetStructureMember(string member)
		{
			if (!string.IsNullOrEmpty(member))
			{
				// Prepend a '.' if member is not table access like ['member']
				if (member[0] != Internals.VariableFullNameConstants.OpeningArrayBrac && member[0] != '.')
					member = "." + member;
				StructAlias = member;
				AccessType |= VariableAccessType.StructureElement;
			}
			else
			{
				ClearStructureMember();
			}
		}

		public void ClearStructureMember()
		{
			StructAlias = null;
			AccessType &= ~VariableAccessType.StructureElement;
		}

		public bool IsBitSectionType => (AccessType & VariableAccessType.BitSection) != 0;

		/// <summary>
		/// Rebuilds the address text in the order the parser peels it: alias, array index, then bit
		/// part.
		/// </summary>
		public string FormattedName => (AccessType == VariableAccessType.Default) ? BaseVariableName : BaseVariableName + VariableFullNameConstants.OpeningBrac + MemberAccess + VariableFullNameConstants.ClosingBrac;

		public string MemberAccess
		{
			get
			{
				var result = string.Empty;

				if (IsStructureElementType)
					result += StructAlias;

				if (IsArrayElementType)
				{
					result += string.Format(VariableFullNameConstants.ArrayIndexFormat, arrayIndices.IndexesToString());
				}
				
				if (IsSingleBitType)
				{
					result += string.Format(VariableFullNameConstants.SingleBitFormat, bitNo);
				}
				else if (IsBitSectionType)
				{
					// The bit-range end is inclusive: bitNo 3 with count 3 prints ".3..5".
					result += string.Format(VariableFullNameConstants.BitSectionFormat, bitNo, bitNo + bitCount - 1);
				}

				return result;
			}
		}

		public long InverseBitMask => ~BitMask;

		public bool IsSingleBitType => (AccessType & VariableAccessType.SingleBit) != 0;

		public string StructAlias { get; private set; }

		public bool IsStructureElementType => (AccessType & VariableAccessType.StructureElement) != 0;

		/// <summary>
		/// Only bit access accepts values. Booleans and "true"/"false" are valid only for a single
		/// bit, while integer types and numeric strings fit any bit access.
		/// </summary>
		public bool CheckObjectType(object value)
		{
			if (! IsBitSectionType && ! IsSingleBitType)
				return false;

			var valueCode = Type.GetTypeCode(value.GetType());
			switch (valueCode)
			{
				case TypeCode.Boolean:
					return IsSingleBitType;
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return true;
				case TypeCode.String:
					// Handle true false correctly..
					var strValue = ((string)value).ToLower(CultureInfo.InvariantCulture);
					if (strValue == "true" || strValue == "false")
						return IsSingleBitType;

					try
					{
						var intRet = Convert.ToInt64(strValue);
						return true;
					}
					catch
					{
						return false;
					}
				default:
					return false;
			}
		}

		/// <summary>
		/// Conversion failures of these three kinds are reported through the trace hook and give
		/// false; other exceptions propagate.
		/// </summary>
		private bool TryConvertToLong(object value, out long result)
		{
			result = 0;
			try
			{
				result = Convert.ToInt64(value);
				return true;
			}
			catch (InvalidCastException)
			{
				TraceConversionError($"Convert to long of {value} is not supported. Variable:{FormattedName}");
			}
			catch (FormatException)
			{
				TraceConversionError($"{value} is not in a format recognized by type long. Variable:{FormattedName}");
			}
			catch (OverflowException)
			{
				TraceConversionError($"{value} represents a number that is out of the range of type long. Variable:{FormattedName}");
			}

			return false;
		}

		/// <summary>
		/// This is a static hook shared by every instance; nothing is traced while it is unset.
		/// </summary>
		public static Action<string> TraceConversionErrorAction { get; set; }

		public static void TraceConversionError(string text)
		{
			TraceConversionErrorAction?.Invoke(text);
		}

		/// <summary>
		/// The type code comes from the element type when the current value is an array. The result
		/// is converted to that type. For bit access on an array element, the result is the updated
		/// element, not the whole array. Any exception during bit handling returns null.
		/// </summary>
		public object GetCacheElementValue(object currentValue, object value, IFormatProvider formatProvider = null)
		{
			var currentType = currentValue.GetType();
			var typecode = Type.GetTypeCode(currentType.IsArray ? currentType.GetElementType() : currentType);
				
			// If it is not structured return the value
			if (AccessType == VariableAccessType.Default)
			{
				return typecode.ChangeToDataType(value, formatProvider);
			}

			try
			{
				if (IsSingleBitType || IsBitSectionType)
				{
					if (IsArrayElementType)
					{
						if (currentValue is Array array && array.IsValidIndex(ArrayIndex))
						{
							currentValue = array.GetValue(ArrayIndex);
						}
					}

					if (IsSingleBitType)
					{
						// Bit access
						var bval = (bool) TypeCode.Boolean.ChangeToDataType(value, formatProvider);
						if (!typecode.TrySetBit(BitNo, bval, currentValue, out value))
							return null;
					}
					else if (IsBitSectionType)
					{
						// Example: a current value of 255, bits 3..5 and a new value of 2 give 255
						// & ~56 = 199, (2 << 3) & 56 = 16, and a result of 215.
						if (!TryConvertToLong(currentValue, out var curlong))
							return null;
						
						if (!TryConvertToLong(value, out var valuelong))
							return null;
						
						// Clears the target bits and ORs in the shifted value, masked to the range so
						// bits outside it are kept.
						value = (curlong & InverseBitMask) | ((valuelong << BitNo) & BitMask);
					}

					return typecode.ChangeToDataType(value, formatProvider);
				}
			}
			catch
			{
				// no action taken if conversion for bit fails
				return null;
			}

			// fallback return value
			return typecode.ChangeToDataType(value, formatProvider);
		}

		/// <summary>
		/// A single bit gives a bool and a bit section gives the shifted field. For 215 and bits
		/// 3..5, (215 &amp; 56) &gt;&gt; 3 = 2. If conversion fails, the element or the raw value
		/// is returned.
		/// </summary>
		public object GetValue(object value)
		{
			var ret = value;
			if (IsArrayElementType)
			{
				if (value is Array array && array.IsValidIndex(ArrayIndex))
				{
					ret = array.GetValue(ArrayIndex);
				}
			}

			if (IsSingleBitType && TryConvertToLong(ret, out var result))
			{
				return (result & BitMask) != 0;
			}

			if (IsBitSectionType && TryConvertToLong(ret, out result))
			{
				return (result & BitMask) >> BitNo;
			}

			return ret;
		}

		/// <summary>
		/// Create from member usage of base variable
		/// </summary>
		public static VariableAddressInfo CreateFromMemberName(string memberName)
		{
			// Parses member text without braces, so ".3" gives single bit 3.
			var address = new VariableAddressInfo();
			address.CalculateAddressExtensions(memberName);
			return address;
		}
	}
}
