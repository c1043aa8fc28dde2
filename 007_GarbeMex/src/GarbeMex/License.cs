/*
 * Models the vendor, licensee, product and OEM device type read from a licence file, and builds
 * short display texts from them. Both helpers return an empty string when their section is
 * missing, and append the optional part only when it is present.
 */
namespace GarbeMex
{
    // The rest of a device licence file that the EASY UI pre-compatibility check (006) matches
    // against the device type:
    // <License><Vendor>..</Vendor><Licensee>..</Licensee><Product>..</Product><Oem><DeviceType>c550</DeviceType></Oem>
    // <RaldeRen><WebClients>2</WebClients><Powertags>250</Powertags></RaldeRen></License>
    public partial class LicenseModel
    {
        public LicenseVendor Vendor { get; set; }
        public LicenseLicensee Licensee { get; set; }
        public LicenseProduct Product { get; set; }
        public LicenseOem Oem { get; set; }

        public string GetLicenseeInfo()
        {
            if (Licensee == null)
                return string.Empty;
            // Company follows a comma only when set: Name "Ops" with Company "Plant 2" gives "Ops,
            // Plant 2". A null Name without a company returns null, not an empty string.
            return string.IsNullOrEmpty(Licensee.Company) ? Licensee.Name : Licensee.Name + ", " + Licensee.Company;
        }

        public string GetProductDescription()
        {
            if (Product == null)
                return string.Empty;
            // Same pattern with a space: Name "Runtime" with Version "2.1" gives "Runtime 2.1",
            // and an empty Version gives just "Runtime".
            return string.IsNullOrEmpty(Product.Version) ? Product.Name : Product.Name + " " + Product.Version;
        }
    }

    public partial class RaldeRenLicense
    {
        public int WebClients { get; set; }
    }

    public class LicenseVendor
    {
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Phone { get; set; }
        public string Mail { get; set; }
    }

    public class LicenseLicensee
    {
        public string Name { get; set; }
        public string Company { get; set; }
    }

    public class LicenseProduct
    {
        public string Name { get; set; }
        public string Version { get; set; }
    }

    public class LicenseOem
    {
        public string DeviceType { get; set; }
    }
}
