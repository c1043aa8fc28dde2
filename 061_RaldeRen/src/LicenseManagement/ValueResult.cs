namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Represents a requested license value together with its validity flag.
    /// </summary>
    /// <typeparam name="T">The type of the license value.</typeparam>
    public class ValueResult<T>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ValueResult{T}"/>.
        /// </summary>
        /// <param name="value">The license value.</param>
        /// <param name="valid">A value indicating whether the license value is valid.</param>
        public ValueResult(T value, bool valid)
        {
            // Value is stored as given, so a null reference value is allowed. Valid is independent
            // of whether Value is null.
            Value = value;
            Valid = valid;
        }

        /// <summary>
        /// Gets the license value.
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Gets a value indicating whether the license value is valid.
        /// </summary>
        public bool Valid { get; }
    }
}
