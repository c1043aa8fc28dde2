/*
 * Licensee record: the AddressInfo fields plus CC and CN. The reflection walk in
 * LicenseFileValueExtensions leaves CC out.
 */
namespace RaldeRen.License
{
    public class CustomerInfo : AddressInfo
    {
        public string CC { get; set; }
        public string CN { get; set; }
    }
}
