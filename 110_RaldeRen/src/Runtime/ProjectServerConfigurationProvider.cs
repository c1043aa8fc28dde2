/*
 * Supplies runtime configuration sections built from the project database's OPC UA channel setup
 * and the server adapter's alarm caches. The section list is "Global" followed by one entry per
 * channel and one per alarm class, each built from a prefix and a name. Section contents are
 * created on request by splitting the section name into a kind and a name. The global section
 * lists the names of every channel, alarm class and alarm group.
 */
using System.Data.OleDb;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Mdb;
using RaldeRen.ProjectServerExtension.Base;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    using System.Collections.Generic;
    using System.Linq;

    class ProjectServerConfigurationProvider : ConfigurationProviderBase
    {
        private const string ChannelSection = "Channels";
        private const string AlarmClassSection = "AlarmClasses";
        private const string AlarmGroupSection = "AlarmGroups";
        private const string GlobalSection = "Global";
        private readonly ServerAdapter serverAdapter;
        private readonly VariableSystem variableSystem;

        public ProjectServerConfigurationProvider(ServerAdapter sa, OleDbConnection mdb)
        {
            this.serverAdapter = sa;
            // Channel configurations are read once when the provider is built, so changes to the
            // database made later are not seen.
            this.variableSystem = mdb.GetOPCUAChannelConfigurations();
        }

        protected override IDictionary<string, object> OnCreateDictionary(string sectionName)
        {
            // The name must split into exactly two parts at '.'. A name that itself contains a
            // dot, or one with no kind prefix, returns null.
            var f = sectionName.Split('.');
            if (f.Length != 2)
            {
                return null;
            }

            switch (f[0])
            {
                case ChannelSection:
                    if (variableSystem.Channels.TryGetValue(f[1], out var channel))
                    {
                        // The channel's dictionary is built from the channel object together with
                        // its OPC UA channel config.
                        return new[]
                        {
                            channel,
                            (object)channel.ChannelConfigs.GetConfig<OPCUAChannelConfig>(),
                        }.ToDictionary();
                    }
                    break;
                case AlarmClassSection:
                    if (serverAdapter.Caches.AlarmClasses.TryGetValue(f[1], out var alarmClass))
                    {
                        return new[]
                        {
                            alarmClass
                        }.ToDictionary();
                    }
                    break;
                // Alarm groups are listed only in the global section, so their names get no
                // dictionary here.
                default:
                    break;
            }

            return null;
        }

        protected override RemClientInformation? OnGetExtensionClientInformation()
        {
            return serverAdapter.ExtensionClientInformation;
        }

        protected override IEnumerable<(string name, IEnumerable<(string name, object value)> items)> OnGetInitialSections()
        {
            yield return (GlobalSection, GetGlobalConfig());
        }

        protected override IEnumerable<RemSpecialFolderValue> OnGetProjectPathProperties()
        {
            return serverAdapter.OnGetProjectPathProperties();
        }

        protected override IEnumerable<string> OnGetSections()
        {
            yield return GlobalSection;

            var channelPrefix = ChannelSection.ToPrefix();
            foreach (var p in variableSystem.Channels)
            {
                yield return channelPrefix + p.Name;
            }

            var alarmClassPrexis = AlarmClassSection.ToPrefix();
            foreach (var ac in serverAdapter.Caches.AlarmClasses.NameKeys)
            {
                yield return alarmClassPrexis + ac;
            }
        }

        private IEnumerable<(string name, object value)> GetGlobalConfig()
        {
            yield return (ChannelSection, variableSystem.Channels.Select(c => c.Name).ToArray());
            yield return (AlarmClassSection, serverAdapter.Caches.AlarmClasses.NameKeys.ToArray());
            yield return (AlarmGroupSection, serverAdapter.Caches.AlarmGroupIds.NameKeys.ToArray());
        }
    }
}
