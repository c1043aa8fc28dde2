using System;
using RaldeRen.License.Systems;

namespace RaldeRen.License
{
    public interface ILicenseSystemOptions<T>
    {
        EnableSystem System { get; set; }

        T Options { get; }

        void ModifyOptions(Action<T> setOptionsAction);
    }

    public interface IProjectServer
    {
        EnableOption ParameterTemplates { get; }

        ClientCounter MaxClients { get; }

        ClientCounter MaxActiveVariables { get; }

        int MaxProjectServers { get; }

        bool OpcUaServer { get; }

        ILicenseSystemOptions<Languages> Languages { get; }

        ILicenseSystemOptions<Variables> Variables { get; }

        ILicenseSystemOptions<Alarms> Alarms { get; }

        ILicenseSystemOptions<Events> Events { get; }

        ILicenseSystemOptions<Trends> Trends { get; }

        ILicenseSystemOptions<Users> Users { get; }
    }

    public enum LicenseType
    {
        Runtime,
        Professional,
        Ultimate,
        Hyper,
        Oem,

        /// <summary>
        /// A development license; the runtime stops the project after 4 h.
        /// </summary>
        Development,

        /// <summary>
        /// A development license with restrictions; counted as development.
        /// </summary>
        DevelopmentRestricted,

        /// <summary>
        /// No license read.
        /// </summary>
        Unknown,
    }

    public enum EnableSystem
    {
        Options,
        OptionsAll,
        Disabled,
    }

    /// <summary>
    /// Server versions are looked up per project server in LicenseFile, with the member order
    /// giving the underlying int.
    /// </summary>
    public enum KnownProjectServer: int
    {
        RaldeRenCps_V703,
        RaldeRenCps_V704,
        RaldeRenCps_V7xx,

        /// <summary>
        /// The 7.3 project server, under the name the Server Manager uses for it.
        /// </summary>
        RaldeRen5 = RaldeRenCps_V703,

        /// <summary>
        /// The 7.4 project server, under the name the Server Manager uses for it.
        /// </summary>
        SybeRen = RaldeRenCps_V704,

        /// <summary>
        /// The project server of the first session, the 7.3 server; the runtime names its licence
        /// value paths after it.
        /// </summary>
        Session0 = RaldeRenCps_V703,
    }
}
