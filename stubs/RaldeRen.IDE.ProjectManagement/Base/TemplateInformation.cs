// STAND-IN: replaces the studio's description of a solution or project template
// (RaldeRen.IDE.ProjectManagement.Base, part of the studio host, not in the tree).
using MelveLor;
using RaldeRen.IDE.ProjectManagement.Base.Enum;

namespace RaldeRen.IDE.ProjectManagement.Base
{
    public class TemplateInformation
    {
        public string Name { get; set; }

        /// <summary>The studio version the template belongs to ("7.3", ...).</summary>
        public string Version { get; set; }

        public TemplateTypes TemplateType { get; set; }

        public UITypes UIType { get; set; }

        public ProjectTypes ProjectType { get; set; }

        public DesignerTypes DesignerType { get; set; }

        public override string ToString()
        {
            return $"{this.Name} ({this.Version}, {this.ProjectType}, {this.UIType}, {this.DesignerType})";
        }
    }
}
