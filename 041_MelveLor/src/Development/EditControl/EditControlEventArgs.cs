using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

namespace MelveLor.Development.EditControl
{
	/// <summary> Ereignis-Argument für die Ereignisse BeforeValueChanged und EditValueVerify </summary>
	public class VerifyEditValueEventArgs : System.EventArgs
	{
		private object _editValue;
		private bool _cancel;

		/// <summary> Konstruktor </summary>
		/// <param name="editValue">Neuer oder bestätigter Wert</param>
		/// <param name="cancel">Abbruch</param>
		public VerifyEditValueEventArgs(object editValue, bool cancel)
		{
			_editValue = editValue;
			_cancel = cancel;
		}

		/// <summary> Neuer oder bestätigter Wert </summary>
		public object EditValue
		{
			get
			{
				return _editValue;
			}
			set
			{
				_editValue = value;
			}
		}

		/// <summary> Gibt es einen Abbruch </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
	}

	/// <summary> Ereignisargument für Ereignis verändert </summary>
	public class EditStateChangedEventArgs : System.EventArgs
	{
		private EditStates _editState = EditStates.Unchanged;

		/// <summary> Konstruktor </summary>
		/// <param name="editState">Veränderungsstatus des Bediengeräteelements</param>
		public EditStateChangedEventArgs(EditStates editState)
		{
			_editState = editState;
		}

		/// <summary> Veränderungsstatus des Bediengeräteelements </summary>
		public EditStates EditState
		{
			get
			{
				return _editState;
			}
		}
	}

	/// <summary> Ereignisargument für Ereignis Wert veränderte </summary>
	public class ValueChangedEventArgs : System.EventArgs
	{
		private object _previousValue;
		private object _value;

		/// <summary> Konstruktor </summary>
		/// <param name="value"> Angezeigter Wert des Bediengeräteelements </param>
		/// <param name="previousValue"> Voriger Wert des Bediengeräteelements </param>
		public ValueChangedEventArgs(object value, object previousValue)
		{
			_previousValue = previousValue;
			_value = value;
		}

		/// <summary> Gibt den vorigen Wert zurück </summary>
		public object PreviousValue
		{
			get
			{
				return _previousValue;
			}
		}

		/// <summary> Gibt den aktuellen Wert zurück </summary>
		public object Value
		{
			get
			{
				return _value;
			}
		}
	}

	/// <summary> Ereignisargument für das Ereignis <see cref="EditControl.InputExceedsLimit"/> </summary>
	public class EditControlLimitEventArgs : System.EventArgs
	{
		private double m_dblValue;
		private double m_dblMin;
		private double m_dblMax;
		private int m_nDir;

		/// <summary> Konstruktor. Nur intern für VisiLauf 7.1 </summary>
		/// <param name="inputValue">Eingegebener Wert</param>
		/// <param name="limitMin">Unterer Grenzwert</param>
		/// <param name="limitMax">Oberer Grenzwert</param>
		/// <param name="nDir"> Bearbeitungsrichtung des EditControls </param>
		internal EditControlLimitEventArgs(double inputValue, double limitMin, double limitMax, int nDir)
		{
			m_dblValue = inputValue;
			m_dblMin = limitMin;
			m_dblMax = limitMax;
			m_nDir = nDir;
		}

		/// <summary> Eingegebener Wert </summary>
		public double InputValue
		{
			get
			{
				return m_dblValue;
			}
			set
			{
				m_dblValue = value;
			}
		}

		/// <summary> Unterer Grenzwert </summary>
		public double LimitMin
		{
			get
			{
				return m_dblMin;
			}
			set
			{
				m_dblMin = value;
			}
		}

		/// <summary> Oberer Grenzwert </summary>
		public double LimitMax
		{
			get
			{
				return m_dblMax;
			}
			set
			{
				m_dblMax = value;
			}
		}

		/// <summary> Bearbeitungsrichtung </summary>
		public int Direction
		{
			get
			{
				return m_nDir;
			}
			set
			{
				m_nDir = value;
			}
		}
	}   // end of EditControlLimitEventArgs class

	/// <summary> Ereignisargument für das EditControl-Ereignis InvalidInput </summary>
	public class InvalidInputEventArgs : System.EventArgs
	{
		private char _char;
		private string _characterFilter = "";

		internal InvalidInputEventArgs(string characterFilter, char nChar)
		{
			_char = nChar;
			_characterFilter = characterFilter;
		}

		/// <summary> Falsches Zeichen, nicht im Filter enthalten </summary>
		public char InvalidCharacter
		{
			get { return _char; }
		}

		/// <summary> Filterstring </summary>
		public string CharacterFilter
		{
			get { return _characterFilter; }
		}
	}   // end of InvalidInputEventArgs class

	/// <summary> Ereignisargument für das EditControl-Ereignis InvalidValue </summary>
	public class InvalidValueEventArgs : System.EventArgs
	{
		private char _char;
		private string _characterFilter = "";
		private string _value = "";

		internal InvalidValueEventArgs(string value, string characterFilter, char nChar)
		{
			_char = nChar;
			_characterFilter = characterFilter;
			_value = value;
		}

		/// <summary> Falsches Zeichen, nicht im Filter enthalten </summary>
		public char InvalidCharacter
		{
			get { return _char; }
		}

		/// <summary> Filterstring </summary>
		public string CharacterFilter
		{
			get { return _characterFilter; }
		}

		/// <summary> Falscher Wert </summary>
		public string Value
		{
			get { return _value; }
		}
	}   // end of InvalidValueEventArgs class

	/// <summary> Konvertiert die Zahlwerte des Darstellungs- bzw Eingabebereichs in die angegebenen Zahlenformate und deren Stringdarstellung.
	/// Für Binär- und Wissenschaftsformatstrings wird jeweils nur eine einfache Zeichenkette zurückgegeben,
	/// wie sie in VisiLauf 7.1 verwendet wird </summary>
	public class NumToStringConverter
	{
				/// <summary>
				/// Formats val as the given data type; any conversion or format exception is caught
				/// and yields "FORMAT ERROR", an unknown type yields "INVALID ITEM", so callers
				/// never see an exception.
				/// </summary>
				static public string FormatValueString(object val, DataTypes type, int nDecPoint, Format format)
		{
			string strNull;

			try
			{
				switch (type)
				{
					case DataTypes.Boolean:
						if (Convert.ToBoolean(val))
							return "1";
						else
							return "0";
					case DataTypes.String:
						// A null val throws here and ends up as "FORMAT ERROR" through the catch.
						return val.ToString();
					case DataTypes.SByte:
						// Going through Int32 first means a value outside -128..127 throws an
						// OverflowException on the narrowing step, which is reported as "FORMAT
						// ERROR" instead of wrapping.
						return FormatSByteString(Convert.ToSByte(Convert.ToInt32(val)), format, nDecPoint, false);
					case DataTypes.Byte:
						return FormatByteString(Convert.ToByte(Convert.ToInt32(val)), format, nDecPoint, false);
					case DataTypes.Int16:
						return FormatShortString(Convert.ToInt16(Convert.ToInt32(val)), format, nDecPoint, false);
					case DataTypes.UInt16:
						// Unlike the signed short types there is no Int32 step here, so the value
						// goes straight to UInt16 and out-of-range input still throws.
						return FormatUShortString(Convert.ToUInt16(val), format, nDecPoint, false);
					case DataTypes.Int32:
						return FormatIntString(Convert.ToInt32(val), format, nDecPoint, false);
					case DataTypes.UInt32:
						// The UInt32 result widens implicitly to the ulong parameter of
						// FormatUIntString.
						return FormatUIntString(Convert.ToUInt32(val), format, nDecPoint, false);
					case DataTypes.Single:
						return FormatFloatString(Convert.ToSingle(val), format, nDecPoint, false);
					case DataTypes.Double:
						return FormatDoubleString(Convert.ToDouble(val), format, nDecPoint, false);
					default:
						strNull = "INVALID ITEM";
						break;
				}
			}
			catch
			{
				strNull = "FORMAT ERROR";
			}
			return strNull;
		}

		/// <summary> Ermittelt die Standardwerte des angegebenen Typs und formatiert sie für die Anzeige</summary>
		/// <param name="type"> Datentyp </param>
		/// <param name="nDecPoint"> Anzahl der Nachkommastellen </param>
		/// <param name="format"> Format des Datentyps </param>
		/// <returns> Strin des formatierten Wertes </returns>
		static public string GetDesignDefault(DataTypes type, int nDecPoint, Format format)
		{
			// Every numeric type is formatted from zero with bDefault set, so the result is a
			// fixed-width placeholder that reflects type, format and decimal places rather than a
			// value.
			string strNull;

			switch (type)
			{
				case DataTypes.Boolean:
					strNull = "0";
					break;
				case DataTypes.String:
					// A full alphabet gives the designer a wide placeholder for string fields.
					strNull = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
					break;
				case DataTypes.SByte:
					strNull = FormatSByteString(0, format, nDecPoint, true);
					break;
				case DataTypes.Byte:
					strNull = FormatByteString(0, format, nDecPoint, true);
					break;
				case DataTypes.Int16:
					strNull = FormatShortString(0, format, nDecPoint, true);
					break;
				case DataTypes.UInt16:
					strNull = FormatUShortString(0, format, nDecPoint, true);
					break;
				case DataTypes.Int32:
					strNull = FormatIntString(0, format, nDecPoint, true);
					break;
				case DataTypes.UInt32:
					strNull = FormatUIntString(0, format, nDecPoint, true);
					break;
				case DataTypes.Single:
					strNull = FormatFloatString(0.0f, format, nDecPoint, true);
					break;
				case DataTypes.Double:
					strNull = FormatDoubleString(0.0, format, nDecPoint, true);
					break;
				default:
					strNull = "INVALID ITEM";
					break;
			}
			return strNull;
		}

				/// <summary> Formatiert eine Zahl mit virtuellem Dezimalpunkt per StringFormat </summary>
				/// <param name="dblNum">Formatierte Zahl</param>
				/// <param name="nDecPoint">virtueller Dezimalpunkt</param>
				/// <returns>Formatierter String</returns>
				static private string VirtualDecPointString(double dblNum, int nDecPoint)
		{
			// Treats the integer as scaled by 10^nDecPoint, e.g. 1234 with nDecPoint 2 becomes
			// 1234 / 100 = 12.34 and is shown as "12.34".
			int i;
			// holt sich Anzahl der Stellen nach dem virtuellem Dezimalpunkt und berechnet den virtuellen Kommawert
			int nVirtualDecPoint = 1;
			if (nDecPoint >= 0)
			{
				// nVirtualDecPoint is an int, so nDecPoint of 10 or more overflows the
				// multiplication and gives a wrong divisor.
				for (i = 0; i < nDecPoint; i++)
					nVirtualDecPoint *= 10;

				// The inner Format builds a specifier such as "{0:F2}"; doubled braces produce
				// literal braces.
				return String.Format(String.Format("{{0:F{0}}}", nDecPoint), dblNum / nVirtualDecPoint);
			}
			else
				return "FORMAT_ERROR";
		}

		/// <summary> Formatiert sbyte Werte anhand der Formatierungsspezifikation in den Formaten Number, Hex, Binary und Scientific</summary>
		/// <param name="sbNum">sbyte Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, Hex, Binary, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter sbyte-Wert in das angegebene Format</returns>
		static private string FormatSByteString(sbyte sbNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						// Decimal counts outside 1..2 fall back to the plain four-character
						// placeholder for sbyte.
						if (nDecPoint <= 0)
							return "-000";
						if (nDecPoint >= 3)
							return "-000";

						StringBuilder sbReturn = new StringBuilder("-");

						// Writes four characters after the sign with the dot at position 4 -
						// nDecPoint, e.g. nDecPoint 1 gives "-00.0" and 2 gives "-0.00".
						for (i = 1; i <= 4; i++)     //  "-000"
						{
							if (i == 4 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
					{
						// Zero or negative decimal counts show the raw integer; positive counts
						// scale it by a virtual decimal point.
						if (nDecPoint <= 0) // integer
							return string.Format("{0:F0}", sbNum);
						else
							return VirtualDecPointString(sbNum, nDecPoint);
					}
				case Format.Hex:
					// The placeholder stays fixed at two hex digits whatever the value.
					return (bDefault) ? "BB" : string.Format("{0:X}", sbNum);
				case Format.Binary:
					if (bDefault)
						return "00000000";      // 8 Bits
					else
					{
						int shift;
						StringBuilder sbReturn = new StringBuilder();
						// Emits bits from most to least significant; the arithmetic shift of a
						// negative sbyte keeps the sign bits, but only the low 8 are read, e.g. -1
						// gives "11111111".
						for (shift = 0; shift < 8; shift++)
							sbReturn.Append(((sbNum >> (7 - shift)) & 1) == 1 ? '1' : '0');

						return sbReturn.ToString();
					}
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("-0");

						// Zeros are appended only for 1 or 2 decimal places, the same range as the
						// Number placeholder.
						if ((nDecPoint > 0) && (nDecPoint < 3))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");

						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), sbNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert byte Werte anhand der Formatierungsspezifikation in den Formaten Number, Hex, Binary und Scientific</summary>
		/// <param name="bNum">byte Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, Hex, Binary, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter byte-Wert in das angegebene Format</returns>
		static private string FormatByteString(byte bNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "000";
						if (nDecPoint >= 3)
							return "000";

						StringBuilder sbReturn = new StringBuilder();

						// Writes three characters with the dot at index 2 - nDecPoint, e.g.
						// nDecPoint 1 gives "0.0" and 2 gives ".00".
						for (i = 0; i <= 2; i++)
						{
							if (i == 2 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
					{
						if (nDecPoint <= 0) // integer
							return string.Format("{0:F0}", bNum);
						else
							return VirtualDecPointString(bNum, nDecPoint);
					}
				case Format.Hex:
					return (bDefault) ? "BB" : string.Format("{0:X}", bNum);
				case Format.Binary:
					if (bDefault)
						return "00000000"; // 8 Bits
					else
					{
						int shift;
						StringBuilder sbReturn = new StringBuilder();
						for (shift = 0; shift < 8; shift++)
							sbReturn.Append(((bNum >> (7 - shift)) & 1) == 1 ? '1' : '0');

						return sbReturn.ToString();
					}
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("0");

						if ((nDecPoint > 0) && (nDecPoint < 3))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(string.Format("{{0:E{0}}}", nDecPoint), bNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert short Werte anhand der Formatierungsspezifikation in den Formaten Number, Hex, Binary und Scientific</summary>
		/// <param name="sNum">short Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, Hex, Binary, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter short-Wert in das angegebene Format</returns>
		static private string FormatShortString(short sNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "-00000";
						if (nDecPoint >= 5)
							return "-00000";

						StringBuilder sbReturn = new StringBuilder("-");

						// The loop writes six characters after the sign but the fallback has five
						// zeros; with nDecPoint 2, index 4 becomes the dot, giving "-000.00".
						for (i = 1; i <= 6; i++)
						{
							if (i == 6 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
					{
						if (nDecPoint <= 0) // integer
							return string.Format("{0:F0}", sNum);
						else
							return VirtualDecPointString(sNum, nDecPoint);
					}
				case Format.Hex:
					return (bDefault) ? "BBBB" : string.Format("{0:X}", sNum);
				case Format.Binary:
					if (bDefault)
						return "0000000000000000"; // 16 Bits
					else
					{
						int shift;
						StringBuilder sbReturn = new StringBuilder();
						// Reads 16 bits from bit 15 down to bit 0; sNum is promoted to int before
						// shifting, and only those low 16 bits appear.
						for (shift = 0; shift < 16; shift++)
							sbReturn.Append(((sNum >> (15 - shift)) & 1) == 1 ? '1' : '0');

						return sbReturn.ToString();
					}
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("-0");

						if ((nDecPoint > 0) && (nDecPoint < 5))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), sNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert unsigned short Werte anhand der Formatierungsspezifikation in den Formaten Number, Hex, Binary und Scientific</summary>
		/// <param name="usNum">unsigned short Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, Hex, Binary, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter unsigned short-Wert in das angegebene Format</returns>
		static private string FormatUShortString(ushort usNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "00000";
						if (nDecPoint >= 5)
							return "00000";

						StringBuilder sbReturn = new StringBuilder();

						// Writes five characters with the dot at index 4 - nDecPoint, e.g.
						// nDecPoint 2 gives "00.00".
						for (i = 0; i <= 4; i++)
						{
							if (i == (4 - nDecPoint))
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
					{
						if (nDecPoint <= 0) // integer
							return string.Format("{0:F0}", usNum);
						else
							return VirtualDecPointString(usNum, nDecPoint);
					}
				case Format.Hex:
					return (bDefault) ? "BBBB" : string.Format("{0:X}", usNum);
				case Format.Binary:
					if (bDefault)
						return "0000000000000000"; // 16 Bits
					else
					{
						int shift;
						StringBuilder sbReturn = new StringBuilder();
						for (shift = 0; shift < 16; shift++)
							sbReturn.Append(((usNum >> (15 - shift)) & 1) == 1 ? '1' : '0');

						return sbReturn.ToString();
					}
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("0");

						if ((nDecPoint > 0) && (nDecPoint < 5))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), usNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert int Werte anhand der Formatierungsspezifikation in den Formaten Number, Hex, Binary und Scientific</summary>
		/// <param name="nNum">int Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, Hex, Binary, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter int-Wert in das angegebene Format</returns>
		static private string FormatIntString(int nNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "-0000000000";
						if (nDecPoint >= 10)
							return "-0000000000";

						StringBuilder sbReturn = new StringBuilder("-");

						// Writes eleven characters after the sign with the dot at position 11 -
						// nDecPoint, e.g. nDecPoint 3 gives "-0000000.000".
						for (i = 1; i <= 11; i++)
						{
							if (i == 11 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
					{
						if (nDecPoint <= 0) // integer
							return string.Format("{0:F0}", nNum);
						else
							return VirtualDecPointString(nNum, nDecPoint);
					}
				case Format.Hex:
					return (bDefault) ? "BBBBBBBB" : string.Format("{0:X}", nNum);
				case Format.Binary:
					if (bDefault)
						return "00000000000000000000000000000000";      // 32 Bits
					else
					{
						int shift;
						StringBuilder sbReturn = new StringBuilder();
						// Bit 31 comes first, so negative values start with "1".
						for (shift = 0; shift < 32; shift++)
							sbReturn.Append(((nNum >> (31 - shift)) & 1) == 1 ? '1' : '0');

						return sbReturn.ToString();
					}
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("-0");

						if ((nDecPoint > 0) && (nDecPoint < 10))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), nNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert unsigned int Werte anhand der Formatierungsspezifikation in den Formaten Number, Hex, Binary und Scientific</summary>
		/// <param name="uiNum">unsigned int Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, Hex, Binary, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter unsigned int-Wert in das angegebene Format</returns>
		static private string FormatUIntString(ulong uiNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "0000000000";
						if (nDecPoint >= 10)
							return "0000000000";

						StringBuilder sbReturn = new StringBuilder();
						// Writes eleven characters with the dot at index 10 - nDecPoint, e.g.
						// nDecPoint 4 gives "000000.0000".
						for (i = 0; i <= 10; i++)
						{
							if (i == 10 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
					{
						if (nDecPoint <= 0) // integer
							return string.Format("{0:F0}", uiNum);
						else
							return VirtualDecPointString(uiNum, nDecPoint);
					}
				case Format.Hex:
					return (bDefault) ? "BBBBBBBB" : string.Format("{0:X}", uiNum);
				case Format.Binary:
					if (bDefault)
						return "00000000000000000000000000000000"; // 32 Bits
					else
					{
						int shift;
						StringBuilder sbReturn = new StringBuilder();
						// Only the low 32 bits of the ulong are shown, which cover every UInt32
						// input.
						for (shift = 0; shift < 32; shift++)
							sbReturn.Append(((uiNum >> (31 - shift)) & 1) == 1 ? '1' : '0');

						return sbReturn.ToString();
					}
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("0");

						if ((nDecPoint > 0) && (nDecPoint < 10))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), uiNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert float Werte anhand der Formatierungsspezifikation in den Formaten Number, AutoFloat und Scientific</summary>
		/// <param name="fNum">float Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, AutoFloat, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter float-Wert in das angegebene Format</returns>
		static private string FormatFloatString(float fNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					// Floats take no virtual decimal point; nDecPoint is used directly as the
					// number of decimal places.
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "-000000";
						if (nDecPoint >= 6)
							return "-000000";

						StringBuilder sbReturn = new StringBuilder("-");

						for (i = 1; i <= 7; i++)
						{
							if (i == 7 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:F{0}}}", nDecPoint), fNum);
				case Format.AutoFloat:
					// "g" picks between fixed and exponent notation by itself, so nDecPoint is
					// ignored here.
					return (bDefault) ? "-0.00000e+000" : string.Format("{0:g}", fNum);
				// Float has no Hex or Binary branch; those formats fall through to "FORMAT ERROR".
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("-0");

						// Placeholder zeros are added for 1 to 6 decimal places; other counts show
						// no fraction part.
						if ((nDecPoint > 0) && (nDecPoint < 7))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), fNum);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary> Formatiert doubel Werte anhand der Formatierungsspezifikation in den Formaten Number, AutoFloat und Scientific</summary>
		/// <param name="dblNum">double Wert</param>
		/// <param name="format">Spezifikation der Formatierung, kann folgende Werte annehmen: Number, AutoFloat, Scientific </param>
		/// <param name="nDecPoint">Anzahl der Nachkommastellen der Zahl</param>
		/// <param name="bDefault">Wenn true, wird nicht der übergebene Wert formatiert, sondern die Designtime-Voreinstellungen für Datentyp, Formatspezifikation und Nachkommastellen</param>
		/// <returns>Formatierter doublel-Wert in das angegebene Format</returns>
		static private string FormatDoubleString(double dblNum, Format format, int nDecPoint, bool bDefault)
		{
			int i;
			switch (format)
			{
				case Format.Number:
					if (bDefault)
					{
						if (nDecPoint <= 0)
							return "-00000000000000";
						if (nDecPoint >= 14)
							return "-00000000000000";

						StringBuilder sbReturn = new StringBuilder("-");

						// Writes fourteen characters after the sign with the dot at position 14 -
						// nDecPoint, e.g. nDecPoint 2 gives "-00000000000.00".
						for (i = 1; i <= 14; i++)
						{
							if (i == 14 - nDecPoint)
								sbReturn.Append('.');
							else
								sbReturn.Append('0');
						}
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:F{0}}}", nDecPoint), dblNum);
				case Format.AutoFloat:
					return (bDefault) ? "-0.0000000000000e+000" : string.Format("{0:g}", dblNum);
				case Format.Scientific:
					if (bDefault)
					{
						StringBuilder sbReturn = new StringBuilder("-0");

						// Placeholder decimals are allowed up to 17, wider than the Number range,
						// which stops at 13.
						if ((nDecPoint > 0) && (nDecPoint < 18))
						{
							sbReturn.Append('.');
							for (i = 0; i < nDecPoint; i++)
								sbReturn.Append('0');
						}

						sbReturn.Append("E+000");
						return sbReturn.ToString();
					}
					else
						return string.Format(String.Format("{{0:E{0}}}", nDecPoint), dblNum);
				default:
					return "FORMAT ERROR";
			}
		}
	}   // end of NumToStringConverter class

}
