using System;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeMemberErrorExtensions
    {
        /// <summary>
        /// Folds detailed variable errors into three recipe member categories. A value not listed
        /// throws, so new variable error codes must be added here.
        /// </summary>
        public static RemRecipeMemberErrorCode ToRecipeMemberErrorCode(this RemVariableValueErrorCode variableErrorCode)
        {
            switch (variableErrorCode)
            {
                case RemVariableValueErrorCode.TooLong:
                case RemVariableValueErrorCode.InvalidValue:
                    return RemRecipeMemberErrorCode.InvalidValue;

                case RemVariableValueErrorCode.UnknownTypeConversion:
                case RemVariableValueErrorCode.LanguageModelNotSupported:
                    return RemRecipeMemberErrorCode.DataFormatError;

                // Connection, driver and PLC configuration problems all surface to the recipe as a
                // variable that cannot be found.
                case RemVariableValueErrorCode.UnknownConnectionGuid:
                case RemVariableValueErrorCode.UnknownDriver:
                case RemVariableValueErrorCode.PlcNotRecognized:
                case RemVariableValueErrorCode.PlcNotConfigured:
                case RemVariableValueErrorCode.VariableNotAvailable:
                case RemVariableValueErrorCode.VariableNotFound:
                    return RemRecipeMemberErrorCode.VariableNotFound;

                case RemVariableValueErrorCode.None:
                    return RemRecipeMemberErrorCode.None;
            }

            throw new ArgumentOutOfRangeException(nameof(variableErrorCode), variableErrorCode, null);
        }
    }
}
