/*
 * Presents the runtime settings stored in the project file's TcfgSystem table as a one-row grid
 * and writes that row back. The constructor binds a TcfgSystemHelper to the table.
 * GetParameterForView and SetParameterFromView then read or write every setting through it by
 * name. Most settings map one to one onto a grid column, with matching defaults on both sides.
 * Four boolean columns are instead packed into bits of the single integer stored under vwemanager.
 * The visible grid entries come from a ConfigurationDictionary that is rebuilt on each load.
 */
using Microsoft.Win32;
using System;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Project.Helper.Runtime
{
    /// <summary>
    /// Unlike the plug-in helpers, this works on exactly one row of settings rather than a list of
    /// items, so load builds that single row and save reads only it.
    /// </summary>
    internal class RuntimeConfigHelper : ParameterHelper<ProjectSystemHelper>
    {
        private ProjectSystemHelper projectSystemHelper;

        private readonly RaldeRen.DataAccessLayerMdb.TcfgSystem tcfgSystem = null;
        private TcfgSystemHelper tcfgSystemHelper;

        internal RuntimeConfigHelper(ProjectSystemHelper systemHelper)
            : base(systemHelper)
        {
            this.projectSystemHelper = systemHelper;
            this.tcfgSystem = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<RaldeRen.DataAccessLayerMdb.TcfgSystem>();
            // Every setting below is read and written through this helper by name, so the names
            // used in GetParameterForView and SetParameterFromView must match.
            this.tcfgSystemHelper = new TcfgSystemHelper(this.tcfgSystem, "config");
        }

        
        #region protected Methoden

        /// <summary>
        /// liefert den Node im EditorTable-Format für den angegebenen ViewNode
        /// </summary>
        /// <param name="viewNode">Ansichtsknoten für den der ParameterKnoten geliefert werden soll</param>
        internal override EditorTable GetParameterForView( Node viewNode )
        {
            // Built fresh on every call; each entry pairs a column name with its field type and a
            // ResTexts key.
            ConfigurationDictionary definition = new ConfigurationDictionary(projectSystemHelper.ResTexts);
            // Only the entries listed here are shown in the grid. ProjectName and
            // AllowAccessRaldeRenOPCUAServer have columns and are saved, but they have no visible
            // entry.
            definition.AddVisibleConfigurationEntry("cycle", FieldType.Numeric, "RuntimeConfiguration.Parameter.CycleTime");
            definition.AddVisibleConfigurationEntry("idle", FieldType.Numeric, "RuntimeConfiguration.Parameter.IdleTime");
            definition.AddVisibleConfigurationEntry("WaitForDeviceEvent", FieldType.Numeric, "RuntimeConfiguration.Parameter.WaitTimeForRaldeRenDriver");
            definition.AddVisibleConfigurationEntry("EncryptData", FieldType.Boolean, "RuntimeConfiguration.Parameter.EncryptData");
            definition.AddVisibleConfigurationEntry("Encryption", FieldType.Text, "RuntimeConfiguration.Parameter.WriteAccessPassword");
            definition.AddVisibleConfigurationEntry("OneThreadPerClient", FieldType.Boolean, "RuntimeConfiguration.Parameter.UseMultithreadingForVariableChangeEvents");
            definition.AddVisibleConfigurationEntry("ReadAllItemsOnStartUp", FieldType.Boolean, "RuntimeConfiguration.Parameter.ReadAllVariablesOnceOnStartUp");
            definition.AddVisibleConfigurationEntry("DisableVariablesDialog", FieldType.Boolean, "RuntimeConfiguration.Parameter.DisableVariablesDialog");
            definition.AddVisibleConfigurationEntry("DisableStartStopExitMenu", FieldType.Boolean, "RuntimeConfiguration.Parameter.DisableStartStopExitMenu");
            definition.AddVisibleConfigurationEntry("DisableConfigurationDialog", FieldType.Boolean, "RuntimeConfiguration.Parameter.DisableConfigurationDialog");
            definition.AddVisibleConfigurationEntry("StorageWithNames", FieldType.Boolean, "RuntimeConfiguration.Parameter.StorageWithNames");
            // Listed as Numeric, matching the Int32 column and its default of 1825. Both places
            // must be changed together if the field type changes.
            definition.AddVisibleConfigurationEntry("CertificateValidTime", FieldType.Numeric, "RuntimeConfiguration.Parameter.CertificateValidTime");
            definition.AddVisibleConfigurationEntry("EnableStringArrays", FieldType.Boolean, "RuntimeConfiguration.Parameter.EnableStringArrays");
            definition.AddVisibleConfigurationEntry("ProjectServerExtensionsEnabled", FieldType.Boolean, "RuntimeConfiguration.Parameter.ProjectServerExtensionsEnabled");

            
            EditorTable configTable = new EditorTable();
            configTable.Configuration = definition;
            configTable.Symbol = "ItemConfiguration";
            configTable.CaptionItems = projectSystemHelper.ResTexts.GetText("DefinitionNode.Runtime");
            configTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode";

            
            // The column types must match the values and defaults written into the row below:
            // Int32 for the numeric settings, Boolean for the flags and string for the texts.
            configTable.Columns.Add("EncryptData", typeof(Boolean));
            configTable.Columns.Add("Encryption", typeof(string));
            configTable.Columns.Add("ProjectName", typeof(string));
            configTable.Columns.Add("cycle", typeof(Int32));
            configTable.Columns.Add("idle", typeof(Int32));
            configTable.Columns.Add("StorageWithNames", typeof(Boolean));
            configTable.Columns.Add("ReadAllItemsOnStartUp", typeof(Boolean));
            configTable.Columns.Add("OneThreadPerClient", typeof(Boolean));
            configTable.Columns.Add("WaitForDeviceEvent", typeof(Int32));
            configTable.Columns.Add("EnableStringArrays", typeof(Boolean));
            configTable.Columns.Add("DisableVariablesDialog", typeof(Boolean));
            configTable.Columns.Add("DisableStartStopExitMenu", typeof(Boolean));
            configTable.Columns.Add("DisableConfigurationDialog", typeof(Boolean));
            configTable.Columns.Add("AllowAccessRaldeRenOPCUAServer", typeof(Boolean));
            configTable.Columns.Add("CertificateValidTime", typeof(Int32));
            configTable.Columns.Add("ProjectServerExtensionsEnabled", typeof(Boolean));

            // The grid always has exactly one row, which is what SetParameterFromView requires
            // when saving.
            System.Data.DataRow hSysTableSetRow = configTable.NewRow();
            configTable.Rows.Add(hSysTableSetRow);

            // When no ProjectName is stored, a default is composed from the project info as
            // product type, version without dots and project name, joined by colons; for example,
            // version 2.5.1 and project Plant give the ProductType text followed by :251:Plant.
            // Because the save writes this column back, the composed value becomes stored on the
            // first save.
            hSysTableSetRow["ProjectName"] = tcfgSystemHelper.GetValue("ProjectName", projectSystemHelper.ProjectSystem.ProjectEngine.ProjectInfo.ProductType.ToString() + ":" + projectSystemHelper.ProjectSystem.ProjectEngine.ProjectInfo.Version.Replace(".", "") + ":" + projectSystemHelper.ProjectSystem.ProjectEngine.ProjectInfo.ProjectName);
            hSysTableSetRow["EncryptData"] = tcfgSystemHelper.GetValue("EncryptData", false);
            hSysTableSetRow["Encryption"] = tcfgSystemHelper.GetValue("Encryption", string.Empty);
            // These defaults (cycle 100, idle 1, WaitForDeviceEvent 0) are the same ones
            // SetParameterFromView uses, so a missing value loads and saves back unchanged.
            hSysTableSetRow["cycle"] = tcfgSystemHelper.GetValue("cycle", 100);
            hSysTableSetRow["idle"] = tcfgSystemHelper.GetValue("idle", 1);
            hSysTableSetRow["StorageWithNames"] = tcfgSystemHelper.GetValue("StorageWithNames", false);
            hSysTableSetRow["OneThreadPerClient"] = tcfgSystemHelper.GetValue("OneThreadPerClient", false);
            hSysTableSetRow["WaitForDeviceEvent"] = tcfgSystemHelper.GetValue("WaitForDeviceEvent", 0);
            hSysTableSetRow["ReadAllItemsOnStartUp"] = tcfgSystemHelper.GetValue("ReadAllItemsOnStartUp", false);
            hSysTableSetRow["EnableStringArrays"] = tcfgSystemHelper.GetValue("EnableStringArrays", false);

            // Four flag columns come from single bits of this one stored integer rather than from
            // settings of their own; a missing vwemanager value is read as 0.
            int blobMode = (int)tcfgSystemHelper.GetValue("vwemanager", 0);
            hSysTableSetRow["DisableVariablesDialog"] = MelveLor.PDB.Helper.BlobModeHelper.GetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.DisableVariablesDialog);
            hSysTableSetRow["DisableStartStopExitMenu"] = MelveLor.PDB.Helper.BlobModeHelper.GetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.DisableStartStopExitMenu);
            hSysTableSetRow["DisableConfigurationDialog"] = MelveLor.PDB.Helper.BlobModeHelper.GetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.DisableConfigurationDialog);
            hSysTableSetRow["AllowAccessRaldeRenOPCUAServer"] = MelveLor.PDB.Helper.BlobModeHelper.GetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.AllowAccessSybeRenOPCUAServer);
            // Uses the same 1825 fallback as SetParameterFromView.
            hSysTableSetRow["CertificateValidTime"] = tcfgSystemHelper.GetValue("CertificateValidTime", 1825);
            hSysTableSetRow["ProjectServerExtensionsEnabled"] = tcfgSystemHelper.GetValue("ProjectServerExtensionsEnabled", false);

            configTable.ParentNode = viewNode;
            // AcceptChanges marks the filled row unchanged, and EndInit finishes the table setup
            // before it is handed to the view.
            configTable.AcceptChanges();
            configTable.EndInit();

            return configTable;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable )
        {
            // A null table, or any row count other than exactly one, writes nothing and leaves all
            // stored settings as they were.
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                System.Data.DataRow hEditTableSetRow = editorTable.Rows[0];
                // Each value is read typed, with the same default used on load, so an empty cell
                // is saved as that default; for example, an empty cycle is saved as 100.
                tcfgSystemHelper.SetValue("ProjectName",   hEditTableSetRow.GetValueTyped<string>("ProjectName", string.Empty));
                tcfgSystemHelper.SetValue("EncryptData",   hEditTableSetRow.GetValueTyped<Boolean>("EncryptData", false));
                tcfgSystemHelper.SetValue("Encryption", hEditTableSetRow.GetValueTyped<string>("Encryption", string.Empty));
                tcfgSystemHelper.SetValue("cycle",  hEditTableSetRow.GetValueTyped<int>("cycle", 100));
                tcfgSystemHelper.SetValue("idle",   hEditTableSetRow.GetValueTyped<int>("idle", 1));
                tcfgSystemHelper.SetValue("StorageWithNames",  hEditTableSetRow.GetValueTyped<Boolean>("StorageWithNames", false));
                tcfgSystemHelper.SetValue("OneThreadPerClient",hEditTableSetRow.GetValueTyped<Boolean>("OneThreadPerClient", false));
                tcfgSystemHelper.SetValue("WaitForDeviceEvent",hEditTableSetRow.GetValueTyped<int>("WaitForDeviceEvent", 0));
                tcfgSystemHelper.SetValue("ReadAllItemsOnStartUp",hEditTableSetRow.GetValueTyped<Boolean>("ReadAllItemsOnStartUp", false));
                tcfgSystemHelper.SetValue("EnableStringArrays",hEditTableSetRow.GetValueTyped<Boolean>("EnableStringArrays", false));
                // The bit field starts from 0, not from the stored vwemanager value, so the saved
                // integer holds only these four bits; any other bit set in the stored value is
                // written as cleared.
                int blobMode = 0;
                blobMode = MelveLor.PDB.Helper.BlobModeHelper.SetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.DisableVariablesDialog, hEditTableSetRow.GetValueTyped<Boolean>("DisableVariablesDialog", false));
                blobMode = MelveLor.PDB.Helper.BlobModeHelper.SetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.DisableStartStopExitMenu, hEditTableSetRow.GetValueTyped<Boolean>("DisableStartStopExitMenu", false));
                blobMode = MelveLor.PDB.Helper.BlobModeHelper.SetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.DisableConfigurationDialog, hEditTableSetRow.GetValueTyped<Boolean>("DisableConfigurationDialog", false));
                blobMode = MelveLor.PDB.Helper.BlobModeHelper.SetBlobModeBit(blobMode, (int)BlobModeHelper.TypeOfModeBit.AllowAccessSybeRenOPCUAServer, hEditTableSetRow.GetValueTyped<Boolean>("AllowAccessRaldeRenOPCUAServer", false));
                tcfgSystemHelper.SetValue("vwemanager", blobMode);
                tcfgSystemHelper.SetValue("CertificateValidTime", hEditTableSetRow.GetValueTyped<Int32>("CertificateValidTime", 1825));
                tcfgSystemHelper.SetValue("ProjectServerExtensionsEnabled", hEditTableSetRow.GetValueTyped<Boolean>("ProjectServerExtensionsEnabled", false));
            }
        }

        #endregion protected Methoden


    }
}
