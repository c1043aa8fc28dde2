using System;
using System.Threading.Tasks;

namespace RaldeRen.LicenseManagement
{
    public interface IProjectHostLicense
    {
        /// <summary>
        /// The caller passes its ClientInfo.Id. A result other than JsonLicense puts
        /// RemoteJsonReader into demo mode.
        /// </summary>
        Task<ProjectLicense> GetLicenseAsync(Guid projectId);

        /// <summary>
        /// Returns a flat list of license values, that are not added to the license Options, because they are dynamic
        /// </summary>
        Task<string[]> GetSharedValuesAsync(Guid projectId);

        /// <summary>
        /// A null result or a null License is treated by the client as unavailable.
        /// </summary>
        Task<LicenseValue> RequestSharedLicenseValueAsync(Guid projectId, string valuePropertyName, object requestedValue);

        /// <summary>
        /// The Guid and property name are expected to match the earlier request.
        /// </summary>
        Task ReleaseSharedLicenseValueAsync(Guid projectId, string valuePropertyName, object currentValue);
    }

    public interface IProjectLicense
    {
        Task<JsonLicense> GetLicenseAsync();

        Task<string[]> GetValueNamesAsync();

        Task<LicenseValue> GetCurrentValueAsync(string valueName);

        Task<LicenseValuesResult> GetCurrentValuesAsync(string[] valueNames);
    }
}
