using System;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.TrendServer;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class StorageHandlerTests
    {
        private static RemSample Sample(int minute) =>
            new RemSample { Timestamp = new DateTime(2026, 3, 1, 10, minute, 0, DateTimeKind.Utc), Value = (double)minute };

        // The buffered samples gave a trend only a sample after the interval; the file supplies the sample
        // before the interval, which is kept beside the buffered one.
        [Fact]
        public void A_file_sample_before_the_interval_fills_the_empty_slot()
        {
            var before = Sample(5);
            var after = Sample(50);

            var merged = ("Level", before, (RemSample)null).UpdateIntervall(((RemSample)null, after));

            Assert.Same(before, merged.Item1);
            Assert.Same(after, merged.Item2);
        }

        // The buffered samples gave a trend only a sample before the interval; the file supplies the sample
        // after the interval, which is kept beside the buffered one.
        [Fact]
        public void A_file_sample_after_the_interval_fills_the_empty_slot()
        {
            var before = Sample(5);
            var after = Sample(50);

            var merged = ("Level", (RemSample)null, after).UpdateIntervall((before, (RemSample)null));

            Assert.Same(before, merged.Item1);
            Assert.Same(after, merged.Item2);
        }
    }
}
