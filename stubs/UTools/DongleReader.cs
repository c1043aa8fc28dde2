// Stand-in for the UTools dongle reader: the USB licence dongle and its native access library
// can't be had here. It finds no dongle: InitAsync fails, Type and every check give None, and no
// license value is read, so the Server Manager goes its demo way.
using System;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.IniFile;

namespace RaldeRen.Licensing.IniFile
{
    public class DongleReader : IIniFileReader
    {
        private readonly Func<DebugTraceLevel, string, IDisposable> trace;

        public DongleReader(Func<DebugTraceLevel, string, IDisposable> trace)
        {
            this.trace = trace;
        }

        public DongleType Type { get; private set; } = DongleType.None;

        public Task<bool> InitAsync(bool deviceQuery)
        {
            trace?.Invoke(DebugTraceLevel.Info, "No dongle access on this machine.");
            return Task.FromResult(false);
        }

        public Task<DongleType> CheckDongleTypeAsync() => Task.FromResult(DongleType.None);

        public Task ExitAsync() => Task.CompletedTask;

        [Obsolete]
        public LicenseTypes GetLicenseType() => LicenseTypes.Demo;

        public bool TryGetLicString(string sectionName, string keyName, out string resultValue)
        {
            resultValue = null;
            return false;
        }

        public bool TryGetLicInt(string sectionName, string keyName, out int resultValue)
        {
            resultValue = 0;
            return false;
        }
    }
}
