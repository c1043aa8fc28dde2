/*
 * Pairs an archive configuration entry name with a value of any type.
 */
using RaldeRen.NetCommands;


namespace RaldeRen.Runtime.TrendServer
{
   public class RemArchiveConfigEntry
   {
      [Order(275)]
      public string Entry
      { get; set; }

      [Order(278)]
      public object Value
      { get; set; }
   }
}
