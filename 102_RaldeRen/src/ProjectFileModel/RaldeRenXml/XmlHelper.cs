/*
 * Attribute readers shared by the project XML readers. Each fetches an attribute by name or index,
 * returns the caller's default when it is missing or empty, and parses it otherwise; any exception
 * during parsing, such as a format or overflow error, is caught and also yields the default. Most
 * numeric parsers use a culture-independent format with '.' as decimal separator, and dates use
 * the fixed pattern HH:mm:ss dd.MM.yyyy. SkipXMLTree moves the reader past the subtree of the
 * current element.
 */
using System;
using System.Globalization;
using System.Xml;

namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
    internal class XmlHelper
    {
        /// <summary>
        /// Lazily created format shared by the parsers below: a culture-independent
        /// NumberFormatInfo with '.' as decimal separator, so "8.25" parses as 8.25 whatever the
        /// machine's culture.
        /// </summary>
        private static NumberFormatInfo m_nfi;
        internal static NumberFormatInfo FormatInfo
        {
            get
            {
                if (m_nfi == null)
                    m_nfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
                return m_nfi;
            }
        }

        /// <summary>
        /// Booleans are stored as integers: "0" is false, any other integer such as "1" or "-1" is
        /// true, and text like "true" fails int.Parse and gives the default.
        /// </summary>
        internal static bool ReadBoolAttribute(XmlReader reader, string strName, bool bDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return bDefault;
                return int.Parse(strValue) != 0;
            }
            catch (Exception)
            {
                return bDefault;
            }
        }

        /// <summary>
        /// Same rule for the attribute at a position; an index out of range throws inside the try
        /// and gives the default.
        /// </summary>
        internal static bool ReadBoolAttribute(XmlReader reader, int attribIndex, bool bDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(attribIndex);
                if (string.IsNullOrEmpty(strValue))
                    return bDefault;
                return int.Parse(strValue) != 0;
            }
            catch (Exception)
            {
                return bDefault;
            }
        }

        internal static float ReadFloatAttribute(XmlReader reader, string strName, float ftDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return ftDefault;
                // NumberStyles.Float allows a sign, a '.' point and an exponent but no group
                // separators, so "1e3" gives 1000 while "8,25" gives the default.
                return float.Parse(strValue, NumberStyles.Float, FormatInfo);
            }
            catch (Exception)
            {
                return ftDefault;
            }
        }

        internal static double ReadDoubleAttribute(XmlReader reader, string strName, double dftDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return dftDefault;
                return double.Parse(strValue, NumberStyles.Float, FormatInfo);
            }
            catch (Exception)
            {
                return dftDefault;
            }
        }

        /// <summary>
        /// Success is reported separately: missing, empty or unparsable text gives false with value
        /// 0.
        /// </summary>
        internal static bool TryReadIntAttribute(XmlReader reader, string strName, out int value)
        {
            value = 0;
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return false;
                value = int.Parse(strValue, NumberStyles.Integer, FormatInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// null stands for missing, empty or unparsable text.
        /// </summary>
        internal static int? ReadNullableIntAttribute(XmlReader reader, string strName)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return null;
                return int.Parse(strValue, NumberStyles.Integer, FormatInfo);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static int ReadIntAttribute(XmlReader reader, string strName, int nDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return nDefault;
                return int.Parse(strValue, NumberStyles.Integer, FormatInfo);
            }
            catch (Exception)
            {
                return nDefault;
            }
        }

        /// <summary>
        /// A 64-bit value is split over two int attributes: strName holds the low 32 bits and
        /// strName+"2" the high 32 bits, each reinterpreted as unsigned. E.g. "-1" and "1" give
        /// 0x1FFFFFFFF; a missing half falls back to the matching half of the default.
        /// </summary>
        internal static ulong ReadUlongAttributs(XmlReader reader, string strName, ulong nDefault)
        {
            return (ulong)(uint)ReadIntAttribute(reader, strName, (int)(nDefault & uint.MaxValue)) |
                   ((ulong)(uint)ReadIntAttribute(reader, strName + "2", (int)(nDefault >> 32)) << 32);
        }

        /// <summary>
        /// Accepts a member name, a comma-separated list of names or a number; an undefined number
        /// passes through as that value, while a missing, empty or unknown name gives the default.
        /// </summary>
        internal static T ReadEnumAttribute<T>(XmlReader reader, string strName, T nDefault)
        {
            object obj;
            try
            {
                var strValue = reader.GetAttribute(strName);
                obj = string.IsNullOrEmpty(strValue) ? nDefault : Enum.Parse(typeof(T), strValue);
            }
            catch
            {
                obj = nDefault;
            }

            return (T)obj;
        }

        internal static uint ReadUIntAttribute(XmlReader reader, string strName, uint uDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return uDefault;
                return uint.Parse(strValue, NumberStyles.Integer, FormatInfo);
            }
            catch (Exception)
            {
                return uDefault;
            }
        }

        internal static short ReadShortAttribute(XmlReader reader, string strName, short sDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return sDefault;
                return short.Parse(strValue, NumberStyles.Integer, FormatInfo);
            }
            catch (Exception)
            {
                return sDefault;
            }
        }

        /// <summary>
        /// Text outside the type's range, such as "-1" or "70000" here, overflows and gives the
        /// default; the same applies to the uint and short readers above.
        /// </summary>
        internal static ushort ReadUShortAttribute(XmlReader reader, string strName, ushort defaultValue)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                if (string.IsNullOrEmpty(strValue))
                    return defaultValue;
                return ushort.Parse(strValue, NumberStyles.Integer, FormatInfo);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// A missing or empty attribute, or text not matching HH:mm:ss dd.MM.yyyy, gives
        /// DateTime.MinValue.
        /// </summary>
        internal static DateTime ReadDTAttribute(XmlReader reader, string attributName)
        {
            try
            {
                var strValue = reader.GetAttribute(attributName);
                return String.IsNullOrEmpty(strValue) ? DateTime.MinValue : DateTime.ParseExact(strValue, "HH:mm:ss dd.MM.yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowWhiteSpaces);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The attribute holds milliseconds, possibly fractional: "1500" gives 1.5 seconds, and the
        /// default goes in as its TotalMilliseconds.
        /// </summary>
        internal static System.TimeSpan ReadTimeSpanAttribute(XmlReader reader, string attributName, TimeSpan defaultValue)
        {
            return TimeSpan.FromMilliseconds(ReadDoubleAttribute(reader, attributName, defaultValue.TotalMilliseconds));
        }
        

        /// <summary>
        /// Same fixed pattern as ReadDTAttribute, but any failure, including null input, gives new
        /// DateTime(), which equals DateTime.MinValue.
        /// </summary>
        internal static DateTime DTFromAttributeString(string strDateTime)
        {
            try
            {
                return DateTime.ParseExact(strDateTime, "HH:mm:ss dd.MM.yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowWhiteSpaces);
            }
            catch (Exception)
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Empty strings count as missing and give the default.
        /// </summary>
        internal static string ReadStringAttribute(XmlReader reader, string strName, string strDefault)
        {
            try
            {
                var strValue = reader.GetAttribute(strName);
                return string.IsNullOrEmpty(strValue) ? strDefault : strValue;
            }
            catch (Exception)
            {
                return strDefault;
            }
        }

        /// <summary>
        /// value holds the attribute text, null when missing, and true is returned only when it is
        /// non-empty; on an exception value stays empty.
        /// </summary>
        internal static bool TryReadStringAttribute(XmlReader reader, string strName, out string value)
        {
            value = String.Empty;
            try
            {
                value = reader.GetAttribute(strName);
                return string.IsNullOrEmpty(value) ? false : true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads until the depth returns to the starting one: from a start tag with children it
        /// stops on the matching end tag, and from a self-closing element on the next node at the
        /// same or lower depth.
        /// </summary>
        internal static void SkipXMLTree(XmlReader reader)
        {
            int readerDepth = reader.Depth;
            do
            {
                reader.Read();
            }
            while (reader.Depth > readerDepth);
        }
    }
}
