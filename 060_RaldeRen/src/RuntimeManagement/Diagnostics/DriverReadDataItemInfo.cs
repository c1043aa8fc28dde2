using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains data, which is used by the <see cref="RaldeRen.RuntimeManagement.Diagnosis.Driver.ReadData"/> hierarchy.
   /// </summary>
   public class DriverReadDataItemInfo
   {
      /// <summary>
      /// Contains the flat index of the item within the generated driver item list.
      /// </summary>
      public Int32 ServerHandle { get; set; }

      /// <summary>
      /// Typed as object, so its contents depend on what the serializer delivers.
      /// </summary>
      public Object VarNameFullStruct { get; set; }
   }
}
