/*
 * Holds the result of a historical trend data request: archive and file names, an array of trend
 * data, and untyped From and To bounds.
 */
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.TrendServer
{
   public class RemGetHistoricalTrendDataResult
   {
      [Order(292)]
      public string Archive
      { get; set; }

      [Order(295)]
      public RemTrendData[] Data
      { get; set; }

      [Order(298)]
      public string File
      { get; set; }

      [Order(301)]
      public object From
      { get; set; }

      [Order(304)]
      public object To
      { get; set; }


   }
}
