using System;
using System.Data;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// Options stored as bits of one integer column ("blob mode").
   /// </summary>
   public static class BlobModeHelper
   {
      /// <summary>
      /// Bits of the client options value.
      /// </summary>
      public enum TypeOfModeBit
      {
         DisableVariablesDialog = 0,
         DisableStartStopExitMenu = 1,
         DisableConfigurationDialog = 2,
         AllowAccessSybeRenOPCUAServer = 3
      }

      public static bool GetBlobModeBit(this int value, int bit)
      {
         return (value & (1 << bit)) != 0;
      }

      /// <summary>
      /// A value of DBNull or null has no bit set.
      /// </summary>
      public static bool GetBlobModeBit(object value, int bit)
      {
         return value != null && value != DBNull.Value && GetBlobModeBit(Convert.ToInt32(value), bit);
      }

      public static int SetBlobModeBit(this int value, int bit, bool set)
      {
         return set ? value | (1 << bit) : value & ~(1 << bit);
      }

      public static int SetBlobModeBit(object value, int bit, bool set)
      {
         return SetBlobModeBit(value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value), bit, set);
      }
   }

   /// <summary>
   /// Typed reading of a data row's column for the property objects.
   /// </summary>
   public static class DataRowObjectHelper<T>
   {
      /// <summary>
      /// The column's value as T; default(T) when the row or column is missing, the row is deleted,
      /// or the value is DBNull or can't be converted.
      /// </summary>
      public static T TryToGet(DataRow row, string columnName)
      {
         if (row == null || columnName == null || row.Table == null || !row.Table.Columns.Contains(columnName)) return default(T);
         if (row.RowState == DataRowState.Deleted) return default(T);
         object value = row[columnName];
         if (value == null || value == DBNull.Value) return default(T);
         if (value is T) return (T)value;
         try
         {
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum) return (T)Enum.ToObject(target, value);
            return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
         }
         catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
         {
            return default(T);
         }
      }
   }
}
