/*
 * License categories; None is zero, so an unset value reads as None.
 */
namespace Lanrovel.Model.Licenses
{
    public enum LicenseType
    {
        None,
        Single,
        Multi,
        Company,
        Buyout,
        Training,
        Manufacturer,
        Temporary,
        Project,
        Other
    }
}
