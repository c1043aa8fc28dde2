namespace RaldeRen.Provider
{
    /// <summary>
    /// The customer licence entered in the project (licensee and key); the project only stores it.
    /// </summary>
    public class CustomerLicense
    {
        public string Licensee { get; set; }

        public string LicenseKey { get; set; }
    }
}
