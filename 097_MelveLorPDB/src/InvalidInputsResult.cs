using System.Globalization;

namespace MelveLor.PDB
{
    /// <summary>
    /// Whether a value passes a column's invalid inputs, and why not.
    /// </summary>
    public class InvalidInputsResult
    {
        public InvalidInputsResult(bool isAllowed, string information)
        {
            IsAllowed = isAllowed;
            Information = information;
        }

        public bool IsAllowed { get; }

        public string Information { get; }
    }

    public static class InvalidInputsExtensions
    {
        /// <summary>
        /// Checks a value against a column's invalid inputs (ConfigurationEntry.InvalidInputs, the
        /// characters a value must not hold). The parent node's text names the place in the
        /// message.
        /// </summary>
        public static InvalidInputsResult IsAllowed(this string invalidInputs, string parentNodeText, object value)
        {
            string text = value == null ? string.Empty : System.Convert.ToString(value, CultureInfo.CurrentCulture);
            if (!string.IsNullOrEmpty(invalidInputs))
            {
                int index = text.IndexOfAny(invalidInputs.ToCharArray());
                if (index >= 0)
                {
                    string where = string.IsNullOrEmpty(parentNodeText) ? string.Empty : parentNodeText + ": ";
                    return new InvalidInputsResult(false, where + "'" + text + "' holds the invalid character '" + text[index] + "'. Not allowed: " + invalidInputs);
                }
            }
            return new InvalidInputsResult(true, null);
        }
    }
}
