using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains information about the last <i>GetResults</i> call.
   /// </summary>
   public class DriverGetResultsInfoChanged
   {
      /// <summary>
      /// Contains the duration of the last clycle of GetResults calls.
      /// </summary>
      public TimeSpan GetResultUpdate { get; set; }

      /// <summary>
      /// Contains the number of items, which should be updated.
      /// </summary>
      public Int32 ResultListSize { get; set; }
   }
}
