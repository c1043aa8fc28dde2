namespace SampleDriver.DynamicFunctions
{
    using System.Linq;

    /// <summary>
    /// Types of the Rollight.
    /// </summary>
    internal enum RollightStyle
    {
        /// <summary>
        /// Not rolling: the pattern keeps its last value.
        /// </summary>
        NotOn = -1,

        /// <summary>
        /// Rolling from right to left.
        /// </summary>
        RightToLeft = 0,

        /// <summary>
        /// Rolling from left to right.
        /// </summary>
        LeftToRight = 1,

        /// <summary>
        /// Rolling backwords.
        /// </summary>
        RightToLeftReverse = 2,

        /// <summary>
        /// Rolling and filling from right to left.
        /// </summary>
        RightToLeftFill = 3,

        /// <summary>
        /// Rolling and filling from left to right.
        /// </summary>
        LeftToRightFill = 4,

        /// <summary>
        /// Rolling and filling backwords and right to left.
        /// </summary>
        RightToLeftFillReverse = 5,

        /// <summary>
        /// Rolling and filling backwords and left to right.
        /// </summary>
        LeftToRightFillReverse = 6,

        /// <summary>
        /// Rolling and clearing from right to left.
        /// </summary>
        RightToLeftFillClear = 7,

        /// <summary>
        /// Rolling and clearing from left to right.
        /// </summary>
        LeftToRightFillClear = 8,
    }
}
