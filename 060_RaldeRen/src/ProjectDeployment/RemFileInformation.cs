/*
 * Describes one file by name, path, extension, creation time, length, attributes, existence and a
 * hash identifier string. Each property is numbered by an Order attribute, in steps of three from
 * 9 to 30.
 */
using RaldeRen.NetCommands;
using System;
using System.IO;

namespace RaldeRen.ProjectDeployment
{
    public class RemFileInformation
    {
        [Order(9)]
        public string Name { get; set; }

        [Order(12)]
        public RemPath Path { get; set; }

        [Order(15)]
        public DateTime CreationTime { get; set; }

        [Order(18)]
        public string Extension { get; set; }

        [Order(21)]
        public string HashId { get; set; }

        [Order(24)]
        public long Length { get; set; }

        [Order(27)]
        public FileAttributes Attributes { get; set; }

        [Order(30)]
        public bool Exists { get; set; }
    }
}
