using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Event argument for the <see cref="ServerProjectDiagnosticsProxy.AlarmStatisticsChanged"/> event.
   /// </summary>
   public class DiagnosticAlarmStatisticsChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Contains the statistics, that were send with the event.
      /// </summary>
      public DiagnosticAlarmStatistics AlarmStatistics { get; set; }

      /// <summary>
      /// Contains the cause for the statistics update.
      /// </summary>
      public DiagnosticAlarmStatisticsChangeCause ChangeCause { get; set; }
   }
}
