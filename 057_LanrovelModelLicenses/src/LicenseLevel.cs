namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Numeric values are ordered from lowest to highest level, starting at None = 0.
    /// </summary>
    public enum LicenseLevel
    {
        Invalid = -1,
        None = 0,
        Advanced = 1,
        Professional = 2,
        Ultimate = 3,
        Easy = 4,
        Expert = 5,
        VirtualCommissioning = 6,
        W = 7
    }
}
