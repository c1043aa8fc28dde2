/*
 * Carries one archive success record and an array of state success records.
 */
namespace RaldeRen.Runtime.TrendServer
{
   public class RemRecordTrendSampleResult
   {
      public RemSetTrendArchiveSuccess Result
      {
         get;
         set;
      }

      public RemSetTrendStateSuccess[] Results
      {
         get;
         set;
      }
   }
}
