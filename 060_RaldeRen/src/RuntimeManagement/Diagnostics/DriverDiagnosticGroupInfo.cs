using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains information about a driver item group.
   /// </summary>
   public class DriverDiagnosticGroupInfo
   {
      /// <summary>
      /// Contains the activity of the item group.
      /// </summary>
      public Boolean Active { get; set; }

      /// <summary>
      /// Contains the update rate of the item group.
      /// </summary>
      public Int32 UpdateRate { get; set; }
   }
}
