/*
 * Holds fixed names as constants: Name and Value for symbols, plus Application, Components,
 * Dialogs, Intern and ApplicationServer. Because they are const, their values are compiled into
 * each caller.
 */
using RaldeRen.Localization.Shared;

namespace RaldeRen.ProjectCompare.Model
{
    class SystemStrings
    {
        //Symbol Names
        public const string Name = "Name";
        public const string Value = "Value";

        public const string Application = "Application";
        public const string Components = "Components";
        public const string Dialogs = "Dialogs";
        public const string Intern = "Intern";
        public const string ApplicationServer = "ApplicationServer";
    }
}
