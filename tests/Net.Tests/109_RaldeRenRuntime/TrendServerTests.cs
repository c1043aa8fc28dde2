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

        // A mean filter of depth 3 averages the last three samples: 1, 2, 3, 4 give (2+3+4)/3.
        [Fact]
        public void A_mean_filter_averages_the_configured_number_of_samples()
        {
            var filter = new TrendDataFilterObject(new TrendValueFilterConfiguration { Mode = TrendValueFilterMode.AverageValue, Depth = 3 });

            filter.Filter(1);
            filter.Filter(2);
            filter.Filter(3);

            Assert.Equal(3.0, filter.Filter(4));
        }
    }
}
