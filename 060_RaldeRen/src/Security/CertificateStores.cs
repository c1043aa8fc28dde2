/*
 * Names four certificate stores, with fixed values 0 through 3.
 */
namespace RaldeRen.Security
{
    public enum CertificateStores
    {
        Applications = 0,
        Certificates = 1,
        MachineDefault = 2,
        Rejected = 3
    }
}
