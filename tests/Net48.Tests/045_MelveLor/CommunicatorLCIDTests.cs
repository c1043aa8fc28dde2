using MelveLor.Development;
using MelveLor.PDB;
using Net48.Tests.MelveLorPDB;
using Xunit;

namespace Net48.Tests.MelveLorCommunicator
{
    /// <summary>
    /// The project's language codes, read through a communicator of an opened project the way the
    /// property pages read them.
    /// </summary>
    public class CommunicatorLCIDTests
    {
        [Fact]
        public void DevelopmentAndDesignLCID_AreReadFromTheProjectProperties()
        {
            using (var install = new PdbTestInstall())
            using (ICommunicator communicator = Provider.GetObject().OpenProject(install.WriteXmlProject(PdbTestInstall.NewName())))
            {
                // The data layer's project properties hold LCID 1033 and DesignLCID 1036.
                Assert.Equal(1033, communicator.GetDevelopmentLCID());
                Assert.Equal(1036, communicator.GetDesignLCID());
            }
        }
    }
}
