using RaldeRen.LicenseManagement;
using RaldeRen.License;
using RaldeRen.RuntimeManagement;
using RaldeRen.Diagnostics;

#pragma warning disable CS0612
namespace RaldeRen.Licensing
{
    internal interface ILicenseInformation
    {
        RaldeRen.License.LicenseFile LicenseFile { get; }
        RaldeRen.LicenseManagement.ValidationResult Result { get; }
        RaldeRen.LicenseManagement.LicenseSource Source { get; }
    }

    /// <summary>
    /// Both calls identify the holder of a shared value by project host and project server.
    /// </summary>
    internal interface ISharedLicenseValue
    {
        string PropertyFullName { get; }
        RaldeRen.LicenseManagement.LicenseValue RequestValue(IProjectHost projectHost, RaldeRen.License.IProjectServer projectServer, object requestedValue);
        void ReleaseValue(IProjectHost projectHost, RaldeRen.License.IProjectServer projectServer);
    }
}
#pragma warning restore CS0612
