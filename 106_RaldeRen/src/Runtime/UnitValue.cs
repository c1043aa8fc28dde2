namespace RaldeRen.Runtime
{
    /// <summary>
    /// Keeps the raw value alongside its unit-converted form and the unit text.
    /// </summary>
    public class UnitValue
    {
        /// <summary>
        /// unit string
        /// </summary>
        public string UnitText
        {
            get; set;
        }
        /// <summary>
        /// converted value 
        /// </summary>
        public object ConvertedValue
        {
            get; set;
        }
        /// <summary>
        /// raw value
        /// </summary>
        public object RawValue
        {
            get; set;
        }
    }
}
