/*
 * Describes an action on one RecipeNote and names the recipe and class it belongs to.
 */
using System;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeNoteChange
    {
        public string Action { get; set; }
        public RecipeNote Note { get; set; }
        public string Class { get; set; }
        public string Recipe { get; set; }
    }

}
