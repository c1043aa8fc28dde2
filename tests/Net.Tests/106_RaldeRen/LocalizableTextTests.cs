/*
 * Backs LocalizableText with a dictionary-based ILocalizationValuesService holding text formats
 * for LCIDs 1033 and 1031. The tests check texts built with named parameters in each language,
 * number and bit formats, switching the language of a parameter collection, and text-key and
 * unit-converted parameter values. They also check how NamedTextSegment splits a segment. Service
 * members the tests do not use throw NotImplementedException.
 */
using System.Globalization;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Language;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeShared
{
    public class LocalizableTextTests
    {
        /// <summary>
        /// The runtime's language system as far as texts use it: text formats per language.
        /// </summary>
        private class Texts : ILocalizationValuesService
        {
            private readonly Dictionary<(int, string), string> formats = new Dictionary<(int, string), string>
            {
                { (1033, "@Tank.Level"), "Tank \\@1: @Level@ @Unit@" },
                { (1031, "@Tank.Level"), "Behälter \\@1: @Level@ @Unit@" },
                { (1033, "@Unit.Liter"), "liters" },
                { (1031, "@Unit.Liter"), "Liter" },
                { (1033, "@Tank.Check"), "Level @Level:n6.2@, offset @Offset:t4@, bits @Bits:X@" },
            };

            public Task<TextSegment[]> GetLocalizedTextFragmentsAsync(int lcid, string textKey) => Task.FromResult(formats[(lcid, textKey)].GetStringFragments());
            /// <summary>
            /// The culture of the LCID sets the decimal separator: 12.5 for 1033, 12,5 for 1031.
            /// </summary>
            public IFormatProvider GetFormatProvider(int lcid) => new CultureInfo(lcid);
            public Task<RemParameterValue[]> GetTextParameterValuesAsync(string textKey) => Task.FromResult(new RemParameterValue[0]);
            public Task<string> GetLocalizedFormatAsync(int lcid, string textKey) => throw new NotImplementedException();
            public Task<object> GetLocalizedValueAsync(int lcid, string textKey) => throw new NotImplementedException();
            public Task<RemVariableValue> GetVariableValueAsync(string variableName, bool avoidCache) => throw new NotImplementedException();
            public Task<string> GetLocalizableVariableNameAsync(string variableName) => throw new NotImplementedException();
            public Task<UnitValue> CalculateUnitValueAsync(int lcid, string variableName, object value) =>
                Task.FromResult(variableName == "Tank.Level" ? new UnitValue { ConvertedValue = Convert.ToDouble(value) / 1000, UnitText = "m³" } : null);
            public bool ForceUseUnitOnVariableParameter => false;
            public Task<string> GetLocalizableKeyFromHierarchicalKeyAsync(string hierarchicalKey) => throw new NotImplementedException();
        }

        [Fact]
        public async Task TextIsWrittenWithItsParametersPerLanguage()
        {
            var texts = new Texts();
            // The unit is itself a localizable text, passed as a parameter so it is translated
            // together with the outer text.
            var unit = LocalizableText.Create(texts, "@Unit.Liter", null);
            var text = await LocalizableText.CreateAsync(texts, "@Tank.Level", ("Level", 12.5), ("Unit", unit));

            Assert.Equal("Tank @1: 12.5 liters", await text.GetTextAsync(1033));
            // The same parameters give German wording and a decimal comma.
            Assert.Equal("Behälter @1: 12,5 Liter", await text.GetTextAsync(1031));
        }

        [Fact]
        public async Task NamedParametersAreWrittenWithTheirFormats()
        {
            var texts = new Texts();
            var text = await LocalizableText.CreateAsync(texts, "@Tank.Check", ("Level", 12.5), ("Offset", -5), ("Bits", 1f));

            // A format with a decimal point, a zero-filled negative number, and the 32-bit pattern
            // of a single-precision value.
            Assert.Equal("Level     12.50, offset -005, bits 3F800000", await text.GetTextAsync(1033));
        }

        [Fact]
        public async Task TextIsWrittenInTheLanguageChangedTo()
        {
            // Starts with no parameter values in language 1033.
            var values = await FormattableParameterValueCollection.CreateAsync(new RemParameterValue[0], new Texts(), 1033);
            Assert.Equal("liters", await values.FormatToTextAsync("@Unit.Liter"));

            // After the change, the same key is formatted with the 1031 text.
            await values.LanguageChangedAsync(1031);

            Assert.Equal("Liter", await values.FormatToTextAsync("@Unit.Liter"));
        }

        [Fact]
        public async Task TextParameterTakesTheGivenTextKey()
        {
            var text = new RemLocalizableTextParameterValue { Parameter = new RemLocalizableTextParameter { LocalizableText = "@Unit.Liter" } };

            // The key passed to InitializeAsync replaces @Unit.Liter, which the parameter named.
            await ((IRemParameterValue)text).InitializeAsync(new Texts(), 1033, "@Tank.Level");

            Assert.Equal("@Tank.Level", text.LocalizableText);
        }

        [Fact]
        public async Task UnitVariableValueIsConvertedWhenSet()
        {
            var level = new RemUnitVariableParameterValue { Parameter = new RemVariableParameter { VariableName = "Tank.Level", UseUnitConversion = true } };

            // The raw value 2500 is kept, and the conversion gives 2500 / 1000 = 2.5 with unit m³.
            await level.OnSetParameterValueAsync(new Texts(), 2500.0, 192, DateTime.Now);

            Assert.Equal((2500.0, 2.5, "m³"), (level.RawValue, level.Value, level.UnitText));
        }

        [Fact]
        public void NamedParameterFormatRunsFromTheFirstColon()
        {
            // Only the first colon splits: the name is Start and the format keeps its own colon,
            // lHH:mm; with no dot the property name is null.
            var time = new NamedTextSegment("Start:lHH:mm");
            Assert.Equal(("Start", null, "lHH:mm"), (time.ParameterName, time.ParameterPropertyName, time.ParameterFormat));

            // A dot in the part before the colon splits off a property: Tank and Level, with
            // format n8.2.
            var level = new NamedTextSegment("Tank.Level:n8.2");
            Assert.Equal(("Tank", "Level", "n8.2"), (level.ParameterName, level.ParameterPropertyName, level.ParameterFormat));
        }
    }
}
