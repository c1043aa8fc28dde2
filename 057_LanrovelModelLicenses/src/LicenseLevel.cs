/*
 * License levels, with Invalid at -1, None at 0, and 1 to 7 naming each level.
 */
namespace Lanrovel.Model.Licenses
{
    public enum LicenseLevel
    {
        Invalid = -1,
        None = 0,
        Advanced = 1,
        Professional = 2,
        Easy = 3,
        Expert = 4,
        VirtualCommissioning = 5,
        W = 6,
        Ultimate = 7
    }
}
