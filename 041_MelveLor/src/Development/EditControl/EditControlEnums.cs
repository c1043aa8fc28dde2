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
		OnEnter = 2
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
		UInt32 = 9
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
		Scientific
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
