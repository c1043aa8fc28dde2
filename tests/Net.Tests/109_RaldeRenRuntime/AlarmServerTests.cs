using RaldeRen.Runtime.AlarmServer.Internals;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class AlarmServerTests
    {
        // An event value given as text that is above the signed 32-bit range but fits an unsigned one is
        // converted to its number.
        [Fact]
        public void An_unsigned_32_bit_number_given_as_text_is_converted()
        {
            Assert.Equal(3000000000UL, ((object)"3000000000").CastToUlong());
        }
    }
}
