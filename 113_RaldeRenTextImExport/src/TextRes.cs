// The tool's texts come from the shared RaldeRen.Localization text table.
global using TextRes = RaldeRen.Localization.TextRes;
