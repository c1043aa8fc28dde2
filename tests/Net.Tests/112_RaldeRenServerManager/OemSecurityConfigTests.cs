/*
 * Checks that UpdateOemSecurityConfig, given a device-info plug-in type whose only entry is key
 * 10, leaves the authentication flag and both the SSL and TCP flags as they were set.
 * DeviceEntriesOnly answers reads from a single dictionary and throws NotSupportedException for
 * any write.
 */
using RaldeRen.Oem;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager;
using Xunit;

namespace Net.Tests.ServerManagerProgram
{
    /// <summary>
    /// Does the OEM's part: a device-info plug-in that holds only its device entries and, like a
    /// dictionary, throws for a key it does not hold, so it gives no security flags.
    /// </summary>
    public class OemSecurityConfigTests
    {
        public class DeviceEntriesOnly : IOemDeviceInfo
        {
            private readonly Dictionary<uint, DeviceInfoEntry> entries = new() { [10] = new DeviceInfoEntry { Key = 10, Name = "SerialNumber", Value = "4711" } };

            public Task<DeviceInfoEntry[]> GetEntriesAsync() => Task.FromResult(entries.Values.ToArray());
            /// <summary>
            /// Single throws for any name other than "SerialNumber", so a lookup by name fails just
            /// as one by an unknown key does.
            /// </summary>
            public Task<string> GetValueAsync(string keyName) => Task.FromResult(entries.Values.Single(e => e.Name == keyName).Value);
            /// <summary>
            /// The dictionary indexer throws KeyNotFoundException for any key except 10.
            /// </summary>
            public Task<string> GetValueAsync(uint key) => Task.FromResult(entries[key].Value);
            public Task SetValueAsync(string keyName, string value) => throw new NotSupportedException();
            public Task SetValueAsync(uint key, string value) => throw new NotSupportedException();
            public Task<string> GetKeyNameAsync(uint key) => Task.FromResult(entries[key].Name);
            public Task<bool> HasKeyAsync(uint key) => Task.FromResult(entries.ContainsKey(key));
            public Task<uint[]> GetKeysAsync() => Task.FromResult(entries.Keys.ToArray());
        }

        [Fact]
        public void A_plug_in_without_security_entries_leaves_authentication_and_both_channels_as_set()
        {
            // All three flags start true, so any change made by UpdateOemSecurityConfig would show
            // up as a false below.
            var settings = new ServerManagerSettings { IsAuthenticationServiceEnabled = true };
            settings.Communication.SslEnabled = true;
            settings.Communication.TcpEnabled = true;

            settings.UpdateOemSecurityConfig<DeviceEntriesOnly>();

            Assert.True(settings.IsAuthenticationServiceEnabled);
            Assert.True(settings.Communication.SslEnabled);
            Assert.True(settings.Communication.TcpEnabled);
        }
    }
}
