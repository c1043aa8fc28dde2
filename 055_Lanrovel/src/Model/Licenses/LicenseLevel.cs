/*
 * License levels in declared order, with None being zero and the default.
 */
namespace Lanrovel.Model.Licenses
{
    public enum LicenseLevel
    {
        None,
        Advanced,
        Professional,
        Ultimate
    }
}
