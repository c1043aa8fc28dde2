/*
 * A path string paired with an array of special-folder values.
 */
using RaldeRen.NetCommands;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectDeployment
{
    public class RemPath
    {
        [Order(101)]
        public RemSpecialFolderValue[] SpecialFolderValues { get; set; }

        [Order(102)]
        public string Path { get; set; }
    }
}
