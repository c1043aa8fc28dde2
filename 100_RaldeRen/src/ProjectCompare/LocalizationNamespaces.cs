// Namespaces imported by LanguageSystemLoader.cs, LanguageSystemSaver.cs, LoggingSystemSaver.cs and
// SystemStrings.cs; no type of theirs is used by Project Compare.
namespace RaldeRen.Localization.Shared { }
namespace RaldeRen.Localization.Properties { }
