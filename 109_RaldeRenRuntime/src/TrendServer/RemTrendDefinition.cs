/*
 * Describes one trend by its name, numeric id, localizable text, variable name and comment, plus
 * filter and hysteresis settings and an array of extra parameters.
 */
using System;
using RaldeRen.RemoteService;
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.TrendServer
{
   public class RemTrendDefinition
   {
      /// <summary>
      /// The Order values rise in steps of three, from 223 to 244, in property order.
      /// </summary>
      [Order(223)]
      public string Name
      { get; set; }

      [Order(226)]
      public Int32 Id
      { get; set; }

      [Order(229)]
      public string LocalizableText
      { get; set; }

      [Order(232)]
      public string VariableName
      { get; set; }

      [Order(235)]
      public RemTrendFilterDefinition Filter
      { get; set; }

      [Order(238)]
      public RemTrendHysteresisDefinition Hysteresis
      { get; set; }

      [Order(241)]
      public string Comment
      { get; set; }

      [Order(244)]
      public RemParameter[] Parameters
      { get; set; }


   }
}
