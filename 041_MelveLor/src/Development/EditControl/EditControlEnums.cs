using System;

namespace MelveLor.Development.EditControl
{



	/// <summary>
	/// Specifies the behavior of range checking
	/// </summary>
	public enum LimitCheckMode {
		/// <summary>No range checking</summary>
		None = 0,
		/// <summary>Check immediately during input</summary>
		OnInput = 1,
		/// <summary>Check immediately after input when Enter is pressed</summary>
		OnEnter = 2,
		// The property pages name the modes in their own words: the ones below stand for the
		// three modes above.
		/// <summary>No range checking</summary>
		NoCheck = None, Off = None,
		/// <summary>Check when the input is committed</summary>
		OnLeave = OnEnter,
		/// <summary>Check the limits immediately during input</summary>
		AcceptOnlyIfInLimits = OnInput, AllowZeroNull = OnInput, Both = OnInput, Check = OnInput,
		CheckAlways = OnInput, CheckDigit = OnInput, CheckLimits = OnInput, CheckMaxAndMin = OnInput,
		CheckMin = OnInput, CheckWithMinMax = OnInput, Continue = OnInput, Correct = OnInput,
		Exception = OnInput, HardLimit = OnInput, HardLimits = OnInput, IgnoreIfMinAndMax = OnInput,
		Limit = OnInput, LimitGreaterThan = OnInput, LimitMinMax = OnInput, Limits = OnInput,
		Low = OnInput, MIN = OnInput, MIN_AND_MAX_VALUE = OnInput, MIN_MAX = OnInput, Max = OnInput,
		MaxOnly = OnInput, Maximum = OnInput, MaximumOnly = OnInput, Min = OnInput, MinMax = OnInput,
		MinToMax = OnInput, OnlyValue = OnInput, OutputOutOfRange = OnInput, Range = OnInput,
		ReplaceIllegal = OnInput, ShowMessage = OnInput, Strict = OnInput, Up = OnInput,
		UpperAndLowerLimit = OnInput, User = OnInput, Value = OnInput, WithPositiveNumbe = OnInput,
		Within = OnInput, cMinMax = OnInput, lcm_OnlyKeypress = OnInput
	};

	/// <summary>
	/// Specifies the data types of the edit control
	/// </summary>
	public enum DataTypes {
		/// <summary>Boolean data type</summary>
		Boolean = 0,
		/// <summary>String data type</summary>
		String = 1,
		/// <summary>SByte numeric data type</summary>
		SByte = 2,
		/// <summary>Short numeric data type</summary>
		Int16 = 3,
		/// <summary>Integer numeric data type</summary>
		Int32 = 4,
		/// <summary>Float data type</summary>
		Single = 5,
		/// <summary>Double data type</summary>
		Double = 6,
		/// <summary>Byte</summary>
		Byte = 7,
		/// <summary>UInt16</summary>
		UInt16 = 8,
		/// <summary>UInt32</summary>
		UInt32 = 9,
		// The property pages name the types in their own words: the ones below stand for the
		// types above.
		INT32 = Int32, INTEGER = Int32, Int = Int32, Int32Type = Int32, Integer = Int32,
		Integer32 = Int32, LONG = Int32, Long = Int32, LongInt = Int32, NUMERIC = Int32, Number = Int32,
		Numeric = Int32, cIntegerNegativ = Int32, cNumericEditTypeCounter = Int32,
		cNumericEditTypeInt32 = Int32, dtInt32 = Int32, typInteger = Int32, typeNumNumeric = Int32,
		DWord = UInt32, Dword = UInt32, UDINT = UInt32, UINT32 = UInt32, UInt = UInt32,
		UInteger4 = UInt32, UnsignedInteger = UInt32,
		Unsigned16Bit = UInt16, V7DTUSHORT = UInt16, WORD = UInt16, Word = UInt16,
		tinyUnsigned = Byte,
		Float = Single, R4 = Single, SingleFloat = Single, dt_real = Single,
		PropertyDataAccess = Double,
		Text = String
	};

	/// <summary>
	/// Specifies the edit control editing state
	/// </summary>
	public enum EditStates {
		/// <summary>Start of edit process, Enter or Escape pressed</summary>
		Editing,
		/// <summary>Value changed</summary>
		Changed,
		/// <summary>Enter or Escape pressed but value not changed</summary>
		Unchanged
	};

	/// <summary>
	/// Specified the formats to format the numeric value
	/// </summary>
	public enum Format {
		/// <summary>Output as number</summary>
		Number,
		/// <summary>Output as binary number</summary>
		Binary,
		/// <summary>Output as hexadecimal number</summary>
		Hex,
		/// <summary>Output as decimal number (minimum of E or F format)</summary>
		AutoFloat,
		/// <summary>Output in scientific notation</summary>
		Scientific,
		/// <summary>Output as entered, without a fixed format</summary>
		Free,
		/// <summary>Output as decimal number (the same as Number)</summary>
		Decimal = Number,
		/// <summary>Output as decimal number with the default decimal places (the same as Number)</summary>
		Default_decimal = Number,
		/// <summary>Output as number (the same as Number)</summary>
		Numeric = Number, General = Number,
		/// <summary>Output as decimal number with two decimal places</summary>
		Two_Decimal = Number
	};

	/// <summary>
	/// Delegate method for edit limit event
	/// </summary>
	public delegate void EditControlLimitEventHandler(object sender, EditControlLimitEventArgs e);

	/// <summary>
	/// Delegate method for edit state changed event
	/// </summary>
	public delegate void EditStateChangedEventHandler(object sender, EditStateChangedEventArgs e);

	/// <summary>
	/// Delegate method for invalid input event
	/// </summary>
	public delegate void InvalidInputEventHandler(object sender, InvalidInputEventArgs e);

	/// <summary>
	/// Delegate method for invalid value event
	/// </summary>
	public delegate void InvalidValueEventHandler(object sender, InvalidValueEventArgs e);

	/// <summary>
	/// Delegate method for edit control value changed
	/// </summary>
	public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

	/// <summary>
	/// Delegate method for edit control verify edit value (intercept and modify direct input value)
	/// </summary>
	public delegate void VerifyEditValueEventHandler(object sender, VerifyEditValueEventArgs e);
}
