/*
 * Checks that Factory.Get<ILEMService>() and ServiceFactory.GetLEMService() both create the
 * service type that a host names in the executable's appSettings. The test writes the stub's
 * assembly-qualified name under the interface's full name and under its short name. It then saves
 * the file and refreshes the cached section before asking either factory.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using FAST.UI.Service;
using FAST.UI.Service.Contracts;
using Xunit;

namespace Net.Tests.FASTUIService
{
    public class ServiceFactoryTests
    {
        /// <summary>The LEM service a host names in its appSettings.</summary>
        public class ConfiguredLemService : ILEMService
        {
            /// <summary>
            /// Every member returns an empty, null or false result, because the test checks only
            /// which concrete type the factories create.
            /// </summary>
            public Task<IEnumerable<LEM>> GetItems() => Task.FromResult<IEnumerable<LEM>>(new LEM[0]);
            public Task<LEM> GetItem(int key) => Task.FromResult<LEM>(null);
            public Task<bool> SetItem(LEM item, string key) => Task.FromResult(false);
            public Task<bool> SetItems(List<LEM> items, uint key1, string key2) => Task.FromResult(false);
            public IEnumerable<LEMEntry> GetSubItems() => new LEMEntry[0];
            public LEMEntry GetSubItem(uint key1, string key2) => null;
            public void AddItem(LEM newItem) { }
            public void UpdateItem(uint key, LEM updatedItem) { }
            public void DeleteItem(uint key) { }
            public void UpdateItems(IEnumerable<LEM> updatedItems) { }
        }

        [Fact]
        public void ServicesAreCreatedFromTheTypeNamedInAppSettings()
        {
            string typeName = typeof(ConfiguredLemService).AssemblyQualifiedName;
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Both key spellings are written so the test holds whichever one a factory looks up.
            // Removing each key first keeps a rerun from adding a second value under an existing
            // key.
            foreach (string key in new[] { typeof(ILEMService).FullName, nameof(ILEMService) })
            {
                config.AppSettings.Settings.Remove(key);
                config.AppSettings.Settings.Add(key, typeName);
            }
            config.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, ConfigurationManager would keep serving the appSettings it
            // cached before the save.
            ConfigurationManager.RefreshSection("appSettings");

            Assert.IsType<ConfiguredLemService>(Factory.Get<ILEMService>());
            Assert.IsType<ConfiguredLemService>(ServiceFactory.GetLEMService());
        }
    }
}
