/*
 * Checks how ServerAdapterFactory picks the server core assembly from the project file type: a
 * found assembly without the adapter type, a missing Mdb core and an unknown type each give a
 * different result.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeShared
{
    public class ServerAdapterFactoryTests
    {
        [Fact]
        public void ProjectTypePicksTheServerCoreAssembly()
        {
            var dir = Directory.CreateTempSubdirectory("servercore").FullName;
            try
            {
                // Any assembly under the XML server core's file name: it is found and loaded, and
                // holds no RaldeRen.Runtime.ServerAdapter.
                var anyAssembly = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "System.Xml.XPath.XDocument.dll");
                // The copy is given the file name the XML project type looks for, so loading it
                // succeeds but no adapter type is found.
                File.Copy(anyAssembly, Path.Combine(dir, "SybeRen.Server.Core.dll"));

                // The XML type finds the copied assembly but no adapter in it, so LoadServer
                // returns null instead of throwing.
                Assert.Null(ServerAdapterFactory.LoadServer(ProjectFileType.XmlProjectFile, Path.Combine(dir, "missing"), dir));
                // No Mdb core assembly exists in dir, so the type cannot be loaded.
                var mdb = Assert.Throws<TypeLoadException>(() => ServerAdapterFactory.LoadServer(ProjectFileType.MdbDatabase, dir));
                Assert.Equal("Failed to load RaldeRen.Runtime.ServerAdapter from SybeRen.Server.Core.Mdb.", mdb.Message);
                // An unknown project type is rejected as invalid data.
                Assert.Throws<InvalidDataException>(() => ServerAdapterFactory.LoadServer(ProjectFileType.Unknown, dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
