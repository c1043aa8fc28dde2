using System;
using System.Text;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   /// <summary>
   /// The data type of a free (user defined) alarm parameter. The data layers' names of a type are
   /// aliases.
   /// </summary>
   public enum FreeParameterDataTypes
   {
      String = 0,
      Text = String,
      Zeichenkette = String,
      DB_STRING = String,
      Int = 1,
      Ganzzahl = Int,
      DB_INT = Int,
      Double = 2,
      Real = Double,
      Gleitkommazahl = Double,
      DB_DOUBLE = Double,
      Bool = 3,
      File = 4,
      DB_FILE = File,
      ContentDateiOrFile = File,
      Image = 5,
      DB_IMAGE = Image,
      Bitmap = Image,
      Icon = 6,
      TextMemo = 7,
      ContentDateiOrKonstante = 8,
      Temporary = 9
   }

   /// <summary>
   /// A free parameter of the alarms: a user defined value every alarm carries.
   /// </summary>
   [Serializable]
   public class FreeParameter
   {
      public FreeParameter(int id)
      {
         ID = id;
      }

      /// <summary>
      /// A parameter the editor adds; it gets its ID when it is written.
      /// </summary>
      public FreeParameter()
         : this(0)
      {
      }

      public int ID { get; set; }
      public string Name { get; set; }
      public string Comment { get; set; }
      public FreeParameterDataTypes DataType { get; set; }
      public int DefaultLCID { get; set; }

      /// <summary>
      /// Where the parameter of one alarm is output (its TalaMessageOutput row); null when not read.
      /// </summary>
      public FreeParameterOutput Output { get; set; }

      /// <summary>
      /// The number the user gives the parameter (the "Param" column).
      /// </summary>
      public int UserID { get; set; }

      /// <summary>
      /// The plug-in options and source project of the parameter.
      /// </summary>
      public int PlugInOptions { get; set; }
      public object PlugInSourceProjectID { get; set; }

      /// <summary>
      /// The plug-in flags of the parameter (external, shared, system), as the MDB data layer keeps them.
      /// </summary>
      public bool PlugInExternal { get; set; }
      public bool PlugInShared { get; set; }
      public bool PlugInSystem { get; set; }
   }

   /// <summary>
   /// The configuration of an editor table column that shows a free parameter.
   /// </summary>
   [Serializable]
   public class FreeParameterConfigurationEntry : ConfigurationEntry
   {
      public FreeParameter FreeParameter { get; set; }
   }

   /// <summary>
   /// Free parameter values between their data type, the column type and the stored bytes.
   /// </summary>
   public static class FreeParameterConverter
   {
      public static Type ToSystemType(FreeParameterDataTypes dataType)
      {
         switch (dataType)
         {
            case FreeParameterDataTypes.Int: return typeof(int);
            case FreeParameterDataTypes.Double: return typeof(double);
            case FreeParameterDataTypes.Bool: return typeof(bool);
            case FreeParameterDataTypes.Image:
            case FreeParameterDataTypes.Icon: return typeof(byte[]);
            default: return typeof(string);
         }
      }

      public static FieldType ToFieldType(FreeParameterDataTypes dataType)
      {
         switch (dataType)
         {
            case FreeParameterDataTypes.Int: return FieldType.Integer;
            case FreeParameterDataTypes.Double: return FieldType.Double;
            case FreeParameterDataTypes.Bool: return FieldType.Boolean;
            case FreeParameterDataTypes.File: return FieldType.FileName;
            case FreeParameterDataTypes.TextMemo: return FieldType.LongText;
            default: return FieldType.String;
         }
      }

      /// <summary>
      /// The data type of a value whose .NET type name is given (a fixed value parameter's TypeName).
      /// </summary>
      public static FreeParameterDataTypes ChangeType(string typeName)
      {
         Type type = typeName == null ? null : Type.GetType(typeName, false);
         if (type == typeof(int) || type == typeof(short) || type == typeof(long)) return FreeParameterDataTypes.Int;
         if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return FreeParameterDataTypes.Double;
         if (type == typeof(bool)) return FreeParameterDataTypes.Bool;
         if (type == typeof(byte[])) return FreeParameterDataTypes.Image;
         return FreeParameterDataTypes.String;
      }

      /// <summary>
      /// The data type a column of the field type holds (the inverse of ToFieldType).
      /// </summary>
      public static FreeParameterDataTypes FromFieldType(FieldType fieldType)
      {
         switch (fieldType)
         {
            case FieldType.Integer: return FreeParameterDataTypes.Int;
            case FieldType.Double: return FreeParameterDataTypes.Double;
            case FieldType.Boolean: return FreeParameterDataTypes.Bool;
            case FieldType.FileName: return FreeParameterDataTypes.File;
            case FieldType.LongText: return FreeParameterDataTypes.TextMemo;
            default: return FreeParameterDataTypes.String;
         }
      }

      /// <summary>
      /// The stored bytes as a value of the data type: UTF-8 text for texts, file names and
      /// numbers (invariant culture), the bytes themselves for images. Null bytes give DBNull.
      /// </summary>
      public static object ConvertValue(FreeParameterDataTypes dataType, byte[] value)
      {
         if (value == null) return DBNull.Value;
         Type type = ToSystemType(dataType);
         if (type == typeof(byte[])) return value;
         string text = Encoding.UTF8.GetString(value);
         if (type == typeof(string)) return text;
         if (text.Length == 0) return DBNull.Value;
         return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// A value as the bytes stored for it.
      /// </summary>
      public static byte[] ConvertValue(object value)
      {
         if (value == null || value == DBNull.Value) return null;
         byte[] bytes = value as byte[];
         if (bytes != null) return bytes;
         return Encoding.UTF8.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
      }
   }
}
