using System.Globalization;
using RaldeRen.Diagnostics;
using RaldeRen.IniFile;
using RaldeRen.LicenseManagement;

namespace RaldeRen.Licensing.IniFile;

/// <summary>
/// Reads a legacy license ini file: the MAC-bound development license ("torrerel[MAC].lic") or an
/// OEM license file named by the device. Its values are read as "[Section] Key=Value" lines. The
/// check values (Lic1, Lic2) are made with the vendor's key, which is not part of this tree, so a
/// file found here is reported as being for other hardware and never counts as licensed.
/// </summary>
internal sealed class IniFileReader : IIniFileReader, IDisposable
{
    private readonly Func<DebugTraceLevel, string, IDisposable>? trace;
    private readonly Dictionary<string, string> values = new(StringComparer.OrdinalIgnoreCase);

    public IniFileReader(Func<DebugTraceLevel, string, IDisposable>? trace)
    {
        this.trace = trace;
    }

    public DongleType Type { get; private set; } = DongleType.None;

    public Task<ValidationResult> ReadMacFileAsync(IEnumerable<string> directories) =>
        ReadAsync(directories.Where(Directory.Exists)
            .SelectMany(dir => Directory.EnumerateFiles(dir, "torrerel*.lic"))
            .FirstOrDefault(MacInfo.IsValidMacFileName), DongleType.MacLicense);

    public Task<ValidationResult> ReadOemFileAsync(IEnumerable<string> directories, string fileName) =>
        ReadAsync(directories.Select(dir => Path.Combine(dir, fileName)).FirstOrDefault(File.Exists), DongleType.LicFile);

    private async Task<ValidationResult> ReadAsync(string? path, DongleType type)
    {
        values.Clear();
        Type = DongleType.None;
        if (path == null)
        {
            trace?.Invoke(DebugTraceLevel.Verbose, "No license ini file found.");
            return ValidationResult.NoLicense;
        }

        trace?.Invoke(DebugTraceLevel.Info, $"Reading license ini file '{path}'.");
        string section = string.Empty;
        foreach (string rawLine in await File.ReadAllLinesAsync(path).ConfigureAwait(false))
        {
            string line = rawLine.Trim();
            if (line.StartsWith('[') && line.EndsWith(']'))
                section = line[1..^1].Trim();
            else if (line.IndexOf('=') is var pos and > 0)
                values[section + "." + line[..pos].Trim()] = line[(pos + 1)..].Trim();
        }

        Type = type;
        if (!TryGetLicString(LicenseSection.License.ToString(), LicenseKey.Lic1.ToString(), out _) ||
            !TryGetLicString(LicenseSection.License.ToString(), LicenseKey.Lic2.ToString(), out _))
            throw new LicenseException($"License file '{path}' has no check values.");

        // The check values can't be verified without the vendor's key.
        return ValidationResult.WrongDeviceId;
    }

    [Obsolete]
    public LicenseTypes GetLicenseType() =>
        TryGetLicInt(LicenseSection.License.ToString(), LicenseKey.Development.ToString(), out int development) && development != 0
            ? LicenseTypes.Development
            : LicenseTypes.Runtime;

    public bool TryGetLicString(string sectionName, string keyName, out string resultValue) =>
        values.TryGetValue(sectionName + "." + keyName, out resultValue!);

    public bool TryGetLicInt(string sectionName, string keyName, out int resultValue)
    {
        resultValue = 0;
        return TryGetLicString(sectionName, keyName, out string text) &&
               int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out resultValue);
    }

    public void Dispose() => values.Clear();
}
