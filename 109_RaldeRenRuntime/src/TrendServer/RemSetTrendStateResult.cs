/*
 * Pairs one archive success record with an array of state success records.
 */
namespace RaldeRen.Runtime.TrendServer
{
   public class RemSetTrendStateResult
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
