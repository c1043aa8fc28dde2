/*
 * Unit tests for runtime value handling: quality checks, reading the last entry of a stream,
 * element-wise comparison and merging of arrays, writing into a bit section of a variable, and
 * turning a nested clause into log filters.
 */
using RaldeRen.Async;
using RaldeRen.Runtime;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.MultidimensionalArrays;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeShared
{
    /// <summary>
    /// Values as the runtime merges, compares and reads them: qualities, arrays, bit sections,
    /// streams and log filters.
    /// </summary>
    public class RuntimeValueTests
    {
        /// <summary>
        /// Quality 193 must count as good through both the ushort extension and the DataQuality
        /// wrapper.
        /// </summary>
        [Fact]
        public void GoodQualityWithLimitBitsIsGood()
        {
            Assert.True(((ushort)193).IsGood());
            Assert.True(new DataQuality(193).IsGood);
        }

        [Fact]
        public async Task LastEntryOfAStreamIsRead()
        {
            var stream = new ReadOnlyInMemoryStream<int>(new[] { 1, 2, 3 });

            Assert.Equal(3, await stream.LastAsync());
            // An empty stream has no last entry, so LastAsync yields the default int value, 0.
            Assert.Equal(0, await new ReadOnlyInMemoryStream<int>(new int[0]).LastAsync());
        }

        [Fact]
        public void ArrayComparisonFlagsTheDifferingElements()
        {
            // The flag array gets one flag per compared element, which is why ToArray below
            // returns three values.
            var changed = new MultidimensionalArray<bool>(new[] { 3 }, new[] { 0 });

            // CompareArrays returns true because one element differs, and it sets the flag only at
            // index 1, where 2 became 5.
            Assert.True(changed.CompareArrays(new[] { 1, 2, 3 }, new[] { 1, 5, 3 }));
            Assert.Equal(new[] { false, true, false }, changed.ToArray());

            Assert.False(new MultidimensionalArray<bool>(new[] { 2 }, new[] { 0 }).CompareArrays(new[] { 1, 2 }, new[] { 1, 2 }));
        }

        [Fact]
        public void TwoDimensionalArrayIsMergedElementByElement()
        {
            // The returned array holds the new values; the changed flags follow row-major order:
            // [0,0] kept, [0,1] 2→9, [1,0] 3→8, [1,1] kept.
            var merged = TypeCode.Int32.ConvertToOrgTypeArray(new[,] { { 1, 2 }, { 3, 4 } }, new[,] { { 1, 9 }, { 8, 4 } }, out var changed);

            Assert.Equal(new[,] { { 1, 9 }, { 8, 4 } }, (int[,])merged);
            Assert.Equal(new[] { false, true, true, false }, changed.ToArray());
        }

        [Fact]
        public void BitSectionWriteKeepsTheBitsOutsideTheSection()
        {
            // Bits 2..4 of the variable; 15 does not fit in three bits.
            var address = new VariableAddressInfo("Status{.2..4}");

            // Old bit 8 (256) is kept; 15 is cut to three bits (7) and shifted left by 2 (28),
            // giving 284.
            Assert.Equal(0b1_000_11100, address.GetCacheElementValue(0b1_000_00000, 15));
        }

        [Fact]
        public void OrFilterKeepsACategoryWithoutEvents()
        {
            var builder = ClauseBuilder<HistoricalLogEntryColumns>.Create();
            // The three conditions sit inside one And group, so together they produce a single
            // filter.
            builder.And(sub =>
            {
                sub.Where(HistoricalLogEntryColumns.CategoryFullName).Equals("Kiln")
                    .And(HistoricalLogEntryColumns.EventName).Equals("Start")
                    .Or(HistoricalLogEntryColumns.CategoryFullName).Equals("Dryer");
            });

            var filter = Assert.Single(new LogFilterCreator().CreateObject(builder.ContainingList.Select(c => c.ToRemClause()).ToArray()));

            Assert.Equal(new[] { "Kiln", "Dryer" }, filter.CategoryNames);
            // The "Dryer" branch has no event condition, so its event name is null, paired
            // position by position with the category names.
            Assert.Equal(new[] { "Start", null }, filter.EventNames);
        }
    }
}
