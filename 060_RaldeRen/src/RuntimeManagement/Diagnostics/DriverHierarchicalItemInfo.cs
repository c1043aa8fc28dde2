using System;
using System.Collections.Generic;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains data, which is used by the <see cref="RaldeRen.RuntimeManagement.Diagnosis.Driver.Item"/> hierarchy.
   /// </summary>
   public class DriverHierarchicalItemInfo
   {
      /// <summary>
      /// Contains the driver specific part of the canonical data type.
      /// This part has to be added to the standard BlockPart, too.
      /// </summary>
      public String AddressInfo { get; set; }

      /// <summary>
      /// Contains the index of the item within the <see cref="DriverItemGroupInfo.HierarchicalItems"/> <c>List</c>.
      /// This index can be used to retrieve the item by its index.
      /// </summary>
      public Int32 HierarchicalIndex { get; set; }

      /// <summary>
      /// Contains the flat index of the item within the generated driver item list.
      /// </summary>
      public Int32 ServerHandle { get; set; }
   }
}
