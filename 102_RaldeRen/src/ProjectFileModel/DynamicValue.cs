/*
 * Holds a number that is either a constant or a variable name, convertible to and from strings.
 * Implicit conversions parse and format with the current culture, while the ITransform pair
 * Forward and Backward uses the invariant culture and acts only for the Minimum and Maximum
 * property names. Equality treats constants and variables as distinct kinds.
 */
using System;
using System.Globalization;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel
{
    public class DynamicValue : ITransform
    {
        /// <summary>
        /// Starts as constant zero, so HasValue is true before any input.
        /// </summary>
        public DynamicValue()
        {
            Value = 0;
        }

        public string VariableName { get; set; }

        public double? Value { get; set; }

        public bool IsConstant => Value.HasValue;

        public bool IsVariable => !string.IsNullOrEmpty(VariableName);

        public bool HasValue => IsConstant || IsVariable;

        public static implicit operator string(DynamicValue d)
        {
            if (d.IsConstant)
            {
                // Formats with the current culture, unlike Forward.
                return d.Value.ToString();
            }
            return d.VariableName;
        }

        public static implicit operator DynamicValue(string stringData)
        {
            if (string.IsNullOrEmpty(stringData))
            {
                return new DynamicValue();
            }

            if (double.TryParse(stringData, out var resultValue))
            {
                return new DynamicValue { Value = resultValue };
            }

            // Text that does not parse as a double becomes a variable, e.g. "Speed" gives
            // VariableName "Speed" and Value null.
            return new DynamicValue { VariableName = stringData, Value = null };
        }

        private bool Equals(DynamicValue other)
        {
            // XOR makes a constant never equal a non-constant.
            if (other.IsConstant ^ IsConstant)
            {
                return false;
            }

            // Both sides are the same kind here, so variables compare by name and constants by
            // value.
            return IsVariable ? string.Equals(VariableName, other.VariableName) : Value.Equals(other.Value);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((DynamicValue) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Mirrors Equals: constants hash by value, others by name, with a null name giving 0.
            return IsConstant ? Value.GetHashCode() : (VariableName?.GetHashCode() ?? 0);
        }

        public static bool operator ==(DynamicValue left, DynamicValue right)
        {
            // Static object.Equals handles null operands before calling the override.
            return Equals(left, right);
        }

        public static bool operator !=(DynamicValue left, DynamicValue right)
        {
            return !Equals(left, right);
        }

        public void Backward(object source, string propertyName)
        {
            if (propertyName != nameof(AnalogueInputKfzIcons.Minimum) && propertyName != nameof(AnalogueInputKfzIcons.Maximum)) return;

            var str = source.ToString();
            // With the invariant culture "1.5" becomes 1.5, and text that fails to parse is stored
            // as a variable name.
            if (double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out var v))
            {
                Value = v;
                VariableName = null;
            }
            else
            {
                VariableName = str;
                Value = null;
            }
        }

        public object Forward(string propertyName)
        {
            if (propertyName != nameof(AnalogueInputKfzIcons.Minimum) && propertyName != nameof(AnalogueInputKfzIcons.Maximum)) return null;

            // A variable name takes precedence, and a null Value yields an empty string.
            return IsVariable ? VariableName : Value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
}
