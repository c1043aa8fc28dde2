/*
 * Tab names kept as string constants. Each value is spelled exactly like its field name, so the
 * text can be used wherever a tab is picked by name.
 */
namespace MelveLor.IDE.Gui
{
    public class TabNames
    {
        public const string StartTab = "StartTab";
        public const string ViewTab = "ViewTab";
        public const string ModernUIProjectTab = "ModernUIProjectTab";
        public const string WebUIProjectTab = "WebUIProjectTab";
        public const string ExtrasTab = "ExtrasTab";
        public const string HelpTab = "HelpTab";
    }
}
