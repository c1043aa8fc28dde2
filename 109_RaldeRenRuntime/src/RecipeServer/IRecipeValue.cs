/*
 * A recipe value with its variable name, the type from its definition, and a per-member error
 * code.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeValue
    {
        string VariableName { get; }
        Type DefinitionValueType { get; }
        object Value { get; }
        RemRecipeMemberErrorCode ErrorCode { get; }
    }
}
