using System.Globalization;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.TrendServer;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class TrendServerTests
    {
        // A server running under a comma-decimal culture reads a fractional hysteresis stored invariantly ("0.5")
        // as 0.5, both for the definition sent to clients and for the recording threshold.
        [Fact]
        public async Task A_fractional_hysteresis_is_read_the_same_under_a_comma_decimal_culture()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var configuration = new TrendHysteresisConfiguration { Mode = TrendHysteresisMode.Absolute, Value = "0.5", Minimum = "0", Maximum = "200" };

                Assert.Equal(0.5, configuration.ToRemHysteresis().Value);

                var hysteresis = new TrendDataHysteresisObject(configuration);
                await hysteresis.ConnectAsync(null);
                Assert.True(hysteresis.HasChangedEnough(1.0, 0.0));
                Assert.False(hysteresis.HasChangedEnough(0.25, 0.0));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
