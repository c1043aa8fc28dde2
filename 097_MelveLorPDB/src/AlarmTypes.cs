namespace MelveLor.PDB
{
   /// <summary>
   /// An alarm's kind and type name as the Type column shows them ("TypeName (Bit)").
   /// </summary>
   public class AlarmTypes
   {
      public AlarmTypes(string aType, string aTypeName)
      {
         AType = aType;
         ATypeName = aTypeName;
      }

      public string AType { get; private set; }
      public string ATypeName { get; private set; }
   }

   public partial class AlarmEditorTable
   {
      /// <summary>
      /// The kind and type name read back from the Type column's text (the inverse of
      /// GetAlarmType(aType, typeName)): "Motor (Bit)" gives Bit and Motor, "(Bit)" gives Bit and
      /// no type name.
      /// </summary>
      public static AlarmTypes GetAlarmType(string text)
      {
         text = text ?? string.Empty;
         int open = text.LastIndexOf('(');
         int close = text.LastIndexOf(')');
         if (open < 0 || close < open)
         {
            return new AlarmTypes(text.Trim(), null);
         }
         string typeName = text.Substring(0, open).Trim();
         return new AlarmTypes(text.Substring(open + 1, close - open - 1), typeName.Length == 0 ? null : typeName);
      }
   }
}
