namespace RaldeRen.Runtime
{
    /// <summary>
    /// The main quality state of a variable.
    /// </summary>
    public enum MainQuality : ushort
    {
        /// <summary>
        /// Matches Quality shifted right by 6: Good is 192 &gt;&gt; 6 = 3 and Uncertain is 64
        /// &gt;&gt; 6 = 1.
        /// </summary>
        Bad = 0,
        Uncertain = 1,
        VariableConfigNotOk = 2,
        Good = 3
    }
}
