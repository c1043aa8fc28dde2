/*
 * Holds one archive name string, set at construction and changeable afterwards.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class ArchiveName
    {
        public string Name { get; set; }

        public ArchiveName(string name)
        {
            Name = name;
        }
    }
}
