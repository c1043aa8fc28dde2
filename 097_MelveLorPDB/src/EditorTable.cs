using System;
using System.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   /// <summary>
   /// A table of a data page, as an editor shows it: the rows are the data, Configuration tells how
   /// each column is shown, and the other properties tell the editor's caption, symbol, property
   /// pages and the functions it offers.
   /// </summary>
   [Serializable]
   public partial class EditorTable : DataTable
   {
      private ConfigurationDictionary _configuration = new ConfigurationDictionary();

      public EditorTable()
      {
      }

      public EditorTable(string tableName)
         : base(tableName)
      {
      }

      protected EditorTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
         : base(info, context)
      {
      }

      public ConfigurationDictionary Configuration
      {
         get { return _configuration; }
         set { _configuration = value ?? new ConfigurationDictionary(); }
      }

      public string Caption { get; set; }
      public string CaptionItems { get; set; }
      public string Symbol { get; set; }
      public string HelpId { get; set; }

      /// <summary>
      /// The type name of the property object the studio shows for a row of this table.
      /// </summary>
      public string PropertyObjectTypeName { get; set; }

      public EditFunctions Functions { get; set; }

      /// <summary>
      /// Whether a new row's text column starts with the row's name.
      /// </summary>
      public bool UseNameForDefaultTextOnNewRow { get; set; } = true;

      /// <summary>
      /// The node whose page holds this table.
      /// </summary>
      public Node ParentNode { get; set; }

      /// <summary>
      /// The prefix under which column names are looked up in the translation between formats.
      /// </summary>
      public string TranslationBaseName { get; set; }

      /// <summary>
      /// The name prefix a new row gets from the editor's add service, and the column it goes to;
      /// null while the table offers no add service.
      /// </summary>
      public string AddRowServiceName { get; private set; }
      public string AddRowServiceColumn { get; private set; }

      /// <summary>
      /// Lets the editor add rows: a new row gets a unique name made of newName and a number in
      /// the column nameColumn.
      /// </summary>
      public void CreateAddRowService(string newName, string nameColumn)
      {
         AddRowServiceName = newName;
         AddRowServiceColumn = nameColumn;
      }

      public void CreateAddRowService(string newName)
      {
         CreateAddRowService(newName, "Name");
      }

      /// <summary>
      /// The first name of the form newName, newName1, newName2... that no row holds yet in the
      /// add service's column.
      /// </summary>
      public string GetUniqueNewName()
      {
         if (AddRowServiceName == null || !Columns.Contains(AddRowServiceColumn)) return AddRowServiceName;
         string name = AddRowServiceName;
         for (int i = 1; ; i++)
         {
            bool used = false;
            foreach (DataRow row in Rows)
            {
               if (row.RowState != DataRowState.Deleted && string.Equals(row[AddRowServiceColumn] as string, name, StringComparison.OrdinalIgnoreCase))
               {
                  used = true;
                  break;
               }
            }
            if (!used) return name;
            name = AddRowServiceName + i;
         }
      }

      /// <summary>
      /// The changed rows as a table of this kind with the same settings; null when nothing
      /// changed.
      /// </summary>
      public new EditorTable GetChanges()
      {
         return (EditorTable)base.GetChanges();
      }

      protected override DataTable CreateInstance()
      {
         EditorTable table = (EditorTable)Activator.CreateInstance(GetType());
         table.Configuration = Configuration;
         table.Caption = Caption;
         table.CaptionItems = CaptionItems;
         table.Symbol = Symbol;
         table.HelpId = HelpId;
         table.PropertyObjectTypeName = PropertyObjectTypeName;
         table.Functions = Functions;
         table.ParentNode = ParentNode;
         table.TranslationBaseName = TranslationBaseName;
         table.UseNameForDefaultTextOnNewRow = UseNameForDefaultTextOnNewRow;
         return table;
      }
   }

   /// <summary>Editor table of alarms.</summary>
   [Serializable]
   public partial class AlarmEditorTable : EditorTable
   {
      /// <summary>
      /// The alarm kind in parentheses, as the Type column shows a kind without a type name:
      /// "Bit" gives "(Bit)".
      /// </summary>
      public static string GetATypeParenthesis(string aType)
      {
         return "(" + aType + ")";
      }

      /// <summary>
      /// The Type column's text: the type name followed by the kind in parentheses, or the kind
      /// alone when there is no type name.
      /// </summary>
      public static string GetAlarmType(string aType, string typeName)
      {
         return string.IsNullOrEmpty(typeName) ? GetATypeParenthesis(aType) : typeName + " " + GetATypeParenthesis(aType);
      }
   }

   /// <summary>Editor table of variables (items).</summary>
   [Serializable]
   public class ItemEditorTable : EditorTable
   {
      /// <summary>
      /// The character that separates the parts of an item's name (its channel's separator).
      /// </summary>
      public string Separator { get; private set; }

      public void SetSeparator(string separator)
      {
         Separator = separator;
      }

      /// <summary>
      /// Whether the item access is written by itself when an item is changed.
      /// </summary>
      public bool AllowAutoWriteItemAccess { get; set; } = true;
   }
   /// <summary>Editor table of driver variables.</summary>
   [Serializable] public class DRVItemEditorTable : ItemEditorTable { }
   /// <summary>Editor table of users.</summary>
   [Serializable]
   public class UserEditorTable : EditorTable
   {
      /// <summary>
      /// The name a new user gets.
      /// </summary>
      public string TemplateName { get; set; }
   }
   /// <summary>Editor table of rights.</summary>
   [Serializable] public class RightsEditorTable : EditorTable { }
   /// <summary>Editor table of logging events.</summary>
   [Serializable] public class LoggingEditorTable : EditorTable { }
   /// <summary>Editor table of logging parameters.</summary>
   [Serializable] public class LoggingParamsEditorTable : EditorTable { }
   /// <summary>Editor table of structure members.</summary>
   [Serializable] public class StructMemberEditorTable : EditorTable { }
   /// <summary>Editor table of channels.</summary>
   [Serializable] public class ChannelEditorTable : EditorTable { }

   /// <summary>
   /// Column helpers the systems use to lay out editor tables.
   /// </summary>
   public static class DataColumnCollectionExtensions
   {
      /// <summary>
      /// Adds a column of type T with a default value; allowDBNull false makes the column
      /// required.
      /// </summary>
      public static DataColumn Add<T>(this DataColumnCollection columns, string columnName, T defaultValue, bool allowDBNull)
      {
         DataColumn column = columns.Add(columnName, typeof(T));
         column.DefaultValue = (object)defaultValue ?? DBNull.Value;
         column.AllowDBNull = allowDBNull;
         return column;
      }

      public static DataColumn Add<T>(this DataColumnCollection columns, string columnName, T defaultValue)
      {
         return Add(columns, columnName, defaultValue, true);
      }
   }
}
