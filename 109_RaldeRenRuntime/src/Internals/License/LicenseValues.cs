/*
 * Models single license values that are checked against what the runtime currently uses. The
 * generic base stores the licensed value and the current value, and looks up a named accessor for
 * its section and key at construction. It runs Init, then ValidateValueAsync, then
 * ValidateCurrentValueAsync or ReleaseCurrentValueAsync as usage changes, and notifies an optional
 * callback. Subclasses supply the current value and the comparison. The OEM classes read both from
 * configuration entries and app settings, and compare numbers or strings with a configurable
 * operator.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;

using RaldeRen.Diagnostics;
using RaldeRen.IniFile;
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Internals.IniFile;

namespace RaldeRen.Runtime.Internals.License
{
    internal abstract class LicenseValueBase<T> : ILicenseValue
    {
        /// <summary>
        /// A new random id per instance; it is passed to the callback on attach, check and release
        /// so the callback can tell values apart.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Looks up the accessor for "Section.Key" once. When the pair is not in the reader's
        /// table, propertyValue stays null and subclasses fall back to direct reader lookups.
        /// </summary>
        public LicenseValueBase(LicenseSection section, string key, int execOrder, bool optional)
        {
            Section = section.ToString();
            Key = key;
            ExecOrder = execOrder;
            this.optional = optional;
            JsonIniFileReader.TryGetPropertyValue(Section, Key, out propertyValue);
        }

        /// <summary>
        /// Derives the execution order as key times 5 plus section times 100. Example: section 2
        /// and key 3 give 3*5 + 2*100 = 215. Sections therefore form blocks of 100 as long as key
        /// values stay below 20.
        /// </summary>
        public LicenseValueBase(LicenseSection section, LicenseKey key, bool optional)
            : this(section, key.ToString(), (int)key * 5 + (int)section * 100, optional)
        { }

        /// <summary>
        /// Must run before validation, because later validations and releases pass on the reader
        /// stored here. A default LicenseResult marks a demo license.
        /// </summary>
        public void Init(JsonIniFileReader reader, LicenseType licenseType, LicenseResult license)
        {
            IsDemoLicense = license == default(LicenseResult);
            this.reader = reader;
            OnInit(reader, Section, Key, licenseType, license);
        }

        protected bool IsDemoLicense { get; private set; }

        protected virtual bool OnInit(JsonIniFileReader iniFileReader, string section, string key, LicenseType licenseTypes, LicenseResult license) => true;

        /// <summary>
        /// Optional license values can be determined on executing actual licensed feature.
        /// </summary>
        public virtual Tuple<string, DebugTraceLevel> GetLicenseInformationToTrace()
        {
            // An optional value that never received a licensed value is reported as skipped at
            // Basic level instead of listing its values.
            if (optional && !hasValue)
                return new Tuple<string, DebugTraceLevel>($"License skipped '{Key}'", DebugTraceLevel.Basic);

            return new Tuple<string, DebugTraceLevel>($"Licensed {Key}: {CurrentValue}({Value})", DebugTraceLevel.Detail);
        }

        public virtual bool RequiresInitialValidation => true;

        public virtual string GetLicenseErrorToTrace()
        {
            return $"Invalid license {Key}: {CurrentValue}({Value})";
        }

        /// <summary>
        /// Reads the current value, validates it and stores the outcome in Valid. Optional values
        /// return Valid even when the check fails, so only required values can make the result
        /// Invalid.
        /// </summary>
        public async Task<LicenseResult> ValidateValueAsync()
        {
            CurrentValue = OnGetCurrentValue();
            var valid = await OnValidateValue(reader, CurrentValue).ConfigureAwait(false);
            Valid = valid;

            return Valid ? LicenseResult.Valid : optional ? LicenseResult.Valid : LicenseResult.Invalid;
        }

        /// <summary>
        /// default / base implementation for license value validation
        /// </summary>
        /// <param name="jsonIniFileReader"></param>
        /// <param name="currentValue"></param>
        /// <returns></returns>
        protected virtual async Task<bool> OnValidateValue(JsonIniFileReader jsonIniFileReader, T currentValue)
        {
            // Without a typed expression accessor, the current value is compared with the stored
            // licensed value. With one, the license server is asked first. A non-null answer sets
            // the licensed value and alone decides validity, skipping the local comparison.
            if (!(propertyValue is IPropertyExpression<T> propertyExpression))
                return OnCheckValue(currentValue, Value);

            var result = await propertyExpression.RequestValueAsync(jsonIniFileReader, currentValue).ConfigureAwait(false);
            if (result != null)
            {
                // value is requested from license server
                SetLicenseValue(result.Value);
                return result.Valid;
            }

            // With no server answer the value is read locally; if that read fails, the previously
            // stored licensed value is used for the comparison.
            if (propertyExpression.TryGetValue(jsonIniFileReader, out T licenseValue))
            {
                SetLicenseValue(licenseValue);
            }

            return OnCheckValue(currentValue, Value);
        }

        /// <summary>
        /// Only one callback is kept: a new call replaces the previous one, and null clears it
        /// without notification.
        /// </summary>
        public void AddCallback(ILicenseValueCallback cb)
        {
            valueCallback = cb;
            if (cb != null)
                cb.OnCallbackAttached(Section, Key, Id);
        }

        /// <summary>
        /// returns true if this instance represents license value is for specified parameters
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Is(string section, string key) =>
            Section == section && Key == key;

        /// <summary>
        /// Both overloads set hasValue, which decides whether an optional value is traced as
        /// skipped.
        /// </summary>
        protected void SetLicenseValue(T value)
        {
            hasValue = true;
            Value = value;
        }
        protected void SetLicenseValue(T value, T current)
        {
            hasValue = true;
            Value = value;
            CurrentValue = current;
        }

        public T Value { get; private set; }
        public T CurrentValue { get; private set; }
        public bool Valid { get; private set; }
        /// <summary>
        /// Falls back to "Section/Key" with a slash when no accessor was found, unlike the dotted
        /// lookup key.
        /// </summary>
        public string PropertyFullName => propertyValue?.FullName ?? (Section + "/" + Key);

        /// <summary>
        /// Updates the current value and recomputes validity using only the subclass comparison,
        /// with no server request, then tells the callback. Exceptions from the comparison or the
        /// callback are swallowed, so the release hook still runs.
        /// </summary>
        public Task ReleaseCurrentValueAsync(T current, object infoTag = null)
        {
            CurrentValue = current;
            try
            {
                Valid = OnCheckValue(CurrentValue, Value);
                valueCallback?.OnReleaseLicense(Id, infoTag ?? PropertyFullName, Value, current);
            }
            catch
            {
            }

            return OnReleaseValueAsync(reader, current);
        }

        protected virtual Task OnReleaseValueAsync(JsonIniFileReader jsonIniFileReader, T current)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The callback is told the source of the check: the given tag (a client's information), else the value's name.
        /// </summary>
        public async Task<bool> ValidateCurrentValueAsync(T current, object infoTag = null)
        {
            CurrentValue = current;
            
            // Unlike ValidateValueAsync, the optional flag does not soften this result, and the
            // callback can veto. Valid is true only if the check passes and the callback, when
            // present, agrees.
            var valid = await OnValidateValue(reader, current).ConfigureAwait(false);
            valid = Valid = valid && (valueCallback?.OnCheckLicense(Id, infoTag ?? PropertyFullName, Value, CurrentValue) ?? true);

            return valid;
        }


        public NamedLicenseValue GetLicenseValue()
        {
            return new NamedLicenseValue
            {
                Current = CurrentValue,
                Valid = Valid,
                License = Value,
                Name = PropertyFullName,
            };
        }

        public string Section { get; }
        public int ExecOrder { get; }
        public string Key { get; }
        protected IPropertyValue PropertyValue => propertyValue;

        IPropertyValue propertyValue;
        JsonIniFileReader reader;
        bool hasValue;
        readonly bool optional;
        ILicenseValueCallback valueCallback;

        /// <summary>
        /// override with code to get current value
        /// </summary>
        /// <returns></returns>
        protected abstract T OnGetCurrentValue();

        /// <summary>
        /// override with code to detemrine validity by comparing current values
        /// with license file values
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="licenseValue"></param>
        /// <returns></returns>
        protected abstract bool OnCheckValue(T currentValue, T licenseValue);
    }

    /// <summary>
    /// Specialisation LicenseValueBase used for OEM int configuration entries.
    /// </summary>
    internal class OemLicenseIntValue : LicenseValueBase<uint>
    {
        LicenseResult InvalidResult { get; } = LicenseResult.Invalid;

        /// <summary>
        /// Always optional. Reads the app settings "LicenseValue.&lt;key&gt;.Comparison" and
        /// "LicenseValue.&lt;key&gt;.Result" case-insensitively. A missing or unparsable setting
        /// leaves Comparison at the enum's default value.
        /// </summary>
        public OemLicenseIntValue(RemDwordConfigEntry oemConfigEntry, int execOrder)
            : base(LicenseSection.OemConfigurationDword, oemConfigEntry.Key, execOrder, true)
        {
            OemConfigEntry = oemConfigEntry;
            if (Enum.TryParse(ConfigurationManager.AppSettings["LicenseValue." + oemConfigEntry.Key + ".Comparison"], true, out OemNumericComparison comparison))
                Comparison = comparison;

            if (Enum.TryParse(ConfigurationManager.AppSettings["LicenseValue." + oemConfigEntry.Key + ".Result"], true, out LicenseResult license))
                InvalidResult = license;
        }

        public OemNumericComparison Comparison { get; }

        public RemDwordConfigEntry OemConfigEntry { get; }

        /// <summary>
        /// Tries the table accessor first; only when there is none does it ask the reader directly,
        /// and a null reader then gives false. The cast to uint wraps negatives, so -1 becomes
        /// 4294967295.
        /// </summary>
        protected override bool OnInit(JsonIniFileReader iniFileReader, string section, string key, LicenseType licenseTypes, LicenseResult license)
        {
            int intValue = 0;
            if (PropertyValue?.TryGetIntValue(iniFileReader, out intValue) ?? iniFileReader?.TryGetLicInt(section, key, out intValue) ?? false)
            {
                SetLicenseValue((uint)intValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A missing config entry counts as 0.
        /// </summary>
        protected override uint OnGetCurrentValue() => OemConfigEntry?.Value ?? 0;

        protected override bool OnCheckValue(uint currentValue, uint licenseValue) =>
            this.ValidateIntValue(currentValue, licenseValue);

        /// <summary>
        /// Skips the base's server request, so validity is only the local comparison against the
        /// value read in OnInit.
        /// </summary>
        protected override Task<bool> OnValidateValue(JsonIniFileReader jsonIniFileReader, uint currentValue) =>
            Task.FromResult(OnCheckValue(currentValue, Value));
    }

    /// <summary>
    /// Specialisation LicenseValueBase used for OEM string configuration entries.
    /// </summary>
    internal class OemLicenseStringValue : LicenseValueBase<string>
    {
        public OemStringComparison Comparison { get; } = OemStringComparison.Equals;
        LicenseResult InvalidResult { get; } = LicenseResult.Invalid;

        /// <summary>
        /// Same settings lookup as the int form, but Comparison starts as Equals.
        /// </summary>
        public OemLicenseStringValue(RemStringConfigEntry oemConfigEntry, int execOrder)
            : base(LicenseSection.OemConfigurationDword, oemConfigEntry.Key, execOrder, true)
        {
            OemConfigEntry = oemConfigEntry;
            if (Enum.TryParse(ConfigurationManager.AppSettings["LicenseValue." + oemConfigEntry.Key + ".Comparison"], true, out OemStringComparison comparison))
                Comparison = comparison;

            if (Enum.TryParse(ConfigurationManager.AppSettings["LicenseValue." + oemConfigEntry.Key + ".Result"], true, out LicenseResult license))
                InvalidResult = license;
        }

        public RemStringConfigEntry OemConfigEntry { get; }

        protected override bool OnInit(JsonIniFileReader iniFileReader, string section, string key, LicenseType licenseTypes, LicenseResult license)
        {
            string val = null;
            // Same accessor-first order as the int form; a null string from the accessor still
            // counts as found and is stored.
            if ((PropertyValue?.TryGetStringValue(iniFileReader, out val) ?? iniFileReader.TryGetLicString(section, key, out val)))
            {
                SetLicenseValue(val);
                return true;
            }

            return false;
        }

        protected override string OnGetCurrentValue() => OemConfigEntry?.Value;
        protected override bool OnCheckValue(string currentValue, string licenseValue) =>
            this.ValidateStringValue(currentValue, licenseValue);

        protected override Task<bool> OnValidateValue(JsonIniFileReader jsonIniFileReader, string currentValue) =>
            Task.FromResult(OnCheckValue(currentValue, Value));
    }

    internal static class OemLicenseValueExtensions
    {
        /// <summary>
        /// A null configured value always passes. Otherwise the configured text is tested against
        /// the licensed text. For example, with EndsWith "plant-07" passes for "07", while unlisted
        /// comparisons use Equals.
        /// </summary>
        internal static bool ValidateStringValue(this OemLicenseStringValue oemLicenseValue, string cfg, string lic)
        {
            if (cfg == null)
                return true;

            return oemLicenseValue.Comparison switch
            {
                OemStringComparison.Contains => cfg.Contains(lic),
                OemStringComparison.EndsWith => cfg.EndsWith(lic),
                OemStringComparison.StartsWith => cfg.StartsWith(lic),
                _ => cfg.Equals(lic),
            };
        }

        /// <summary>
        /// The configured value is on the left. With GreaterOrEquals, configured 8 against licensed
        /// 5 passes and 3 fails. Unlisted comparisons use equality.
        /// </summary>
        internal static bool ValidateIntValue(this OemLicenseIntValue oemLicenseValue, uint cfg, uint lic)
        {
            return oemLicenseValue.Comparison switch
            {
                OemNumericComparison.GreaterOrEquals => cfg >= lic,
                OemNumericComparison.LessOrEquals => cfg <= lic,
                OemNumericComparison.GreaterThan => cfg > lic,
                OemNumericComparison.LessThan => cfg < lic,
                OemNumericComparison.NotEquals => cfg != lic,
                _ => cfg == lic,
            };
        }
    }
}
