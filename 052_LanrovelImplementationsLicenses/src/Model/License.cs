namespace Lanrovel.Implementations.Licenses.Model
{
    using System;
    using Lanrovel.Model.Licenses;

    /// <summary>
    /// A registered licence: number, user, company and installation date.
    /// </summary>
    internal class License : ILicense
    {
        public string LicenseNumber { get; set; }

        public bool IsInstalledByLanrovelAdministration { get; set; }

        public DateTime InstallationDate { get; set; }

        public string UserName { get; set; }

        public string CompanyName { get; set; }
    }
}
