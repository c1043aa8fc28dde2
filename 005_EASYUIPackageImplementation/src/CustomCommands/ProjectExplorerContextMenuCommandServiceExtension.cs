/*
 * Adjusts the Project Explorer context menu based on the first selected node. When that node is a
 * plant file under the project's MyFiles folder, a CommandDummy entry is appended to the list
 * passed in, and that same list is returned. Other branches read the node's system and node types
 * or match technical data point events without changing the menu.
 */
using System.Collections.Generic;
using System.Linq;
using IDE.Extensibility.ContextMenu.ContextMenuItems;
using IDE.Extensibility.ContextMenu.ProjectExplorer;
using MelveLor.PDB;

namespace EASY.UI.PackageImplementation.CustomCommands
{
    public class ProjectExplorerContextMenuCommandServiceExtension : ProjectExplorerContextMenuCommandService
    {
        public override List<ContextMenuItem> ModifyContextMenu(ProjectExplorerContextMenuProvider contextMenuProvider, List<ContextMenuItem> contextMenuCommands)
        {
            // Only the first selected node is considered; with no selection it is null, the
            // null-conditional checks below skip every branch, and the list comes back unchanged.
            ProjectExplorerViewNode selectedNode = contextMenuProvider.SelectedNodes.FirstOrDefault();

            if (selectedNode?.NodeType != null &&
                selectedNode.NodeType?.DesignNodeType != DesignTypes.None)
            {
                if (selectedNode.NodeType?.ProcessDataNodeType != NodeTypes.None)
                {
                    var systemType = selectedNode.NodeType.ProcessDataSystemType;
                    var nodeType = selectedNode.NodeType.ProcessDataNodeType;
                    string enumSystemTypeName = systemType.ToString();
                    string enumNodeTypeTypeName = nodeType.ToString();
                }
                else
                {
                    var type = selectedNode.NodeType;
                    type?.DesignNodeType.ToString();
                }
            }

            // The relative path must begin with the project name followed by \MyFiles, e.g.
            // project "Demo" matches "Demo\MyFiles\plan.xml".
            if (selectedNode?.NodeType != null &&
                selectedNode.NodeType.DesignNodeType == DesignTypes.PlantFile &&
                selectedNode.RelativePath.StartsWith($"{selectedNode?.SelectedProject.ProjectName}\\MyFiles"))
            {
                // The list is changed in place, so the caller's list also holds the new item.
                contextMenuCommands.Add(new CommandDummy());
            }
            else if (selectedNode?.NodeType != null &&
                selectedNode.NodeType.ProcessDataSystemType == SystemTypes.Technical &&
                selectedNode.NodeType.ProcessDataNodeType == NodeTypes.DataPointEvent)
            {
            }
            // The incoming list is returned with the extension's commands added.
            return contextMenuCommands;
        }
    }
}
