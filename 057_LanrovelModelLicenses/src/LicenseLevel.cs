namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Numeric values are ordered from lowest to highest level, starting at None = 0.
    /// </summary>
    public enum LicenseLevel
    {
        None = 0,
        Advanced = 1,
        Professional = 2,
        Ultimate = 3
    }
}
