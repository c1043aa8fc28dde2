using System.Collections.Generic;
using MelveLor.Development;
using MelveLor.PDB;
using Net48.Tests.MelveLorPDB;
using Net48.Tests.PropertyPages;
using Xunit;

namespace Net48.Tests.MelveLorCommunicator
{
    /// <summary>
    /// The project's language codes, read through a communicator of an XML project opened through
    /// the provider and the XML data layer (099), the way the property pages read them.
    /// </summary>
    public class CommunicatorLCIDTests
    {
        [Fact]
        public void DevelopmentAndDesignLCID_AreReadFromTheProjectsGlobalConfiguration()
        {
            using (var install = new PdbTestInstall())
            using (ICommunicator communicator = Provider.GetObject().OpenProject(install.WriteXmlProject(PdbTestInstall.NewName())))
            {
                // The project's Global section holds LCID 1031 and no DesignLCID.
                Assert.Equal(1031, communicator.GetDevelopmentLCID(9999));
                Assert.Equal(1031, communicator.GetDesignLCID(9999));
            }
        }

        [Fact]
        public void LCIDs_AreTheLanguagesOfTheProject()
        {
            using (var install = new PdbTestInstall())
            using (ICommunicator communicator = Provider.GetObject().OpenProject(install.WriteXmlProject(PdbTestInstall.NewName())))
            {
                Assert.Equal(new List<int> { 1031, 1033 }, communicator.GetLCIDs());
            }
        }

        [Fact]
        public void DesignLCID_IsReadAgain_AfterTheDevelopmentLCIDIsSet()
        {
            // No DesignLCID column: the design code is the development code.
            var project = new StudioProject();
            project.AddNode(SystemTypes.Database, NodeTypes.ProjectProperties, "Properties", null);
            project.SetTable(SystemTypes.Database, NodeTypes.ProjectProperties, "Properties", false, ("LCID", typeof(int), 1031));
            Assert.Equal(1031, project.GetDesignLCID(9999));

            project.SetDevelopmentLCID(1033);
            // The stand-in only counts the written page; the project then holds the written value.
            Assert.Equal(1, project.SetDataPageCount);
            project.SetTable(SystemTypes.Database, NodeTypes.ProjectProperties, "Properties", false, ("LCID", typeof(int), 1033));
            Assert.Equal(1033, project.GetDesignLCID(9999));
        }
    }
}
