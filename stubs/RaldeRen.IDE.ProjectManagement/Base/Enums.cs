// STAND-IN: replaces the template kinds of the studio's project management
// (RaldeRen.IDE.ProjectManagement.Base.Enum, part of the studio host, not in the tree). The kind of
// project a template makes is MelveLor.ProjectTypes.
namespace RaldeRen.IDE.ProjectManagement.Base.Enum
{
    /// <summary>Where a template comes from: the studio's installation or a XAML description.</summary>
    public enum TemplateTypes
    {
        Installation,
        Xaml
    }

    /// <summary>The user interface a template's project is made for (Group: a solution template).</summary>
    public enum UITypes
    {
        Group,
        WinForms,
        WPF,
        HTML5
    }

    /// <summary>The designer a template's project is edited with (Group: a solution template).</summary>
    public enum DesignerTypes
    {
        Group,
        WinForms,
        WPF
    }
}
