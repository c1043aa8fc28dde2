/*
 * Converts a variable-access error code into the coarser error code reported for a recipe member.
 */
using System;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeMemberErrorExtensions
    {
        /// <summary>
        /// Four codes map to DatatypeConversionError, six to VariableDoesNotExist, and Succeeded
        /// maps to itself.
        /// </summary>
        public static RemRecipeMemberErrorCode ToRecipeMemberErrorCode(this RemVariableValueErrorCode variableErrorCode)
        {
            switch (variableErrorCode)
            {
                case RemVariableValueErrorCode.TypeOverflow:
                case RemVariableValueErrorCode.InvalidValue:
                    return RemRecipeMemberErrorCode.DatatypeConversionError;

                case RemVariableValueErrorCode.TypeMismatch:
                case RemVariableValueErrorCode.LanguageModelNotSupported:
                    return RemRecipeMemberErrorCode.DatatypeConversionError;

                case RemVariableValueErrorCode.UnknownConnectionGuid:
                case RemVariableValueErrorCode.UnknownDriver:
                case RemVariableValueErrorCode.PlcNotRecognized:
                case RemVariableValueErrorCode.PlcNotConfigured:
                case RemVariableValueErrorCode.VariableNotAvailable:
                case RemVariableValueErrorCode.VariableNotFound:
                    return RemRecipeMemberErrorCode.VariableDoesNotExist;

                case RemVariableValueErrorCode.Succeeded:
                    return RemRecipeMemberErrorCode.Succeeded;
            }

            // Any variable error code not listed above throws ArgumentOutOfRangeException instead
            // of getting a fallback code.
            throw new ArgumentOutOfRangeException(nameof(variableErrorCode), variableErrorCode, null);
        }
    }
}
