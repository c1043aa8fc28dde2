using System.Collections;
using RaldeRen.ProcessManagement;
using RaldeRen.Runtime.Shared;
using Xunit;
using static Net.Tests.RuntimeHost.RuntimeHostStartTests;

namespace Net.Tests.MdbRuntimeHost
{
    /// <summary>
    /// The Server Manager (111) looks for the MDB runtime host (036) by the assembly name it starts it under.
    /// </summary>
    public class MdbRuntimeHostTests
    {
        [Fact]
        public void The_server_manager_finds_the_MDB_runtime_host_by_its_name()
        {
            string bin = Path.Combine(BinDirectory("036_RaldeRen"), "..", "net48");

            var found = DirectoryUtil.SearchForAssembly(new[] { bin }, new Hashtable(), RuntimeServerProcessConstants.MdbRuntimeAssemblyName);

            Assert.NotNull(found);
        }
    }
}
