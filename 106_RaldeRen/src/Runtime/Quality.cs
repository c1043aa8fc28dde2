namespace RaldeRen.Runtime
{
    /// <summary>
    /// The quality describes how reliable the value of a variable is
    /// </summary>
    public enum Quality
    {
        /// <summary>
        /// No valid value is available
        /// </summary>
        Bad = 0,

        /// <summary>
        /// Quality status uncertain
        /// </summary>
        Uncertain = 64,

        /// <summary>
        /// Valid value
        /// </summary>
        Good = 192,

        /// <summary>
        /// No valid value available because the configuration is wrong
        /// </summary>
        ConfigError = 4,

        /// <summary>
        /// No valid value available because there is no connection to the PLC
        /// </summary>
        NotConnected = 8,

        /// <summary>
        /// No valid value available because the variable can not handle the last
        /// value copied because the value had the wrong type.
        /// </summary>
        DeviceFailure = 12,

        /// <summary>
        /// The value is not valid because it was excluded from the user
        /// </summary>
        SensorFailure = 16,

        /// <summary>
        /// The value is not current anymore and was excluded from the runtime for a
        /// internal reason
        /// </summary>
        LastKnown = 20,

        /// <summary>
        /// No valid value because the driver could not established a valid communication to the
        /// PLC.
        /// </summary>
        CommFailure = 24,

        /// <summary>
        /// No valid value because the variable was shut down and robotPower mode cannot restart
        /// the driver.
        /// </summary>
        OutOfService = 28,

        /// <summary>
        /// The new value could not be calculated so the the variable is used with the last valid
        /// value. This is a special for intermediate values.
        /// </summary>
        LastUsable = 68,

        /// <summary>
        /// The value is only a valid value if the variable is calibrated
        /// </summary>
        SensorCal = 80,

        /// <summary>
        /// The value is not calculated because the PLC value has exceeded a unit limit
        /// </summary>
        EguExceeded = 84,

        /// <summary>
        /// Value is inside the subnormal area
        /// </summary>
        SubNormal = 88,

        /// <summary>
        /// The value is not accessible by the driver because a system function changed the
        /// local overflag to TRUE  (this is only for system driver variables)
        /// </summary>
        LocalOverride = 216,
        Visited = 256,
        Internal = Good | Visited
    }
}
