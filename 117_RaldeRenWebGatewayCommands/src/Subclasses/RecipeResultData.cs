/*
 * Reports on one recipe of a class: its details, two flags for whether it has changes for the file
 * and for the PLC, an error string, and the results per member.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeResultData
    {
        public string Class { get; set; }
        public string Recipe { get; set; }
        public RecipeInfoDetails Details { get; set; }
        public bool HasChangesForFile { get; set; }
        public bool HasChangesForPlc { get; set; }
        public string Error { get; set; }
        public List<RecipeValue> MemberResults { get; set; }
    }
}
