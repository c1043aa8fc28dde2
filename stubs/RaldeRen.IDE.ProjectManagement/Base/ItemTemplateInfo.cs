// STAND-IN: replaces the studio's item templates of a project (RaldeRen.IDE.ProjectManagement.Base,
// part of the studio host, not in the tree): a template file and the folders they are kept in.
using System.Collections.Generic;

namespace RaldeRen.IDE.ProjectManagement.Base
{
    public class ItemTemplateInfo
    {
        public string FileName { get; set; }
    }

    public class ItemTemplateFolder
    {
        public List<ItemTemplateInfo> ItemTemplateInfos { get; } = new List<ItemTemplateInfo>();

        public List<ItemTemplateFolder> SubFolders { get; } = new List<ItemTemplateFolder>();
    }
}
