/*
 * Describes a trend filter as a RemTrendFilterModes mode and an Int32 depth.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.TrendServer
{
   public class RemTrendFilterDefinition 
   {
      [Order(213)]
      public RemTrendFilterModes Mode
      { get; set;}

      [Order(216)]
      public Int32 Depth
      { get; set;}


   }
}
