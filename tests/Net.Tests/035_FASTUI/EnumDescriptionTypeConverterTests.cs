/*
 * Checks the converter registered for these enums. It shows a member's description, else the
 * member's name, and an empty string rather than the number for a value no member defines.
 */
using System.ComponentModel;
using FAST.UI.Runtime;
using Xunit;

namespace Net.Tests.FASTUIRuntime
{
    public class EnumDescriptionTypeConverterTests
    {
        [Fact]
        public void ShowsDescription_ElseMemberName_ElseEmptyForUndefinedValue()
        {
            TypeConverter compType = TypeDescriptor.GetConverter(typeof(E_LMHTREE_COMPTYPE));
            Assert.Equal("OPC UA Server", compType.ConvertToString(E_LMHTREE_COMPTYPE.LMH_COMPONENT_TYPE_OPC_UA_Server));
            // A value cast from a raw number still converts when it matches a member.
            Assert.Equal("Device", compType.ConvertToString((E_LMHTREE_COMPTYPE)0x65));

            TypeConverter serviceId = TypeDescriptor.GetConverter(typeof(E_LMH_SERVICE_ID));
            Assert.Equal("LMH_SERVICE_LAM", serviceId.ConvertToString(E_LMH_SERVICE_ID.LMH_SERVICE_LAM));

            Assert.Equal(string.Empty, compType.ConvertToString((E_LMHTREE_COMPTYPE)0x1));
        }
    }
}
