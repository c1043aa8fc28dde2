namespace RaldeRen.Settings
{
    /// <summary>
    /// Whether a trend records with a hysteresis.
    /// </summary>
    public enum HysteresisMode
    {
        WithoutHysteresis,
    }
}
