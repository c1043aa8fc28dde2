using FAST.UI.DataProcessing;
using FAST.UI.LEM;
using FAST.UI.Logging;
using RaldeRen.Runtime.VariableServer;
using Xunit;

namespace Net.Tests.FASTUILEM
{
    public class LEMServiceTargetGroupsTests
    {
        /// <summary>
        /// A device description without logbook target groups (the LEM provider's dictionaries stay empty): the LEM
        /// module's start-up write of the target group variables reports false instead of faulting its task, which
        /// nobody awaits (an unobserved exception when the runtime ends).
        /// </summary>
        [Fact]
        public async Task Target_groups_missing_from_the_device_description_are_reported_not_thrown()
        {
            var targetGroups = new LEMServiceTargetGroups(new Logger(new FileHandling()), new VariableConnectionManager(null));
            Assert.False(await targetGroups.WriteLEMTargetGroupVariablesAsync(new Dictionary<string, string>(), new Dictionary<string, int>()));
        }
    }
}
