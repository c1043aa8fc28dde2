/*
 * Describes a recipe buffer change by action and source strings, plus its result data.
 */
using System;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeBufferChange
    {
        public string Action { get; set; }
        public string Source { get; set; }
        public RecipeResultData Result { get; set; }
    }
}
