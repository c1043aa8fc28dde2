// STAND-IN: replaces the studio's converters of saved template kinds (RaldeRen.IDE.ProjectManagement.Base,
// part of the studio host, not in the tree): the name an enum value was saved under back to the value.
using MelveLor;
using RaldeRen.IDE.ProjectManagement.Base.Enum;

namespace RaldeRen.IDE.ProjectManagement.Base
{
    public static class UITypesConverter
    {
        public static UITypes ChangeType(string value)
        {
            return (UITypes)System.Enum.Parse(typeof(UITypes), value, true);
        }
    }

    public static class ProjectTypesConverter
    {
        public static ProjectTypes ChangeType(string value)
        {
            return (ProjectTypes)System.Enum.Parse(typeof(ProjectTypes), value, true);
        }
    }

    public static class DesignerTypesConverter
    {
        public static DesignerTypes ChangeType(string value)
        {
            return (DesignerTypes)System.Enum.Parse(typeof(DesignerTypes), value, true);
        }
    }
}
