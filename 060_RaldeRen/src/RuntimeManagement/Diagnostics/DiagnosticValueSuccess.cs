/*
 * Result codes of the data access diagnostics calls, where 0 (Succeeded) means success.
 */
namespace RaldeRen.RuntimeManagement.Diagnostics;

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DiagnosticValueSuccess
{
    Succeeded = 0,

    ElementDoesNotExist = 1,

    TypeConversionError = 2,

    TypeNotEqual = 3,

    Failed = 4,

    Unknown = 5,
}
