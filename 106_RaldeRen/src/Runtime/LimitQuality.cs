namespace RaldeRen.Runtime
{
    /// <summary>
    /// The quality-focused bits of the quality of a variable.
    /// </summary>
    public enum LimitQuality : ushort
    {
        /// <summary>
        /// Values 0 to 3 fit the two low bits, which every Quality value leaves clear.
        /// </summary>
        Ok = 0,
        Low = 1,
        High = 2,
        Const = 3
    }

}
