using System;
using SybeRen.PDB;
using System.Data;
using System.Drawing;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.Development.PDB
{
   /// <summary>
   /// The plug-in flags of project elements. An element of a plug-in project can be marked
   /// External (made for the projects that use the plug-in) and Shared (shared with them); both
   /// are bits of the element's "PlugInOptions" column. "PlugInSourceProjectID" names the plug-in
   /// project an element came from.
   /// </summary>
   public class PlugInHelper
   {
      public const string OptionsColumn = "PlugInOptions";
      public const string ExternalColumn = "PlugInExternal";
      public const string SharedColumn = "PlugInShared";
      public const string SystemColumn = "PlugInSystem";
      public const string SourceProjectIDColumn = "PlugInSourceProjectID";
      public const string SourceProjectNameColumn = "PlugInSourceProjectName";

      private const int ExternalBit = 0;
      private const int SharedBit = 1;
      private const int SystemBit = 2;

      private static Image _imageShared;
      private static Image _imageExternal;

      private readonly IProjectInfo _projectInfo;

      public PlugInHelper(IProjectInfo projectInfo)
      {
         _projectInfo = projectInfo;
      }

      /// <summary>
      /// Whether the project's elements carry plug-in flags the user sees: only projects that
      /// take part in plug-ins.
      /// </summary>
      public bool ShowPlugInFlags
      {
         get { return _projectInfo != null && _projectInfo.PlugInSupportOption != PlugInSupportOptions.Disabled; }
      }

      /// <summary>
      /// The symbol of a shared element in the editors' grids.
      /// </summary>
      public static Image ImageShared
      {
         get { return _imageShared ?? (_imageShared = MakeSymbol(Color.SteelBlue)); }
      }

      /// <summary>
      /// The symbol of an external element in the editors' grids.
      /// </summary>
      public static Image ImageExternal
      {
         get { return _imageExternal ?? (_imageExternal = MakeSymbol(Color.DarkOrange)); }
      }

      private static Image MakeSymbol(Color color)
      {
         Bitmap bitmap = new Bitmap(16, 16);
         using (Graphics g = Graphics.FromImage(bitmap))
         using (Brush brush = new SolidBrush(color))
         {
            g.FillEllipse(brush, 3, 3, 10, 10);
         }
         return bitmap;
      }

      /// <summary>
      /// Projects of these kinds have plug-in options.
      /// </summary>
      public static bool HasProjectPlugInOptions(ProjectTypes projectType)
      {
         return projectType != ProjectTypes.None && projectType != ProjectTypes.Mobile;
      }

      /// <summary>
      /// Server project settings are made in the projects themselves, not in plug-in projects.
      /// </summary>
      public static bool IsServerProjectsSettingsAllowed(IProjectInfo projectInfo)
      {
         return projectInfo != null && !MelveLor.ProjectTypesExtensions.IsShellPlugInSystemPlugIn(projectInfo.ProjectType);
      }

      private static int Options(object value)
      {
         return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
      }

      private static bool Bit(object options, int bit)
      {
         return (Options(options) & (1 << bit)) != 0;
      }

      private static int SetBit(int options, int bit, bool set)
      {
         return set ? options | (1 << bit) : options & ~(1 << bit);
      }

      /// <summary>
      /// Adds the columns External, Shared and System (and the options column when missing) to the table,
      /// filled from each row's options. They are visible when the project takes part in plug-ins;
      /// forElements marks a table of elements, whose rows each carry their own flags.
      /// </summary>
      public void AddPlugInFlagsToEditorTable(Node node, EditorTable table, bool forElements = false)
      {
         if (table == null) return;
         if (!table.Columns.Contains(OptionsColumn)) table.Columns.Add(OptionsColumn, typeof(int)).DefaultValue = 0;
         if (!table.Columns.Contains(ExternalColumn)) table.Columns.Add(ExternalColumn, typeof(bool)).DefaultValue = false;
         if (!table.Columns.Contains(SharedColumn)) table.Columns.Add(SharedColumn, typeof(bool)).DefaultValue = false;
         if (!table.Columns.Contains(SystemColumn)) table.Columns.Add(SystemColumn, typeof(bool)).DefaultValue = false;

         bool accept = table.GetChanges() == null;
         foreach (DataRow row in table.Rows)
         {
            if (row.RowState == DataRowState.Deleted) continue;
            object options = row[OptionsColumn];
            if (!forElements && node != null && node.DBParameters.Contains(OptionsColumn)) options = node.DBParameters[OptionsColumn].Value;
            row[ExternalColumn] = Bit(options, ExternalBit);
            row[SharedColumn] = Bit(options, SharedBit);
            row[SystemColumn] = Bit(options, SystemBit);
         }
         // Filling the flag columns is no edit.
         if (accept) table.AcceptChanges();

         if (!table.Configuration.Contains(OptionsColumn)) table.Configuration.AddInvisibleConfigurationEntry(OptionsColumn, FieldType.Integer);
         ConfigurationEntry external = table.Configuration[ExternalColumn] ?? table.Configuration.AddVisibleConfigurationEntry(ExternalColumn, FieldType.Boolean);
         ConfigurationEntry shared = table.Configuration[SharedColumn] ?? table.Configuration.AddVisibleConfigurationEntry(SharedColumn, FieldType.Boolean);
         external.Visible = ShowPlugInFlags;
         shared.Visible = ShowPlugInFlags;
         ConfigurationEntry system = table.Configuration[SystemColumn] ?? table.Configuration.AddVisibleConfigurationEntry(SystemColumn, FieldType.Boolean);
         system.Visible = ShowPlugInFlags;
      }

      /// <summary>
      /// Writes each changed row's External and Shared flags back into its options.
      /// </summary>
      public void SetPlugInFlagsToOptions(Node node, EditorTable table)
      {
         if (table == null || !table.Columns.Contains(OptionsColumn)) return;
         foreach (DataRow row in table.Rows)
         {
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Unchanged) continue;
            SetOptions(row);
         }
      }

      private static void SetOptions(DataRow row)
      {
         int options = Options(row[OptionsColumn]);
         if (row.Table.Columns.Contains(ExternalColumn) && row[ExternalColumn] is bool) options = SetBit(options, ExternalBit, (bool)row[ExternalColumn]);
         if (row.Table.Columns.Contains(SharedColumn) && row[SharedColumn] is bool) options = SetBit(options, SharedBit, (bool)row[SharedColumn]);
         if (row.Table.Columns.Contains(SystemColumn) && row[SystemColumn] is bool) options = SetBit(options, SystemBit, (bool)row[SystemColumn]);
         if (!Equals(row[OptionsColumn], options)) row[OptionsColumn] = options;
      }

      /// <summary>
      /// The node keeps the plug-in values of the row it was built from.
      /// </summary>
      public void AddPlugInFlagsToNodeParameters(Node node, DataRow row)
      {
         if (node == null || row == null) return;
         if (row.Table.Columns.Contains(OptionsColumn)) node.DBParameters.Add(OptionsColumn, new DBParameter(Options(row[OptionsColumn])));
         if (row.Table.Columns.Contains(SourceProjectIDColumn)) node.DBParameters.Add(SourceProjectIDColumn, new DBParameter(row[SourceProjectIDColumn]));
      }

      /// <summary>
      /// The node keeps the plug-in options it was built with.
      /// </summary>
      public void AddPlugInFlagsToNodeParameters(Node node, int plugInOptions)
      {
         if (node == null) return;
         node.DBParameters.Add(OptionsColumn, new DBParameter(plugInOptions));
      }

      /// <summary>
      /// The node takes the plug-in values of the row that was edited for it.
      /// </summary>
      public void UpdatePlugInFlagsInNodeParameters(Node node, DataRow row)
      {
         if (node == null || row == null) return;
         if (row.Table.Columns.Contains(OptionsColumn)) SetOptions(row);
         AddPlugInFlagsToNodeParameters(node, row);
      }

      /// <summary>
      /// Fills the column PlugInSourceProjectName of each row from its PlugInSourceProjectID,
      /// looked up in the source projects table (ProjectID, ProjectName).
      /// </summary>
      public void AddPlugInSourceProjectsToEditorTable(DataTable sourceProjects, EditorTable table)
      {
         if (table == null || !table.Columns.Contains(SourceProjectIDColumn)) return;
         if (!table.Columns.Contains(SourceProjectNameColumn)) table.Columns.Add(SourceProjectNameColumn, typeof(string));

         bool accept = table.GetChanges() == null;
         foreach (DataRow row in table.Rows)
         {
            if (row.RowState == DataRowState.Deleted) continue;
            object name = DBNull.Value;
            if (sourceProjects != null && row[SourceProjectIDColumn] != DBNull.Value)
            {
               foreach (DataRow project in sourceProjects.Rows)
               {
                  if (project.RowState != DataRowState.Deleted && Equals(Convert.ToInt32(project["ProjectID"]), Convert.ToInt32(row[SourceProjectIDColumn])))
                  {
                     name = project["ProjectName"];
                     break;
                  }
               }
            }
            row[SourceProjectNameColumn] = name;
         }
         if (accept) table.AcceptChanges();

         if (!table.Configuration.Contains(SourceProjectIDColumn)) table.Configuration.AddInvisibleConfigurationEntry(SourceProjectIDColumn, FieldType.Integer);
         ConfigurationEntry entry = table.Configuration[SourceProjectNameColumn] ?? table.Configuration.AddVisibleConfigurationEntry(SourceProjectNameColumn, FieldType.String);
         entry.Visible = ShowPlugInFlags;
      }

      /// <summary>
      /// The row of a free parameter takes the parameter's plug-in values.
      /// </summary>
      public void AddPlugInFlagsFreeParameterToDataRow(FreeParameter freeParameter, DataRow row)
      {
         if (freeParameter == null || row == null) return;
         if (row.Table.Columns.Contains(OptionsColumn)) row[OptionsColumn] = freeParameter.PlugInOptions;
         if (row.Table.Columns.Contains(SourceProjectIDColumn)) row[SourceProjectIDColumn] = freeParameter.PlugInSourceProjectID ?? DBNull.Value;
      }

      /// <summary>
      /// The free parameter takes the plug-in values of its row.
      /// </summary>
      public void AddPlugInFlagsDataRowToFreeParameter(DataRow row, FreeParameter freeParameter)
      {
         if (freeParameter == null || row == null) return;
         if (row.Table.Columns.Contains(OptionsColumn)) freeParameter.PlugInOptions = Options(row[OptionsColumn]);
         if (row.Table.Columns.Contains(SourceProjectIDColumn)) freeParameter.PlugInSourceProjectID = row[SourceProjectIDColumn];
      }
   }
}
