/*
 * Writes recipe-system messages to a DebugTraceSource; each helper chooses its own level and trace
 * group and formats its arguments into one line. The two helpers that take result lists log only
 * entries whose ErrorCode is not Succeeded. They write nothing when the list is null or holds no
 * failures.
 */
using System;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using System.Collections.Generic;
using System.Linq;


namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeSystemDebugTraceSourceExtensions
    {       
        public static void LogSendGetFromFileError(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, IEnumerable<RemRecipeMemberResult> errors)
        {
            var errorArray = errors?.Where(e => e.ErrorCode != RemRecipeMemberErrorCode.Succeeded)?.ToArray();

            if (errorArray is null || errorArray.Any() == false)
                return;

            // Each failed entry is appended as "\r" + name + ":" + code, so failures A with X and
            // B with Y give "\rA:X\rB:Y" at the end of the message.
            var message = errorArray?.Aggregate("", (str, next) => str + "\r" + next.VariableName + ":" + next.ErrorCode.ToString());

            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Send, $"Error(s) occurred while retrieving recipe values from file: {message}");
        }

        public static void LogSendSetBufferError(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, IEnumerable<RemRecipeMemberResult> errors)
        {
            var errorArray = errors?.Where(e => e.ErrorCode != RemRecipeMemberErrorCode.Succeeded)?.ToArray();

            if (errorArray is null || errorArray.Any() == false)
                return;

            // Uses the same filtering and "\r"-separated formatting as the file-read helper, but
            // reports a failed write to the buffer.
            var message = errorArray?.Aggregate("", (str, next) => str + "\r" + next.VariableName + ":" + next.ErrorCode.ToString());

            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Send, $"Failed to write recipe values to buffer: {message}");
        }

        public static void LogSendSetRecipeError(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, RemRecipeActionSuccess result)
        {
            // The result's ToString output is placed in parentheses.
            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Send, $"Failed to write recipe values from buffer to process ({result})");
        }

        public static void LogOpFailedNoData(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, string opName)
        {
            // Logged at Info level in the Changes group, whereas the other fixed-group helpers log
            // warnings.
            traceSource.WriteLine(DebugTraceLevel.Info, RecipeSystemTraceGroups.Changes, $"Failed to {opName} - no data in buffer");
        }

        public static void LogRecipeClassMustBeEnabled(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, string className)
        {
            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Configuration, $"Requested recipe class '{className}' must be enabled.");
        }

        public static void LogRecipeClassDoesNotExist(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, string className)
        {
            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Configuration, $"Requested recipe class '{className}' does not exist.");
        }

        public static void LogRecipeBufferDoesNotExist(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, string className, string machineName)
        {
            // The message contains both the class name and, in parentheses, the machine name.
            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Configuration, $"Requested recipe buffer of class '{className}'({machineName}) is not created yet.");
        }

        /// <summary>
        /// This is the only helper whose trace group is chosen by the caller; it logs at Error
        /// level with the exception's full ToString text.
        /// </summary>
        public static void LogUnknownException(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, Exception ex, RecipeSystemTraceGroups traceGroup)
        {
            traceSource.WriteLine(DebugTraceLevel.Error, traceGroup, $"Unknown exception occurred: {ex}");
        }

        public static void LogRecipeStructureTooDeep(this DebugTraceSource<RecipeSystemTraceGroups> traceSource, int maxDepth, string name)
        {
            // Goes to the CyclicFunctionCalls group and reports the caller's depth limit together
            // with the recipe name.
            traceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.CyclicFunctionCalls, $"Operation of recipe '{name}' stopped at a depth of {maxDepth}. Possible recursion or too many nested subclasses.");
        }
    }
}
