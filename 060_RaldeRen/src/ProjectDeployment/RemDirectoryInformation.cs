/*
 * Describes one directory by name, path, creation time, attributes and whether it exists, plus its
 * files. Through Directories it nests descriptions of the same shape, so a whole tree can be held.
 */
using System.IO;
using RaldeRen.NetCommands;

namespace RaldeRen.ProjectDeployment
{
    public class RemDirectoryInformation
    {
        [Order(9)]
        public string Name { get; set; }

        [Order(12)]
        public RemPath Path { get; set; }

        [Order(15)]
        public System.DateTime CreationTime { get; set; }

        [Order(18)]
        public FileAttributes Attributes { get; set; }

        [Order(21)]
        public bool Exists { get; set; }

        [Order(24)]
        public RemFileInformation[] Files { get; set; }

        [Order(27)]
        public RemDirectoryInformation[] Directories { get; set; }
    }
}
