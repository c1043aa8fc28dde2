using MelveLor.PDB;

namespace MelveLor.Development
{
   /// <summary>
   /// What the studio's item selection dialog offers for one configuration entry: the project kind,
   /// the provider whose items are listed, and the system, node type and clipboard name of the
   /// entry that opens the dialog. ConfigurationEntry.ItemSelectionDialogFilter holds it.
   /// </summary>
   public partial class ItemSelectionDialogFilter
   {
      public enum ProviderType
      {
         Intern,
         Item,
         DataAccess,
         DataAccessLayerMdb,
         // The names the property pages use.
         All, Current, Database, Items, Local, PDB, PDBDb, PDB_PROVIDER_GLOBAL, PLC, Process, ProjectOnly,
         Provider, PROVIDER_DATABASE, SYSTEM, Undefined, UserTag, Variable, VariableProvider, VARIABLE_DATASOURCE, VisiDB,
         // The names the XAML data layer uses.
         ITEMBROWSER, Symbols, Basic,
         Caption, DataBase, DataProvider, Node, RaldeRen, SubItemsFromProvider, VWGroup, VariablePdb, Vwdb,
         // The names the MDB data layer (095) uses.
         Internal, VDCD, ProjectEngine, PreferDeviceProvider, Configuration, CurrentProject, DataAccessSystems, UseLocalAndShared
      }

      private ItemSelectionDialogFilter(ProjectTypes projectType, ProviderType provider, SystemTypes systemType, NodeTypes nodeType, bool multiSelect, string clipboardName)
      {
         ProjectType = projectType;
         Provider = provider;
         SystemType = systemType;
         NodeType = nodeType;
         MultiSelect = multiSelect;
         ClipboardName = clipboardName;
      }

      public ProjectTypes ProjectType { get; private set; }
      public ProviderType Provider { get; private set; }
      public SystemTypes SystemType { get; private set; }
      public NodeTypes NodeType { get; private set; }
      public bool MultiSelect { get; private set; }
      public string ClipboardName { get; private set; }

      public static ItemSelectionDialogFilter GetFilter(ProjectTypes projectType, ProviderType provider, SystemTypes systemType, NodeTypes nodeType, bool multiSelect, string clipboardName)
      {
         return new ItemSelectionDialogFilter(projectType, provider, systemType, nodeType, multiSelect, clipboardName);
      }
   }
}
