using System.Data;

namespace MelveLor.PDB
{
   public partial class EditorTable
   {
      /// <summary>
      /// Set by a system once it has filled the table; hides DataTable's Initialized event.
      /// </summary>
      public new bool Initialized { get; set; }
   }

   public partial class AlarmEditorTable
   {
      /// <summary>
      /// The Type column's text of an alarm row, from its AType and TypeName columns; a row
      /// without AType is a bit alarm.
      /// </summary>
      public static string GetAlarmType(DataRow row)
      {
         string aType = row.Table.Columns.Contains("AType") ? row["AType"] as string : null;
         string typeName = row.Table.Columns.Contains("TypeName") ? row["TypeName"] as string : null;
         return GetAlarmType(string.IsNullOrEmpty(aType) ? "Bit" : aType, typeName);
      }
   }
}
