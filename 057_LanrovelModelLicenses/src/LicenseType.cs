/*
 * License types: the negative values mark Unsupported and Unknown, 0 means None, and 1 to 12 name
 * each kind of license.
 */
namespace Lanrovel.Model.Licenses
{
    public enum LicenseType
    {
        Unsupported = -2,
        Unknown = -1,
        None = 0,
        Single = 1,
        Multiple = 2,
        Company = 3,
        Buyout = 4,
        Training = 5,
        Manufacturer = 6,
        Temporary = 7,
        Project = 8,
        Other = 9,
        Demo = 10,
        Academy = 11,
        Technician = 12
    }
}
