namespace RaldeRen.Runtime.Shared
{
    /// <summary>
    /// Names of the attached parameters for a trend.
    /// </summary>
    public enum AttachedTrendParameterNames
    {
        /// <summary>
        /// Maximum of the view in view coordinates (relative to the view)
        /// </summary>
        ViewMaximum,

        /// <summary>
        /// Minimum of the view in view coordinates (relative to the view)
        /// </summary>
        ViewMinimum,

        /// <summary>
        /// Number of samples which can be displayed at the same time.
        /// </summary>
        ViewMaximumDisplaySampleCount,

        /// <summary>
        /// Selects how the curve is painted.
        /// </summary>
        ViewDrawMode,

        /// <summary>
        /// Bottom of the tolerance band
        /// </summary>
        ToleranceBandLowerLimit,

        /// <summary>
        /// Color of the bottom of the tolerance band
        /// </summary>
        ToleranceBandLowerLimitColor,

        /// <summary>
        /// Top of the tolerance band
        /// </summary>
        ToleranceBandUpperLimit,

        /// <summary>
        /// Color of the top of the tolerance band
        /// </summary>
        ToleranceBandUpperLimitColor,

        /// <summary>
        /// Exceeds of the tolerance band
        /// </summary>
        ToleranceBandExceededLineStyle,

        /// <summary>
        /// These three have no doc comments but continue the implicit numbering. The list starts at
        /// ViewMaximum = 0, so LineColor is 9, LineStyle is 10 and LineWidth is 11. Inserting or
        /// reordering any member renumbers all later ones.
        /// </summary>
        LineColor,
        LineStyle,
        LineWidth
    };
}
