/*
 * Defines the RaldeRenCPS limits block for one version, and a wrapper that records for each
 * licensed system whether it is disabled, fully enabled or enabled with specific limits.
 * LicenseSystemOptions keeps one options object and derives its System state by comparing that
 * object with a default instance. GetOrAddOptions finds or creates the wrapper for a system type
 * on a RaldeRenCPS, so callers can edit it with ModifyOptions.
 */
using System;
using RaldeRen.License.Systems;

namespace RaldeRen.License
{
    public class LicenseSystemOptions<T> : ILicenseSystemOptions<T>
        where T : class, new()
    {
        /// <summary>
        /// One shared instance per closed type T, used only as the comparison baseline. If T does
        /// not override Equals, every other instance differs and System reports Options.
        /// </summary>
        private static readonly T defaultValue = new T();
        private T options = new T();

        public EnableSystem System
        {
            // A Languages object with MaxCount 5 differs from the default and reports Options. One
            // with all fields unset reports OptionsAll, and a null object reports Disabled.
            get
            {
                if (options == null)
                    return EnableSystem.Disabled;
                if (!options.Equals(defaultValue))
                    return EnableSystem.Options;
                return EnableSystem.OptionsAll;
            }
            // Only Disabled has an effect and any other value is ignored. A disabled system comes
            // back only through ModifyOptions or the Options setter.
            set
            {
                if (value == EnableSystem.Disabled)
                    options = null;
            }
        }

        public void ModifyOptions(Action<T> setOptionsAction)
        {
            if (options == null)
                options = new T();
            setOptionsAction?.Invoke(options);
        }

        public T Options
        {
            // Outside the Options state this getter yields null. The JSON writer leaves out nulls,
            // so it stores limits only when they differ from the defaults.
            get => System != EnableSystem.Options
                ? null
                : options;
            set => options = value; // always store it locally
        }

        /// <summary>
        /// The interface view returns the stored object directly, so under OptionsAll, reads
        /// through IProjectServer see default values rather than null.
        /// </summary>
        T ILicenseSystemOptions<T>.Options => options;
    }

    public static class ProjectServerExtensions
    {
        /// <summary>
        /// Retrieves the options associated with the specified systems from the project server.
        /// </summary>
        /// <typeparam name="T">The Option type of the Instance you want to retrieve.</typeparam>
        /// <param name="projectServer">
        /// The project server from which to retrieve the license options.
        /// </param>
        /// <returns>An instance of a specified licence option.</returns>
        public static ILicenseSystemOptions<T> GetOrAddOptions<T>(this RaldeRenCPS projectServer)
            where T : class, new()
        {
            // Dispatch is by simple type name. A matching case stores the wrapper on projectServer
            // if it is absent. The default case returns a new wrapper that is not stored anywhere.
            switch (typeof(T).Name)
            {
                case nameof(Systems.Languages):
                    projectServer.Languages = projectServer.Languages ?? new LicenseSystemOptions<Systems.Languages>();
                    return (ILicenseSystemOptions<T>)projectServer.Languages;
                case nameof(Systems.Variables):
                    projectServer.Variables = projectServer.Variables ?? new LicenseSystemOptions<Systems.Variables>();
                    return (ILicenseSystemOptions<T>)projectServer.Variables;
                case nameof(Systems.Alarms):
                    projectServer.Alarms = projectServer.Alarms ?? new LicenseSystemOptions<Systems.Alarms>();
                    return (ILicenseSystemOptions<T>)projectServer.Alarms;
                case nameof(Systems.Events):
                    projectServer.Events = projectServer.Events ?? new LicenseSystemOptions<Systems.Events>();
                    return (ILicenseSystemOptions<T>)projectServer.Events;
                case nameof(Systems.Trends):
                    projectServer.Trends = projectServer.Trends ?? new LicenseSystemOptions<Systems.Trends>();
                    return (ILicenseSystemOptions<T>)projectServer.Trends;
                case nameof(Systems.Users):
                    projectServer.Users = projectServer.Users ?? new LicenseSystemOptions<Systems.Users>();
                    return (ILicenseSystemOptions<T>)projectServer.Users;
                default:
                    return new LicenseSystemOptions<T>();
            }
        }
    }


    /// <summary>
    /// The explicit IProjectServer members expose the same wrappers as read-only interfaces.
    /// Because they are not public, the reflection walk skips them, so each path appears only once.
    /// </summary>
    public class RaldeRenCPS : IProjectServer
    {
        public EnableOption ParameterTemplates { get; set; }
        public ClientCounter MaxClients { get; set; }
        public ClientCounter MaxActiveVariables { get; set; }
        public int MaxProjectServers { get; set; }
        public bool OpcUaServer { get; set; }

        public LicenseSystemOptions<Systems.Languages> Languages { get; set; }
        public LicenseSystemOptions<Systems.Variables> Variables { get; set; }
        public LicenseSystemOptions<Systems.Alarms> Alarms { get; set; }
        public LicenseSystemOptions<Systems.Events> Events { get; set; }
        public LicenseSystemOptions<Systems.Trends> Trends { get; set; }
        public LicenseSystemOptions<Systems.Users> Users { get; set; }

        ILicenseSystemOptions<Systems.Languages> IProjectServer.Languages => Languages;
        ILicenseSystemOptions<Systems.Variables> IProjectServer.Variables => Variables;
        ILicenseSystemOptions<Systems.Alarms> IProjectServer.Alarms => Alarms;
        ILicenseSystemOptions<Systems.Events> IProjectServer.Events => Events;
        ILicenseSystemOptions<Systems.Trends> IProjectServer.Trends => Trends;
        ILicenseSystemOptions<Systems.Users> IProjectServer.Users => Users;
    }
}
