/*
 * Converts numbers, dates and XML attribute strings with a fixed "." decimal separator, and moves
 * an XmlReader across nodes at one nesting level. Every attribute reader shares the lazily built
 * NumberFormatInfo. Each falls back to the caller's default when the attribute is missing, empty
 * or does not parse, so a bad configuration value does not throw out of them. Dates are written
 * and parsed with the same "HH:mm:ss dd.MM.yyyy" pattern, so text produced by ToString(DateTime)
 * parses back with ToDateTime.
 */
using System;
using System.Globalization;
using System.Xml;

namespace RaldeRen.Driver.Tools
{
    /// <summary>
    /// Provides static methods and fields concerning XML-Conversions
    /// </summary>
    static public class XMLTools
    {
        /// <summary>
        /// Cached format used by every conversion here; it stays null until the NumberFormatInfo
        /// property is first read.
        /// </summary>
        static NumberFormatInfo numberFormatInfo;
        /// <summary>
        /// Gets the locale format information required for number conversion.
        /// </summary>
        static public NumberFormatInfo NumberFormatInfo
        {
            get
            {
                if (numberFormatInfo == null)
                {
                    // A new NumberFormatInfo is culture-independent, and only the decimal
                    // separator is set. So "1.5" parses as 1.5 whatever the machine's regional
                    // settings are.
                    numberFormatInfo = new NumberFormatInfo();
                    numberFormatInfo.NumberDecimalSeparator = ".";
                }
                return numberFormatInfo;
            }
        }

        static public string ToString(int value)
        {
            return string.Format(NumberFormatInfo, "{0}", value);
        }
        static public int ToInt(string value)
        {
            // Only null maps to 0. Empty or non-numeric text still throws from int.Parse.
            if (value == null)
                return 0;
            return int.Parse(value, NumberStyles.Integer, NumberFormatInfo);
        }

        static public string ToString(uint value)
        {
            return string.Format(NumberFormatInfo, "{0}", value);
        }
        static public uint ToUInt(string value)
        {
            if (value == null)
                return 0;
            return uint.Parse(value, NumberStyles.Integer, NumberFormatInfo);
        }

        static public string ToString(DateTime value)
        {
            // Uses the same pattern as ToDateTime and ReadAttribute(XmlReader, string), so a value
            // written here reads back to the second.
            return value.ToString("HH:mm:ss dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo);
        }
        static public DateTime ToDateTime(string value)
        {
            DateTime result;
            try
            {
                result = DateTime.ParseExact(value, "HH:mm:ss dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AllowWhiteSpaces);
            }
            catch
            {
                // Any parse failure, including a null string, gives the default DateTime
                // (DateTime.MinValue) instead of an exception.
                result = new DateTime();
            }
            return result;
        }

        #region Read Attribute Value
        static public bool ReadAttribute(XmlReader xmlReader, string name, bool defaultValue)
        {
            string value="";
            try
            {
                try
                {
                    value = xmlReader.GetAttribute(name);
                    // Missing or empty attributes return the default. Then "0", "1" and "-1" are
                    // handled before bool.Parse, which accepts "true" and "false" in any case.
                    if (value == null || value.Length == 0)
                        return defaultValue;
                    if (value == "0")
                        return false;
                    if (value == "1" || value == "-1")
                        return true;
                    return bool.Parse(value);
                }
                catch (FormatException)
                {
                    // Example: "2" fails bool.Parse with FormatException, int.Parse gives 2, and
                    // the result is true. Text like "abc" also fails here, and the outer catch
                    // returns defaultValue.
                    return (int.Parse(value, NumberStyles.Integer, NumberFormatInfo)!=0);
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
        static public float ReadAttribute(XmlReader xmlReader, string name, float defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
                // white space, but no thousands separator. So "1,5" throws and the default is
                // returned.
                return (value == null || value.Length==0) ? defaultValue : float.Parse(value, NumberStyles.Float, NumberFormatInfo);
            }
            catch
            {
                return defaultValue;
            }
        }
        static public double ReadAttribute(XmlReader xmlReader, string name, double defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                return (value == null || value.Length == 0) ? defaultValue : double.Parse(value, NumberStyles.Float, NumberFormatInfo);
            }
            catch
            {
                return defaultValue;
            }
        }
        static public int ReadAttribute(XmlReader xmlReader, string name, int defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                return (value == null || value.Length == 0) ? defaultValue : int.Parse(value, NumberStyles.Integer, NumberFormatInfo);
            }
            catch
            {
                return defaultValue;
            }
        }
        static public uint ReadAttribute(XmlReader xmlReader, string name, uint defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                return (value == null || value.Length == 0) ? defaultValue : uint.Parse(value, NumberStyles.Integer, NumberFormatInfo);
            }
            catch
            {
                return defaultValue;
            }
        }
        static public short ReadAttribute(XmlReader xmlReader, string name, short defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                return (value == null || value.Length == 0) ? defaultValue : short.Parse(value, NumberStyles.Integer, NumberFormatInfo);
            }
            catch
            {
                return defaultValue;
            }
        }
        static public string ReadAttribute(XmlReader xmlReader, string name, string defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                return (value == null || value.Length == 0) ? defaultValue : value;
            }
            catch
            {
                return defaultValue;
            }
        }
        static public DateTime ReadAttribute(XmlReader xmlReader, string name)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                // An empty attribute and an unparsable one both end as DateTime.MinValue, because
                // ToDateTime swallows its own parse errors.
                return (value == null || value.Length == 0) ? DateTime.MinValue : ToDateTime(value);
            }
            catch
            {
                return new DateTime();
            }
        }
        static public T ReadEnumAttribute<T>(XmlTextReader xmlReader, string name, T defaultValue)
        {
            try
            {
                string value = xmlReader.GetAttribute(name);
                if (value == null || value.Length == 0)
                    return defaultValue;

                try
                {
                    // Numeric text is tried first: "2" becomes the enum value 2 even if no member
                    // is named 2, because Enum.ToObject does not check. Non-numeric text falls to
                    // a case-insensitive Enum.Parse. An unknown name, or a number too large for
                    // int (OverflowException rather than FormatException), reaches the outer catch
                    // and returns the default.
                    return (T)Enum.ToObject(typeof(T), int.Parse(value, NumberStyles.Integer, NumberFormatInfo));
                }
                catch (FormatException)
                {
                    return (T)Enum.Parse(typeof(T), value, true);
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
        #endregion
        #region XML Functions
        /// <summary>
        /// Skip the XML-Tree at the current node, that means move XMLReader
        /// to the next node with the same XML-Node level.
        /// </summary>
        /// <param name="xmlReader">XMLReader</param>
        static public void SkipXMLTree(XmlReader xmlReader)
        {
            int depth = xmlReader.Depth;
            // do-while reads at least once, so the reader always leaves the current node. It stops
            // on the first node at or above the start depth: for an element with children that is
            // its end tag, and at end of input Read returns false and Depth drops to 0.
            do
            {
                xmlReader.Read();
            } while (xmlReader.Depth > depth);
        }
/// <summary>
/// Move XMLReader to node in the same Level
/// </summary>
/// <param name="xmlReader">XMLReader</param>
/// <param name="node">Node</param>
/// <returns>true, if node found, else false</returns>
        static public bool FindXMLNode(XmlReader xmlReader, string node)
        {
            int depth = xmlReader.Depth;
            // Scans following nodes at the start depth and any deeper ones, so a matching child
            // name also ends the search. It stops at end of input or on the first shallower node,
            // such as the parent's end tag.
            while (xmlReader.Read() && (xmlReader.Depth >= depth))
            {
                if (xmlReader.Name == node)
                    break;
            }
            // Name is checked again because the loop also ends without a match. True only when the
            // reader rests on a node with the wanted name.
            if (xmlReader.Name == node)
                return true;
            return false;
        }
    }
        #endregion
}
