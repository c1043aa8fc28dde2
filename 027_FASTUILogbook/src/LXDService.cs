/*
 * Builds readable text for logbook entries by looking up error texts and filling %-placeholders
 * with entry parameters. Error texts are keyed by ids of the form "Err_{textList}.{entry}" and
 * come either from a dictionary or from the ErrorList elements of the first XML element in a list.
 * ReplaceParameters walks the text from one '%' to the next, pairs each recognized placeholder
 * with the next unused parameter and asks GetString to decode that parameter's raw bytes by its
 * data type and the placeholder letter. Error-type parameters are resolved through LXDList, so
 * that property has to be set before such texts are expanded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Text;

using FAST.UI.Logging.Contracts;
using FAST.UI.Logbook.Contracts;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// This class contains methods to get LXD dependent log book entries.
    /// </summary>
    public class LXDService : ILXDService
    {

        private readonly ILogger _logger;
        /// <summary>
        /// Culture captured once when the service is created; all decimal and hex formatting uses
        /// it, so a later change of the current culture does not affect this instance.
        /// </summary>
        private readonly CultureInfo _regionalSettings = CultureInfo.CurrentCulture;

        /// <summary>
        /// XML elements consulted for error-type parameters in GetString; only the first element is
        /// ever searched.
        /// </summary>
        public List<XElement> LXDList { get; set; }

        public LXDService(ILogger logger)
        {
            _logger = logger;
        }

        /// <inheritdoc/>
        public string GetErrorText(string errId, IList<XElement> lxdList)
        {
            // An empty list yields "unknown event" instead of null.
            if (lxdList.Count == 0)
                return "unknown event";

            // Only the first element is searched: its Device children, then their ErrorList
            // children whose RID attribute equals errId; elements without RID never match, and
            // when nothing matches FirstOrDefault returns null.
            var errorText = lxdList.ToArray()[0].Elements("Device").Elements("ErrorList").Where(error => error.Attribute("RID")?.Value == errId).Select(error => error?.Value);
            return errorText?.FirstOrDefault();
        }

        public string GetErrorText(string errId, IDictionary<string, string> lxdErrorDictionary)
        {
            string ERRORTEXT = "unknown event";

            if (lxdErrorDictionary.Count == 0)
                return ERRORTEXT;

            // For a missing key TryGetValue overwrites the default with null, so "unknown event"
            // comes back only for an empty dictionary and callers have to handle null.
            lxdErrorDictionary.TryGetValue(errId, out ERRORTEXT);
            return ERRORTEXT;
        }

        /// <inheritdoc/>
        public string GetString(ushort logbookItemTextListId, ILogbookParameter parameter, String placeHolder)
        {
            // Null or empty placeholders are returned as they are.
            if (string.IsNullOrEmpty(placeHolder))
                return placeHolder;

            // The format letter is the character after a leading '%', or the first character
            // otherwise, so "%d" and "d" both select 'd'; a lone "%" leaves '\0' and is returned
            // unchanged.
            char mimickedChar = '\0';
            if (placeHolder.StartsWith("%"))
            {
                if (placeHolder.Length > 1)
                    mimickedChar = placeHolder[1];
            }
            else
                mimickedChar = placeHolder[0];

            if (mimickedChar == '\0')
                return placeHolder;

            // Any exception during decoding, such as a Value shorter than the type needs or a
            // missing Value, is caught below and the placeholder is returned as text.
            try
            {
                switch (mimickedChar)
                {
                    case 'c':
                        // 'c' formats only BOOL parameters; every other type falls through to the
                        // final return and keeps the placeholder.
                        if (parameter.DataType == ParameterDataType.BOOL)
                        {
                            return BitConverter.ToBoolean(parameter.Value, 0).ToString();
                        }
                        break;

                    case 'd':
                        switch (parameter.DataType)
                        {
                            case ParameterDataType.SINT:
                                // The first byte is reinterpreted as signed, so 0xFF prints as -1.
                                return ((sbyte)parameter.Value[0]).ToString(_regionalSettings);
                            case ParameterDataType.INT:
                                // BitConverter reads the bytes in the host's byte order; on a
                                // little-endian host {0x2C,0x01} gives 300.
                                return BitConverter.ToInt16(parameter.Value, 0).ToString(_regionalSettings);
                            case ParameterDataType.DINT:
                                return BitConverter.ToInt32(parameter.Value, 0).ToString(_regionalSettings);
                            case ParameterDataType.LINT:
                                return BitConverter.ToInt64(parameter.Value, 0).ToString(_regionalSettings);
                        }
                        break;

                    case 'u':
                        switch (parameter.DataType)
                        {
                            case ParameterDataType.USINT:
                                return parameter.Value[0].ToString(_regionalSettings);
                            case ParameterDataType.UINT:
                                return BitConverter.ToUInt16(parameter.Value, 0).ToString(_regionalSettings);

                            case ParameterDataType.UDINT:
                                return BitConverter.ToUInt32(parameter.Value, 0).ToString(_regionalSettings);

                            case ParameterDataType.ULINT:
                                return BitConverter.ToUInt64(parameter.Value, 0).ToString(_regionalSettings);
                            default:
                                break;
                        }
                        break;

                    case 'x':
                        switch (parameter.DataType)
                        {
                            case ParameterDataType.SINT:
                                // Signed types are shown as their two's-complement bit pattern:
                                // SINT uses the raw byte, so 0xFF gives "ff", and an INT of -1
                                // gives "ffff".
                                return parameter.Value[0].ToString("x", _regionalSettings);
                            case ParameterDataType.INT:
                                return BitConverter.ToInt16(parameter.Value, 0).ToString("x", _regionalSettings);
                            case ParameterDataType.DINT:
                                return BitConverter.ToInt32(parameter.Value, 0).ToString("x", _regionalSettings);
                            case ParameterDataType.LINT:
                                return BitConverter.ToInt64(parameter.Value, 0).ToString("x", _regionalSettings);
                            case ParameterDataType.USINT:
                                return parameter.Value[0].ToString("x", _regionalSettings);
                            case ParameterDataType.UINT:
                                return BitConverter.ToUInt16(parameter.Value, 0).ToString("x", _regionalSettings);
                            case ParameterDataType.UDINT:
                                // UDINT is the only type whose bytes are reversed before
                                // conversion; on a little-endian host {0x01,0x02,0x00,0x00}
                                // becomes 0x01020000 and prints "1020000".
                                return BitConverter.ToUInt32(parameter.Value.Reverse().ToArray(), 0).ToString("x", _regionalSettings);
                            case ParameterDataType.ULINT:
                                return BitConverter.ToUInt64(parameter.Value, 0).ToString("x", _regionalSettings);
                        }
                        break;

                    case 'X':
                        switch (parameter.DataType)
                        {
                            case ParameterDataType.SINT:
                                return parameter.Value[0].ToString("X", _regionalSettings);
                            case ParameterDataType.INT:
                                return BitConverter.ToInt16(parameter.Value, 0).ToString("X", _regionalSettings);
                            case ParameterDataType.DINT:
                                return BitConverter.ToInt32(parameter.Value, 0).ToString("X", _regionalSettings);
                            case ParameterDataType.LINT:
                                return BitConverter.ToInt64(parameter.Value, 0).ToString("X", _regionalSettings);
                            case ParameterDataType.USINT:
                                return parameter.Value[0].ToString("X", _regionalSettings);
                            case ParameterDataType.UINT:
                                return BitConverter.ToUInt16(parameter.Value, 0).ToString("X", _regionalSettings);
                            case ParameterDataType.UDINT:
                                // For 'X' with UDINT the reversed bytes are printed pair by pair
                                // with the dashes removed, so leading zeros stay:
                                // {0x01,0x02,0x00,0x00} gives "00000201", and every byte of Value
                                // appears, even beyond four.
                                return BitConverter.ToString(parameter.Value.Reverse().ToArray(), 0).Replace("-", "");
                            case ParameterDataType.ULINT:
                                return BitConverter.ToUInt64(parameter.Value, 0).ToString("X", _regionalSettings);
                        }
                        break;

                    case 's':
                        switch (parameter.DataType)
                        {
                            case ParameterDataType.STRING:
                                // UTF-8 text is returned with any trailing NUL bytes kept, while
                                // the ASCII cases below trim them.
                                return Encoding.UTF8.GetString(parameter.Value);
                            case ParameterDataType.ASTRING:
                                return Encoding.ASCII.GetString(parameter.Value).TrimEnd('\0');
                            case ParameterDataType.ERR_1_PARAM:
                            case ParameterDataType.ERR_2_PARAMS:
                                // The first four bytes are read as one 32-bit value that is either
                                // the entry number itself (ERR_1_PARAM, paired with the item's own
                                // text list) or packs the text list id in the high 16 bits and the
                                // entry number in the low 16 bits.
                                var dataValue = BitConverter.ToUInt32(parameter.Value, 0);
                                var entryNumberErr = parameter.DataType == ParameterDataType.ERR_1_PARAM ? BitConverter.ToUInt32(parameter.Value, 0) : dataValue & 0xFFFF;
                                var textListIdErr = parameter.DataType == ParameterDataType.ERR_1_PARAM ? logbookItemTextListId : dataValue >> 16;
                                // For example, ERR_2_PARAMS with value 0x00070003 gives "Err_7.3".
                                string idOfErrValue = string.Format(_regionalSettings, "Err_{0}.{1}", textListIdErr, entryNumberErr);
                                string textOfErrValue = GetErrorText(idOfErrValue, LXDList);
                                // A missing error text leaves the placeholder; an empty LXDList
                                // yields "unknown event" instead.
                                return textOfErrValue ?? placeHolder;
                            case ParameterDataType.UNKNOWN:
                                try
                                {
                                    return Encoding.ASCII.GetString(parameter.Value).TrimEnd('\0');
                                }
                                catch (Exception)
                                {
                                    return placeHolder;
                                }
                        }
                        break;
                }
            }
            catch
            {
                return placeHolder;
            }

            // Letters or data types without a matching case, including 'f', end here and the
            // placeholder itself is returned.
            return placeHolder;
        }

        /// <inheritdoc/>
        public string ReplaceParameters(string text, ILogbookItem logbookItem)
        {
            if (text != null)
            {
                // Letters accepted after '%'; any other character keeps the two-character sequence
                // as literal text. 'f' is accepted here but GetString has no case for it, so it
                // uses up a parameter and stays unchanged.
                var mimickChars = new char[] { 'c', 'd', 'x', 'u', 's', 'f', 'X' };
                int useableParameter = 0;
                int currentIndex = 0;
                StringBuilder result = new StringBuilder();

                // Each step resumes two characters after the last '%', clamped to the text length,
                // so "%%" is copied as a pair and its second '%' never starts a placeholder; for
                // example "100%%d" stays "100%%d".
                for (int i = text.IndexOf("%", StringComparison.OrdinalIgnoreCase); i >= 0; i = text.IndexOf("%", Math.Min(i + 2, text.Length), StringComparison.OrdinalIgnoreCase))
                {
                    //  Add the text until % to the result
                    result.Append(text.Substring(currentIndex, i - currentIndex));

                    string placeHolder = null;
                    if (i + 1 < text.Length)
                    {
                        if (mimickChars.Contains(text[i + 1]))
                            placeHolder = text.Substring(i, 2);
                        else
                            result.Append(text.Substring(i, 2));
                    }
                    else
                    {
                        // A '%' at the very end is copied; currentIndex then passes the end, so
                        // nothing more is appended after the loop.
                        result.Append("%");
                    }

                    if (placeHolder != null)
                    {

                        ILogbookParameter parameter = null;

                        // try to get the next parameter
                        if (logbookItem.Parameters.Count > useableParameter)
                            parameter = logbookItem.Parameters[useableParameter++];

                        if (parameter != null)
                            result.Append(GetString(logbookItem.TextListId, parameter, text.Substring(i, 2)));
                        else
                            result.Append(text.Substring(i, 2));
                    }
                    currentIndex = i + 2;
                }

                if (currentIndex < text.Length)
                    result.Append(text.Substring(currentIndex));

                return result.ToString();
            }
            else
            {
                // Null text yields null rather than an empty string.
                return null;
            }
        }

        /// <summary>
        /// Same scan as the other overload, but with a caller-supplied parameter list and text list
        /// id instead of taking both from a logbook item.
        /// </summary>
        public String ReplaceParameters(String text, IList<ILogbookParameter> parameters, ushort textListId)
        {
            if (text != null)
            {
                char[] mimickChars = new char[] { 'c', 'd', 'x', 'u', 's', 'f', 'X' };
                int useableParameter = 0;
                int currentIndex = 0;
                StringBuilder result = new StringBuilder();
                for (int i = text.IndexOf("%", StringComparison.OrdinalIgnoreCase); i >= 0; i = text.IndexOf("%", Math.Min(i + 2, text.Length), StringComparison.OrdinalIgnoreCase))
                {
                    // Add the text until % to the result
                    result.Append(text.Substring(currentIndex, i - currentIndex));

                    string placeholder = null;
                    if (i + 1 < text.Length)
                    {
                        if (mimickChars.Contains(text[i + 1]))
                            placeholder = text.Substring(i, 2);
                        else
                            result.Append(text.Substring(i, 2));
                    }
                    else
                    {
                        result.Append("%");
                    }

                    if (placeholder != null)
                    {
                        ILogbookParameter param = null;

                        // try to get the next parameter
                        if (parameters.Count > useableParameter)
                            param = parameters[useableParameter++];

                        if (param != null)
                            result.Append(GetString(textListId, param, text.Substring(i, 2)));
                        else
                            result.Append(text.Substring(i, 2));
                    }
                    currentIndex = i + 2;
                }

                if (currentIndex < text.Length)
                    result.Append(text.Substring(currentIndex));

                return result.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reverses the four bytes of a 32-bit value, so 0x11223344 becomes 0x44332211; a low byte
        /// of 0x80 or more makes the result negative.
        /// </summary>
        public static int SwapEndianness(int value)
        {
            int b0 = (value >> 0) & 0xff;
            int b1 = (value >> 8) & 0xff;
            int b2 = (value >> 16) & 0xff;
            int b3 = (value >> 24) & 0xff;

            return (b0 << 24) | (b1 << 16) | (b2 << 8) | (b3 << 0);
        }
    }
}
