/*
 * Plain contact record with name lines, phone, mail and postal fields. LicenseFile uses it for the
 * vendor block, and CustomerInfo extends it for the licensee.
 */
namespace RaldeRen.License
{
    public class AddressInfo
    {
        public string Name { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Phone { get; set; }
        public string Mail { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
    }
}
