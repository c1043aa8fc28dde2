using System;
using System.Globalization;
using System.Windows.Forms;

namespace MelveLor.Development
{
    /// <summary>
    /// The studio's global helpers for property pages: value conversion from edit controls and
    /// data rows, the wait cursor and the go-to-definition key.
    /// </summary>
    public static partial class CGlobal
    {
        /// <summary>
        /// The value as text; null and DBNull give an empty string.
        /// </summary>
        public static string GetStringValue(object value)
        {
            return GetStringValue(value, string.Empty);
        }

        public static string GetStringValue(object value, string defaultValue)
        {
            if (value == null || value is DBNull)
            {
                return defaultValue;
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value converted to the type of defaultValue; null, DBNull and a value that is not a
        /// number of that type give defaultValue.
        /// </summary>
        public static T GetNumericValue<T>(object value, T defaultValue)
        {
            if (value == null || value is DBNull)
            {
                return defaultValue;
            }
            try
            {
                if (value is string text)
                {
                    text = text.Trim();
                    if (text.Length == 0)
                    {
                        return defaultValue;
                    }
                    value = text;
                }
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }

        public static bool IsNumeric(object value)
        {
            if (value == null || value is DBNull)
            {
                return false;
            }
            return double.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Any, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// F12 opens the definition of the name in a field, as in the studio's editors.
        /// </summary>
        public static bool IsGoToDefinitionAllowed(KeyEventArgs eventArgs)
        {
            return eventArgs != null && eventArgs.KeyCode == Keys.F12 && !eventArgs.Control && !eventArgs.Alt && !eventArgs.Shift;
        }

        /// <summary>
        /// true shows the wait cursor, false the normal one.
        /// </summary>
        public static void ShowMousePointer(bool wait)
        {
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;
        }
    }
}
